/*
 * Fetches the leaderboard from a cloud function and shows it as ranked rows. GetPlayers shows a
 * loading overlay and hands the static queue and two callbacks to the cloud call. Update empties
 * the queue each frame, so the callbacks run on the main thread. The success path parses the JSON
 * into users, sorts them and adds one RowLeaderboard per user. A failure or an empty list opens a
 * popup whose retry button calls GetPlayers again and whose other button returns to the menu.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using UnityEngine;

public class Hierarchy : MonoBehaviour
{
    public GameObject row;
    public GameObject twoButtonPopup;

    private static readonly ConcurrentQueue<Action> ExecuteOnMainThread = new ConcurrentQueue<Action>();

    private void Start()
    {
        GetPlayers();
    }

    // Update is called once per frame
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            MediaPlayer.Instance.IncreaseMusicVolume();
            Overlay.Instance.LoadScene(Assets.Scripts.Constants.SCENE_MENU);
        }

        while (ExecuteOnMainThread.TryDequeue(out Action action))
        {
            action.Invoke();
        }
    }

    private void GetPlayers()
    {
        Overlay.Instance.ShowLoading();
        new FirebaseCloudCall<string>().CallFunction(Assets.Scripts.Constants.FUNCTION_GET_LEADERBOARD,
            ExecuteOnMainThread, PlayersRetrievedSuccessfully, FailedToRetrievePlayers);
    }

    private void FailedToRetrievePlayers(string exceptionMessage)
    {
        Overlay.Instance.HideLoading();

        NGUITools.AddChild(GameObject.FindGameObjectWithTag("Root"), twoButtonPopup)
            .GetComponent<TwoButtonPopup>()
            .SetPositiveButtonText(Localization.Get(Assets.Scripts.Constants.LOCALIZE_RETRY))
            .SetPositiveButtonDelegate(GetPlayers)
            .SetNegativeButtonDelegate(backButton)
            .ShowMessage(Localization.Get(Assets.Scripts.Constants.LOCALIZE_COULDNT_GET_PLAYERS));
    }

    private void PlayersRetrievedSuccessfully(string users)
    {
        Overlay.Instance.HideLoading();
        PopulateList(JsonUtility.FromJson<UsersListObject>(users).users);
    }

    private void PopulateList(User[] users)
    {
        // Sorts in place by points, highest first, because user2 is compared to user1: points 10,
        // 30, 20 become 30, 20, 10.
        Array.Sort(users, (user1, user2) => user2.GetPoints().CompareTo(user1.GetPoints()));
        var grid = GameObject.Find("Grid");
        // Positions start at 1, so the top user is labelled "1".
        int index = 1;
        foreach (var user in users)
        {
            var go = NGUITools.AddChild(grid, row);

            go.GetComponent<RowLeaderboard>().SetDetails(index + "", user.GetName(), user.GetPointsString(),
                user.GetId());
            index++;
        }

        grid.transform.GetComponent<UIGrid>().enabled = true;

        // The grid is enabled before this check, so an empty list still shows the popup over an
        // empty grid.
        if (users.Length == 0)
        {
            NGUITools.AddChild(GameObject.FindGameObjectWithTag("Root"), twoButtonPopup)
                .GetComponent<TwoButtonPopup>()
                .SetPositiveButtonText(Localization.Get(Assets.Scripts.Constants.LOCALIZE_RETRY))
                .SetPositiveButtonDelegate(GetPlayers)
                .SetNegativeButtonDelegate(backButton)
                .ShowMessage(Localization.Get(Assets.Scripts.Constants.LOCALIZE_LIST_IS_EMPTY_TRY_LATER));
        }
    }

    /// <summary>
    /// Unlike the Escape path in Update, this neither plays a click nor raises the music volume.
    /// </summary>
    public void backButton()
    {
        Overlay.Instance.LoadScene(Assets.Scripts.Constants.SCENE_MENU);
    }

    [Serializable]
    public class UsersListObject
    {
        public User[] users;
    }
}
