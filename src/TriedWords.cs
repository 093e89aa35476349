/*
 * Fetches the words the player has tried from a Firebase cloud function and lists them in an NGUI
 * grid with one TriedWord row each, then fades the scroll view in. The call's callbacks go through
 * a static queue that Update drains every frame, so they run on Unity's main thread. A null or
 * empty result shows a popup whose two buttons both go back, while a failed call shows a popup
 * whose buttons only close it. Escape or the back button fades the screen out and loads the
 * "fight" scene one second later.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using Assets.Scripts;

public class TriedWords : MonoBehaviour
{
    public TweenAlpha scrollViewTweenAlpha;
    public GameObject fadeOut;
    public GameObject loading;
    public TweenAlpha twAlphaScrollView;
    public GameObject grid;
    public GameObject rowPrefab;

    public GameObject popupMessagePrefab;


    /// <summary>
    /// This queue is separate from the one in MyWords; because it is static, pending actions
    /// survive scene changes and run in the next Update of a TriedWords instance.
    /// </summary>
    private static readonly ConcurrentQueue<Action> ExecuteOnMainThread = new ConcurrentQueue<Action>();

    // Use this for initialization
    void Start()
    {
        GetTriedWords();
    }


    private void GetTriedWords()
    {
        new FirebaseCloudCall<IList<Word>>().CallFunction(Constants.FUNCTION_GET_TRIED_WORDS, ExecuteOnMainThread,
        //on success callback
        PopulateList,
        //On failed callback
        FailedToGetWords, null);
    }

    private void FailedToGetWords(string exceptionMessage)
    {
        UnityEngine.GameObject popup = NGUITools.AddChild(GameObject.FindGameObjectWithTag("Root"), popupMessagePrefab);
        popup.GetComponent<TwoButtonPopup>().ShowMessage("N-am putut lua cuvintele. Fir-ar să fie!");
    }

    private void PopulateList(IList<Word> words)
    {
        // Null and empty results are handled alike, with a popup instead of rows.
        if (words != null && words.Count > 0) {
            for (int i = 0; i < words.Count; i++)
            {
                GameObject newRow = NGUITools.AddChild(grid, rowPrefab);
                TriedWord triedWordsRow = newRow.GetComponent<TriedWord>();
                triedWordsRow.SetDetails(words[i]);
            }

            twAlphaScrollView.PlayForward();
        }
        else
        {
            UnityEngine.GameObject popupGameObject = NGUITools.AddChild(GameObject.FindGameObjectWithTag("Root"), popupMessagePrefab);
            popupGameObject.GetComponent<TwoButtonPopup>().SetPositiveButtonDelegate(BackButton).SetNegativeButtonDelegate(BackButton).ShowMessage("Nu sunt cuvinte");


        }

        // Reached on both branches, so the loading indicator hides whether or not any rows were
        // added.
        loading.SetActive(false);
        
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            BackButton();
        }
        while (ExecuteOnMainThread.TryDequeue(out Action action))
        {
            action.Invoke();
        }
    }

    public void BackButton()
    {
         MediaPlayer.Instance.Click();
         twAlphaScrollView.PlayReverse();
         StartCoroutine(changeScene("fight"));
    }

    IEnumerator changeScene(string sceneName)
    {
        // Toggle reverses whatever direction this tween last played.
        scrollViewTweenAlpha.Toggle();
        fadeOut.SetActive(true);
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene(sceneName);
    }

}
