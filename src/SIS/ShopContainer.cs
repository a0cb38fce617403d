/*
 * Serializable pairing of a string id with a prefab, editable in the inspector.
 */
using UnityEngine;

namespace SIS
{
    [System.Serializable]
    public class ShopContainer
    {
        public string id;
        public GameObject prefab;
    }
}
