/*
 * Main menu controller. On start it refills the daily words allowance when the day of year
 * changes, clears session data, and deletes the PlayerPrefs keys that carry a game's mode and
 * word. Its button handlers play the click sound, log an analytics event, set any mode key, and
 * then load a scene or open an external page. Update quits on Escape and drains a static action
 * queue on the main thread.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using UnityEngine;
using System;
using Assets.Scripts;
using Firebase.Auth;

public class Menu : MonoBehaviour {
    private static readonly ConcurrentQueue<Action> executeOnMainThread = new ConcurrentQueue<Action>();

    public GameObject fadeOut;
    int NotificationId;

    public GameObject twoButtonPopupPrefab;
    public TweenAlpha twaLoading;
    public TweenAlpha loginContainerTweenAlpha;

    public UIButton bSettingsBack;
    public UIButton bInfoBack;

    TweenAlpha UnMoment;

    private void Start() {
        Application.targetFrameRate = 60;

        // Only the day of year is compared. A stored day of 100 and a launch on day 100 of a later
        // year count as the same day and keep the allowance, while any other day refills it to the
        // daily maximum.
        if (DateTime.Now.DayOfYear != Utils.GetEverybodyExpiredDay()) {
            Utils.SetWordsEverybodyExpire(DateTime.Now.DayOfYear);
            Utils.SetWordsEverybody(Constants.MAX_WORDS_ADD_PER_DAY);
        }

        SessionData.Instance.clearData();
        UnityEngine.Random.Range(0, titlu.Length);
        UnMoment = GameObject.Find("UnMoment").GetComponent<TweenAlpha>();
        // Mode keys from a previous game are removed so that a scene loaded from here sees only
        // the key the chosen button sets. Save writes the deletions at once.
        PlayerPrefs.DeleteKey("ID_OPONENT");
        PlayerPrefs.DeleteKey("WORD");
        PlayerPrefs.DeleteKey("ID_BONUS");
        PlayerPrefs.DeleteKey("CUVINTE_RAMASE");
        PlayerPrefs.DeleteKey("ONLINE_WORD_ID");
        PlayerPrefs.DeleteKey("TWO_PLAYERS");
        PlayerPrefs.DeleteKey("SUBJECT");
        PlayerPrefs.DeleteKey("LEVEL");
        PlayerPrefs.DeleteKey("NEBUNESTE");
        PlayerPrefs.Save();
    }

    private void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Application.Quit();
        }

        while (executeOnMainThread.TryDequeue(out Action action)) {
            action.Invoke();
        }
    }
   

    public void MoreApps() {
        Click();
        SessionData.Instance.LogEvent("MAIN_MENU", "More_apps", "click");
        Application.OpenURL("https://store.example/apps/dev?id=1234567890");
    }

    public void EmailClick() {
        string email = "feedback@studio.example";
        string subject = MyEscapeURL("Feedback");
        string body = MyEscapeURL("");
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    /// <summary>
    /// Unity's escaper encodes spaces as plus signs, which mailto URIs do not treat as spaces, so
    /// they are turned into %20.
    /// </summary>
    string MyEscapeURL(string url) {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    public void LikeClick() {
        Click();
        SessionData.Instance.LogEvent("MAIN_MENU", "like", "click");
        Application.OpenURL("https://social.example/pages/studio");
    }

   

    public void PartenParte() {
        Click();
        SessionData.Instance.LogEvent("MAIN_MENU", "Online", "click");
        Overlay.Instance.LoadScene(Constants.SCENE_FIGHT);
    }

    public void La_Dublu() {
        Click();
        // Requires the entered word to have at least three characters; shorter input does nothing
        // beyond the click sound. The word and the empty-valued mode key are saved before the game
        // scene loads.
        if (GameObject.Find("Label_PuneCuvantul").GetComponent<UILabel>().text.Length >= 3) {
            PlayerPrefs.SetString("WORD", GameObject.Find("Label_PuneCuvantul").GetComponent<UILabel>().text);
            PlayerPrefs.SetString("TWO_PLAYERS", "");
            PlayerPrefs.Save();
            SessionData.Instance.LogEvent("MAIN_MENU", "Double_game", "click");
            Overlay.Instance.LoadScene(Constants.SCENE_GAME);
        }
    }

    public void SettingsClick() {
        Click();
        SessionData.Instance.LogEvent("MAIN_MENU", "Settings", "click");
    }

    public void AboutGameClick() {
        Click();
        SessionData.Instance.LogEvent("MAIN_MENU", "About_game", "click");
    }

    public void Craziness() {
        Click();
        PlayerPrefs.SetString("NEBUNESTE", "");
        PlayerPrefs.Save();
        SessionData.Instance.LogEvent("MAIN_MENU", "Craziness", "click");
        Overlay.Instance.LoadScene(Constants.SCENE_GAME);
    }

    public void Solo() {
        Click();
        PlayerPrefs.SetString("SOLO", "");
        PlayerPrefs.Save();
        SessionData.Instance.LogEvent("MAIN_MENU", "Adventure", "click");
        Overlay.Instance.LoadScene(Constants.SCENE_CATEGORIES);
    }

    public void Click() {
        MediaPlayer.Instance.Click();
    }

    public void BrivelixBrivovia() {
        Click();
        SessionData.Instance.LogEvent("MAIN_MENU", "Author_profile", "click");
        Application.OpenURL("https://social.example/author");
    }

    private string[] titlu = new string[] {
        "Nu e la fel fără tine :(",
    };

    private string[] propo = new string[] {
        "Hai să ne jucăm :)",
    };

    public void HierarchyClick() {
        // Uses the same account test as the login form. A signed-in user whose stored email lacks
        // the checked domain string goes straight to the hierarchy scene, and anyone else gets the
        // login container faded in.
        if (CurrentUser.GetUser() != null && !PrefUtils.GetEmail().Contains("@players.example")) {
            CurrentUser.UpdateUserDetails();
            SessionData.Instance.LogEvent("MAIN_MENU", "Food_chain", "click");
            Overlay.Instance.LoadScene(Constants.SCENE_HIERARCHY);
        } else {
            loginContainerTweenAlpha.PlayForward();
        }
    }
}
