/*
 * Binds prefabs to a fixed list of LeanGameObjectPool templates, one template per character, and
 * indexes them by prefab name. The campaign path fills the first slots with the level's characters
 * and the slots after them with their summons, and hides the unused slots. The arena paths fill
 * one free slot on demand. Each pool id is the prefab name plus a suffix picked by Type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Lean.Pool;
using NaughtyAttributes;
using UnityEngine;

public class PoolEnemyGameplan : MonoBehaviour
{
	/// <summary>
	/// Keyed by prefab GameObject name. Dictionary.Add throws on a duplicate key, so each character
	/// may be added only once per initialization.
	/// </summary>
	public Dictionary<string, LeanGameObjectPool> PoolEnemys = new Dictionary<string, LeanGameObjectPool>();

	public List<LeanGameObjectPool> PoolTemplates;
	public KindOfEnemy Type = KindOfEnemy.Enemy;

	public void InitObjectPoolEnemy()
	{
		PoolEnemys.Clear();
		int countEnemySummon = 0;
		List<int> enemySummons = new List<int>();
		List<GamePlan> gamePlan = Singleton<Gamemanager>.Instance.DataCampaign[StaticDatagame.LevelCampaignId].mapLevelTurns.UniqueItem();
		int count = gamePlan.Count;
		for (int i = 0; i < count; i++)
		{
			// EnemySummon maps a character id to the id of the character it summons. Each plan
			// entry with a summon is counted and its summon id kept.
			if (gamePlan[i].characterId.ExistIdInList(StaticDatagame.EnemySummon.GetKeysDictionary()))
			{
				countEnemySummon++;
				enemySummons.Add(StaticDatagame.EnemySummon[gamePlan[i].characterId]);
			}
		}
		// With 3 plan characters and 1 summon, every slot from index 4 onward is cleared and
		// hidden.
		for (int j = count + countEnemySummon; j < PoolTemplates.Count; j++)
		{
			PoolTemplates[j].KindOfEnemy = Type;
			PoolTemplates[j].CLearAllDespawnPool();
			PoolTemplates[j].gameObject.SetActive(false);
		}
		for (int k = 0; k < count; k++)
		{
			PoolTemplates[k].KindOfEnemy = Type;
			PoolTemplates[k].CLearAllDespawnPool();
			SetUpPool(PoolTemplates[k], gamePlan[k].characterId);
			// Character ids are 1-based, so id 1 uses CharacterPrefabs[0].
			PoolEnemys.Add(Singleton<GuiLevelController>.Instance.CharacterPrefabs[gamePlan[k].characterId - 1].gameObject.name, PoolTemplates[k]);
			PoolTemplates[k].PreloadAll();
		}
		int[] array = enemySummons.ToArray();
		// The loop runs over a copy because removing from enemySummons while enumerating it would
		// throw.
		foreach (int item in array)
		{
			// A summon already in the plan already has its pool, so it is removed to avoid a
			// second slot and a duplicate dictionary key.
			if (item.ExistInListGamePlan(gamePlan))
			{
				enemySummons.Remove(item);
			}
		}
		for (int l = 0; l < enemySummons.Count; l++)
		{
			// Summon pools take the slots right after the plan's. With count 3, the first summon
			// uses slot 3.
			PoolTemplates[l + count].KindOfEnemy = Type;
			PoolTemplates[l + count].CLearAllDespawnPool();
			SetUpPool(PoolTemplates[l + count], enemySummons[l]);
			PoolEnemys.Add(Singleton<GuiLevelController>.Instance.CharacterPrefabs[enemySummons[l] - 1].gameObject.name, PoolTemplates[l + count]);
			PoolTemplates[l + count].PreloadAll();
		}
	}

	/// <summary>
	/// Resets every template fully, including the prefab and id. DeActiveAllObjectPoolEnemy clears
	/// and hides the templates but keeps both.
	/// </summary>
	public void Clear()
	{
		PoolEnemys.Clear();
		for (int i = 0; i < PoolTemplates.Count; i++)
		{
			PoolTemplates[i].CLearAllDespawnPool();
			PoolTemplates[i].Prefab = null;
			PoolTemplates[i].IdGameObjectPool = "";
			PoolTemplates[i].gameObject.SetActive(false);
		}
	}

	public void InitObjectPoolPlayer()
	{
	}

	public void InitOneObjectPoolEnemy(int indexPool, int idEnemy)
	{
		// Only an inactive slot is configured. If a pool for the same prefab name already exists,
		// the slot is still activated with the prefab, but it is neither registered nor preloaded.
		if (!PoolTemplates[indexPool].gameObject.activeSelf)
		{
			PoolTemplates[indexPool].KindOfEnemy = Type;
			PoolTemplates[indexPool].CLearAllDespawnPool();
			SetUpPool(PoolTemplates[indexPool], idEnemy);
			if (!Singleton<GuiLevelController>.Instance.CharacterPrefabs[idEnemy - 1].gameObject.name.ExistIdInDictionary(PoolEnemys))
			{
				PoolEnemys.Add(Singleton<GuiLevelController>.Instance.CharacterPrefabs[idEnemy - 1].gameObject.name, PoolTemplates[indexPool]);
				PoolTemplates[indexPool].PreloadAll();
			}
		}
	}

	public void DeActiveAllObjectPoolEnemy()
	{
		for (int i = 0; i < PoolTemplates.Count; i++)
		{
			PoolTemplates[i].CLearAllDespawnPool();
			PoolTemplates[i].gameObject.SetActive(false);
		}
	}

	public void InitObjectPoolEnemyArena(int IdEnemy)
	{
		for (int i = 0; i < PoolTemplates.Count; i++)
		{
			// Returns early if a pool for this character already exists. The "_E" id only matches
			// pools built while Type is Enemy. Otherwise the first inactive slot is filled, and
			// nothing happens when every slot is active.
			if (PoolTemplates[i].IdGameObjectPool == Singleton<GuiLevelController>.Instance.CharacterPrefabs[IdEnemy - 1].name + "_E")
			{
				return;
			}
		}
		for (int j = 0; j < PoolTemplates.Count; j++)
		{
			if (!PoolTemplates[j].gameObject.activeSelf)
			{
				InitOneObjectPoolEnemy(j, IdEnemy);
				break;
			}
		}
	}

	public void InitObjectPoolPlayerArena(int IdEnemy)
	{
		for (int i = 0; i < PoolTemplates.Count; i++)
		{
			// Same as the enemy variant, but it matches the "_P" suffix that
			// SettingIdGameobjectPool gives when Type is Player.
			if (PoolTemplates[i].IdGameObjectPool == Singleton<GuiLevelController>.Instance.CharacterPrefabs[IdEnemy - 1].name + "_P")
			{
				return;
			}
		}
		for (int j = 0; j < PoolTemplates.Count; j++)
		{
			if (!PoolTemplates[j].gameObject.activeSelf)
			{
				InitOneObjectPoolEnemy(j, IdEnemy);
				break;
			}
		}
	}

	public void SetUpPool(LeanGameObjectPool leanGameObjectPool, int idEnemy)
	{
		leanGameObjectPool.Prefab = Singleton<GuiLevelController>.Instance.CharacterPrefabs[idEnemy - 1];
		SettingIdGameobjectPool(leanGameObjectPool);
		leanGameObjectPool.gameObject.SetActive(true);
	}

	/// <summary>
	/// A prefab named X gets the id "X_E" for Enemy and "X_P" for Player. Any other Type leaves the
	/// bare name.
	/// </summary>
	private void SettingIdGameobjectPool(LeanGameObjectPool leanGameObjectPool)
	{
		StringBuilder stringBuilder = new StringBuilder(leanGameObjectPool.Prefab.name);
		switch (Type)
		{
		case KindOfEnemy.Enemy:
			stringBuilder.Append("_E");
			break;
		case KindOfEnemy.Player:
			stringBuilder.Append("_P");
			break;
		}
		leanGameObjectPool.IdGameObjectPool = stringBuilder.ToString();
	}

	public void SetUpPool(LeanGameObjectPool leanGameObjectPool, GameObject mob)
	{
		leanGameObjectPool.Prefab = mob;
		SettingIdGameobjectPool(leanGameObjectPool);
		leanGameObjectPool.gameObject.SetActive(true);
	}
}
