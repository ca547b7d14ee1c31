// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredPrefs: the values are kept in PlayerPrefs
// under the same key, unencrypted.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static int GetInt(string key)
        {
            return PlayerPrefs.GetInt(key);
        }
    }
}
