/*
 * Drives the menu scene through the shared Play harness: each test calls Start, sends text
 * commands through Do, and checks the rendered screen text, the captured error log, PlayerPrefs,
 * or the server's user record read back through getLeaderboard. ReloadMenu loads the menu again
 * without restarting, so PlayerPrefs and the signed-in account carry over and a test can check
 * what a reload keeps. The upgrade theory sets two environment variables before Start and clears
 * them in a finally block, so a failing assert cannot leak them into later tests.
 */
using System;
using System.Text.Json.Nodes;
using Assets.Scripts;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// Environment variables that only the upgrade theory sets and clears; the REMOTE_CONFIG_
    /// prefix matches the remote-config key they override.
    /// </summary>
    const string StoreVersion = "REMOTE_CONFIG_androidStoreBundleVersionCode", Interstitial = "REMOTE_CONFIG_androidOnlineScreenInterstitial";

    /// <summary>
    /// Blocks on the getLeaderboard callable, parses its string result as JSON and takes the first
    /// entry of "users"; callers use it only when the device account is the single server user, so
    /// index 0 is that account.
    /// </summary>
    static JsonNode ServerUser()
    {
        object data = Firebase.Functions.FirebaseFunctions.DefaultInstance.GetHttpsCallable("getLeaderboard").CallAsync(null).Result.Data;
        return JsonNode.Parse((string)data)["users"][0];
    }

    /// <summary>
    /// The zero-length wait lets the reloaded scene run its start-up code and refreshes screen,
    /// which the caller then inspects.
    /// </summary>
    void ReloadMenu()
    {
        Overlay.Instance.LoadScene(Constants.SCENE_MENU);
        Do("wait 0");
    }

    [Fact]
    public void StartCreatesTheDeviceAccountFetchesConfigAndLoadsAds()
    {
        Assert.Contains("scene: menu", Start());
        // Gives the asynchronous account creation, config fetch and ad loading a second to finish
        // before the server and log are checked.
        Do("wait 1");
        JsonNode user = ServerUser();
        Assert.Equal("Jucător nou", (string)user["nickname"]);
        Assert.Equal(SystemInfo.deviceUniqueIdentifier + "@players.example", (string)user["email"]);
        Assert.Equal(Firebase.Auth.FirebaseAuth.DefaultInstance.CurrentUser.UserId, (string)user["userId"]);
        foreach (string line in new[] { "CreateUser", "Fetch completed successfully!", "Ads: initialized", "Ads: interstitial loaded", "Ads: rewarded video loaded" })
        {
            Assert.Contains(line, log.ToString());
        }
    }

    [Fact]
    public void NextStartSignsTheAccountInWithoutCreatingIt()
    {
        Start();
        Do("wait 1", "set NicknameLabel Ana", "click SaveName");
        // Engine.Reset simulates a relaunch while PlayerPrefs and the server account stay in
        // place, so the second Start must sign in instead of creating a user.
        Engine.Reset();
        Start();
        Do("wait 1");
        // Three parts means the sign-in line was logged exactly twice, once per start; parts[1]
        // spans the second launch up to its sign-in, where a CreateUser would have appeared.
        string[] parts = log.ToString().Split("User signed in successfully");
        Assert.Equal(3, parts.Length);
        Assert.DoesNotContain("CreateUser", parts[1]);
        Assert.Equal("Ana", (string)ServerUser()["nickname"]);
    }

    [Fact]
    public void GdprAcceptSendsConsentAndPrivacyOpensThePolicy()
    {
        Assert.Contains("[AcceptGdpr]", Start());
        Do("click PrivacyPolicy");
        Assert.Contains("OpenURL: " + Constants.PRIVACY_POLICY_URL, log.ToString());
        Assert.DoesNotContain("[AcceptGdpr]", Do("click AcceptGdpr"));
        // Both consent lines must be logged next to each other and in this order.
        Assert.Contains("Ads: UnityAds GDPR consent True\nAds: Vungle consent ACCEPTED", log.ToString());
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.PREF_GDPR_POPUP_SHOWN));
    }

    [Fact]
    public void GdprDeclineIsRememberedWithoutConsent()
    {
        Start();
        Assert.DoesNotContain("[DeclineGdpr]", Do("click DeclineGdpr"));
        ReloadMenu();
        Assert.DoesNotContain("[DeclineGdpr]", screen);
        // Declining must not log any consent line at all.
        Assert.DoesNotContain("consent", log.ToString());
    }

    [Fact]
    public void DifficultyAndLanguageAreStoredAndShownWhenTheMenuLoadsAgain()
    {
        Start();
        Assert.Contains("LanguageLabel: English", Do("set DifficultyPopup hard", "set LanguagePopup English"));
        Assert.Equal("hard", PlayerPrefs.GetString(Constants.PREF_DIFFICULTY));
        Assert.Equal("English", Localization.language);
        // Switching language reloads the dictionary, so the words under 'a' now include an English
        // word.
        Assert.Contains("apple", SessionData.Instance.GetDictionary()['a']);
        ReloadMenu();
        Assert.Contains("DifficultyLabel: Hard", screen);
        Assert.Contains("VersionLabel: Version 1.0", screen);
    }

    [Fact]
    public void SlidersSetTheVolumesAndSettingsAreStored()
    {
        Start();
        Do("set MusicSlider 0.3", "set SoundSlider 0.4", "set VibrateToggle true");
        Assert.Equal(0.3f, PlayerPrefs.GetFloat(Constants.PREF_MUSIC_VOLUME));
        Assert.Equal(0.3f, MediaPlayer.Instance.musicSource.volume);
        Assert.Equal(0.4f, PlayerPrefs.GetFloat(Constants.PREF_SOUND_EFFECTS_VOLUME));
        Assert.Equal(0.4f, MediaPlayer.Instance.audioSource.volume);
        Assert.Equal(1, PlayerPrefs.GetInt("PREF_VIBRATE"));
    }

    [Fact]
    public void ChangeNameNeedsThreeLettersAndSendsTheUser()
    {
        Start();
        Do("wait 1");
        // A two-letter nickname is rejected and the stored default nickname stays unchanged.
        Assert.Contains("MessageLabel: Porecla trebuie să aibă cel puțin trei caractere.", Do("set NicknameLabel Al", "click SaveName"));
        Assert.Equal("Jucător nou", PlayerPrefs.GetString(Constants.PREF_USER_NICKNAME));
        // OK dismisses the message; a three-letter nickname then saves without any message.
        Assert.DoesNotContain("MessageLabel", Do("click OK", "set NicknameLabel Ana", "click SaveName"));
        Assert.Equal("Ana", PlayerPrefs.GetString(Constants.PREF_USER_NICKNAME));
        Assert.Equal("Ana", (string)ServerUser()["nickname"]);
    }

    [Fact]
    public void StartScreenShowsTheVersionAndFrameRate()
    {
        Assert.Contains("VersionLabel: Versiunea 1.0", Start());
        // 20.0 ms per frame is reported as 50 fps, since 1000 / 20 = 50.
        Assert.Contains("gui: 20.0 ms (50 fps)", Do("wait 1"));
    }

    [Fact]
    public void LinksOpenTheirUrlsAndBackQuits()
    {
        Start();
        Do("click MoreApps", "click Email", "click Like", "click Author", "back");
        foreach (string url in new[] { "https://store.example/apps/dev?id=1234567890", "mailto:feedback@studio.example?subject=Feedback&body=", "https://social.example/pages/studio", "https://social.example/author" })
        {
            // The trailing newline makes each URL match a whole log line, not the prefix of a
            // longer one.
            Assert.Contains("OpenURL: " + url + "\n", log.ToString());
        }
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void ANewDayResetsTheWordAllowanceOnce()
    {
        int today = DateTime.Now.DayOfYear;
        // Yesterday as the expiry day with 3 words left forces the daily reset; on the first day
        // of the year yesterday is 0, which still differs from today.
        Utils.SetWordsEverybodyExpire(today - 1);
        Utils.SetWordsEverybody(3);
        Start();
        Assert.Equal(Constants.MAX_WORDS_ADD_PER_DAY, Utils.GetAvailableWordsEverybody());
        Assert.Equal(today, Utils.GetEverybodyExpiredDay());
        // Back to 3 on the same day: the reload must keep it, so the reset runs once per day.
        Utils.SetWordsEverybody(3);
        ReloadMenu();
        Assert.Equal(3, Utils.GetAvailableWordsEverybody());
    }

    [Theory]
    [InlineData("1.1", true)]
    [InlineData("1.0", false)]
    [InlineData("1.0.0", false)]
    public void UpgradeShowsForANewerStoreVersion(string version, bool shown)
    {
        Environment.SetEnvironmentVariable(StoreVersion, version);
        Environment.SetEnvironmentVariable(Interstitial, "false");
        try
        {
            Start();
            Assert.Equal(shown, Do("wait 0").Contains("[Upgrade]"));
            // The default of 1 proves the remote "false" was written to PlayerPrefs as 0.
            Assert.Equal(0, PlayerPrefs.GetInt(Constants.ANDROID_ONLINE_SCREEN_INTERSTITIAL, 1));
            if (shown)
            {
                Do("click Upgrade");
                Assert.Contains("OpenURL: " + Constants.ANDROID_APP_LINK, log.ToString());
            }
        }
        finally
        {
            Environment.SetEnvironmentVariable(StoreVersion, null);
            Environment.SetEnvironmentVariable(Interstitial, null);
        }
    }
}
