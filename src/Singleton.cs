/*
 * A generic MonoBehaviour singleton. Instance lazily finds a scene object of type T, and Awake
 * destroys duplicates, optionally keeping the survivor across scene loads.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour
    where T : Component
{
    [SerializeField]
    private bool IsDontDestroy;

    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
            }
            return instance;
        }
    }

    protected virtual void Awake()
    {
        if (CheckInstance() && IsDontDestroy)
            DontDestroyOnLoad(gameObject);
    }

    protected bool CheckInstance()
    {
        if (this == Instance)
            return true;

        // Destroy(this) removes only the duplicate component, not its game object.
        Destroy(this);
        return false;
    }
}
