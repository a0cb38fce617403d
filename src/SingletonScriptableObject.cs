/*
 * Gives access to one loaded ScriptableObject of type T, found lazily through
 * Resources.FindObjectsOfTypeAll. The result is null when none is loaded.
 */
using System.Linq;
using UnityEngine;

public abstract class SingletonScriptableObject<T> : ScriptableObject
    where T : ScriptableObject
{
    #region Fields & Properties

    private static T _instance;
    
    public static T Instance
    {
        get
        {
            if (!_instance)
            {
                // Ideal approach for ScriptableObject
                _instance = Resources.FindObjectsOfTypeAll<T>().FirstOrDefault();

            }
            return _instance;
        }
    }

    #endregion

}
