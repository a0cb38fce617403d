/// <summary>Fixed values compared against game state.</summary>
public static class StaticBien
{
    public static class TypeGamePlay
    {
        /// <summary>No battle running: the menu's gameplay type.</summary>
        public const GAMEPLAY_TYPE Normal = GAMEPLAY_TYPE.NONE;
    }
}
