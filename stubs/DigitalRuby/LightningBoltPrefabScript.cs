// Stand-in for DigitalRuby.ThunderAndLightning LightningBoltPrefabScript: the component that draws a
// lightning bolt from Source to Destination. Drawing is a renderer effect, so it only keeps the two ends.
using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
    public class LightningBoltPrefabScript : MonoBehaviour
    {
        /// <summary>Object the bolt starts from.</summary>
        public GameObject Source;

        /// <summary>Object the bolt ends at.</summary>
        public GameObject Destination;
    }
}
