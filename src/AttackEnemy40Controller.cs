/*
 * Draws a breath beam from the unit to its first target and keeps damaging that target while the
 * beam's damage and width ramp up. CreateBreathDragon deals one immediate hit and starts three
 * UniRx streams: the damage ramp and the tracking check in GrowthBreath, and repeated damage
 * messages in IntervalDamageBreath. isActive marks a beam in progress. Update stops the streams on
 * pause and sets mark so that UnPause restarts them. Cancle and RemoveBreath end the beam, restore
 * AttackDamge from baseDamageBreath and hide the visuals.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DigitalRuby.ThunderAndLightning;
using MEC;
using NaughtyAttributes;
using com.ootii.Messages;
using System;
using UniRx;
using UnityEngine;
public class AttackEnemy40Controller : AttackControllerCharacter
{
    [BoxGroup("Coefficient")]
    public float CoefficientDamage;
    [BoxGroup("Coefficient")]
    public float MinisecondIntervalInCreateDamage;
    [BoxGroup("Coefficient")]
    public float PercentDamageIncreateEachTime;
    [Header("Setting")]
    public LineRenderer BeamLine;
    public GameObject BeamEnd;
    public float MilisecondBetweenAttackContinuous;
    public int MilisecondChecking = 60;
    public float BreathEndOffset = 1f;
    public float BreathSpeed = 8f;
    public float BreathLengthScale = 3f;
    public float WidthBreathStart = 1.5f;
    public float MaxBreathWidth = 3f;
    public bool isActive = false;
    private IDisposable disposableBreath;
    private IDisposable disposableUpdateDamage;
    private IDisposable disposableAttackTarget;
    private IDisposable dispose;
    /// <summary>
    /// AttackDamge as it was when the beam started. The ramp multiplies the character's data value
    /// directly, so RemoveBreath restores it from here.
    /// </summary>
    private float baseDamageBreath;
    private Transform currentTarget;
    /// <summary>
    /// Set when a pause interrupts an active beam, so UnPause knows to resume it.
    /// </summary>
    private bool mark;
    public override void OnBullet(AiEnemyController aiEnemy)
    {

        if (StaticDatagame.IsPause || aiEnemy.StateEquals(EnemyStates.CharacterConditions.Dead)
            || aiEnemy.StateEquals(EnemyStates.CharacterConditions.Frozen))
        {
            return;
        }
        if (aiEnemy.MultipleTargets.Count == 0)
        {
            aiEnemy.ChangeStateCharacter(EnemyStates.CharacterConditions.Moving);
            return;
        }
        aiEnemy.AnimationCharacter.PlayAnimationWithName(aiEnemy.AnimationCharacter.SkillName);

        CreateBreathDragon(aiEnemy);
    }
    public override void OnDamage(AiEnemyController aiEnemy)
    {
        // Needs at least one target; the first entry receives the message with this Character as
        // its payload.
        MessageDispatcher.SendMessage(gameObject, aiEnemy.MultipleTargets[0].gameObject, EventID.OnDamage.ToString(), aiEnemy.Character, EnumMessageDelay.IMMEDIATE);
    }
    private void Update()
    {
        // Disposable only stops the streams. The beam stays visible, and AttackDamge keeps its
        // growth until the beam is resumed or removed.
        if (StaticDatagame.IsPause && isActive)
        {
            isActive = false;
            mark = true;
            Disposable();
        }
    }
    public override void UnPause(AiEnemyController aiEnemy)
    {
        if (mark)
        {
            mark = false;
            isActive = true;
            // The target list may have emptied during the pause, so the beam is ended instead of
            // indexing an empty list.
            if (aiEnemy.MultipleTargets.Count == 0)
            {
                Cancle(aiEnemy);
                return;
            }
            GrowthBreath(aiEnemy);
            var targethealth = aiEnemy.MultipleTargets[0].GetComponent<Health>();
            if (targethealth)
            {
                targethealth?.Damage((int)(float)aiEnemy.Character.Data.AttackDamge, false);
                IntervalDamageBreath(targethealth, aiEnemy);
            }

        }
    }
    public void CreateBreathDragon(AiEnemyController aiEnemy)
    {
        // Only one beam at a time: a call while one is active does nothing.
        if (isActive)
        {
            return;
        }
        if (aiEnemy.MultipleTargets.Count == 0)
        {
            currentTarget = null;
            return;
        }
        isActive = true;
        var targethealth = aiEnemy.MultipleTargets[0].GetComponent<Health>();
        currentTarget = aiEnemy.MultipleTargets[0];
        baseDamageBreath = aiEnemy.Character.Data.AttackDamge;
        // The mouth point is BulletPosition's local x scaled by the integer value of KindOfEnemy,
        // plus this object's local position. Each tracking tick recomputes it with the same
        // formula.
        Vector3 start = new Vector2(BulletPosition.transform.localPosition.x * (int)aiEnemy.Character.Data.KindOfEnemy + transform.localPosition.x, BulletPosition.transform.localPosition.y + transform.localPosition.y);
        Vector3 end = aiEnemy.MultipleTargets[0].GetComponent<Character>().CharacterUI.endLightning.transform.position;
        BeamEnd.transform.position = end;
        BeamEnd.transform.LookAt(ObjectEffectAttack.transform.position);
        BeamEnd.SetActive(true);
        ObjectEffectAttack.transform.LookAt(BeamEnd.transform.position);
        BeamLine.SetPosition(0, start);
        BeamLine.SetPosition(1, end);
        BeamLine.gameObject.SetActive(true);
        ObjectEffectAttack.gameObject.SetActive(true);
        GrowthBreath(aiEnemy);
        // Towers get a per-frame health watch that ends the beam at zero health. isActive is set
        // first so that Cancle runs RemoveBreath's visual cleanup.
        if (currentTarget.gameObject.CompareTag("Tower"))
        {
            dispose?.Dispose();
            dispose = Observable.EveryUpdate().Subscribe(_ =>
            {
                if ((int)targethealth.CurrentHealth.Value <= 0)
                {
                    isActive = true;
                    Cancle(aiEnemy);
                    dispose.Dispose();
                }
            }).AddTo(gameObject);
        }
        if (targethealth)
        {
            targethealth?.Damage((int)(float)aiEnemy.Character.Data.AttackDamge, false);
            IntervalDamageBreath(targethealth, aiEnemy);
        }
    }
    public void IntervalDamageBreath(Health targethealth, AiEnemyController aiEnemy)
    {
        // Not tied to the GameObject's lifetime; it is stopped only through
        // disposableAttackTarget. Once the target's health reaches zero, messages stop but the
        // timer keeps ticking.
        disposableAttackTarget = Observable.Interval(TimeSpan.FromMilliseconds(MilisecondBetweenAttackContinuous)).Subscribe(_ =>
        {
            if (targethealth != null && (int)targethealth.CurrentHealth.Value > 0)
            {
                MessageDispatcher.SendMessage(gameObject, targethealth.gameObject, EventID.OnDamage.ToString(), aiEnemy.Character, EnumMessageDelay.IMMEDIATE);

            }
        });
    }
    public void GrowthBreath(AiEnemyController aiEnemy)
    {
        // Each tick raises AttackDamge by PercentDamageIncreateEachTime percent until it reaches
        // CoefficientDamage times the base. With base 100, coefficient 2 and 10 percent, seven
        // ticks give 194.87, still below 200, so an eighth tick gives 214.36, past the cap. Width
        // grows by 0.15 per tick only while damage grows.
        disposableUpdateDamage = Observable.Interval(TimeSpan.FromMilliseconds(MinisecondIntervalInCreateDamage))
            .Subscribe(_ =>
            {
                if (aiEnemy.Character.Data.AttackDamge <
                CoefficientDamage * baseDamageBreath)
                {
                    aiEnemy.Character.Data.AttackDamge *= (1 + PercentDamageIncreateEachTime / 100);
                    if (WidthBreathStart < MaxBreathWidth)
                    {
                        WidthBreathStart += 0.15f;
                    }
                    else
                    {
                        WidthBreathStart = MaxBreathWidth;
                    }
                }
            }, () =>
            {
                aiEnemy.Character.Data.AttackDamge = baseDamageBreath;
                WidthBreathStart = 1.5f;
                disposableUpdateDamage.Dispose();
            }).AddTo(gameObject);
        // The beam follows the target only while it is still MultipleTargets[0]; an empty list or
        // a different first target ends the beam.
        disposableBreath = Observable.Interval(TimeSpan.FromMilliseconds(MilisecondChecking)).Subscribe(_ =>
        {
            if (aiEnemy.MultipleTargets.Count == 0)
            {
                Cancle(aiEnemy);
                return;
            }
            if (aiEnemy.MultipleTargets[0] == currentTarget)
            {
                BreathInDirection(new Vector2(BulletPosition.transform.localPosition.x * (int)aiEnemy.Character.Data.KindOfEnemy + transform.localPosition.x, BulletPosition.transform.localPosition.y + transform.localPosition.y), aiEnemy.MultipleTargets[0].GetComponent<Character>().CharacterUI.endLightning.transform.position);
            }
            else
            {
                Cancle(aiEnemy);
            }
        }, () =>
        {
            Cancle(aiEnemy);
        }).AddTo(gameObject);
    }
    /// <summary>
    /// If anything throws, the tracking stream is still disposed so that it stops calling back.
    /// </summary>
    private void Cancle(AiEnemyController aiEnemy)
    {
        try
        {
            OnEndAttack(aiEnemy);
            if (isActive)
            {
                RemoveBreath(aiEnemy.Character);
            }
            disposableBreath?.Dispose();
        }
        catch (Exception)
        {
            disposableBreath?.Dispose();
        }

    }
    private void OnDisable()
    {
        if (isActive)
        {
            RemoveBreath(GetComponent<Character>());
        }
    }
    void BreathInDirection(Vector2 start, Vector2 dir)
    {
        BeamLine.positionCount = 2;
        BeamLine.SetPosition(0, start);
        BeamEnd.transform.position = dir;
        BeamLine.SetPosition(1, dir);
        ObjectEffectAttack.transform.LookAt(BeamEnd.transform.position);
        BeamEnd.transform.LookAt(ObjectEffectAttack.transform.position);
        float distance = Vector3.Distance(start, dir);
        // Tiles the texture once per BreathLengthScale units: a 6-unit beam with scale 3 repeats
        // it twice. sharedMaterial is changed, so every renderer using that material gets the new
        // scale and scroll.
        BeamLine.sharedMaterial.mainTextureScale = new Vector2((distance / BreathLengthScale),1f);
        // Called from the tracking stream rather than every frame, so the last frame's deltaTime
        // drives each scroll step.
        BeamLine.sharedMaterial.mainTextureOffset -= new Vector2(Time.deltaTime * BreathSpeed, 0);
        BeamLine.startWidth = WidthBreathStart;
        BeamLine.endWidth = WidthBreathStart;
    }
    public void Disposable()
    {
        disposableUpdateDamage?.Dispose();
        disposableBreath?.Dispose();
        disposableAttackTarget?.Dispose();
    }
    public void RemoveBreath(Character character)
    {
        try
        {
            // disposableUpdateDamage is non-null only once a ramp has started, so damage and width
            // are reset only in that case.
            if (disposableUpdateDamage != null)
            {
                character.Data.AttackDamge = baseDamageBreath;
                WidthBreathStart = 1.5f;
                disposableUpdateDamage.Dispose();
            }
            disposableBreath?.Dispose();
            disposableAttackTarget?.Dispose();
            dispose?.Dispose();
            if (isActive)
            {
                BeamLine.gameObject.SetActive(false);
                ObjectEffectAttack.gameObject.SetActive(false);
                BeamEnd.gameObject.SetActive(false);
                BeamEnd.transform.LookAt(ObjectEffectAttack.transform);
                // Both line ends and the end marker collapse onto the mouth position before
                // isActive is cleared.
                Vector3 pos = BulletPosition.transform.localPosition + transform.localPosition;
                BeamLine.SetPosition(0, pos);
                BeamLine.SetPosition(1, pos);
                BeamEnd.transform.position = pos;
                ObjectEffectAttack.transform.LookAt(BeamEnd.transform);
                isActive = false;
            }
        }
        catch (Exception)
        {

        }

    }
}
