using System;

/// <summary>
/// An emote: its id and the pack it belongs to.
/// </summary>
[Serializable]
public class EmoteData
{
    public int emotionId;
    public int packId;

    public EmoteData()
    {
    }

    public EmoteData(int emotionId, int packId)
    {
        this.emotionId = emotionId;
        this.packId = packId;
    }
}
