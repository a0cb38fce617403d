// Stand-in for Code Stage Anti-Cheat Toolkit ObscuredPrefs (found by the game's code in
// CodeStage.AntiCheat.ObscuredTypes): stores values plainly through UnityEngine.PlayerPrefs, no encryption.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        public static string GetString(string key, string defaultValue = "") => UnityEngine.PlayerPrefs.GetString(key, defaultValue);

        public static void SetString(string key, string value) => UnityEngine.PlayerPrefs.SetString(key, value);

        public static void DeleteKey(string key) => UnityEngine.PlayerPrefs.DeleteKey(key);

        public static void Save() => UnityEngine.PlayerPrefs.Save();
    }
}
