using UnityEngine;

/// <summary>
/// A hit effect (spark, splash) shown where an attack lands; it removes itself after Duration.
/// </summary>
public class ImpactEffect : MonoBehaviour
{
    public float Duration = 0.5f;

    private void Start()
    {
        Destroy(gameObject, Duration);
    }
}
