/*
 * Casts a healing area on the caster's own side. Active reads area, duration and percent per
 * second from the caster's level row and draws a ring sized from the area. It plays the attack
 * animation, then despawns once that animation ends. After TimeDelayCallActive it sends each unit
 * in the area a healing message carrying the duration and percentage.
 */
using UnityEngine;
using com.ootii.Messages;
using MEC;
public class HealthSpell : BaseSpell
{
    private const int ID_ENEMY_HEALINGSPELL = 26;

    public float TimeDelayCallActive;
    public GameObject CircleMagicLock;

    private float DurationHealing;
    private float PercentHealthPerSecond;

    public override void Active(KindOfEnemy kindOfEnemy, Vector2 point)
    {
        base.Active(kindOfEnemy, point);

        // Level row fields: property 0 is the area, property 1 the duration and property 2 the
        // percent healed per second.
        EnemyDataFollowLevel spellData = Gamemanager.Instance.EnemyDataFollowLevels[ID_ENEMY_HEALINGSPELL][(int)character.Data.EnemyLevel - 1];

        // The ring is only added when a prefab is assigned and the spell has no children yet, so
        // reuse does not stack rings.
        if (CircleMagicLock != null && transform.childCount == 0)
        {
            var go = Instantiate(CircleMagicLock, transform);
            go.transform.localScale = new Vector3(spellData.properties[0].value / CoefficientScale, spellData.properties[0].value / CoefficientScale, 1);
            go.name = "NatureHealing";
        }
        DurationHealing = spellData.properties[1].value;
        PercentHealthPerSecond = spellData.properties[2].value;


        PlayAbilitySfx();

        AnimationCharacter.PlayAttack();


        // The despawn waits for the attack animation's length and is tied to gameObject, so MEC
        // ends it with the object.
        Timing.CallDelayed(AnimationCharacter.GetDurationAnimation(AnimationCharacter.AttackName), () =>
        {
            if (gameObject != null)
                DeSpawnCollection();

        }, gameObject);


        Timing.CallDelayed(TimeDelayCallActive, () =>
        {
            // GetTargetes takes the side opposite the kind it is given, so the kind is flipped to
            // reach the caster's own units; area comes from property 0.
            GetTargetes(MultipleTargets, character.Data.CharacterTargetAttacks,
                     (kindOfEnemy == KindOfEnemy.Player) ? KindOfEnemy.Enemy : KindOfEnemy.Player, spellData.properties[0].value);

            foreach (var t in MultipleTargets.ToArray())
            {
                // The payload order is duration then percent. HolySunflowerSpell sends its pair in
                // the reverse order, so each receiver must read its own layout.
                MessageDispatcher.SendMessage(gameObject, t.gameObject, EventID.OnHealing.ToString(), new float[] { DurationHealing, PercentHealthPerSecond }, EnumMessageDelay.IMMEDIATE);
            }
        });
    }


}
