/// <summary>
/// Camera shake kinds for gunfire, explosions, enemy attacks and tower hits.
/// </summary>
public enum KindShake
{
    ShakeShootGun,
    ShakeTowerExplosion,
    ShakeExplosion,
    ShakeEnemyAttack,
    ShakeHitTower
}
