/// <summary>
/// Data download sources: FireBase or GameSpark.
/// </summary>
public enum DOWNLOAD_DATA
{
    FireBase,
    GameSpark
}
