// Stand-in for ProCamera2D (Com.LuisPedroFonseca.ProCamera2D): the 2D camera rig and its shake extension.
// Camera size and shake are renderer effects: the calls keep their inputs and return.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2D : MonoBehaviour
    {
        private static ProCamera2D instance;

        /// <summary>The camera rig in the loaded scene (null when the scene has none).</summary>
        public static ProCamera2D Instance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<ProCamera2D>();
                return instance;
            }
        }

        /// <summary>Screen size the camera starts from.</summary>
        public Vector2 StartScreenSize { get; private set; }

        public void ResetStartSize(Vector2 newSize = default(Vector2))
        {
            StartScreenSize = newSize;
        }
    }

    /// <summary>A named shake setting chosen from ProCamera2DShake.ShakePresets.</summary>
    public class ShakePreset : ScriptableObject { }

    public class ProCamera2DShake : MonoBehaviour
    {
        private static ProCamera2DShake instance;

        /// <summary>The shake component in the loaded scene (null when the scene has none).</summary>
        public static ProCamera2DShake Instance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<ProCamera2DShake>();
                return instance;
            }
        }

        public List<ShakePreset> ShakePresets = new List<ShakePreset>();

        /// <summary>Shakes the camera with the preset: a visual effect only, so nothing changes here.</summary>
        public void Shake(ShakePreset preset) { }
    }
}
