using Game;
using GameSparks.Core;
using Newtonsoft.Json;
using NodeCanvas.Tasks.Actions;
using UnityEngine;
using UnityEngine.UIElements;
using UnityEngine.Events;
using static CardType;
using DragonBones;
using Game.Character;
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

    /// <summary>
    /// Frozen exists in both enums, but they are separate types, so values don't convert between
    /// them.
    /// </summary>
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
