/*
 * Holds one character's CharacterData, its damage, move-speed and attack-speed multipliers and the
 * skills it owns, and links it to its UI and effect receiver. SetUpSkill rebuilds the skills: it
 * empties the list and the UI skill container, then instantiates a prefab for each unlocked skill
 * and initialises it with this character. Both ActiveSkill overloads forward to every skill in
 * that list. For buildings, SetLifeTimeEnd schedules a delayed self-hit that ends the building's
 * life.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using com.ootii.Messages;
using MEC;
using UnityEngine;
using Object = System.Object;

public class Character : MonoBehaviour
{
    [SerializeField]
    CharacterData data;

    public bool IsInitData { get => isInitData; set => isInitData = value; }
    private bool isInitData;

    [SerializeField]
    private int genID;
    public int GenID { get => genID; set => genID = value; }

    List<BaseSkill> skillList = new List<BaseSkill>();

    public CharacterData Data { get => data; set => data = value; }

    private float _damageMutiple = 1;
    private float _moveSpeedMutiple = 1;
    private float _attackSpeedMutiple = 1;

    public float damageMutiple { get => _damageMutiple; set => _damageMutiple = value; }
    public float moveSpeedMutiple { get => _moveSpeedMutiple; set => _moveSpeedMutiple = value; }
    public float attackSpeedMutiple { get => _attackSpeedMutiple; set => _attackSpeedMutiple = value; }

    private int _countAttack;
    public int countAttack { get => _countAttack; set => _countAttack = value; }
    public float delayMoveAnimRate;

    [SerializeField]
    private CharacterUI characterUI;
    public CharacterUI CharacterUI { get => characterUI; set => characterUI = value; }
    [SerializeField]
    private CharacterEffectReceiver characterEffectReceiver;
    public CharacterEffectReceiver CharacterEffectReceiver { get => characterEffectReceiver; set => characterEffectReceiver = value; }

    /// <summary>
    /// Both the list and the UI container are emptied before the null check, so a null array leaves
    /// the character with no skills. An entry is kept only if its skillId is above 0, its
    /// characterLevel is at most the current level and it has at least one element. For example, a
    /// skill unlocking at level 3 is skipped at level 2 and added at level 3.
    /// </summary>
    public void SetUpSkill(SkillUnlockData[] skillDatas, int characterCurrentlevel)
    {
        skillList.Clear();

        UltiGenerics.RemoveChildOfTransform(this.CharacterUI.skillContainer);
        if (skillDatas == null)
        {
            return;
        }
        for (int i = 0; i < skillDatas.Length; i++)
        {
            if (skillDatas[i].skillId > 0 && skillDatas[i].characterLevel <= characterCurrentlevel && skillDatas[i].elements.Length > 0)
            {
                // The skillId indexes both the prefab table here and CharacterSkillData below, so
                // the id must be valid in both.
                GameObject skillIns = GameObject.Instantiate(Singleton<GuiLevelController>.Instance.GameplaySetting.SkillPrefabData.Data[skillDatas[i].skillId]);
                // Parenting to skillContainer means the next SetUpSkill call removes this instance
                // along with the others.
                skillIns.transform.parent = this.CharacterUI.skillContainer;
                BaseSkill skillClass = skillIns.GetComponent<BaseSkill>();
                skillClass.InitSkill(this, Singleton<Gamemanager>.Instance.CharacterSkillData[skillDatas[i].skillId].condition, skillDatas[i].elements);
                skillList.Add(skillClass);
            }
        }
    }

    public void InitCharacterEffect()
    {
        this.CharacterEffectReceiver?.Initial(this);
    }


    /// <summary>
    /// Skills fire in the order SetUpSkill added them. The list is empty until SetUpSkill has run.
    /// </summary>
    public void ActiveSkill(bool isReceiveDamage = false)
    {
        foreach (var skill in skillList)
        {
            skill.ActiveSkill(isReceiveDamage);
        }
    }

    public void ActiveSkill(Transform target, bool isReceiveDamage = false)
    {
        foreach (var skill in skillList)
        {
            skill.ActiveSkill(target, isReceiveDamage);
        }
    }


    /// <summary>
    /// Only buildings get a lifetime. Other character types return without scheduling anything. The
    /// delay comes from building_time_life, and the call is passed this gameObject so MEC ties it
    /// to that object.
    /// </summary>
    public void SetLifeTimeEnd()
    {
        if (Data.CharacterType == IECharacterType.Building)
        {
            Timing.CallDelayed(Singleton<Gamemanager>.Instance.ConstantValue.building_time_life, () =>
            {
                // Any exception thrown while sending the self-hit is swallowed, so the delayed
                // call never propagates an error.
                try
                {
                    // Its own damage becomes its current health, so the hit it sends itself kills it.
                    Data.AttackDamge = data.CurrentHealth;
                    MessageDispatcher.SendMessage(gameObject, gameObject, EventID.OnDamage.ToString(), this, EnumMessageDelay.IMMEDIATE);
                }
                catch (Exception)
                {
                }
            }, gameObject);
        }
    }
}
