/*
 * Attack ability for the enemy-9 type: on each damage call it applies the side effect and, if
 * enabled, a delayed camera shake, then spawns the effect object and deals damage only when the AI
 * has targets.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using MEC;

public class AttackEnemy9Controller : AttackControllerCharacter
{
    public override void OnDamage(AiEnemyController aiEnemy)
    {
        SideEffectCreate(aiEnemy);
        // Both shake flags must be set; the delayed call is tied to this gameObject.
        if (isShakeOnAttack && isShakeOnDamage)
        {
            Timing.CallDelayed(durationDelayShake, () =>
            {
                ProCamera2DShake.Instance.Shake(ProCamera2DShake.Instance.ShakePresets[(int)kindShake]);
            }, gameObject);
        }

        // The side effect and shake have already run, so they happen even when there are no
        // targets.
        if (aiEnemy.MultipleTargets.Count <= 0) return;

        ObjectEffectCreate();
        ImpactDamage(aiEnemy);
    }
}
