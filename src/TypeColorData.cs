using UnityEngine;

/// <summary>A table of colours, read by index (for example by IECharacterCard's value). Kept on a
/// prefab the scenes point at.</summary>
public class TypeColorData : MonoBehaviour
{
    public Color[] Data;
}
