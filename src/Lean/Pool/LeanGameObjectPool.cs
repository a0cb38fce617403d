// Lean Pool (the Lean Pool object-pool package from the Unity Asset Store), as this game modified it:
// a pool serves one side (KindOfEnemy), carries the id the game gives it (IdGameObjectPool), names
// each clone it makes with a unique LeanIdentifiExecutable.Identifi, and can drop all its pooled
// clones (CLearAllDespawnPool). The game's copy of the package is not in the dump; this is a plain
// version of the parts the game uses.
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Pool
{
    /// <summary>
    /// Clones of Prefab: the ones out in the game and the ones waiting, inactive, under the pool.
    /// Taking one out calls its LeanPoolable.OnSpawn, giving it back calls OnDespawn.
    /// </summary>
    public class LeanGameObjectPool : MonoBehaviour
    {
        /// <summary>The active pools.</summary>
        public static readonly List<LeanGameObjectPool> Instances = new List<LeanGameObjectPool>();

        public GameObject Prefab;
        /// <summary>How many clones PreloadAll makes ready.</summary>
        public int Preload;
        public KindOfEnemy KindOfEnemy;
        public string IdGameObjectPool;

        private readonly List<GameObject> spawned = new List<GameObject>();
        private readonly List<GameObject> despawned = new List<GameObject>();
        private int cloneCount;

        private void OnEnable()
        {
            Instances.Add(this);
        }

        private void OnDisable()
        {
            Instances.Remove(this);
        }

        public GameObject Spawn(Vector3 position, Quaternion rotation, Transform parent)
        {
            despawned.RemoveAll(c => c == null);
            GameObject clone;
            if (despawned.Count > 0)
            {
                clone = despawned[despawned.Count - 1];
                despawned.RemoveAt(despawned.Count - 1);
                clone.transform.SetParent(parent, false);
                clone.transform.position = position;
                clone.transform.rotation = rotation;
                clone.SetActive(true);
            }
            else
            {
                clone = Instantiate(Prefab, position, rotation, parent);
                Name(clone);
            }
            spawned.Add(clone);

            var poolable = clone.GetComponent<LeanPoolable>();
            if (poolable != null)
            {
                poolable.OnSpawn?.Invoke();
            }
            return clone;
        }

        public void Despawn(GameObject clone)
        {
            spawned.Remove(clone);
            var poolable = clone.GetComponent<LeanPoolable>();
            if (poolable != null)
            {
                poolable.OnDespawn?.Invoke();
            }
            clone.SetActive(false);
            clone.transform.SetParent(transform, false);
            despawned.Add(clone);
        }

        /// <summary>
        /// Makes clones, inactive under the pool, until the pool holds Preload of them.
        /// </summary>
        public void PreloadAll()
        {
            if (Prefab == null)
            {
                return;
            }
            while (spawned.Count + despawned.Count < Preload)
            {
                var clone = Instantiate(Prefab, transform, false);
                Name(clone);
                clone.SetActive(false);
                despawned.Add(clone);
            }
        }

        /// <summary>
        /// Destroys the waiting clones, so the pool can take another prefab.
        /// </summary>
        public void CLearAllDespawnPool()
        {
            foreach (var clone in despawned)
            {
                if (clone != null)
                {
                    Destroy(clone);
                }
            }
            despawned.Clear();
        }

        /// <summary>
        /// Gives the clone its own Identifi, which LeanPoolExecutable keys its spawned clones by.
        /// </summary>
        private void Name(GameObject clone)
        {
            var identifier = clone.GetComponent<LeanIdentifiExecutable>();
            if (identifier != null)
            {
                identifier.Identifi = IdGameObjectPool + "_" + cloneCount;
            }
            cloneCount++;
        }
    }
}
