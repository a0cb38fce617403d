using UnityEngine;

/// <summary>
/// A projectile of a ranged unit or tower; its hit is the DamageOnTouch one, on behalf of the
/// shooter. Init only ties it to the shooter and ends it after time seconds (for strikes placed
/// straight where they land). Fire also sends it homing at the shooter's front target, which it
/// hits on arrival.
/// </summary>
public class BulletController : DamageOnTouch
{
    public float Speed = 30f;
    /// <summary>Seconds the bullet lives at most.</summary>
    public float time = 3f;

    private Transform target;
    private bool isFired;

    public void Init(AiEnemyController aiEnemy)
    {
        Character = aiEnemy.Character;
        Destroy(gameObject, time);
    }

    public void Fire(AiEnemyController aiEnemy)
    {
        Init(aiEnemy);
        if (aiEnemy.MultipleTargets.Count > 0)
        {
            target = aiEnemy.MultipleTargets[0];
            isFired = true;
        }
    }

    protected virtual void Update()
    {
        if (!isFired)
        {
            return;
        }
        // A target that died or went back to its pool on the way is not hit.
        if (target == null || !target.gameObject.activeInHierarchy)
        {
            isFired = false;
            Destroy(gameObject);
            return;
        }

        transform.position = Vector3.MoveTowards(transform.position, target.position, Speed * Time.deltaTime);
        if (transform.position == target.position)
        {
            isFired = false;
            Destroy(gameObject);
            // The hit lands only while the shooter still aims at this target (DamageOnTouch hits
            // the shooter's first target only); a shooter that died or lost all targets misses.
            var shooter = Character != null ? Character.GetComponent<AiEnemyController>() : null;
            var targetCollider = target.GetComponent<Collider2D>();
            if (targetCollider != null && shooter != null && shooter.MultipleTargets.Count > 0)
            {
                OnTriggerEnter2D(targetCollider);
            }
        }
    }
}
