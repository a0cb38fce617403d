/*
 * Launches a barrel from the caster's tower along a cubic Bezier arc and summons a group of units
 * where it lands. Active first clamps the landing x against the opposing start point and the
 * carried unit's attack range. It then builds the curve and leaves the landing work to the curve's
 * completion callback. That callback calls CreateGoblin, which reads the unit count from the
 * caster's level row and lines the units up along x. Touching a wall stops the curve's coroutine.
 */
using UnityEngine;
using DG.Tweening;
using MEC;
using ELRERIA;
public class BarrellSpell : BaseSpell
{
    public AudioSEStruct AudioSummon;

    private const int ID_ENEMY_BARRELLSPELL = 45;

    public int IdCharacterInBarrel;

    Vector2 destination;

    public BezierExtension Bezier;

    public override void Active(KindOfEnemy kindOfEnemy, Vector2 point)
    {
        SoundManager.Instance.PlaySoundEffect(AudioSummon.Name, AudioSummon.Volume, AudioSummon.TimeDelay);
        float disPoint = 0;
        base.Active(kindOfEnemy, point);
        // The clamp side comes from the character's own kind, not the kindOfEnemy argument used
        // later for the tower and mirroring.
        switch (character.Data.KindOfEnemy)
        {
            case KindOfEnemy.Enemy:
                // The landing x is kept at or beyond player start x plus the carried unit's range.
                // For example, a start x of 2 and a range of 3 give 5, so a requested x of 4
                // becomes 5 while 7 stays 7.
                disPoint = Gamemanager.Instance.ConstantValue.player_start_point[0] + Gamemanager.Instance.Enemydata[IdCharacterInBarrel].RangeAttack;

                destination = new Vector3(point.x <= disPoint ? disPoint : point.x, point.y, 0);

                break;

            case KindOfEnemy.Player:
                // This mirrors the enemy case, keeping the landing x at or below enemy start x
                // minus the range. A start x of 20 and a range of 3 give 17, so a requested x of
                // 19 becomes 17.
                disPoint = Gamemanager.Instance.ConstantValue.enemy_start_point[0] - Gamemanager.Instance.Enemydata[IdCharacterInBarrel].RangeAttack;

                destination = new Vector3(point.x >= disPoint ? disPoint : point.x, point.y, 0);

                break;
        }

        // The curve parameter is reset so a reused barrel starts again from the tower.
        Bezier.T = 0;

        // The arc starts at the local x of the kindOfEnemy side's tower; any kind other than
        // Player selects the Enemy tower.
        var x = Gamemanager.Instance.GetTowerTranform(kindOfEnemy == KindOfEnemy.Player ? KindOfEnemy.Player : KindOfEnemy.Enemy).localPosition.x;

        // Both control points sit at height 12, half of |destination.x + x| to each side, with
        // signs set by Direction. For example, a tower x of -10 and a destination x of 4 give 3,
        // so with Direction 1 the control points are (-3,12) and (3,12).
        Bezier.Setup(new Vector2(x, 3.78f),
        new Vector2(-(Mathf.Abs(destination.x + x) / 2) * (int)character.Data.Direction, 12f),
        new Vector2((Mathf.Abs(destination.x + x) / 2) * (int)character.Data.Direction, 12f),
        destination);

        // This runs after Setup, so outside arena mode only the summon position for an enemy
        // caster is mirrored: 5 becomes -5, while the curve keeps the unmirrored end.
        if (Config.GameplayType != GAMEPLAY_TYPE.ARENA && kindOfEnemy == KindOfEnemy.Enemy)
            destination = new Vector2(destination.x * -1, destination.y);
        Bezier.DoBezier3Curve(() =>
        {
            PlayAbilitySfx();
            transform.localRotation = new Quaternion(0, 0, 0, 0);
            CreateGoblin(destination);
            AnimationCharacter.PlayDeath(true);
        }, character.Data.Direction);
    }
    protected override void OnTriggerEnter2D(Collider2D other)
    {
        switch (other.gameObject.tag)
        {
            case "Wall":
                Timing.KillCoroutines(Bezier.Handle);
                break;

        }
    }


    void CreateGoblin(Vector2 point)
    {
        // The level row is indexed by level minus one, so level 1 reads row 0; property 0 holds
        // how many units to spawn.
        var numberUnitToSpawn = (int)Gamemanager.Instance.EnemyDataFollowLevels[ID_ENEMY_BARRELLSPELL][(int)character.Data.EnemyLevel - 1].properties[0].value;
        var timedelay = (int)Gamemanager.Instance.EnemyDataFollowLevels[ID_ENEMY_BARRELLSPELL][(int)character.Data.EnemyLevel - 1].properties[1].value;

        for (int i = 0; i < numberUnitToSpawn; i++)
        {
            // Unit i is placed i units left of the landing point, so three units at x 5 appear at
            // 5, 4 and 3. Each carries the caster's kind, level and GenID.
            GamePlayDataController.Instance.RequestSummonUnit(IdCharacterInBarrel, new Vector2(point.x - i, point.y), character.Data.KindOfEnemy, (int)character.Data.EnemyLevel, character.GenID);
        }
    }
}
