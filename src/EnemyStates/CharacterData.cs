/*
 * Serializable container for one character's stats and classification, shown read-only in the
 * Unity inspector. Numeric and flag values use the anti-cheat library's Obscured types, which keep
 * them encrypted in memory. Two constructors fill in the stats, and both start CurrentHealth equal
 * to MaxHealth. Each instance also carries its own state machine, which starts in Summon, and a
 * list of statuses.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using MEC;
using UnityEngine;
using NaughtyAttributes;
using System;
using System.Collections.Generic;





[Serializable]
public class CharacterData
{
    #region Propertys
    /// <summary>
    /// Every field is marked ReadOnly so the inspector can show it but not edit it. All fields
    /// share one BoxGroup with an empty title.
    /// </summary>
    [NaughtyAttributes.BoxGroup(""), SerializeField, ReadOnly] private MovingDirection direction = MovingDirection.Left;
    [NaughtyAttributes.BoxGroup(""), SerializeField, ReadOnly] private KindOfEnemy kindOfEnemy = KindOfEnemy.Player;
    [NaughtyAttributes.BoxGroup(""), SerializeField, ReadOnly] private IECharacterCard kindCard;
    [NaughtyAttributes.BoxGroup(""), SerializeField, ReadOnly] private IECharacterLand[] characterTargetAttacks;
    [NaughtyAttributes.BoxGroup(""), SerializeField, ReadOnly] private IECharacterLand characterLand;
    [NaughtyAttributes.BoxGroup(""), SerializeField, ReadOnly] private IECharacterType characterType = IECharacterType.Troop;
    [NaughtyAttributes.BoxGroup(""), SerializeField, ReadOnly] private IECharacterSubType characterSubType;
    [NaughtyAttributes.BoxGroup(""), SerializeField, ReadOnly] private ObscuredFloat countDown;
    [NaughtyAttributes.BoxGroup(""), SerializeField, ReadOnly] private ObscuredFloat maxHealth;
    [NaughtyAttributes.BoxGroup(""), SerializeField, ReadOnly] private ObscuredFloat attackDamge;
    [NaughtyAttributes.BoxGroup(""), SerializeField, ReadOnly] private ObscuredFloat moveSpeed;
    [NaughtyAttributes.BoxGroup(""), SerializeField, ReadOnly] private ObscuredFloat rangeAttack;
    [NaughtyAttributes.BoxGroup(""), SerializeField, ReadOnly] private ObscuredFloat currentHealth;
    [NaughtyAttributes.BoxGroup(""), SerializeField, ReadOnly] private ObscuredInt enemyLevel;
    [NaughtyAttributes.BoxGroup(""), SerializeField, ReadOnly] private ObscuredBool isAttackMultiTarget;
    [NaughtyAttributes.BoxGroup(""), SerializeField, ReadOnly] private ObscuredInt idEnemy;
    /// <summary>
    /// Each new CharacterData gets its own state machine that starts in the Summon condition.
    /// </summary>
    public StateMachine<EnemyStates.CharacterConditions> State = new StateMachine<EnemyStates.CharacterConditions>(EnemyStates.CharacterConditions.Summon);
    /// <summary>
    /// Initialised to an empty list, so callers can add statuses without a null check.
    /// </summary>
    public List<EnemyStates.CharacterStatus> Status = new List<EnemyStates.CharacterStatus>();

    public ObscuredFloat CountDown { get => countDown; set => countDown = value; }
    public ObscuredFloat MaxHealth { get => maxHealth; set => maxHealth = value; }

    /// <summary>
    /// Writable at runtime. Character.SetLifeTimeEnd overwrites it with CurrentHealth before a
    /// building damages itself.
    /// </summary>
    public ObscuredFloat AttackDamge { get => attackDamge; set => attackDamge = value; }
    public ObscuredFloat MoveSpeed { get => moveSpeed; set => moveSpeed = value; }
    public ObscuredFloat RangeAttack { get => rangeAttack; set => rangeAttack = value; }

    public ObscuredFloat CurrentHealth { get => currentHealth; set => currentHealth = value; }
    public ObscuredInt EnemyLevel { get => enemyLevel; set => enemyLevel = value; }
    public ObscuredBool IsAttackMultiTarget { get => isAttackMultiTarget; set => isAttackMultiTarget = value; }
    public ObscuredInt IdEnemy { get => idEnemy; set => idEnemy = value; }
    public IECharacterLand[] CharacterTargetAttacks { get => characterTargetAttacks; set => characterTargetAttacks = value; }
    public IECharacterSubType CharacterSubType { get => characterSubType; set => characterSubType = value; }
    public IECharacterType CharacterType { get => characterType; set => characterType = value; }
    public IECharacterLand CharacterLand { get => characterLand; set => characterLand = value; }
    public IECharacterCard KindCard { get => kindCard; set => kindCard = value; }
    public KindOfEnemy KindOfEnemy { get => kindOfEnemy; set => kindOfEnemy = value; }
    public MovingDirection Direction { get => direction; set => direction = value; }
    #endregion

    /// <summary>
    /// Leaves every field at its default: Left direction, Player kind, Troop type and zero for
    /// every Obscured number and flag. The inspector or serializer can then fill the fields in.
    /// </summary>
    public CharacterData() { }

    /// <summary>
    /// Full constructor. The isAttackInRange argument is stored in IsAttackMultiTarget, and
    /// _idEnemy is stored in IdEnemy.
    /// </summary>
    public CharacterData(ObscuredInt enemyLevel,
                         ObscuredFloat health,
                         ObscuredFloat countdownTime,
                         ObscuredFloat attackDamage,
                         ObscuredFloat speed, ObscuredFloat attackRange,
                         IECharacterCard kindCard,
                         IECharacterLand[] characterTargetAttacks,
                         IECharacterLand characterLand,
                         IECharacterType characterType,
                         IECharacterSubType charcterSubType,
                         ObscuredBool isAttackInRange,
                         ObscuredInt _idEnemy,
                         MovingDirection direction = MovingDirection.Left,
                         KindOfEnemy kind = KindOfEnemy.Player)
    {
        this.KindOfEnemy = kind;
        this.Direction = direction;

        MaxHealth = health;
        MoveSpeed = speed;
        CountDown = countdownTime;
        AttackDamge = attackDamage;
        RangeAttack = attackRange;

        // Health seeds both MaxHealth and CurrentHealth, so the character starts at full health.
        // For example, health 500 gives MaxHealth 500 and CurrentHealth 500.
        CurrentHealth = health;

        KindCard = kindCard;
        CharacterTargetAttacks = characterTargetAttacks;
        CharacterLand = characterLand;
        EnemyLevel = enemyLevel;
        IsAttackMultiTarget = isAttackInRange;
        CharacterType = characterType;
        CharacterSubType = charcterSubType;
        IdEnemy = _idEnemy;
    }


    /// <summary>
    /// Short constructor. It does not set EnemyLevel, IsAttackMultiTarget, CharacterSubType or
    /// IdEnemy, so these keep their defaults of 0, false, the enum's default value and 0.
    /// </summary>
    public CharacterData(ObscuredFloat health,
                         ObscuredFloat countdownTime,
                         ObscuredFloat attackDamage,
                         ObscuredFloat speed,
                         ObscuredFloat attackRange,
                         IECharacterCard kindCard,
                         IECharacterLand[] charcterTargetAttacks,
                         IECharacterLand characterLand,
                         IECharacterType characterType,
                         MovingDirection direction = MovingDirection.Left,
                         KindOfEnemy kind = KindOfEnemy.Player)
    {
        this.KindOfEnemy = kind;
        this.Direction = direction;

        MaxHealth = health;
        MoveSpeed = speed;
        CountDown = countdownTime;
        AttackDamge = attackDamage;
        RangeAttack = attackRange;

        CurrentHealth = health;

        KindCard = kindCard;
        CharacterTargetAttacks = charcterTargetAttacks;
        CharacterLand = characterLand;
        CharacterType = characterType;
    }
}
