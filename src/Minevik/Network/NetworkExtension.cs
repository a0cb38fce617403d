/*
 * Two static helpers for connectivity. CheckInternet sends a GET through UniRx's ObservableWWW and
 * hands the response text to onSuccess, or the exception to onError. OpenWifiSetting opens the
 * Android Wi-Fi settings screen from the current Unity activity and logs any failure instead of
 * throwing it.
 */
namespace Minevik.Network
{
    using System;
    using UniRx;
    using UnityEngine;

    public class NetworkExtension : MonoBehaviour
    {
        public static void CheckInternet(Action<string> onSuccess, Action<Exception> onError, string url= "https://google.com")
        {
            // The request runs asynchronously, so the method returns before either callback fires.
            ObservableWWW.Get(url).Subscribe(
            (string text) => {
                onSuccess(text);
            },
            (Exception error) => { onError(error); });
        }
        public static void OpenWifiSetting()
        {
            try
            {
                // The using blocks release each Java reference once the intent has been started.
                using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        using (AndroidJavaObject obj_Intent = new AndroidJavaObject("android.content.Intent", "android.settings.WIFI_SETTINGS"))
                        {
                            obj_Activity.Call("startActivity", obj_Intent);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
