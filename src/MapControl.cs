/*
 * Serializable map settings that pair a Spine skeleton asset with its arena, weather rate, weather
 * indices and effect object.
 */
using Spine.Unity;
using UnityEngine;

[System.Serializable]
public struct MapControl
{
    public int Id;
    public int ArenaIndex;
    public int RateActiveWeather;
    public SkeletonDataAsset Map;
    public int[] WeatherIndex;
    public GameObject EffectOfMap;
}
