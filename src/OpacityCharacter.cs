using Spine.Unity;
using UnityEngine;

/// <summary>
/// The see-through copy of a unit shown where a dragged card would land.
/// GuiLevelController sets Skeleton's data to the card's character before calling Opacity.
/// </summary>
public class OpacityCharacter : MonoBehaviour
{
    public SkeletonAnimation Skeleton;
    [Range(0, 1)]
    public float Alpha = 0.5f;

    /// <summary>
    /// Faces the copy the way the unit will: scaleX is the unit's x scale (negative faces left).
    /// </summary>
    public void SetupLocalScale(float scaleX)
    {
        transform.localScale = new Vector3(scaleX, transform.localScale.y, transform.localScale.z);
    }

    /// <summary>
    /// Builds the copy of character idEnemy (at level levelEnemy) from the data just set, faded to
    /// Alpha and idling. Level and id do not change the look beyond the data already set.
    /// </summary>
    public void Opacity(int levelEnemy, int idEnemy)
    {
        Skeleton.Initialize(true);
        Skeleton.skeleton.SetColor(new Color(1f, 1f, 1f, Alpha));
        Skeleton.loop = true;
        Skeleton.AnimationName = "Idle";
    }
}
