/// <summary>Background music picked by name; each name is the name of its clip.</summary>
public enum SoundNameBGM
{
    Gameplay_BGM_X2,
}
