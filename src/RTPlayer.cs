/*
 * Serializable record of a player's name, ID, peer number, trophy count and deck, all set by its
 * constructor.
 */
using GameSparks.RT;
using UnityEngine;
using SIS;

[System.Serializable]
public class RTPlayer
{
    public RTPlayer(string name, string iD, int peerID, int trophy, Deck _deck)
    {
        this.ID = iD;
        this.peerID = peerID;
        this.trophies = trophy;
        this.name = name;
        this.deck = _deck;
    }

    public string name;
	public string ID;
	public int peerID;
	public int trophies;
	public Deck deck;
}
