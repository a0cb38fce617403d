/*
 * Spawns clones of one prefab from LeanPool and records each in a dictionary under the identifier
 * string on its LeanIdentifiExecutable component, so DespawnPrefab can find and return it by that
 * key. Both spawn overloads register a clone only if its identifier is not already a key, and the
 * Spine overload sets up the clone's animation first.
 */
using UnityEngine;
using System.Collections.Generic;
using Lean.Pool;
using NaughtyAttributes;
using Spine.Unity;

namespace Lean.Pool
{
    public class LeanPoolExecutable : MonoBehaviour
    {
        [Tooltip("The prefab that will be used in the test")]
        public GameObject Prefab;

        [ReadOnly]
        public string Id;
        /// <summary>
        /// Maps identifier to spawned clone, and a repeated identifier keeps the clone registered
        /// first.
        /// </summary>
        protected Dictionary<string, GameObject> spawnedPrefabs = new Dictionary<string, GameObject>();
        public virtual void SpawnPrefab(Transform parent, SkeletonDataAsset skeletonDataAsset, float timeScale)
        {
            var clone = LeanPool.Spawn(Prefab, Vector3.zero, Quaternion.identity, parent);
            clone.GetComponent<SkeletonAnimation>().timeScale = timeScale;
            clone.GetComponent<SkeletonAnimation>().skeletonDataAsset = skeletonDataAsset;
            // Runs after the data asset is assigned, so the renderer is built from the new
            // skeleton data.
            clone.GetComponent<SkeletonRenderer>().Initialize(true);
          
            if (!IsExistInDictionaryContainsTag(spawnedPrefabs, clone))
            {
                spawnedPrefabs.Add(clone.GetComponent<LeanIdentifiExecutable>().Identifi, clone);
            }
        }
        public virtual GameObject SpawnPrefab(Transform parent, Vector3 position, KindOfEnemy kindOfEnemy)
        {
            var clone = LeanPool.Spawn(Prefab, position, Quaternion.identity, parent, kindOfEnemy);
            if (!IsExistInDictionaryContainsTag(spawnedPrefabs, clone))
            {
                spawnedPrefabs.Add(clone.GetComponent<LeanIdentifiExecutable>().Identifi, clone);
            }
            return clone;
        }
        public virtual void DespawnPrefab(string id)
        {
            // With an empty dictionary nothing happens, but an id missing from a non-empty one
            // makes the indexer throw KeyNotFoundException.
            if (spawnedPrefabs.Count > 0)
            {
                var clone = spawnedPrefabs[id];
                spawnedPrefabs.Remove(id);
                
                LeanPool.Despawn(clone, 0f);
            }
        }
        public virtual bool IsExistInDictionaryContainsTag(Dictionary<string, GameObject> dict, GameObject obj)
        {
            // Scans the keys one by one, which gives the same answer as a key lookup with the
            // clone's identifier.
            foreach (var item in dict.Keys)
            {
                if (obj.GetComponent<LeanIdentifiExecutable>().Identifi == item)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
