/*
 * Keeps the first instance as a global singleton that survives scene loads and destroys any later
 * duplicate on Awake.
 */
using UnityEngine;

public class NofiticationGuiController : MonoBehaviour
{
    public Gamemanager NotificationObject;
    private static NofiticationGuiController _instance;

    public static NofiticationGuiController Instance
    {
        get => NofiticationGuiController._instance;
        set => NofiticationGuiController._instance = value;
    }

    private void Awake()
    {
        if ((Object)NofiticationGuiController.Instance == (Object)null)
        {
            NofiticationGuiController.Instance = this;
            Object.DontDestroyOnLoad((Object)((Component)this).gameObject);
        }
        else
            Object.Destroy((Object)((Component)this).gameObject);
    }
}
