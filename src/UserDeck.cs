using System;
using System.Collections.Generic;

/// <summary>
/// "battleDeck" of the login payload; characterNotFounds and EmoteNotFounds are filled on the
/// device.
/// </summary>
[Serializable]
public class UserDeck
{
    public int currentDeck;
    public List<Deck> deck = new List<Deck>();
    public List<CharacterFound> characterFound = new List<CharacterFound>();
    public List<EmoteData> emojiDeck = new List<EmoteData>();
    public List<EmoteData> emojiFound = new List<EmoteData>();
    public List<int> characterNotFounds = new List<int>();
    public List<EmoteData> EmoteNotFounds = new List<EmoteData>();
}
