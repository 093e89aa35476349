/*
 * A static wrapper around Unity PlayerPrefs for settings, login credentials and remote-config
 * flags. Each getter supplies its own default when its key is missing, and the boolean setters
 * store 1 or 0.
 */
using UnityEngine;
using Assets.Scripts;

public class PrefUtils
{
    /// <summary>
    /// Vibrate is off until it is set.
    /// </summary>
    internal static void SetVibrate(bool value) {
        if (value) {
            PlayerPrefs.SetInt("PREF_VIBRATE", 1);
        } else {
            PlayerPrefs.SetInt("PREF_VIBRATE", 0);
        }
    }

    internal static bool GetGdprPopupShown() {
        // Any nonzero stored value counts as shown.
        return PlayerPrefs.GetInt(Constants.PREF_GDPR_POPUP_SHOWN, 0) != 0;
    }

    internal static void SetDifficulty(string value)
    {
        PlayerPrefs.SetString(Constants.PREF_DIFFICULTY, value);
    }

    internal static void SetGdprPopupShown(int v)
    {
        PlayerPrefs.SetInt(Constants.PREF_GDPR_POPUP_SHOWN, v);
    }

    internal static void SetUserNickname(string text)
    {
        PlayerPrefs.SetString(Constants.PREF_USER_NICKNAME, text);
    }

    internal static string GetDifficulty()
    {
        // Returns Constants.LOCALIZE_NORMAL when no difficulty is stored.
        return PlayerPrefs.GetString(Constants.PREF_DIFFICULTY, Constants.LOCALIZE_NORMAL);
    }

    internal static bool GetVibrate() {
        return PlayerPrefs.GetInt("PREF_VIBRATE", 0) != 0;
    }

    internal static int GetClueCost()
    {
        // The clue cost defaults to 10.
        return PlayerPrefs.GetInt(Constants.CLUE_COST, 10);
    }

    internal static void SetClueCost(int clueCost)
    {
        PlayerPrefs.SetInt(Constants.CLUE_COST, clueCost);
    }

    internal static void SetMusicVolume(float value)
    {
        PlayerPrefs.SetFloat(Constants.PREF_MUSIC_VOLUME, value);
    }

    internal static float GetMusicVolume()
    {
        // The default of 0.5 is also the target that MediaPlayer fades the music up to.
        return PlayerPrefs.GetFloat(Constants.PREF_MUSIC_VOLUME, 0.5f);
    }

    internal static float GetSoundVolume()
    {
        // Sound effects default to full volume, 1.
        return PlayerPrefs.GetFloat(Constants.PREF_SOUND_EFFECTS_VOLUME, 1f);
    }

    internal static string GetEmail()
    {
        // Without a stored email, one is built from the device's unique identifier, so a device
        // keeps the same default login. GetPassword falls back to a fixed default in the same way.
        return PlayerPrefs.GetString(Constants.PREF_EMAIL, GetDeviceId() + "@players.example");
    }

    internal static void SetAndroidOnlineScreenInterstitial(bool booleanValue)
    {
        if (booleanValue) {
            PlayerPrefs.SetInt(Constants.ANDROID_ONLINE_SCREEN_INTERSTITIAL, 1);
        } else {
            PlayerPrefs.SetInt(Constants.ANDROID_ONLINE_SCREEN_INTERSTITIAL, 0);
        }
    }

    internal static string GetPassword()
    {
        return PlayerPrefs.GetString(Constants.PREF_PASSWORD, "YOUR_DEFAULT_PASSWORD");
    }

    internal static void SetSoundVolume(float value)
    {
        PlayerPrefs.SetFloat(Constants.PREF_SOUND_EFFECTS_VOLUME, value);
    }

    internal static string GetDeviceId()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    internal static void SetMusicActive(int v)
    {
        PlayerPrefs.SetInt(Constants.PREF_MUSIC, v);
    }

    internal static bool GetMusicActive()
    {
        // For music any positive value means on, while GetSoundsActive accepts exactly 1. Both
        // default to off.
        return PlayerPrefs.GetInt(Constants.PREF_MUSIC, 0) > 0;
    }

    internal static void SetSoundActive(int v)
    {
        PlayerPrefs.SetInt(Constants.PREF_SOUND_EFFECTS, v);
    }

    internal static bool GetSoundsActive()
    {
        return PlayerPrefs.GetInt(Constants.PREF_SOUND_EFFECTS, 0) == 1;
    }

    internal static void DeleteLoginData()
    {
        PlayerPrefs.DeleteKey(Constants.PREF_EMAIL);
        PlayerPrefs.DeleteKey(Constants.PREF_PASSWORD);
    }

    internal static string GetUserNickname()
    {
        return PlayerPrefs.GetString(Constants.PREF_USER_NICKNAME, Constants.DEFAULT_USER_NAME);
    }

    internal static void SetEmail(string text)
    {
        PlayerPrefs.SetString(Constants.PREF_EMAIL, text);
    }

    internal static void SetPassword(string text)
    {
        PlayerPrefs.SetString(Constants.PREF_PASSWORD, text);
    }

    internal static bool GetAndroidOnlineScreenInterstitial()
    {
        // Both interstitial flags default to on until remote config writes them.
        return PlayerPrefs.GetInt(Constants.ANDROID_ONLINE_SCREEN_INTERSTITIAL, 1) == 1;
    }

    internal static bool GetIOSOnlineScreenInterstitial()
    {
        return PlayerPrefs.GetInt(Constants.IOS_ONLINE_SCREEN_INTERSTITIAL, 1) == 1;
    }
}
