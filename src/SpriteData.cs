using UnityEngine;

/// <summary>A table of sprites, read by index (for example by an enum's value or an id - 1).</summary>
[CreateAssetMenu(fileName = "SpriteData", menuName = "ConfigGamePlay/SpriteData")]
public class SpriteData : ScriptableObject
{
    public Sprite[] Data;
}
