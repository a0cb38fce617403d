/*
 * Casts a freezing area spell. Active sizes a ring from the level row, plays the attack animation
 * and despawns the spell when that animation ends. On a separate timer set by TimeDelayCallActive,
 * it gathers targets in the area and sends each one a freeze message carrying the level's
 * duration. The two delayed calls run independently, so their relative timing depends on the
 * Inspector values.
 */
using UnityEngine;
using com.ootii.Messages;
using MEC;
public class FrozenSpell : BaseSpell
{
    private const int ID_ENEMY_FROZENSPELL = 25;

    public float TimeDelayCallActive;
    public GameObject CircleMagicLockThunder;
    private float durationFrozen;
    private const float DURATION_OZFROZEN = 2.633f;
    public float DurationFrozen
    {
        get
        {
            return durationFrozen;
        }

        set
        {
            durationFrozen = value;
        }
    }

    public override void Active(KindOfEnemy kindOfEnemy, Vector2 point)
    {
        base.Active(kindOfEnemy, point);

        // Level row fields: property 0 is the area and property 1 the freeze duration.
        EnemyDataFollowLevel spellData = Gamemanager.Instance.EnemyDataFollowLevels[ID_ENEMY_FROZENSPELL][(int)character.Data.EnemyLevel - 1];

        // The ring is only created when the spell has no children, so a reused spell keeps its
        // single ring. Its scale is the area divided by CoefficientScale.
        if (transform.childCount == 0)
        {
            var go = Instantiate(CircleMagicLockThunder, transform);
            go.transform.localScale = new Vector3(spellData.properties[0].value / CoefficientScale, spellData.properties[0].value / CoefficientScale);
            go.name = "MagicForzen";
        }

        // The duration is stored before the delayed call reads it.
        DurationFrozen = spellData.properties[1].value;
        PlayAbilitySfx();

        AnimationCharacter.PlayAttack();
        // Passing gameObject ties this call to the object's lifetime in MEC.
        Timing.CallDelayed(AnimationCharacter.GetDurationAnimation(AnimationCharacter.AttackName), () =>
        {
            if (gameObject != null)
                DeSpawnCollection();
        }, gameObject);
        Timing.CallDelayed(TimeDelayCallActive, () =>
        {
            // Unlike the healing spells, the kind is passed unflipped, so the search covers the
            // side GetTargetes picks for kindOfEnemy itself.
            GetTargetes(MultipleTargets, character.Data.CharacterTargetAttacks, kindOfEnemy, spellData.properties[0].value);

            // ToArray sends messages over a copy, so the list may change during sending without
            // breaking the loop.
            foreach (var t in MultipleTargets.ToArray())
            {
                MessageDispatcher.SendMessage(gameObject, t.gameObject, EventID.OnFrozen.ToString(), DurationFrozen, EnumMessageDelay.IMMEDIATE);
            }
        });
    }
}
