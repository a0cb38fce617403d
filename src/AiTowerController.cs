/*
 * A tower version of the enemy controller that fires on a fixed period instead of the MyUdate
 * loop. Start initializes the tower and listens for damage and emote messages. After 0.2 seconds
 * it enables the spine handler, wires the crossbow's attack-end and bullet events, and starts
 * ScheduleFireArrow. Each period refreshes the targets and requests an attack unless the crossbow
 * skeleton is playing Rise or Fall. ShowAttack aims the crossbow by the first target's distance,
 * its land type and StateTower, then plays sound and the attack animation. The emote helpers send
 * random emotes as messages and use IsEmoteActive as a four-second block.
 */
using UnityEngine;
using TMPro;
using MEC;
using GameSparks.RT;
using DG.Tweening;
using com.ootii.Messages;

/// <summary>
/// NoAttack is -1 and suppresses every crossbow aim animation. The three crown states start at 0.
/// </summary>
public enum StateTower
{
    NoAttack = -1,
    StateFirstCrown,
    StateSecondCrown,
    StateThirdCrown
}

public class AiTowerController : AiEnemyController
{
    /// <summary>
    /// Event source of the crossbow skeleton. Its SkeletonAnimation is cached in skeleton and its
    /// AnimationController plays attack and idle.
    /// </summary>
    public SpineEventHandler spineEventHandler;

    /// <summary>
    /// Raises the ActionEndSummon event that is handled by OnEndSummon.
    /// </summary>
    public SpineEventHandler towerEventHandler;

    public AnimationController CrossBowlAnimation;

    public ImpactEffectController impactEffect;

    /// <summary>
    /// Read in ScheduleFireArrow to skip requests while Rise or Fall is playing.
    /// </summary>
    private Spine.Unity.SkeletonAnimation skeleton;

    [HideInInspector]
    public StateTower StateTower;

    /// <summary>
    /// Thời gian của mổi lần bắn vào tower
    /// </summary>
    public float TimePeroidFireArrow = 1f;

    /// <summary>
    /// Coroutine của chu kì từ khi tower được spawn, mổi lần bắn vào tower
    /// </summary>
    public CoroutineHandle handleFireArrow;

    /// <summary>
    /// Displays emotes received through OnCreateEmote.
    /// </summary>
    public BubleChat TowerBubleChat;

    /// <summary>
    /// True for four seconds after SetActiveEmote. While it is true, ExecuteRateActiveEmote sends
    /// nothing.
    /// </summary>
    private bool isEmoteActive;

    public bool IsEmoteActive
    {
        get { return isEmoteActive; }
        set { isEmoteActive = value; }
    }

    /// <summary>
    /// Does not call base.Start, so only the damage and emote listeners are registered, not the
    /// CharacterEventHandler actions.
    /// </summary>
    public override void Start()
    {
        if (!IsInit)
        {
            Initial();
            MessageDispatcher.AddListener(gameObject, EventID.OnDamage.ToString(), OnDamage);
            MessageDispatcher.AddListener(gameObject, EventID.OnCreateEmote.ToString(), OnCreateEmote);

            skeleton = spineEventHandler.GetComponent<Spine.Unity.SkeletonAnimation>();

            if (spineEventHandler != null)
            {
                Timing.CallDelayed(0.2f, () => {
                    spineEventHandler.gameObject.SetActive(true);
                    spineEventHandler.enabled = true;
                    // At the end of an attack the crossbow goes back to idle. Bullet events go
                    // straight to the attack controller.
                    spineEventHandler.ActionEndAttack += delegate
                    {
                        spineEventHandler.GetComponent<AnimationController>().PlayIdle();
                    };

                    spineEventHandler.ActionBullet += delegate
                    {
                        attackControllerCharacter.OnBullet(this);
                    };
                    ScheduleFireArrow();
                });
                
            }
            // The summon end of the tower body is handled by the OnEndSummon override below.
            towerEventHandler.ActionEndSummon += OnEndSummon;
        }
    }

    public void ScheduleFireArrow()
    {
        // Killing the previous schedule first keeps repeated calls from stacking several firing
        // loops.
        Timing.KillCoroutines(handleFireArrow);
        // Runs every TimePeroidFireArrow seconds for time_battle seconds and is tied to the game
        // object. For example, with time_battle set to 180 and a period of 1, that gives about 180
        // checks.
        handleFireArrow = Timing.CallPeriodically(Singleton<Gamemanager>.Instance.ConstantValue.time_battle, TimePeroidFireArrow, () =>
        {
            UpdateTarget();

            if (MultipleTargets.Count > 0)
            {
                if (skeleton.AnimationName == "Rise" || skeleton.AnimationName == "Fall")
                    return;

                // The hit-effect flag is cleared before each attack request.
                impactEffect.IsDisplayEffectHit = false;
                GamePlayDataController.Instance.RequestCardAttack(this.Character);
            }

        }, this.gameObject);
    }

    /// <summary>
    /// ShowAttack spine of tower to bullet
    /// </summary>
    public void ShowAttack()
    {
        // The crossbow is aimed first. Sound and the attack animation follow only while the tower
        // body is not playing "40HP Dead".
        CaculateStateCrossbowl();
        if (AnimationCharacter.SkeletonCharacter.AnimationName != "40HP Dead")
        {
            // play sound
            Singleton<ELRERIA.SoundManager>.Instance.PlaySoundEffect(attackControllerCharacter.Audio.Name, attackControllerCharacter.Audio.Volume,
                                                attackControllerCharacter.Audio.TimeDelay);

            if (spineEventHandler != null)
                spineEventHandler.GetComponent<AnimationController>().PlayAttack();            
        }
    }

    protected override void OnDisable()
    {
        // Removes only the two listeners and the summon handler that Start added.
        MessageDispatcher.RemoveListener(gameObject, EventID.OnDamage.ToString(), OnDamage);
        MessageDispatcher.RemoveListener(gameObject, EventID.OnCreateEmote.ToString(), OnCreateEmote);

        if (towerEventHandler?.ActionEndSummon != null)
            towerEventHandler.ActionEndSummon -= OnEndSummon;
    }

    /// <summary>
    /// Tính toán thay đổi hướng bắn
    /// </summary>
    private void CaculateStateCrossbowl()
    {
        // Only the first target is used. For targets beyond 25 units the crossbow pose is left
        // unchanged. Any exception, such as a target without a Character component, is swallowed
        // and also leaves the pose unchanged.
        try
        {
            if (MultipleTargets.Count <= 0)
                return;

            var distance = UltiGenerics.Distance(transform.position, MultipleTargets[0].position);

            if (distance > 25)
                return;

            var land = MultipleTargets[0].GetComponent<Character>().Data.CharacterLand;
            // From 10 to 25 units: a flying target plays "3 Attack" on the first or second crown
            // and "2 Attack" on the third, and a ground or building target plays "4 Attack".
            // Example: a melee target at 12 units with StateSecondCrown gives "4 Attack".
            if (distance >= 10)
            {
                if (land == IECharacterLand.Fly)
                {
                    switch (StateTower)
                    {
                        case StateTower.NoAttack:
                            break;

                        case StateTower.StateFirstCrown:
                        case StateTower.StateSecondCrown:
                            CrossBowlAnimation.PlayAnimationWithName("3 Attack", false, "3", true);
                            break;

                        case StateTower.StateThirdCrown:
                            CrossBowlAnimation.PlayAnimationWithName("2 Attack", false, "2", true);
                            break;
                    }
                }
                else if (land == IECharacterLand.Melee || land == IECharacterLand.Building)
                {
                    switch (StateTower)
                    {
                        case StateTower.NoAttack:
                            break;

                        case StateTower.StateFirstCrown:
                        case StateTower.StateSecondCrown:
                        case StateTower.StateThirdCrown:
                            CrossBowlAnimation.PlayAnimationWithName("4 Attack", false, "4", true);
                            break;
                    }
                }
            }
            else
            {
                // Under 10 units: a flying target plays "2 Attack" and a ground or building target
                // plays "5 Attack", unless the state is NoAttack. A melee target at 6 units gives
                // "5 Attack".
                if (land == IECharacterLand.Fly)
                {
                    if (this.StateTower != StateTower.NoAttack)
                    {
                        CrossBowlAnimation.PlayAnimationWithName("2 Attack", false, "2", true);
                    }
                }
                else if (land ==IECharacterLand.Melee || land == IECharacterLand.Building)
                {
                    if (this.StateTower != StateTower.NoAttack)
                    {
                        CrossBowlAnimation.PlayAnimationWithName("5 Attack", false, "5", true);
                    }
                }
            }
        }
        catch (System.Exception)
        {
            return;
        }
    }

    private void OnCreateEmote(IMessage message)
    {
        // The message data is an int array with the emote type in slot 0 and the emote item in
        // slot 1. Sound is played only for the Normal type, but the message is shown for every
        // type.
        int[] Prm = message.Data as int[];
        if (Prm[0] == (int)TypeEmote.Normal)
           TowerBubleChat.PlaySoundEmote(Prm[1]);
        TowerBubleChat.ShowMessage(Prm[0], Prm[1]);
    }

    public void SetActiveEmote()
    {
        // Calls made while the flag is set do nothing. Otherwise the flag clears itself four
        // seconds later through a delay tied to the game object.
        if (IsEmoteActive)
            return;
        if (!IsEmoteActive)
        {
            IsEmoteActive = true;
            Timing.CallDelayed(4f, () =>
            {
                IsEmoteActive = false;
            }, gameObject
            );
        }
    }

    public void ExecuteRateActiveEmote(GameObject recipient)
    {
        // rate_emote is a percentage threshold checked against a roll from GenerateRandom(0, 100).
        // The flag is only read here and set only by SetActiveEmote.
        if (RandomNumber.GenerateRandom(0, 100) < Singleton<Gamemanager>.Instance.ConstantValue.rate_emote && !IsEmoteActive)
        {
            int rand = RandomNumber.GenerateRandom(0, 2);
            int itemEmote = 0;
            // The first slot sent is rewritten to -1 on the Normal branch and to 0 on the Victory
            // branch. Each branch draws its item starting at 1, with its own LocationEmote value
            // as the upper bound.
            if (rand == (int)TypeEmote.Normal)
            {
                rand = -1;
                itemEmote = RandomNumber.GenerateRandom(1, (int)LocationEmote.GotHurt);
            }
            else if (rand == (int)TypeEmote.Victory)
            {
                rand = 0;
                itemEmote = RandomNumber.GenerateRandom(1, (int)LocationEmote.AreaGameCardPicked);
            }
            MessageDispatcher.SendMessage(gameObject, recipient, EventID.OnCreateEmote.ToString(), new int[] { rand , itemEmote} , EnumMessageDelay.IMMEDIATE);
        }
    }


    protected override void OnEndSummon()
    {
        // Marks the tower summon as finished and sets the animation speed back to normal. Unlike
        // the base version, it does not play idle.
        Singleton<GuiLevelController>.Instance.IsDoneSummonTower = true;
        AnimationCharacter.SkeletonCharacter.timeScale = 1;

        // Only during the tutorial, and only for the enemy tower, the "Tutorial" animation loops
        // and the mesh moves to the "UI1" sorting layer.
        if (Singleton<TutorialController>.Instance != null && this == Singleton<GuiLevelController>.Instance.GetTowerEnemy)
        {
            AnimationCharacter.PlayAnimationWithName("Tutorial", true, 0.7f);
            transform.GetComponent<MeshRenderer>().sortingLayerName = "UI1";
        }
            
    }
}
