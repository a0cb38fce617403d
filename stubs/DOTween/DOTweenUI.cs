// Stand-in for DOTween's UI/TextMeshPro shortcuts (DG.Tweening): DOFade on TextMeshPro text, and
// the Fade target DOTweenAnimation uses (a UI Graphic, else a SpriteRenderer on the same GameObject).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensionsTMPro
    {
        public static Tweener DOFade(this TMPro.TMP_Text target, float endValue, float duration)
            => ShortcutExtensions.F(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration);
    }

    public partial class DOTweenAnimation
    {
        partial void FadeTween(float endValue, ref Tweener tween)
        {
            var graphic = GetComponent<Graphic>();
            if (graphic != null)
            {
                tween = ShortcutExtensions.F(graphic, () => graphic.color.a, a => { var c = graphic.color; c.a = a; graphic.color = c; }, endValue, duration);
                return;
            }
            var sprite = GetComponent<SpriteRenderer>();
            if (sprite != null)
                tween = ShortcutExtensions.F(sprite, () => sprite.color.a, a => { var c = sprite.color; c.a = a; sprite.color = c; }, endValue, duration);
        }
    }
}
