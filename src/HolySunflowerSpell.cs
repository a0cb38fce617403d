/*
 * Casts a boosting area on the caster's own side. Active reads area, duration and percent from
 * level row 27 and sizes a ring from the area. It plays the attack animation and despawns when
 * that animation ends. After TimeDelayCallActive it sends each unit in the area a berserk message.
 */
using UnityEngine;
using com.ootii.Messages;
using MEC;
public class HolySunflowerSpell : BaseSpell
{
    private const int ID_ENEMY_HEALINGSPELL = 27;

    public float TimeDelayCallActive;
    public GameObject CircleMagicLock;

    private float DurationBoost;
    private float PercentBoost;

    public override void Active(KindOfEnemy kindOfEnemy, Vector2 point)
    {
        base.Active(kindOfEnemy, point);

        // Property 0 is the area, property 1 the boost duration and property 2 the boost percent.
        EnemyDataFollowLevel spellData = Gamemanager.Instance.EnemyDataFollowLevels[ID_ENEMY_HEALINGSPELL][(int)character.Data.EnemyLevel - 1];

        // Unlike HealthSpell, the ring prefab is not checked for null before being instantiated.
        if (transform.childCount == 0)
        {
            var go = Instantiate(CircleMagicLock, transform);
            go.transform.localScale = new Vector3(spellData.properties[0].value / CoefficientScale, spellData.properties[0].value / CoefficientScale);
            go.name = "Sunflower";
        }

        DurationBoost = spellData.properties[1].value;
        PercentBoost = spellData.properties[2].value;

        PlayAbilitySfx();

        AnimationCharacter.PlayAttack();


        Timing.CallDelayed(AnimationCharacter.GetDurationAnimation(AnimationCharacter.AttackName), () =>
        {

            if (gameObject != null)
                DeSpawnCollection();
        }, gameObject);

        Timing.CallDelayed(TimeDelayCallActive, () =>
        {
            // The kind is flipped for the same reason as in HealthSpell, so the caster's own units
            // are reached.
            GetTargetes(MultipleTargets, character.Data.CharacterTargetAttacks,
                    (kindOfEnemy == KindOfEnemy.Player) ? KindOfEnemy.Enemy : KindOfEnemy.Player, spellData.properties[0].value);

            foreach (var t in MultipleTargets.ToArray())
            {
                // The payload order is percent first, then duration.
                MessageDispatcher.SendMessage(gameObject, t.gameObject, EventID.OnBerserk.ToString(), new float[] { PercentBoost, DurationBoost }, EnumMessageDelay.IMMEDIATE);
            }
        });
    }


}
