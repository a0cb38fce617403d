using UnityEngine;

/// <summary>A table of colours, read by index (for example by IECharacterCard's value).</summary>
[CreateAssetMenu(fileName = "TypeColorData", menuName = "ConfigGamePlay/TypeColorData")]
public class TypeColorData : ScriptableObject
{
    public Color[] Data;
}
