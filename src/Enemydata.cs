/*
 * Holds one enemy's stats and skills. Numeric and bool fields use obscured types from the
 * anti-cheat library, so their values stay obscured in memory. Public properties show them as
 * plain int, float and bool through implicit conversion. The constructor takes string forms of
 * land, targets, card and type and turns each one into an enum through UltiGenerics.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class Enemydata
{
    private ObscuredInt id;

    /// <summary>
    /// Filled from a string by UltiGenerics.ParseCharacterLand in the constructor.
    /// </summary>
    private IECharacterLand characterLand;

    private IECharacterCard characterCard;

    /// <summary>
    /// One entry for each land this enemy can attack, parsed from a string array.
    /// </summary>
    private IECharacterLand[] characterTargetAttacks;

    /// <summary>
    /// Set together with characterSubType from a single parsed type string.
    /// </summary>
    private IECharacterType characterType;

    private IECharacterSubType characterSubType;

    private ObscuredFloat countDown;

    private string description;

    private ObscuredInt mana;

    private ObscuredFloat moveSpeed;

    private string name;

    private ObscuredFloat rangeAttack;

    private ObscuredFloat timeReloadCard;

    private ObscuredBool isAttackMultiTarget;

    private SkillUnlockData[] skillDatas;

    private ObscuredInt numberSpam;

    private ObscuredFloat yOffset;

    /// <summary>
    /// Each getter and setter converts between the plain type and the obscured field, so callers
    /// never handle obscured values directly.
    /// </summary>
    public int Id { get => id; set => id = value; }
    public int NumberSpam { get => numberSpam; set => numberSpam = value; }
    public IECharacterLand CharacterLand { get => characterLand; set => characterLand = value; }
    public IECharacterLand[] CharacterTargetAttacks { get => characterTargetAttacks; set => characterTargetAttacks = value; }
    public IECharacterCard CharacterCard { get => characterCard; set => characterCard = value; }
    public IECharacterType CharacterType { get => characterType; set => characterType = value; }
    public IECharacterSubType CharacterSubType { get => characterSubType; set => characterSubType = value; }
    public float MoveSpeed { get => moveSpeed; set => moveSpeed = value; }
    public float RangeAttack { get => rangeAttack; set => rangeAttack = value; }
    public int Mana { get => mana; set => mana = value; }
    public float CountDown { get => countDown; set => countDown = value; }
    public float TimeReloadCard { get => timeReloadCard; set => timeReloadCard = value; }
    public string Description { get => description; set => description = value; }
    public bool IsAttackMultiTarget { get => isAttackMultiTarget; set => isAttackMultiTarget = value; }
    public string Name { get => name; set => name = value; }
    public SkillUnlockData[] SkillDatas { get => skillDatas; set => skillDatas = value; }
    public float YOffset { get => yOffset; set => yOffset = value; }

    /// <summary>
    /// Arguments are not in property order: reloadTime becomes TimeReloadCard and num becomes
    /// NumberSpam, so swapping adjacent same-typed floats will not be caught.
    /// </summary>
    public Enemydata(int id, string name, string characterLand, string[] characterTargetAttack, float moveSpeed, float rangeAttack, int mana, float countDown, string description, string characterCard, bool isAttackMultiTarget, float reloadTime, string characterType, SkillUnlockData[] skillDatas, int num, float yOffset)
    {
        Id = id;
        Name = name;
        CharacterLand = UltiGenerics.ParseCharacterLand(characterLand);
        CharacterTargetAttacks = UltiGenerics.ParseCharacterTargetAttack(characterTargetAttack);
        MoveSpeed = moveSpeed;
        RangeAttack = rangeAttack;
        CountDown = countDown;
        Description = description;
        Mana = mana;
        CharacterCard = UltiGenerics.ParseCharacterCard(characterCard);
        IsAttackMultiTarget = isAttackMultiTarget;
        TimeReloadCard = reloadTime;
        (IECharacterType, IECharacterSubType) tuple = UltiGenerics.ParseCharacterType(characterType);
        CharacterType = tuple.Item1;
        CharacterSubType = tuple.Item2;
        // The array is kept as a reference, so later changes to the caller's array show up here.
        SkillDatas = skillDatas;
        NumberSpam = num;
        YOffset = yOffset;
    }
}
