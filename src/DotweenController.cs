using DG.Tweening;
using UnityEngine;

/// <summary>
/// Replays the DOTweenAnimations under this object that carry a given id (such as "HideGameplay").
/// </summary>
public class DotweenController : MonoBehaviour
{
    public void RestartAnimation(string id)
    {
        foreach (var animation in GetComponentsInChildren<DOTweenAnimation>(true))
        {
            if (animation.id == id)
            {
                animation.DORestartById(id);
            }
        }
    }
}
