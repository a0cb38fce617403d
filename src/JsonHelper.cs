/*
 * Lets JsonUtility handle arrays, which it cannot serialize at the top level, by wrapping them in
 * an object with one Items field.
 */
using System;
using UnityEngine;

public static class JsonHelper
{
    public static T[] FromJson<T>(string json)
    {
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
        return wrapper.Items;
    }

    public static string ToJson<T>(T[] array)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Items = array;
        return JsonUtility.ToJson(wrapper);
    }

    public static string FixJson(string value)
    {
        return "{\"Items\":" + value + "}";
    }

    /// <summary>
    /// Reverses FixJson. It strips the Items prefix and then drops the final character, which is
    /// expected to be the closing brace.
    /// </summary>
    public static string RemoveItems(string value)
    {
        value = value.Replace("{\"Items\":", "");
        value = value.Remove(value.Length - 1, 1);
        return value;
    }

    [Serializable]
    private class Wrapper<T>
    {
        public T[] Items;
    }
}
