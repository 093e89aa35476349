/*
 * Shows a list of words fetched from a cloud function and lets the player pick one to guess. Start
 * clears any saved word id and calls GetWords. GetWords shows a loading overlay and passes the
 * static ExecuteOnMainThread queue, along with success and failure callbacks, to the cloud call.
 * Update empties that queue every frame, so queued actions run on Unity's main thread. On success
 * the JSON is parsed and one row is built per word, and clicks on eligible rows go to
 * GuessWordClick, which stores the chosen word and loads the game scene. On failure a popup offers
 * to retry GetWords.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using Assets.Scripts;
using UnityEngine;

public class GuessWordsScene : MonoBehaviour
{
    public GameObject twoButtonPopupPrefab;
    public GameObject grid;
    public GameObject rowPrefab;

    /// <summary>
    /// Static, so every instance of this scene shares one queue.
    /// </summary>
    private static readonly ConcurrentQueue<Action> ExecuteOnMainThread = new ConcurrentQueue<Action>();

    private void Start()
    {
        // Clears the id left from an earlier pick; GuessWordClick writes it again when a word is
        // chosen.
        PlayerPrefs.DeleteKey("ONLINE_WORD_ID");
        GetWords();
    }

    // Update is called once per frame
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            MediaPlayer.Instance.IncreaseMusicVolume();
            Overlay.Instance.LoadScene(Constants.SCENE_MENU);
        }

        while (ExecuteOnMainThread.TryDequeue(out Action action))
        {
            action.Invoke();
        }
    }

    public void BackButton()
    {
        MediaPlayer.Instance.Click();
        Overlay.Instance.LoadScene(Constants.SCENE_FIGHT);
    }

    private void GetWords()
    {
        Overlay.Instance.ShowLoading();
        new FirebaseCloudCall<string>().CallFunction(Constants.FUNCTION_GET_WORDS, ExecuteOnMainThread,
            OnSuccessGetWordsToGuess, OnFailedGetWordsToGuess);
    }

    private void OnSuccessGetWordsToGuess(string words)
    {
        Overlay.Instance.HideLoading();
        PopulateList(JsonUtility.FromJson<WordsListObject>(words));
    }

    private void OnFailedGetWordsToGuess(string errorMessage)
    {
        Overlay.Instance.HideLoading();

        NGUITools.AddChild(GameObject.FindGameObjectWithTag("Root"), twoButtonPopupPrefab)
            .GetComponent<TwoButtonPopup>()
            .SetPositiveButtonText(Localization.Get(Constants.LOCALIZE_TRY_AGAIN))
            .SetPositiveButtonDelegate(GetWords)
            .SetNegativeButtonDelegate(BackButton)
            .ShowMessage(Localization.Get(Constants.LOCALIZE_COULDNT_GET_WORDS));
    }

    private void GuessWordClick(Word word)
    {
        print("prima oara: " + word.GetLanguage());
        PlayerPrefs.SetString("ONLINE_WORD_ID", word.GetId());
        PlayerPrefs.SetString("WORD", word.GetWord());
        PlayerPrefs.Save();
        SessionData.Instance.currentWord = word;
        Overlay.Instance.LoadScene(Constants.SCENE_GAME);
    }

    private void PopulateList(WordsListObject value)
    {
        Word[] words = value.words;

        // A missing or empty words array opens an OK popup, and both of its buttons go to the
        // fight scene.
        if (words == null || words.Length == 0)
        {
            NGUITools.AddChild(GameObject.FindGameObjectWithTag("Root"), twoButtonPopupPrefab)
                .GetComponent<TwoButtonPopup>()
                .SetPositiveButtonText("Ok")
                .SetPositiveButtonDelegate(BackButton)
                .SetNegativeButtonDelegate(BackButton)
                .ShowMessage(Localization.Get(Constants.LOCALIZE_NO_WORDS_TRY_LATER));
        }
        else
        {
            for (int i = 0; i < words.Length; i++)
            {
                var child_go = NGUITools.AddChild(grid, rowPrefab);

                child_go.GetComponent<WordToGuess>().SetDetails(words[i]);

                // Rows for the player's own words, or for words already tried, are shown but get
                // no click handler.
                if (words[i].GetAuthorId() != CurrentUser.GetId() && !words[i].Tried())
                {
                    var btn = child_go.GetComponent<UIButton>();
                    // The handler is bound by method name, so renaming GuessWordClick breaks it;
                    // parameters[0] is its single Word argument.
                    var evDelegate = new EventDelegate(this, "GuessWordClick");
                    evDelegate.parameters[0].value = words[i];
                    EventDelegate.Set(btn.onClick, evDelegate);
                }
            }

            // The grid component is switched on only after every row has been added.
            grid.GetComponent<UIGrid>().enabled = true;
        }

        // Runs for both the empty list and the filled one.
        if (PrefUtils.GetAndroidOnlineScreenInterstitial())
        {
            Ads.Instance.ShowInterstitial();
        }
    }
}
