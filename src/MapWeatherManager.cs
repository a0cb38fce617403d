using UnityEngine;

/// <summary>
/// The weather of the battle map (rain, snow...). Setup wakes the weather of the map with that id;
/// ids without one (the tutorial passes -1) have none. DisposeWakeupEffect stops it when the battle
/// ends.
/// </summary>
public class MapWeatherManager : MonoBehaviour
{
    /// <summary>Weather object per map id.</summary>
    [SerializeField]
    private GameObject[] weathers;

    private GameObject currentWeather;

    public void Setup(int mapId)
    {
        for (int i = 0; i < weathers.Length; i++)
        {
            if (weathers[i] != null)
            {
                weathers[i].SetActive(false);
            }
        }
        currentWeather = mapId >= 0 && mapId < weathers.Length ? weathers[mapId] : null;
        if (currentWeather != null)
        {
            currentWeather.SetActive(true);
        }
    }

    public void DisposeWakeupEffect()
    {
        if (currentWeather != null)
        {
            currentWeather.SetActive(false);
        }
    }
}
