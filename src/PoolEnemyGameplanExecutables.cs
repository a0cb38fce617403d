/*
 * Mirrors a PoolEnemyGameplan onto LeanPoolExecutable slots index by index, copying the active
 * state, the prefab and an Id taken from the prefab name. It then finds a slot by building an id
 * string from a prefix and a number.
 */
using Lean.Pool;
using UnityEngine;

public class PoolEnemyGameplanExecutables : MonoBehaviour
{
	[SerializeField]
	private LeanPoolExecutable[] PoolExecutables;

	public void Init(PoolEnemyGameplan poolData)
	{
		// PoolExecutables needs at least as many entries as poolData.PoolTemplates. A slot keeps
		// its old Id when its template has no prefab.
		for (int i = 0; i < poolData.PoolTemplates.Count; i++)
		{
			PoolExecutables[i].gameObject.SetActive(poolData.PoolTemplates[i].gameObject.activeSelf);
			PoolExecutables[i].Prefab = poolData.PoolTemplates[i].Prefab;
			if (poolData.PoolTemplates[i].Prefab != null)
			{
				PoolExecutables[i].Id = poolData.PoolTemplates[i].Prefab.name;
			}
		}
	}

	/// <summary>
	/// Matches Id against the prefix followed by the number. With the default prefix, idEnemy 7
	/// matches "Enemy7". Returns null if no slot matches.
	/// </summary>
	public LeanPoolExecutable GetPoolExecutable(int idEnemy, string tempId = "Enemy")
	{
		tempId += idEnemy;
		LeanPoolExecutable[] poolExecutables = PoolExecutables;
		foreach (LeanPoolExecutable leanPoolExecutable in poolExecutables)
		{
			if (leanPoolExecutable.Id == tempId)
			{
				return leanPoolExecutable;
			}
		}
		return null;
	}
}
