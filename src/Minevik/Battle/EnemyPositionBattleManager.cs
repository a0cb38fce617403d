/*
 * Tracks the units standing on the battlefield for each side and derives x positions from them for
 * placing and following units, and for pausing. The two Caculate methods rebuild
 * PlayerPositionCollection and EnemyPositionCollection from Gamemanager's per-type position lists.
 * They take each type in StaticDatagame.CharacterTarget except Spell and drop objects tagged
 * Tower. GetNearestEnemy, GetNearestPlayer, Pause and Resume only read those lists, so they see
 * whatever the last Caculate call stored. The player front is the unit with the largest x and the
 * enemy front the one with the smallest x, and results are clamped between player_start_point[0],
 * 0 and enemy_start_point[0].
 */
namespace Minevik.Battle
{
    using System.Collections.Generic;
    using UnityEngine;

    public class EnemyPositionBattleManager : MonoBehaviour
    {
        /// <summary>
        /// Rebuilt by CaculatePositionPlayerCollect; holds the non-tower player units found at the
        /// time of that call, in CharacterTarget order.
        /// </summary>
        public List<Transform> PlayerPositionCollection = new List<Transform>();

        public List<Transform> EnemyPositionCollection = new List<Transform>();

        /// <summary>
        /// Spine time scale of each paused player unit and waiting character, keyed by
        /// Character.GenID; Pause fills it and Resume reads it.
        /// </summary>
        public Dictionary<int, float> playerTimeScale = new Dictionary<int, float>();
        /// <summary>
        /// Spine time scale of each paused enemy unit, keyed by Character.GenID, filled by Pause
        /// for Resume.
        /// </summary>
        public Dictionary<int, float> enemyTimeScale = new Dictionary<int, float>();

        public void CaculatePositionPlayerCollect()
        {
            // Cleared first so that repeated calls do not add the same transform twice.
            this.PlayerPositionCollection.Clear();
            for (int i = 0; i < StaticDatagame.CharacterTarget.Length; i++)
            {
                // Spell entries are skipped, so no position list is read for that type.
                if (StaticDatagame.CharacterTarget[i] != IECharacterLand.Spell)
                {
                    for (int index = 0; index < Singleton<Gamemanager>.Instance.PlayerDataPosition[StaticDatagame.CharacterTarget[i]].Count; index++)
                    {
                        // Towers are left out, so the collection holds only units; the towers are
                        // reached through GuiLevelController in the nearest-unit methods instead.
                        if (Singleton<Gamemanager>.Instance.PlayerDataPosition[StaticDatagame.CharacterTarget[i]][index].gameObject.tag != "Tower")
                        {
                            this.PlayerPositionCollection.Add(Singleton<Gamemanager>.Instance.PlayerDataPosition[StaticDatagame.CharacterTarget[i]][index]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of CaculatePositionPlayerCollect over EnemyDataPosition, with the same Spell and
        /// Tower filtering.
        /// </summary>
        public void CaculatePositionEnemyCollect()
        {
            this.EnemyPositionCollection.Clear();
            for (int i = 0; i < StaticDatagame.CharacterTarget.Length; i++)
            {
                if (StaticDatagame.CharacterTarget[i] != IECharacterLand.Spell)
                {
                    for (int index = 0; index < Singleton<Gamemanager>.Instance.EnemyDataPosition[StaticDatagame.CharacterTarget[i]].Count; index++)
                    {
                        if (Singleton<Gamemanager>.Instance.EnemyDataPosition[StaticDatagame.CharacterTarget[i]][index].gameObject.tag != "Tower")
                        {
                            this.EnemyPositionCollection.Add(Singleton<Gamemanager>.Instance.EnemyDataPosition[StaticDatagame.CharacterTarget[i]][index]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns an x for the next enemy-side placement and the transform it lines up with: the
        /// more advanced front of either side plus default_distance_spawn_enemy, kept between 0 and
        /// enemy_start_point[0].
        /// </summary>
        public (float,Transform) GetNearestEnemy()
        {
            // The scan starts at the enemy start point with the enemy tower as fallback, so with
            // no enemy unit in front of that point the tower stays the result.
            float _distanceStart = Singleton<Gamemanager>.Instance.ConstantValue.enemy_start_point[0];
            Transform enemyTransform = Singleton<GuiLevelController>.Instance.GetTowerEnemy.transform;
            for (int i = 0; i < this.EnemyPositionCollection.Count; i++)
            {
                // Keeps the enemy with the smallest x, the one furthest toward the player side.
                if (EnemyPositionCollection[i].position.x < _distanceStart)
                {
                    enemyTransform = this.EnemyPositionCollection[i];
                    _distanceStart = EnemyPositionCollection[i].position.x;
                }
            }

            float _distanceLimit = Singleton<Gamemanager>.Instance.ConstantValue.player_start_point[0];
            Transform playerTransform = Singleton<GuiLevelController>.Instance.GetTower.transform;
            for (int i = 0; i < PlayerPositionCollection.Count; i++)
            {
                // Keeps the player unit with the largest x, starting from player_start_point[0]
                // and the player tower.
                if (PlayerPositionCollection[i].position.x > _distanceLimit)
                {
                    playerTransform = PlayerPositionCollection[i];
                    _distanceLimit = PlayerPositionCollection[i].position.x;
                }
            }
            float posX = 0f;
            Transform _transform = null;
            (posX, _transform) = _distanceStart > _distanceLimit ? (_distanceStart, enemyTransform) : (_distanceLimit, playerTransform);

            // The greater of the two fronts is chosen, and on a tie the player front wins. For
            // example, with enemy_start_point[0]=10, player_start_point[0]=-10 and a distance of
            // 2, enemies at 6 and 4 and a player at -3 give 4 against -3. posX then becomes 6, and
            // the enemy at 4 is returned.
            posX = posX + Singleton<Gamemanager>.Instance.ConstantValue.default_distance_spawn_enemy;
            // Negative results are raised to 0.
            if (posX < 0) posX = 0;

            // Past the enemy start point the result snaps to that point and the enemy tower. With
            // no enemies and the numbers above, 10 is chosen, 12 exceeds 10, and the method
            // returns 10 with the enemy tower.
            return posX > Singleton<Gamemanager>.Instance.ConstantValue.enemy_start_point[0] ? (Singleton<Gamemanager>.Instance.ConstantValue.enemy_start_point[0], Singleton<GuiLevelController>.Instance.GetTowerEnemy.transform) : (posX, _transform);
        }

        /// <summary>
        /// Mirror of GetNearestEnemy for the player side. It takes the lesser of the two fronts and
        /// subtracts default_distance_spawn_enemy. The result is kept at most 0 and not below
        /// player_start_point[0], with the player tower as fallback.
        /// </summary>
        public (float,Transform) GetNearestPlayer()
        {
            float _distanceStart = Singleton<Gamemanager>.Instance.ConstantValue.player_start_point[0];
            Transform playerTransform = Singleton<GuiLevelController>.Instance.GetTower.transform;
            for (int i = 0; i < PlayerPositionCollection.Count; i++)
            {
                if (PlayerPositionCollection[i].position.x > _distanceStart)
                {
                    playerTransform = PlayerPositionCollection[i];
                    _distanceStart = PlayerPositionCollection[i].position.x;
                }
            }

            float _distanceLimit = Singleton<Gamemanager>.Instance.ConstantValue.enemy_start_point[0];
            Transform enemyTransform = Singleton<GuiLevelController>.Instance.GetTowerEnemy.transform;
            for (int i = 0; i < this.EnemyPositionCollection.Count; i++)
            {
                if (EnemyPositionCollection[i].position.x < _distanceLimit)
                {
                    enemyTransform = this.EnemyPositionCollection[i];
                    _distanceLimit = EnemyPositionCollection[i].position.x;
                }
            }
            float posX = 0f;
            Transform _transform = null;
            (posX, _transform) = _distanceStart < _distanceLimit ? (_distanceStart, playerTransform) : (_distanceLimit, enemyTransform);

            // On a tie the enemy front is chosen. With the numbers used above, a player at -3 and
            // an enemy at 4 give -3, so posX is -5 and the player unit is returned.
            posX = posX - Singleton<Gamemanager>.Instance.ConstantValue.default_distance_spawn_enemy;
            if (posX > 0) posX = 0;

            // Below player_start_point[0] the result snaps to that point and the player tower.
            return posX < Singleton<Gamemanager>.Instance.ConstantValue.player_start_point[0] ? (Singleton<Gamemanager>.Instance.ConstantValue.player_start_point[0], Singleton<GuiLevelController>.Instance.GetTower.transform) : (posX, _transform);
        }

        /// <summary>
        /// For Player the result is x minus default_distance_spawn_enemy, clamped between
        /// player_start_point[0] and 0. For every other kind it is x plus that distance, clamped
        /// between 0 and enemy_start_point[0]. With a distance of 2 and player_start_point[0]=-10,
        /// a player x of -5 gives -7, 3 gives 0 and -9 gives -10.
        /// </summary>
        public float Follow(Transform transformFollow, KindOfEnemy kindOfEnemy)
        {
            if (kindOfEnemy == KindOfEnemy.Player)
            {
                if (transformFollow.position.x - Singleton<Gamemanager>.Instance.ConstantValue.default_distance_spawn_enemy >= 0)
                {
                    return 0;
                }
                else
                {
                    if (transformFollow.position.x - Singleton<Gamemanager>.Instance.ConstantValue.default_distance_spawn_enemy <= Singleton<Gamemanager>.Instance.ConstantValue.player_start_point[0])
                        return Singleton<Gamemanager>.Instance.ConstantValue.player_start_point[0];
                    else
                        return transformFollow.position.x - Singleton<Gamemanager>.Instance.ConstantValue.default_distance_spawn_enemy;
                }
            }
            else
            {
                if (transformFollow.position.x + Singleton<Gamemanager>.Instance.ConstantValue.default_distance_spawn_enemy <= 0)
                {
                    return 0;
                }
                else
                {
                    if (transformFollow.position.x + Singleton<Gamemanager>.Instance.ConstantValue.default_distance_spawn_enemy >= Singleton<Gamemanager>.Instance.ConstantValue.enemy_start_point[0])
                        return Singleton<Gamemanager>.Instance.ConstantValue.enemy_start_point[0];
                    else
                        return transformFollow.position.x + Singleton<Gamemanager>.Instance.ConstantValue.default_distance_spawn_enemy;
                }
            }
        }

        /// <summary>
        /// For Player, true when position lies at a greater x than the transform; for Enemy, true
        /// when it lies at a smaller x. A Player transform at or beyond
        /// default_distance_spawn_enemy, or an Enemy one at or below its negative, gives false
        /// before position is compared, and any other kind gives false.
        /// </summary>
        public bool CheckLinearPosition(Vector2 position, Transform _transform, KindOfEnemy kindOfEnemy)
        {
            if (kindOfEnemy == KindOfEnemy.Player)
            {
                if (_transform.position.x >= Singleton<Gamemanager>.Instance.ConstantValue.default_distance_spawn_enemy)
                {
                    return false;
                }
                else
                {
                    if (position.x > _transform.position.x)
                        return true;
                }
            }
            else if (kindOfEnemy == KindOfEnemy.Enemy)
            {
                if (_transform.position.x <= -Singleton<Gamemanager>.Instance.ConstantValue.default_distance_spawn_enemy)
                {
                    return false;
                }
                else
                {
                    if (position.x < _transform.position.x)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sets each collected unit and each waiting character to a Spine time scale of 0 after
        /// saving the old value under its GenID. Dictionary.Add throws if a GenID is saved twice,
        /// and that includes a waiting character that shares a GenID with a player unit, since both
        /// go into playerTimeScale.
        /// </summary>
        public void Pause()
        {
            this.playerTimeScale.Clear();
            for (int i = 0; i < this.PlayerPositionCollection.Count; i++)
            {               
                // Each collected transform must carry both a SkeletonAnimation and a Character.
                Spine.Unity.SkeletonAnimation skeletonAnimation = this.PlayerPositionCollection[i].GetComponent<Spine.Unity.SkeletonAnimation>();
                var genID = this.PlayerPositionCollection[i].GetComponent<Character>().GenID;
                this.playerTimeScale.Add(genID, skeletonAnimation.timeScale);
                skeletonAnimation.timeScale = 0;
            }
            this.enemyTimeScale.Clear();
            for (int i = 0; i < this.EnemyPositionCollection.Count; i++)
            {               
                Spine.Unity.SkeletonAnimation skeletonAnimation = this.EnemyPositionCollection[i].GetComponent<Spine.Unity.SkeletonAnimation>();
                var genID = this.EnemyPositionCollection[i].GetComponent<Character>().GenID;
                this.enemyTimeScale.Add(genID, skeletonAnimation.timeScale);
                skeletonAnimation.timeScale = 0;
            }
            // Waiting characters are paused too; Resume restores them from playerTimeScale.
            for (int i = 0; i < Singleton<GuiLevelController>.Instance.WaitCharacter.Count; i++)
            {
                
                Spine.Unity.SkeletonAnimation skeletonAnimation = Singleton<GuiLevelController>.Instance.WaitCharacter[i].GetComponent<Spine.Unity.SkeletonAnimation>();
                var genID = Singleton<GuiLevelController>.Instance.WaitCharacter[i].GetComponent<Character>().GenID;
                this.playerTimeScale.Add(genID, skeletonAnimation.timeScale);
                skeletonAnimation.timeScale = 0;
            }
        }

        /// <summary>
        /// Restores the time scales for the units now in the collections, which may differ from
        /// those paused if a Caculate method ran in between. On-field units are also unpaused
        /// through their attack controller; waiting characters only get their time scale back.
        /// </summary>
        public void Resume()
        {
            int genID = 0;
            for (int i = 0; i < this.PlayerPositionCollection.Count; i++)
            {
                // Here the GenID comes through AiEnemyController, so each collected transform must
                // carry that component.
                AiEnemyController aiEnemyController = this.PlayerPositionCollection[i].GetComponent<AiEnemyController>();
                genID = aiEnemyController.Character.GenID;
                aiEnemyController.GetAttackController().UnPause(aiEnemyController);            
                // A saved scale is used only while the loop index is below the dictionary's entry
                // count; later entries get 1 even if their GenID was saved.
                Spine.Unity.SkeletonAnimation skeletonAnimation = this.PlayerPositionCollection[i].GetComponent<Spine.Unity.SkeletonAnimation>();
                // A GenID missing from the dictionary falls back to 1 as well.
                if (i < this.playerTimeScale.Count && this.playerTimeScale.TryGetValue(genID, out float savedScale))
                {
                    skeletonAnimation.timeScale = savedScale;
                }
                else
                {
                    skeletonAnimation.timeScale = 1f;
                }
            }
            for (int i = 0; i < this.EnemyPositionCollection.Count; i++)
            {
                AiEnemyController aiEnemyController = this.EnemyPositionCollection[i].GetComponent<AiEnemyController>();
                genID = aiEnemyController.Character.GenID;
                aiEnemyController.GetAttackController().UnPause(aiEnemyController);                
                Spine.Unity.SkeletonAnimation skeletonAnimation = this.EnemyPositionCollection[i].GetComponent<Spine.Unity.SkeletonAnimation>();
                if (i < this.enemyTimeScale.Count && this.enemyTimeScale.TryGetValue(genID, out float savedScale))
                {
                    skeletonAnimation.timeScale = savedScale;
                }
                else
                {
                    skeletonAnimation.timeScale = 1f;
                }
            }
            for (int i = 0; i < Singleton<GuiLevelController>.Instance.WaitCharacter.Count; i++)
            {
                // Waiting characters are looked up by GenID alone, without the index check used
                // above.
                Spine.Unity.SkeletonAnimation skeletonAnimation = Singleton<GuiLevelController>.Instance.WaitCharacter[i].GetComponent<Spine.Unity.SkeletonAnimation>();
                genID = Singleton<GuiLevelController>.Instance.WaitCharacter[i].GetComponent<Character>().GenID;
                if (this.playerTimeScale.TryGetValue(genID, out float waitScale))
                {
                    skeletonAnimation.timeScale = waitScale;
                }
                else
                {
                    skeletonAnimation.timeScale = 1f;
                }
            }
        }
    }
}
