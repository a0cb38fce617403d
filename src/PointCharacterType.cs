/// <summary>
/// Point categories for characters: tower, fight, range, tank, spell and fly.
/// </summary>
public enum PointCharacterType
{
    Tower,
    Fight,
    Range,
    Tank,
    Spell,
    Fly,
}
