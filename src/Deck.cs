using System;
using System.Collections.Generic;

/// <summary>
/// One battle deck: its cards in slot order.
/// </summary>
[Serializable]
public class Deck
{
    public List<CharacterFound> deck = new List<CharacterFound>();
}
