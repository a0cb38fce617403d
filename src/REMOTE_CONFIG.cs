/// <summary>
/// Remote config sources: FireBase or GameSpark.
/// </summary>
public enum REMOTE_CONFIG
{
    FireBase,
    GameSpark
}
