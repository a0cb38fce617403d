/*
 * Moves an enemy along a Bezier curve toward its first target, with an optional lightning bolt
 * aimed at that target. OnStartAttack sets up the flight and starts a 20-second poll stored in
 * Handle. OnEndAttack stops that poll, sets the attack damage to the enemy's current health and
 * broadcasts an OnDamage message. OnDisable also stops the poll and shows the child that was
 * hidden at launch.
 */
using com.ootii.Messages;
using DigitalRuby.ThunderAndLightning;
using UnityEngine;
using MEC;

public class AttackEnemy48ControllerCharacter : AttackControllerCharacter
{
    public BezierExtension Bezier;

    public CoroutineHandle Handle;

    public override void OnStartAttack(AiEnemyController aiEnemy)
    {
        if (StaticDatagame.IsPause || aiEnemy.StateEquals(EnemyStates.CharacterConditions.Dead)
            || aiEnemy.StateEquals(EnemyStates.CharacterConditions.Frozen))
        {
            return;
        }

        // Only the first entry of MultipleTargets is used as the goal; with no targets the enemy
        // switches to Idle instead.
        if (aiEnemy.MultipleTargets?.Count > 0)
        {
            aiEnemy.Character.CharacterUI.RootDamageTextFloat.gameObject.SetActive(false);
            // Child 1 stays hidden during the flight and is shown again in OnDisable.
            transform.GetChild(1).gameObject.SetActive(false);
            aiEnemy.Character.countAttack++;
            aiEnemy.ChangeStateCharacter(EnemyStates.CharacterConditions.Attack, null, false);
            aiEnemy.HealthBar.HideHeathBar();
            aiEnemy.ImpactEffect.IsDisplayEffectHit = false;
            aiEnemy.IsCanAttack = false;
            PlayAbilitySfx();
            aiEnemy.StartScheduleCooldownTimeAttack((int)aiEnemy.Character.Data.CountDown);
            Bezier.T = 0;
            // Path: current local position, then a control point from Bezier.Value using the
            // target's CharacterLand, then the target position plus OffsetForTargetPosition.
            Bezier.Setup(transform.localPosition, 
                Bezier.Value(transform.localPosition,
                    aiEnemy.MultipleTargets[0].localPosition + Bezier.OffsetForTargetPosition,
                    aiEnemy.MultipleTargets[0].GetComponent<Character>().Data.CharacterLand),
                aiEnemy.MultipleTargets[0].localPosition+Bezier.OffsetForTargetPosition);
            Bezier.DoBezier2Curve();
            if (aiEnemy.Character.CharacterUI.startLightning != null)
            {
                aiEnemy.Character.CharacterUI.startLightning.gameObject.SetActive(true);
                GetComponentInChildren<LightningBoltPrefabScript>().Destination = aiEnemy.MultipleTargets[0].GetComponent<CharacterUI>().endLightning.gameObject;
            }
        }
        else
        {
            aiEnemy.ChangeStateCharacter(EnemyStates.CharacterConditions.Idle, null, true);
        }

        // This also runs when no targets were found, so the first tick then kills the poll and
        // calls OnDamage at once.
        Handle = Timing.CallContinuously(20, () =>
        {
            aiEnemy.Health.HideHealthBar();
            if (aiEnemy.MultipleTargets == null || aiEnemy.MultipleTargets.Count == 0)
            {
                Timing.KillCoroutines(Handle);
                OnDamage(aiEnemy);
            }
        });
    }

    public override void OnEndAttack(AiEnemyController aiEnemy)
    {
        Timing.KillCoroutines(Handle);
        OnDamage(aiEnemy);
        // The damage equals the enemy's remaining health, and the message sent next carries that
        // value.
        aiEnemy.Character.Data.AttackDamge = aiEnemy.Character.Data.CurrentHealth;
        MessageDispatcher.SendMessage(gameObject, gameObject,
           EventID.OnDamage.ToString(), aiEnemy.Character, EnumMessageDelay.IMMEDIATE);
        aiEnemy.HealthBar.HideHeathBar();
    }

    private void OnDisable()
    {
        Timing.KillCoroutines(Handle);
        transform.GetChild(1).gameObject.SetActive(true);
    }
}
