using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MEC;
using UniRx;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// Small helpers shared across the game: list and dictionary lookups, battle geometry, countdown
/// observables, parsing of the static data's text values, and files in the persistent data folder.
/// </summary>
public static class UltiGenerics
{
    #region Lists and dictionaries

    /// <summary>Sets key to value, adding the key when it is not there yet.</summary>
    public static void Add<TKey, TValue>(Dictionary<TKey, TValue> dictionary, TKey key, TValue value)
    {
        dictionary[key] = value;
    }

    /// <summary>All values of all the lists of the dictionary, in one list.</summary>
    public static List<TValue> GetValuesDictionary<TKey, TValue>(Dictionary<TKey, List<TValue>> dictionary)
    {
        return dictionary.Values.SelectMany(list => list).ToList();
    }

    public static List<TKey> GetKeysDictionary<TKey, TValue>(this Dictionary<TKey, TValue> dictionary)
    {
        return dictionary.Keys.ToList();
    }

    public static bool ExistIdInDictionary<TValue>(this string key, Dictionary<string, TValue> dictionary)
    {
        return dictionary.ContainsKey(key);
    }

    public static bool ExistIdInList(this int id, List<int> list)
    {
        return list.Contains(id);
    }

    public static bool ExistInList<T>(this T item, List<T> list)
    {
        return list.Contains(item);
    }

    public static bool ExistInListGamePlan(this int characterId, List<GamePlan> gamePlan)
    {
        return gamePlan.Exists(turn => turn.characterId == characterId);
    }

    public static bool ExistInSpellCollection(int id)
    {
        return StaticDatagame.SpellCardCollection.Contains(id);
    }

    /// <summary>The turns of the plan with one turn per character id (the first one).</summary>
    public static List<GamePlan> UniqueItem(this GamePlan[] gamePlan)
    {
        return gamePlan.GroupBy(turn => turn.characterId).Select(group => group.First()).ToList();
    }

    /// <summary>A random item of the list; default when the list is empty.</summary>
    public static T GetRandomItemInList<T>(this List<T> list)
    {
        if (list.Count == 0)
        {
            return default;
        }
        return list[Random.Range(0, list.Count)];
    }

    /// <summary>The items of first followed by the items of second.</summary>
    public static List<T> LumpedTwoList<T>(List<T> first, List<T> second)
    {
        return first.Concat(second).ToList();
    }

    /// <summary>The items of source that are not in remove.</summary>
    public static List<T> Except<T>(List<T> source, List<T> remove)
    {
        return source.Where(item => !remove.Contains(item)).ToList();
    }

    public static bool Compare<T>(T first, T second)
    {
        return EqualityComparer<T>.Default.Equals(first, second);
    }

    #endregion

    #region Battle geometry and objects

    /// <summary>Distance along the lane (x only).</summary>
    public static float Distance(Vector2 from, Vector2 to)
    {
        return Mathf.Abs(from.x - to.x);
    }

    /// <summary>Signed distance along x: negative when from is left of to.</summary>
    public static float DistanceNoAbs(Vector2 from, Vector2 to)
    {
        return from.x - to.x;
    }

    /// <summary>Straight-line distance between two points.</summary>
    public static float Value(Vector3 from, Vector3 to)
    {
        return Vector3.Distance(from, to);
    }

    /// <summary>x scale of a unit of that side: player units face right (+1), enemy units left (-1).</summary>
    public static int LocalScaleEnemy(KindOfEnemy kindOfEnemy, int enemyId)
    {
        return (int)kindOfEnemy;
    }

    /// <summary>Position on the canvas (relative to its pivot) of a world point seen by the main camera.</summary>
    public static Vector2 WorldToCanvasPosition(RectTransform canvas, Vector3 worldPosition)
    {
        Vector2 viewport = Camera.main.WorldToViewportPoint(worldPosition);
        return new Vector2(viewport.x * canvas.sizeDelta.x - canvas.sizeDelta.x * canvas.pivot.x,
                           viewport.y * canvas.sizeDelta.y - canvas.sizeDelta.y * canvas.pivot.y);
    }

    public static void RemoveChildOfTransform(Transform parent)
    {
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Object.Destroy(parent.GetChild(i).gameObject);
        }
    }

    /// <summary>MEC coroutine that calls update every frame while the behaviour is active and enabled, until it is destroyed.</summary>
    public static IEnumerator<float> _EmulateUpdate(Action update, MonoBehaviour behaviour)
    {
        yield return Timing.WaitForOneFrame;
        while (behaviour != null)
        {
            if (behaviour.gameObject.activeInHierarchy && behaviour.enabled)
            {
                update();
            }
            yield return Timing.WaitForOneFrame;
        }
    }

    #endregion

    #region Time

    /// <summary>Emits seconds, seconds - 1, ... 1, one a second of game time starting at once, and completes when the time is up.</summary>
    public static IObservable<int> CreateCountDownObservable(int seconds)
    {
        return Observable.Timer(TimeSpan.Zero, TimeSpan.FromSeconds(1))
            .Select(tick => (int)(seconds - tick))
            .TakeWhile(left => left > 0);
    }

    /// <summary>Emits the seconds left (seconds - 1 ... 0) at the end of each second of game time, then completes.</summary>
    public static IObservable<long> CreateIntervalCountTimeObservable(int seconds)
    {
        return Observable.Interval(TimeSpan.FromSeconds(1))
            .Select(tick => seconds - 1 - tick)
            .Take(seconds);
    }

    /// <summary>Seconds as "m:ss".</summary>
    public static string ConvertToTime(this int seconds)
    {
        return $"{seconds / 60}:{seconds % 60:00}";
    }

    #endregion

    #region Static data text

    public static Language ConvertIntToLanguage(int value)
    {
        return (Language)value;
    }

    public static IECharacterLand ParseCharacterLand(string value)
    {
        return (IECharacterLand)Enum.Parse(typeof(IECharacterLand), value.Trim(), true);
    }

    public static IECharacterLand[] ParseCharacterTargetAttack(string[] values)
    {
        return values.Select(ParseCharacterLand).ToArray();
    }

    public static IECharacterCard ParseCharacterCard(string value)
    {
        return (IECharacterCard)Enum.Parse(typeof(IECharacterCard), value.Trim(), true);
    }

    public static IECharacterType ParseType(string value)
    {
        return (IECharacterType)Enum.Parse(typeof(IECharacterType), value.Trim(), true);
    }

    /// <summary>"TYPE" or "TYPE_SUBTYPE" (e.g. "TROOP_TANK", "BUILDING", "SPELL"); no subtype gives None.</summary>
    public static (IECharacterType, IECharacterSubType) ParseCharacterType(string value)
    {
        string[] parts = value.Split('_');
        IECharacterSubType subType = parts.Length > 1
            ? (IECharacterSubType)Enum.Parse(typeof(IECharacterSubType), parts[1].Trim(), true)
            : IECharacterSubType.None;
        return (ParseType(parts[0]), subType);
    }

    #endregion

    #region Persistent files

    private static string PersidentPath(string name)
    {
        return Path.Combine(Application.persistentDataPath, name);
    }

    /// <summary>Writes data to the file name in the persistent data folder: a string as it is, anything else as JSON.</summary>
    public static void SavePersident<T>(string name, T data)
    {
        string text = data is string s ? s : JsonUtility.ToJson(data);
        File.WriteAllText(PersidentPath(name), text);
    }

    /// <summary>Fills data from the JSON file name, when it exists.</summary>
    public static void LoadPersident<T>(string name, T data)
    {
        if (File.Exists(PersidentPath(name)))
        {
            JsonUtility.FromJsonOverwrite(File.ReadAllText(PersidentPath(name)), data);
        }
    }

    /// <summary>Reads the text of the file name into data, when it exists.</summary>
    public static void LoadPersident(string name, ref string data)
    {
        if (File.Exists(PersidentPath(name)))
        {
            data = File.ReadAllText(PersidentPath(name));
        }
    }

    #endregion
}
