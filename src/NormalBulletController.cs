using UnityEngine;

/// <summary>
/// A fast bullet whose DontGoThroughThings reports the triggers it would skip between frames.
/// </summary>
public class NormalBulletController : BulletController
{
    public void AttachCollision(Collider2D collider)
    {
        OnTriggerEnter2D(collider);
    }
}
