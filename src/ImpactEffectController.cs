using UnityEngine;

/// <summary>
/// Shows hit effects on the unit it sits on. Attackers choose the effect with Initialize and then
/// place it with Get. IsDisplayEffectHit is the attackers' own once-per-attack flag: they clear it
/// when an attack starts and set it once the effect is shown.
/// </summary>
public class ImpactEffectController : MonoBehaviour
{
    public bool IsDisplayEffectHit { get; set; }

    private ImpactEffect impactPrefab;

    public void Initialize(ImpactEffect prefab)
    {
        impactPrefab = prefab;
    }

    /// <summary>
    /// Shows the effect under this unit, at position in the world or, by default, at position
    /// relative to the unit.
    /// </summary>
    public ImpactEffect Get(Vector3 position, bool isWorldPosition = false)
    {
        if (impactPrefab == null)
        {
            return null;
        }
        var effect = Instantiate(impactPrefab, transform, false);
        if (isWorldPosition)
        {
            effect.transform.position = position;
        }
        else
        {
            effect.transform.localPosition = position;
        }
        return effect;
    }
}
