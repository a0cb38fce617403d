/// <summary>
/// Chat message kinds: plain text or emoji.
/// </summary>
public enum CHAT_TYPE
{
	TEXT,
	EMOJI,
}
