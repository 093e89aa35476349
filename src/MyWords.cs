/*
 * Loads the player's own words from a Firebase cloud function when the scene starts and fills an
 * NGUI grid with one MyWord row per word. The call gets a queue along with success and failure
 * callbacks, and Update drains that queue every frame, so whatever the call puts in it runs on
 * Unity's main thread. On failure the loading indicator is hidden and a popup appears whose two
 * buttons both lead back. Escape or the back button plays a click, fades the screen and loads the
 * "fight" scene one second later.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using Assets.Scripts;


public class MyWords : MonoBehaviour
{
    //local referances
    public GameObject fadeOut;
    public GameObject loading;
    public GameObject scrollviewFadeOut;

    public UIScrollView scrollView;
    public GameObject grid;
    public GameObject rowPrefab;
    public GameObject popupMessagePrefab;


    /// <summary>
    /// Static, so it is shared by every MyWords instance and survives scene loads; anything left in
    /// it runs in the next Update of any instance.
    /// </summary>
    private static readonly ConcurrentQueue<Action> ExecuteOnMainThread = new ConcurrentQueue<Action>();

    void Start () {
        getWords();
    }

    private void getWords()
    {
        new FirebaseCloudCall<IList<Word>>().CallFunction(Constants.FUNCTIONS_GET_MY_WORDS, ExecuteOnMainThread,
        //on success callback
        PopulateList,
        //On failed callback
        FailedToGetWords, null);
    }

     private void FailedToGetWords(string exceptionMessage)
     {
        loading.SetActive(false);
        UnityEngine.GameObject popup = NGUITools.AddChild(GameObject.FindGameObjectWithTag("Root"), popupMessagePrefab);
        popup.GetComponent<TwoButtonPopup>().SetPositiveButtonDelegate(backButton).SetNegativeButtonDelegate(backButton).ShowMessage("N-am putut lua cuvintele. Fir-ar să fie!");
     }

    private void PopulateList(IList<Word> words)
    {
        for (int i = 0; i < words.Count; i++)
        {
            GameObject newRow = NGUITools.AddChild(grid, rowPrefab);
            MyWord myWordsRow = newRow.GetComponent<MyWord>();
            myWordsRow.SetDetails(words[i]);
        }
        // Enabled only after every row exists, so the grid lays out the full set in one pass.
        grid.GetComponent<UIGrid>().enabled = true;
        loading.SetActive(false);
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            backButton();
        }
        while (ExecuteOnMainThread.TryDequeue(out Action action))
        {
            action.Invoke();
        }
    }

    public void backButton()
    {
        MediaPlayer.Instance.Click();
        StartCoroutine(changeScene("fight"));
    }

    IEnumerator changeScene(string sceneName)
    {
        
        scrollviewFadeOut.SetActive(true);
        fadeOut.SetActive(true);
        // The wait gives the fade objects that were just activated time to play before the scene
        // is replaced.
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene(sceneName);
    }
}
