/*
 * Declares two enums for enemies: the status effects that can apply to them, and the condition or
 * phase an enemy is in.
 */
using GameSparks.Core;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;
using UniRx;

public class EnemyStates
{
    public enum CharacterStatus
    {
        POISON,
        FROZEN,
        SLOW,
        SPEED,
        POWERFUL,
        ENCHANT
    }

    public enum CharacterConditions
    {
        Summon,
        Idle,
        Moving,
        Attack,
        Dead,
        Frozen
    }
}
