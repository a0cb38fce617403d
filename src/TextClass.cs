/// <summary>
/// Text component a language label writes to.
/// </summary>
public enum TextClass
{
    TextMeshProUGUI
}
