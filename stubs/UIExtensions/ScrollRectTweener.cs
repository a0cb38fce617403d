// Stand-in for Unity UI Extensions (namespace UnityEngine.UI.Extensions): ScrollRectTweener, which moves the
// ScrollRect on its GameObject to a normalized position over a given time, on the engine clock.
using System.Collections;

namespace UnityEngine.UI.Extensions
{
    public class ScrollRectTweener : MonoBehaviour
    {
        ScrollRect scrollRect;
        Coroutine moving;

        ScrollRect Target => scrollRect != null ? scrollRect : scrollRect = GetComponent<ScrollRect>();

        public void Scroll(Vector2 normalizedPos, float duration)
        {
            if (Target == null) return;
            if (moving != null) StopCoroutine(moving);
            if (!isActiveAndEnabled || duration <= 0f)
            {
                Target.normalizedPosition = normalizedPos;
                return;
            }
            moving = StartCoroutine(DoMove(Target.normalizedPosition, normalizedPos, duration));
        }

        IEnumerator DoMove(Vector2 from, Vector2 to, float duration)
        {
            for (float time = 0f; time < duration; time += Time.deltaTime)
            {
                // Ease out (quadratic), as the package's tween.
                float t = time / duration;
                Target.normalizedPosition = Vector2.Lerp(from, to, 1f - (1f - t) * (1f - t));
                yield return null;
            }
            Target.normalizedPosition = to;
            moving = null;
        }
    }
}
