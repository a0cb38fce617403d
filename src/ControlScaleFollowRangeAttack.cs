using UnityEngine;

/// <summary>
/// The circle shown under a dragged spell card, sized to the spell's range.
/// </summary>
public class ControlScaleFollowRangeAttack : MonoBehaviour
{
    public ParticleSystem system;
    /// <summary>The range the circle covers at scale 1.</summary>
    [SerializeField]
    private float rangeAtScaleOne = 1f;

    public void Control(float rangeAttack)
    {
        float scale = rangeAttack / rangeAtScaleOne;
        transform.localScale = new Vector3(scale, scale, transform.localScale.z);
    }
}
