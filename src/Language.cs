/// <summary>
/// Game languages; the value is what Config stores under "Language" and the name is both the shown
/// name and the language file under Resources/Language.
/// </summary>
public enum Language
{
    English = 1
}
