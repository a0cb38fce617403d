/*
 * Applies timed status effects to one character and undoes them when they expire: speed and damage
 * buffs, poison, healing, stun, slow, knockback, a side-switching enchant and freeze. Most public
 * methods first ignore objects tagged "Tower" and check that the AI controller is not dead. They
 * then change the character's multipliers or AI state, register a status with Gamemanager and show
 * an icon through CreateEffect. Expiry runs through MEC delayed calls or coroutines, or through
 * InvokeRepeating on a named method that counts down a duration field. Initial must run before any
 * effect, because every method reads the character and aiEnemy fields it sets.
 */
using System.Collections;
using System.Collections.Generic;
using MEC;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using UniRx.Async;
using Spine.Unity;
public class CharacterEffectReceiver : MonoBehaviour
{
    Character character;
    float stunDuration;
    float freezeDuration;
    float poisonDuration;
    /// <summary>
    /// Seconds between poison ticks; PoisonDamage also subtracts it from poisonDuration on each
    /// tick.
    /// </summary>
    float poisonSequence;
    float poisonDamage;
    float slowDuration;
    float knockBackDistance;
    float knockBackDuration;
    float enchantDuration;
    /// <summary>
    /// World x position when the current knockback started; KnockBackProcess stops once the
    /// character has moved knockBackDistance away from it.
    /// </summary>
    float positionStartKnocback;
    AiEnemyController aiEnemy;
    /// <summary>
    /// Knockback speed in units per second, multiplied by Time.deltaTime on each step.
    /// </summary>
    float speedKnockBack = 30;
    /// <summary>
    /// Divided by the freeze duration to set the freeze effect's animation time scale; for example,
    /// a 5.266 second freeze gives a time scale of 0.5.
    /// </summary>
    float FROZEN_SPELL_DURATION = 2.633f;
    /// <summary>
    /// Kept so that a new stun or freeze can kill the countdown already running before starting
    /// another.
    /// </summary>
    public CoroutineHandle handleStun, handleFreeze;
    public float StunDuration { get { return stunDuration; } set { stunDuration = value; } }
    /// <summary>
    /// Must be called before any effect method; it takes the AiEnemyController from the character's
    /// own object.
    /// </summary>
    public void Initial(Character character)
    {
        this.character = character;
        aiEnemy = character.GetComponent<AiEnemyController>();
    }
    /// <summary>
    /// Cancels every InvokeRepeating loop on this behaviour (poison, slow, knockback, enchant); the
    /// end-of-effect cleanup in those methods does not run because of this.
    /// </summary>
    private void OnDisable()
    {
        CancelInvoke();
    }
    /// <summary>
    /// buffValue is a percentage, so 25 sets both speed multipliers to 1.25, and the Spine time
    /// scale follows attack speed. If the SPEED status is already present the call returns, so a
    /// second buff during an active one does not refresh it.
    /// </summary>
    public async void Berserk(float buffValue, float buffDuration, bool isSpell = false)
    {
        if (gameObject.tag.Equals("Tower"))
            return;
        if (Gamemanager.Instance.CheckStatus(EnemyStates.CharacterStatus.SPEED, character))
            return;
        bool check = false;
        if (!aiEnemy.StateEquals(EnemyStates.CharacterConditions.Dead))
        {
            character.attackSpeedMutiple = 1 + (buffValue / 100);
            character.moveSpeedMutiple = 1 + (buffValue / 100);
            GetComponent<SkeletonAnimation>().timeScale = character.attackSpeedMutiple;
            Gamemanager.Instance.AddStatus(EnemyStates.CharacterStatus.SPEED, character);
            await CreateEffect("atk_speed", GuiLevelController.Instance.GameplaySetting.EffectData.AttackSpeedEffectIcon, buffDuration, false);
            await CreateEffect("move_speed", GuiLevelController.Instance.GameplaySetting.EffectData.MoveSpeedEffectIcon, buffDuration, false);
            // After buffDuration, removes both icons and resets the multipliers to 1, but only if
            // the character still has data and is not dead.
            Timing.CallDelayed(buffDuration, () =>
            {
                RemoveEffect("atk_speed", check, () => { });
                check = false;
                RemoveEffect("move_speed", check, () => { });
                if (character.Data != null && !aiEnemy.StateEquals(EnemyStates.CharacterConditions.Dead))
                {
                    character.attackSpeedMutiple = 1;
                    character.moveSpeedMutiple = 1;
                    GetComponent<SkeletonAnimation>().timeScale = character.attackSpeedMutiple;
                    Gamemanager.Instance.RemoveStatus(EnemyStates.CharacterStatus.SPEED, character);
                }
            }, gameObject);
        }
    }
    /// <summary>
    /// Same pattern as Berserk for damageMutiple under the POWERFUL status; a buffValue of 50 gives
    /// a multiplier of 1.5.
    /// </summary>
    public async void Fury(float buffValue, float buffDuration)
    {
        if (gameObject.tag.Equals("Tower"))
            return;
        if (Gamemanager.Instance.CheckStatus(EnemyStates.CharacterStatus.POWERFUL, character))
            return;

        bool check = false;
        if (!aiEnemy.StateEquals(EnemyStates.CharacterConditions.Dead))
        {
            character.damageMutiple = 1 + (buffValue / 100);
            Gamemanager.Instance.AddStatus(EnemyStates.CharacterStatus.POWERFUL, character);
            await CreateEffect("fury", GuiLevelController.Instance.GameplaySetting.EffectData.FuryEffectIcon, buffDuration, false);
            Timing.CallDelayed(buffDuration, () =>
            {
                RemoveEffect("fury", check, () => { });
                if (character.Data != null && !aiEnemy.StateEquals(EnemyStates.CharacterConditions.Dead))
                {
                    character.damageMutiple = 1;
                    Gamemanager.Instance.RemoveStatus(EnemyStates.CharacterStatus.POWERFUL, character);
                }

            }, gameObject);
        }
    }
    /// <summary>
    /// Has no dead check. Each call overwrites damage, duration and interval and restarts the tick
    /// loop, so reapplying poison refreshes it instead of stacking. Example: damage 10, duration 3,
    /// interval 1 ticks at 1, 2 and 3 seconds; poisonDuration drops to 2, 1 and then 0, so it deals
    /// two hits of 10 and the third tick ends the effect.
    /// </summary>
    public async void Poison(float damage, float duration, float sequence)
    {
        if (gameObject.tag.Equals("Tower"))
            return;
        await CreateEffect("poison", GuiLevelController.Instance.GameplaySetting.EffectData.PoisonEffectIcon);
        Gamemanager.Instance.AddStatus(EnemyStates.CharacterStatus.POISON, character);
        CancelInvoke("PoisonDamage");
        poisonDuration = duration;
        poisonSequence = sequence;
        poisonDamage = damage;
        InvokeRepeating("PoisonDamage", sequence, sequence);
    }
    /// <summary>
    /// Instant heal: the effect is parented to the character root and destroyed after 1.5 seconds,
    /// and Revive runs only after the effect has been created.
    /// </summary>
    public async void Healing(float value)
    {
        if (gameObject.tag.Equals("Tower"))
            return;
        if (!aiEnemy.StateEquals(EnemyStates.CharacterConditions.Dead))
        {
            await CreateEffect("healing", GuiLevelController.Instance.GameplaySetting.EffectData.BuffHealObject, 1.5f, true, true);
            character.GetComponent<Health>().Revive(value);
        }
    }
    /// <summary>
    /// Clears any previous heal icon, then has MEC call the instant overload with value roughly
    /// once per second for duration seconds. The icon is destroyed after duration.
    /// </summary>
    public async void Healing(float duration, float value)
    {
        if (gameObject.tag.Equals("Tower"))
            return;
        bool check = false;
        RemoveEffect("heal", check, () => { });
        Timing.CallPeriodically(value, duration, 1f, (m) =>
        {
            Healing(m);
        }, Segment.Update, gameObject, null);
        await CreateEffect("heal", GuiLevelController.Instance.GameplaySetting.EffectData.HealthEffectIcon, duration, false, true);
    }
    /// <summary>
    /// Shares the FROZEN status and Frozen AI state with Frozen. It stops the Spine animation by
    /// setting its time scale to 0. A new stun kills the running countdown and starts a fresh one,
    /// which is cancelled with this object.
    /// </summary>
    public async void Stun(float duration)
    {
        if (gameObject.tag.Equals("Tower"))
            return;
        if (!aiEnemy.StateEquals(EnemyStates.CharacterConditions.Dead))
        {
            Gamemanager.Instance.AddStatus(EnemyStates.CharacterStatus.FROZEN, character);
            if (!aiEnemy.StateEquals(EnemyStates.CharacterConditions.Frozen))
            {
                aiEnemy.ChangeStateCharacter(EnemyStates.CharacterConditions.Frozen);
            }
            GetComponent<SkeletonAnimation>().timeScale = 0;
            var effect = await CreateEffect("stun", GuiLevelController.Instance.GameplaySetting.EffectData.StunEffectIcon);
            // Spins the stun icon for the length of the stun.
            effect.GetComponent<ETFXRotation>().StartRotate(duration);
            Timing.KillCoroutines(handleStun);
            StunDuration = duration;
            handleStun = Timing.RunCoroutine(StunCooldownTime().CancelWith(gameObject));
        }
    }
    /// <summary>
    /// buffValue is a percentage reduction, so 30 sets both multipliers to 0.7. There is no status
    /// check, so reapplying overwrites the multipliers and restarts the 0.1 second countdown.
    /// </summary>
    public async void Slow(float buffValue, float duration)
    {
        if (gameObject.tag.Equals("Tower"))
            return;
        if (!aiEnemy.StateEquals(EnemyStates.CharacterConditions.Dead))
        {
            character.attackSpeedMutiple = 1 - (buffValue / 100);
            character.moveSpeedMutiple = 1 - (buffValue / 100);
            Gamemanager.Instance.AddStatus(EnemyStates.CharacterStatus.SLOW, character);
            await CreateEffect("slow", GuiLevelController.Instance.GameplaySetting.EffectData.SlowEffectIcon);
            GetComponent<SkeletonAnimation>().timeScale = character.attackSpeedMutiple;
            CancelInvoke("SlowCountTime");
            slowDuration = duration;
            InvokeRepeating("SlowCountTime", 0.1f, 0.1f);
        }
    }
    /// <summary>
    /// Records the start x and then repeats KnockBackProcess at the current frame's deltaTime, so
    /// steps happen roughly once per frame.
    /// </summary>
    public void KnockBack(float distance, float duration)
    {
        if (gameObject.tag.Equals("Tower"))
            return;
        if (!aiEnemy.StateEquals(EnemyStates.CharacterConditions.Dead))
        {
            knockBackDistance = distance;
            knockBackDuration = duration;
            positionStartKnocback = transform.position.x;
            InvokeRepeating("KnockBackProcess", 0f, Time.deltaTime);
        }
    }
    /// <summary>
    /// Returns while enchantDuration is still positive, so only one enchant can be active at a
    /// time. ChangeCharacterFrontLine runs here and again in EnchantProcess at expiry; the two
    /// calls flip the character's side and back and must stay paired.
    /// </summary>
    public async void Enchant(float duration)
    {
        if (gameObject.tag.Equals("Tower"))
            return;
        if (!aiEnemy.StateEquals(EnemyStates.CharacterConditions.Dead))
        {
            if (enchantDuration > 0)
                return;
            enchantDuration = duration;
            ChangeCharacterFrontLine();
            Gamemanager.Instance.AddStatus(EnemyStates.CharacterStatus.ENCHANT, character);
            await CreateEffect("enchant", GuiLevelController.Instance.GameplaySetting.EffectData.EnchantEffectIcon);
            CancelInvoke("EnchantProcess");
            enchantDuration = duration;
            InvokeRepeating("EnchantProcess", 0.1f, 0.1f);
        }
    }


    /// <summary>
    /// The freeze effect is parented to the character root and is not auto-destroyed;
    /// FreezeCooldownTime removes it by name.
    /// </summary>
    public async void Frozen(float duration)
    {
        if (gameObject.tag.Equals("Tower"))
            return;
        if (!aiEnemy.StateEquals(EnemyStates.CharacterConditions.Dead))
        {
            Gamemanager.Instance.AddStatus(EnemyStates.CharacterStatus.FROZEN, character);
            if (!aiEnemy.StateEquals(EnemyStates.CharacterConditions.Frozen))
            {
                aiEnemy.ChangeStateCharacter(EnemyStates.CharacterConditions.Frozen);
            }
            GetComponent<SkeletonAnimation>().timeScale = 0;
            var effect = await CreateEffect("frozen", GuiLevelController.Instance.GameplaySetting.EffectData.FreezeObject, 0, true);
            effect.GetComponent<SkeletonAnimation>().timeScale = FROZEN_SPELL_DURATION / duration;
            Timing.KillCoroutines(handleFreeze);
            freezeDuration = duration;
            handleFreeze = Timing.RunCoroutine(FreezeCooldownTime());
        }
    }
    /// <summary>
    /// Counts StunDuration down each frame and ends early if health reaches 0. If a freeze is still
    /// active, it leaves the FROZEN status, time scale and AI state for FreezeCooldownTime to
    /// restore.
    /// </summary>
    IEnumerator<float> StunCooldownTime()
    {
        bool check = false;
        while (StunDuration > 0 && character.Data.CurrentHealth > 0)
        {
            StunDuration -= Time.deltaTime;
            yield return 0f;
        }
        StunDuration = 0;
        RemoveEffect("stun", check, () => { });
        if (freezeDuration > 0)
            yield break;
        Gamemanager.Instance.RemoveStatus(EnemyStates.CharacterStatus.FROZEN, character);
        GetComponent<SkeletonAnimation>().timeScale = 1;
        if (character.Data.CurrentHealth > 0)
        {
            // Returns the AI to the state it had before being frozen, or to Dead if health ran
            // out.
            aiEnemy.ChangeStateCharacter(aiEnemy.Character.Data.State.PreviousState, null, true);
        }
        else
        {
            aiEnemy.ChangeStateCharacter(EnemyStates.CharacterConditions.Dead);
        }
    }
    /// <summary>
    /// Counts freezeDuration down each frame, then clears the freeze icon and status, restores the
    /// animation speed and returns the AI to its previous state or to Dead.
    /// </summary>
    IEnumerator<float> FreezeCooldownTime()
    {
        bool check = false;
        while (freezeDuration > 0 && character.Data.CurrentHealth > 0)
        {
            freezeDuration -= Time.deltaTime;
            yield return 0f;
        }
        freezeDuration = 0;
        RemoveEffect("frozen", check, () => { });
        Gamemanager.Instance.RemoveStatus(EnemyStates.CharacterStatus.FROZEN, character);
        GetComponent<SkeletonAnimation>().timeScale = 1;
        if (character.Data.CurrentHealth > 0)
        {
            aiEnemy.ChangeStateCharacter(aiEnemy.Character.Data.State.PreviousState, null, true);
        }
        else
        {
            aiEnemy.ChangeStateCharacter(EnemyStates.CharacterConditions.Dead);
        }
    }
    /// <summary>
    /// Runs every 0.1 seconds. When slowDuration drops below 0 or the character dies, it stops
    /// itself and resets both multipliers and the animation speed to 1.
    /// </summary>
    private void SlowCountTime()
    {
        bool check = false;
        slowDuration -= 0.1f;
        if (slowDuration < 0 || character.Data.CurrentHealth <= 0)
        {
            CancelInvoke("SlowCountTime");
            RemoveEffect("slow", check, () => { });
            Gamemanager.Instance.RemoveStatus(EnemyStates.CharacterStatus.SLOW, character);
            character.attackSpeedMutiple = 1;
            character.moveSpeedMutiple = 1;
            GetComponent<SkeletonAnimation>().timeScale = 1;
        }
    }
    /// <summary>
    /// Asks the UI to remove any existing element with the same name and waits until the removal
    /// callback sets wait, so the new effect appears only after the old one is gone. The instance
    /// is named after name so that RemoveEffect can find it later. Non-root effects go into the
    /// character's effect display; root effects are parented to the character with their local
    /// transform kept. time is used only when isDestroy is set.
    /// </summary>
    async UniTask<GameObject> CreateEffect(string name, GameObject prefab, float time = 0, bool isRootTransform = false, bool isDestroy = false)
    {
        var wait = false;


        RemoveEffect(name, wait, () => wait = true);
        await UniTask.WaitUntil(() => wait);
        var go = Instantiate(prefab);
        go.name = name;
       
        if (!isRootTransform)
        {
            character.CharacterUI.DisplayEffectRecive.AddElement(go.transform);
        }
        else
        {
            go.transform.SetParent(character.transform, false);
        }

        if (isDestroy)
        {
            Timing.CallDelayed(time, () => Destroy(go), gameObject);
        }
        return go;
    }
    /// <summary>
    /// Removes the named element from the character's effect display; callers other than
    /// CreateEffect pass an empty action.
    /// </summary>
    void RemoveEffect(string name, bool check, Action action)
    {
        character.CharacterUI.DisplayEffectRecive.ReduceElement(name, check, action);
    }
    /// <summary>
    /// Subtracts the interval before checking, so the tick that uses up the duration deals no
    /// damage. Damage is truncated to an int and ignores armor.
    /// </summary>
    void PoisonDamage()
    {
        bool check = false;
        poisonDuration -= poisonSequence;
        if (poisonDuration <= 0 || character.Data.CurrentHealth <= 0 || aiEnemy.StateEquals(EnemyStates.CharacterConditions.Dead))
        {
            CancelInvoke("PoisonDamage");
            RemoveEffect("poison", check, () => { });
            Gamemanager.Instance.RemoveStatus(EnemyStates.CharacterStatus.POISON, character);
            return;
        }
        aiEnemy.Health.Damage((int)poisonDamage, isIgnoreArmor: true);
    }
    /// <summary>
    /// The move after the limit check still runs on the call that cancels the loop, so the last
    /// step can slightly overshoot the distance. Each step moves against the character's Direction
    /// value and then clamps x between the player tower x and the enemy tower x.
    /// </summary>
    private void KnockBackProcess()
    {

        knockBackDuration -= Time.deltaTime;
        if (knockBackDuration <= 0 || character.Data.CurrentHealth <= 0 || Math.Abs(transform.position.x - positionStartKnocback) >= knockBackDistance)
        {
            CancelInvoke("KnockBackProcess");
        }
        transform.position += new Vector3(-((int)character.Data.Direction) * speedKnockBack, 0, 0) * Time.deltaTime;
        if (transform.position.x < (Gamemanager.Instance.ConstantValue.player_tower_position[0]))
        {
            transform.position = new Vector3(Gamemanager.Instance.ConstantValue.player_tower_position[0], transform.position.y, transform.position.z);
        }
        else if (transform.position.x > (Gamemanager.Instance.ConstantValue.enemy_tower_position[0]))
        {
            transform.position = new Vector3(Gamemanager.Instance.ConstantValue.enemy_tower_position[0], transform.position.y, transform.position.z);
        }
    }
    /// <summary>
    /// Runs every 0.1 seconds. When the duration drops below 0 it flips the character back to its
    /// original side and clears the ENCHANT status.
    /// </summary>
    private void EnchantProcess()
    {
        bool check = false;

        enchantDuration -= 0.1f;
        if (enchantDuration < 0)
        {
            CancelInvoke("EnchantProcess");
            RemoveEffect("enchant", check, () => { });
            ChangeCharacterFrontLine();
            Gamemanager.Instance.RemoveStatus(EnemyStates.CharacterStatus.ENCHANT, character);
        }
    }
    /// <summary>
    /// Swaps the character's faction and moving direction and moves its transform between
    /// Gamemanager's ground position lists. It also mirrors the x scale of this object and of the
    /// character's last child.
    /// </summary>
    void ChangeCharacterFrontLine()
    {
        if (character.Data.KindOfEnemy == KindOfEnemy.Enemy)
        {
            character.Data.KindOfEnemy = KindOfEnemy.Player;
        }
        else
        {
            character.Data.KindOfEnemy = KindOfEnemy.Enemy;
        }
        if (character.Data.Direction == MovingDirection.Left)
        {
            character.Data.Direction = MovingDirection.Right;
        }
        else
        {
            character.Data.Direction = MovingDirection.Left;
        }
        if (character.Data.KindOfEnemy == KindOfEnemy.Enemy)
        {

            Gamemanager.Instance.PlayerDataPosition[IECharacterLand.Ground].Remove(character.transform);
            Gamemanager.Instance.EnemyDataPosition[IECharacterLand.Ground].Add(character.transform);
        }
        else
        {
            Gamemanager.Instance.EnemyDataPosition[IECharacterLand.Ground].Remove(character.transform);
            Gamemanager.Instance.PlayerDataPosition[IECharacterLand.Ground].Add(character.transform);
        }

        // The scale flip checks for exactly 1, so any x scale other than 1 is set to 1.
        if (transform.localScale.x == 1)
        {
            transform.localScale = new Vector3(-1, 1, 1);
            character.transform.GetChild(character.transform.childCount - 1).localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            transform.localScale = new Vector3(1, 1, 1);
            character.transform.GetChild(character.transform.childCount - 1).localScale = new Vector3(1, 1, 1);
        }
    }
}
