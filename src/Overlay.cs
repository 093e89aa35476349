/*
 * A scene-persistent singleton that drives shared overlay tweens: a dimming background under
 * either a message panel or a loading panel, plus a full-screen fade used around scene changes.
 * LoadScene logs an analytics event, plays the fade forward, waits for its duration and then loads
 * the scene. After the load, the sceneLoaded handler picks the direction of the music fade and
 * plays the screen fade back. The message and loading pairs share one background tween, so hiding
 * either one reverses the background for both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Assets.Scripts;

public class Overlay : MonoBehaviour
{

    private static Overlay instance;
    public TweenAlpha backgroundTweenAlpha;
    public TweenAlpha fadeInTweenAlpha;
    public TweenAlpha fadeOutTweenAlpha;
    public TweenScale messageTweenScale;
    public TweenScale loadingTweenScale;
    public UILabel messageLabel;
    public UILabel loadingMessageLabel;

    public static Overlay Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<Overlay>();
            }
            return instance;
        }
    }

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        } else
        {
            instance = this;
        }

        DontDestroyOnLoad(this.gameObject);
    }

    public void ShowMessage(string message) {
        messageLabel.text = message;
        backgroundTweenAlpha.PlayForward ();
        messageTweenScale.PlayForward ();
    }

    public void HideMessage() {
        backgroundTweenAlpha.PlayReverse ();
        messageTweenScale.PlayReverse ();
    }

    /// <summary>
    /// Only null is replaced by the localized default. An empty string is shown as it is.
    /// </summary>
    public void ShowLoading(string message = null) {
        if (message == null) {
            message = Localization.Get ("loading_please_wait");
        }
        loadingMessageLabel.text = message;
        backgroundTweenAlpha.PlayForward ();
        loadingTweenScale.PlayForward ();
    }

    public void HideLoading() {
        backgroundTweenAlpha.PlayReverse ();
        loadingTweenScale.PlayReverse ();
    }

    public void LoadScene(string sceneName) {		
        Firebase.Analytics.FirebaseAnalytics.LogEvent("LoadScene", sceneName, "click");
        StartCoroutine (LoadSceneAsync (sceneName));
    }
    
    IEnumerator LoadSceneAsync(string sceneName) {
		fadeOutTweenAlpha.PlayForward ();
		// The scene loads only after the fade-out has had its full duration.
		yield return new WaitForSeconds (fadeOutTweenAlpha.duration);
        SceneManager.LoadScene(sceneName);
    }

    private void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        // Runs after every scene load, including loads not started through LoadScene. The game
        // scene lowers the music and every other scene raises it.
        SessionData.Instance.LogEvent("SceneLoaded", SceneManager.GetActiveScene().name, "OnLevelWasLoaded");

        if (SceneManager.GetActiveScene().name == Constants.SCENE_GAME)
        {
            MediaPlayer.Instance.LowerMusicVolume();
        }
        else
        {
            MediaPlayer.Instance.IncreaseMusicVolume();
        }
        
        // Reversing the fade reveals the newly loaded scene.
        fadeOutTweenAlpha.PlayReverse();
    }

    void OnEnable()
    {
        //Tell our 'OnLevelFinishedLoading' function to start listening for a scene change as soon as this script is enabled.
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    void OnDisable()
    {
        //Tell our 'OnLevelFinishedLoading' function to stop listening for a scene change as soon as this script is disabled. Remember to always have an unsubscription for every delegate you subscribe to!
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }
}
