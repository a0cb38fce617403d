using System;
using UniRx;
using UnityEngine;

/// <summary>
/// Hit points of a unit or tower. CurrentHealth is the one source: every change is copied into
/// Character.Data.CurrentHealth, moves the unit's own bar (or, for a tower, the side's bar in the
/// battle UI) and, for a unit, starts its death at zero. Damage only asks GamePlayDataController
/// for the hit; the hit lands when the answer comes back through DamageOnReceive.
/// </summary>
public class Health : MonoBehaviour
{
    public bool IsTower;

    public ReactiveProperty<float> CurrentHealth { get; } = new ReactiveProperty<float>();
    public Character Character { get; private set; }
    public HealthBar HealthBar { get; private set; }

    private DamageFloatingController damageFloating;
    private IDisposable healthChanges;

    /// <summary>
    /// Starts a new life at full health. Character.Data must already be set.
    /// </summary>
    public void Initialization()
    {
        Character = GetComponent<Character>();
        HealthBar = GetComponent<HealthBar>();
        damageFloating = GetComponentInChildren<DamageFloatingController>(true);

        healthChanges?.Dispose();
        CurrentHealth.Value = Character.Data.MaxHealth;
        Character.Data.CurrentHealth = CurrentHealth.Value;
        // Subscribe replays the current value at once; a full bar needs no update.
        bool isReplay = true;
        healthChanges = CurrentHealth.Subscribe(value =>
        {
            if (!isReplay)
            {
                OnHealthChanged(value);
            }
        });
        isReplay = false;
    }

    public void Damage(int damage, bool isIgnoreArmor)
    {
        // Armour-ignoring damage is the poison tick, and it is reported as poison.
        GamePlayDataController.Instance.RequestHealthLost(damage, Character, isIgnoreArmor);
    }

    /// <summary>
    /// Applies a hit as the game (or the server) settled it: lastHealth is the health left after it.
    /// </summary>
    public void DamageOnReceive(int damage, int lastHealth, bool isPoison)
    {
        if (CurrentHealth.Value <= 0)
        {
            return;
        }
        if (damageFloating != null)
        {
            damageFloating.CreateDamageText(damage, isPoison ? DamageFloatingController.StateDamage.POISON : DamageFloatingController.StateDamage.DAMAGE);
        }
        CurrentHealth.Value = Mathf.Max(0, lastHealth);
    }

    /// <summary>
    /// Heals by value, up to the maximum. A dead unit is not brought back.
    /// </summary>
    public void Revive(float value)
    {
        if (CurrentHealth.Value <= 0)
        {
            return;
        }
        if (damageFloating != null)
        {
            damageFloating.CreateDamageText(value, DamageFloatingController.StateDamage.HEALING);
        }
        CurrentHealth.Value = Mathf.Min(Character.Data.MaxHealth, CurrentHealth.Value + value);
    }

    public void InstantKill()
    {
        CurrentHealth.Value = 0;
    }

    public void HideHealthBar()
    {
        if (HealthBar != null)
        {
            HealthBar.HideHeathBar();
        }
    }

    private void OnHealthChanged(float value)
    {
        Character.Data.CurrentHealth = value;
        if (IsTower)
        {
            Singleton<GuiLevelController>.Instance.UpdateHealthBar(Character.Data.KindOfEnemy, value);
            return;
        }

        if (value <= 0)
        {
            HideHealthBar();
            var aiEnemy = GetComponent<AiEnemyController>();
            if (aiEnemy != null && !aiEnemy.StateEquals(EnemyStates.CharacterConditions.Dead))
            {
                aiEnemy.ChangeStateCharacter(EnemyStates.CharacterConditions.Dead);
            }
        }
        else if (HealthBar != null)
        {
            HealthBar.Show(value / Character.Data.MaxHealth);
        }
    }

    private void OnDestroy()
    {
        healthChanges?.Dispose();
    }
}
