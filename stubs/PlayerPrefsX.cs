// Stand-in for the PlayerPrefsX community script: int arrays stored in PlayerPrefs as one string.
using System.Linq;
using UnityEngine;

public class PlayerPrefsX
{
    public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return Enumerable.Repeat(defaultValue, defaultSize).ToArray();
        }
        return PlayerPrefs.GetString(key).Split(',').Select(int.Parse).ToArray();
    }

    public static void SetIntArray(string key, int[] intArray)
    {
        PlayerPrefs.SetString(key, string.Join(",", intArray));
    }
}
