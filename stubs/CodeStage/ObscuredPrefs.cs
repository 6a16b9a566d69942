// Stand-in for Anti-Cheat Toolkit's ObscuredPrefs (CodeStage.AntiCheat.ObscuredTypes), written for
// this project: values are kept plainly in the engine's PlayerPrefs (bools as 1/0), so they survive a restart.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }

        public static int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(key, defaultValue); }
        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }

        public static bool GetBool(string key, bool defaultValue = false) { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0; }
        public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }

        public static string GetString(string key, string defaultValue = "") { return PlayerPrefs.GetString(key, defaultValue); }
        public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
    }
}
