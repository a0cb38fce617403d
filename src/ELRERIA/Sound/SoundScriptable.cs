using UnityEngine;

namespace ELRERIA.Sound
{
    /// <summary>The player's sound settings, saved and loaded by SoundManager.</summary>
    public class SoundScriptable : ScriptableObject
    {
        public float VolumeBGM = 0.5f;
        public float VolumeTotal = 1f;
        public float VolumeSe = 0.5f;
        public bool IsChangeSceneStopSE;
        public bool IsSoundEffect = true;
        public bool IsBgMusic = true;
    }
}
