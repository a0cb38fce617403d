using System;
using UnityEngine;

/// <summary>
/// Card and emote art and emote sounds, each table in id order from id 1 (id 1 at index 0).
/// </summary>
public class CharacterAssets : Singleton<CharacterAssets>
{
    [Serializable]
    public class CardSprites
    {
        /// <summary>Card frames, indexed by IECharacterCard.</summary>
        public Sprite[] TypeBoderCard;
        public Sprite[] IconEnemy;
        public Sprite[] IconEnemyLock;
    }

    [Serializable]
    public class EmoteSounds
    {
        public AudioSEStruct[] Data;
    }

    public CardSprites CardData = new CardSprites();
    public SpriteData EmoteSpriteData;
    public SpriteData EmoteSpriteLockData;
    public SkeletonCharacterData EmoteSkeletonData;
    public EmoteSounds AudioData = new EmoteSounds();
}
