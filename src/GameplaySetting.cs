using System;
using UnityEngine;

/// <summary>
/// Battle-scene settings asset held by GuiLevelController: the prefabs the scene makes, the sound
/// set, the sorting-layer y positions, the bot's scoring tables and the effect prefabs.
/// </summary>
[CreateAssetMenu(fileName = "GameplaySetting", menuName = "ConfigGamePlay/GameplaySetting", order = 0)]
public class GameplaySetting : ScriptableObject
{
    /// <summary>
    /// y position of each sorting layer (tankbig, tanksmall, fight, building, range, minion,
    /// spell, fly) in Data, and in Ids the character ids drawn on the layer of the same index.
    /// </summary>
    [Serializable]
    public class PositionLayerData
    {
        public float[] Data;
        public IdLayer[] Ids;
    }

    [Serializable]
    public class IdLayer
    {
        public int[] IdContainer;
    }

    /// <summary>
    /// One row of the bot's scoring matrix: the score of each card class (Data is indexed by class)
    /// against one target class.
    /// </summary>
    [Serializable]
    public class PointData
    {
        public float[] Data;
    }

    [Serializable]
    public class PrefabData
    {
        public GameObject[] Data;
    }

    /// <summary>
    /// The icons and objects shown while a status effect lasts.
    /// </summary>
    [Serializable]
    public class StatusEffectData
    {
        public GameObject AttackSpeedEffectIcon;
        public GameObject MoveSpeedEffectIcon;
        public GameObject FuryEffectIcon;
        public GameObject PoisonEffectIcon;
        public GameObject BuffHealObject;
        public GameObject HealthEffectIcon;
        public GameObject StunEffectIcon;
        public GameObject SlowEffectIcon;
        public GameObject EnchantEffectIcon;
        public GameObject FreezeObject;
    }

    [Header("Prefabs")]
    public AiTowerController towerPlayerPrefab;
    public AiTowerController towerEnemyPrefab;
    public ResultBattleController WinPrefabs;
    public PauseController PausePrefabs;
    public ChatPopUp ChatPrefabs;

    [Header("Scene")]
    public SoundAssetInScene SoundGameplay;
    public DependencyInjectionGameplay DependencyInject;
    public PositionLayerData PositionLayerEnemy;

    [Header("Bot scoring, one row per target class")]
    public PointData towerPoint;
    public PointData fightPoint;
    public PointData rangePoint;
    public PointData tankPoint;
    public PointData flyPoint;
    public PointData buildingPoint;
    public PointData minionPoint;

    /// <summary>AI wait in seconds (random between x and y) before a card of each rarity, in IECharacterCard order.</summary>
    public Vector2[] RangeTime;

    /// <summary>Chest sprites in KindOfChest order.</summary>
    public SpriteData SpriteChest;
    /// <summary>Skill prefabs indexed by skill id.</summary>
    public PrefabData SkillPrefabData;
    public StatusEffectData EffectData;
}
