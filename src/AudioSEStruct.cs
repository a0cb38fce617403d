/*
 * Serializable sound effect entry: a searchable name, a volume limited to 0–1 in the Inspector,
 * and a delay.
 */
using RoboRyanTron.SearchableEnum;
using UnityEngine;

[System.Serializable]
public struct AudioSEStruct
{
    [SearchableEnum]
    public SoundNameSE Name;
    [Range(0,1)]
    public float Volume;
    public float TimeDelay;
}
