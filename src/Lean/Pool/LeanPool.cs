// Lean Pool (the Lean Pool object-pool package from the Unity Asset Store), as this game modified it:
// the spawn call can name the side (KindOfEnemy) whose pool to take a clone from. The game's copy of
// the package is not in the dump; this is a plain version of the parts the game uses.
using System.Collections.Generic;
using System.Linq;
using MEC;
using UnityEngine;

namespace Lean.Pool
{
    /// <summary>
    /// Takes clones of a prefab from its pool and gives them back.
    /// </summary>
    public static class LeanPool
    {
        /// <summary>The pool each spawned clone came from.</summary>
        private static readonly Dictionary<GameObject, LeanGameObjectPool> links = new Dictionary<GameObject, LeanGameObjectPool>();

        /// <summary>
        /// Spawns from the first active pool of the prefab, making a pool when there is none.
        /// </summary>
        public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            var pool = LeanGameObjectPool.Instances.FirstOrDefault(p => p != null && p.Prefab == prefab)
                       ?? CreatePool(prefab, KindOfEnemy.Player);
            return Spawn(pool, position, rotation, parent);
        }

        /// <summary>
        /// Spawns from the active pool of the prefab that serves the side kindOfEnemy.
        /// </summary>
        public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent, KindOfEnemy kindOfEnemy)
        {
            var pool = LeanGameObjectPool.Instances.FirstOrDefault(p => p != null && p.Prefab == prefab && p.KindOfEnemy == kindOfEnemy)
                       ?? CreatePool(prefab, kindOfEnemy);
            return Spawn(pool, position, rotation, parent);
        }

        /// <summary>
        /// Gives the clone back to its pool after delay seconds; a clone no pool made is destroyed.
        /// </summary>
        public static void Despawn(GameObject clone, float delay = 0f)
        {
            if (clone == null)
            {
                return;
            }
            if (delay > 0f)
            {
                Timing.CallDelayed(delay, () => Despawn(clone, 0f));
                return;
            }
            if (links.TryGetValue(clone, out var pool) && pool != null)
            {
                links.Remove(clone);
                pool.Despawn(clone);
            }
            else
            {
                links.Remove(clone);
                Object.Destroy(clone);
            }
        }

        private static GameObject Spawn(LeanGameObjectPool pool, Vector3 position, Quaternion rotation, Transform parent)
        {
            // Clones destroyed while out of their pool (a scene change) are forgotten.
            foreach (var gone in links.Keys.Where(k => k == null).ToList())
            {
                links.Remove(gone);
            }
            var clone = pool.Spawn(position, rotation, parent);
            links[clone] = pool;
            return clone;
        }

        private static LeanGameObjectPool CreatePool(GameObject prefab, KindOfEnemy kindOfEnemy)
        {
            var pool = new GameObject(prefab.name + " Pool").AddComponent<LeanGameObjectPool>();
            pool.Prefab = prefab;
            pool.KindOfEnemy = kindOfEnemy;
            return pool;
        }
    }
}
