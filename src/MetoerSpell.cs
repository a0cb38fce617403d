/*
 * Casts a damaging area spell. Active sizes a ring from the area in the caster's level row and
 * schedules a camera shake after DelayTimeShakeCamera. It plays the attack animation and despawns
 * when that animation ends. After TimeDelayCallActive it sends a damage message to each target in
 * the area.
 */
using UnityEngine;
using com.ootii.Messages;
using MEC;
public class MetoerSpell : BaseSpell
{
    private const int ID_ENEMY_THUNDERSPELL = 17;

    public float TimeDelayCallActive;
    public GameObject circleMagicLockThunder;

    [Header("Shake")]
    public float DelayTimeShakeCamera;

    
    public override void Active(KindOfEnemy kindOfEnemy, Vector2 point)
    {
        base.Active(kindOfEnemy, point);

        // Only property 0, the area, is read from level row 17.
        var areaAttack = Gamemanager.Instance.EnemyDataFollowLevels[ID_ENEMY_THUNDERSPELL][(int)character.Data.EnemyLevel - 1].properties[0].value;

        if (transform.childCount == 0)
        {
            var go = Instantiate(circleMagicLockThunder,transform);
            // The ring's scale is the area divided by CoefficientScale, with z fixed at 1.
            go.transform.localScale = new Vector3(areaAttack / CoefficientScale, areaAttack / CoefficientScale,1);
            go.name = "MagicThunder";
        }
        // The shake is tied to gameObject, so it does not fire once the object is gone.
        Timing.CallDelayed(DelayTimeShakeCamera, () =>
        {


            GuiLevelController.Instance.Shake(KindShake.ShakeExplosion);


        }, gameObject);

        PlayAbilitySfx();

        AnimationCharacter.PlayAttack();
        Timing.CallDelayed(AnimationCharacter.GetDurationAnimation(AnimationCharacter.AttackName), () =>
        {
            if (gameObject != null)
                DeSpawnCollection();
        }, gameObject);

        Timing.CallDelayed(TimeDelayCallActive, () =>
        {
            GetTargetes(MultipleTargets, character.Data.CharacterTargetAttacks,kindOfEnemy, areaAttack);
            foreach (var t in MultipleTargets.ToArray())
            {
                // The payload is the caster character itself, not a number, so the receiver works
                // out damage from the caster.
                MessageDispatcher.SendMessage(gameObject, t.gameObject, EventID.OnDamage.ToString(), character, EnumMessageDelay.IMMEDIATE);
            }
        });
    }
}
