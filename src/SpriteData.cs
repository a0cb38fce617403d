using UnityEngine;

/// <summary>A table of sprites, read by index (for example by an enum's value or an id - 1). Kept on a
/// prefab the scenes and settings assets point at.</summary>
public class SpriteData : MonoBehaviour
{
    public Sprite[] Data;
}
