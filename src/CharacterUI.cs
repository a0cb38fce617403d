using UnityEngine;

/// <summary>
/// The anchor points on a unit that effects and texts attach to.
/// </summary>
public class CharacterUI : MonoBehaviour
{
    /// <summary>Parent of the unit's skill objects.</summary>
    public Transform skillContainer;
    /// <summary>Parent of effects that live on the unit until it dies.</summary>
    public Transform effectContainer;
    /// <summary>Root of the floating damage texts; flipped with the unit so numbers never read mirrored.</summary>
    public Transform RootDamageTextFloat;
    public Transform DamageTextParentTransform;
    /// <summary>Where lightning bolts aimed at this unit end.</summary>
    public Transform endLightning;
    /// <summary>Where this unit's own lightning starts; units without one leave it empty.</summary>
    public Transform startLightning;
    /// <summary>The row of buff and debuff icons.</summary>
    public DisplayEffectRecive DisplayEffectRecive;
}
