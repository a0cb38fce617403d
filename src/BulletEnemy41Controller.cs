using UnityEngine;

/// <summary>
/// The dragon's fire drop: pushed in a straight line by ForceBullet, hurting what it touches on the
/// way unless TurnOffDamage makes it a harmless side drop.
/// </summary>
public class BulletEnemy41Controller : BulletController
{
    public bool TurnOffDamage;

    private Vector3 velocity;

    /// <summary>
    /// Sends the bullet along direction at velocity world units per second.
    /// </summary>
    public void ForceBullet(Vector3 direction, float velocity)
    {
        this.velocity = direction.normalized * velocity;
    }

    protected override void Update()
    {
        base.Update();
        transform.position += velocity * Time.deltaTime;
    }

    protected override void Colliding(Collider2D collider)
    {
        if (TurnOffDamage)
        {
            return;
        }
        base.Colliding(collider);
    }
}
