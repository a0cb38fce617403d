/*
 * Handles both ends of a unit's death animation. OnStartDead plays the death effect and sound
 * once, marks the unit Dead, and takes its transform and id out of the Gamemanager lists for its
 * side, so target searches stop finding it. OnEndDead then returns the object to its pool or
 * destroys it.
 */
#region

using UnityEngine;

#endregion

public class DeathControllerCharacter : CharaterAbility
{
    private bool isPlaySfxDead;

    [SerializeField] private GameObject effectDeath;

    public bool IsPlaySfxDead
    {
        get => isPlaySfxDead;
        set => isPlaySfxDead = value;
    }

    public GameObject EffectDeath
    {
        get => effectDeath;
        set => effectDeath = value;
    }

    public virtual void OnStartDead(AiEnemyController aiEnemy)
    {
        // IsPlaySfxDead limits the effect and sound to a single play; nothing in this class sets
        // it back to false.
        if (!IsPlaySfxDead)
        {
            if (EffectDeath)
            {
                // The effect is parented under the long-lived effect container and moved to this
                // unit's position.
                var effect = Instantiate(EffectDeath,
                    Singleton<GuiLevelController>.Instance.EffectLongLifeTime);
                effect.transform.position = transform.position;
            }

            PlayAbilitySfx();
            IsPlaySfxDead = true;
        }

        aiEnemy.ChangeStateCharacter(EnemyStates.CharacterConditions.Dead, null, false);
        // Player units are removed from the player lists, and the player positions are
        // recalculated. Every other kind goes through the enemy lists.
        if (aiEnemy.Character.Data.KindOfEnemy == KindOfEnemy.Player)
        {
            Singleton<Gamemanager>.Instance.PlayerDataPosition[aiEnemy.Character.Data.CharacterLand].Remove(gameObject
                .transform);
            Singleton<Gamemanager>.Instance.IdBattlePlayer.Remove(aiEnemy.Character.Data.IdEnemy);
            Singleton<GuiLevelController>.Instance.enemyPositionBattleManager.CaculatePositionPlayerCollect();
        }
        else
        {
            Singleton<Gamemanager>.Instance.EnemyDataPosition[aiEnemy.Character.Data.CharacterLand].Remove(gameObject
                .transform);
            Singleton<Gamemanager>.Instance.IdBattleEnemy.Remove(aiEnemy.Character.Data.IdEnemy);
            Singleton<GuiLevelController>.Instance.enemyPositionBattleManager.CaculatePositionEnemyCollect();
        }
    }

    public virtual void OnEndDead(AiEnemyController aiEnemy)
    {
        var exc = GetComponent<LeanIdentifiExecutable>();
        if (exc)
        {
            // Pooled objects go back to the pool for their side, keyed by IdEnemy. Data is cleared
            // afterwards, even for a kind that matches neither case.
            if (exc.IsCollectDespawn)
            {
                switch (aiEnemy.Character.Data.KindOfEnemy)
                {
                    case KindOfEnemy.Player:
                        Singleton<GuiLevelController>.Instance.poolPlayerExe
                            .GetPoolExecutable(aiEnemy.Character.Data.IdEnemy, "Enemy")
                            .DespawnPrefab(exc.Identifi);
                        break;
                    case KindOfEnemy.Enemy:
                        Singleton<GuiLevelController>.Instance.poolEnemyGameplanExe
                            .GetPoolExecutable(aiEnemy.Character.Data.IdEnemy, "Enemy")
                            .DespawnPrefab(exc.Identifi);
                        break;
                }

                aiEnemy.Character.Data = null;
            }
            else
                Destroy(gameObject);
        }
        else
        {
            // Without the identifier component, the object is destroyed rather than pooled.
            Destroy(gameObject);
        }
    }
}
