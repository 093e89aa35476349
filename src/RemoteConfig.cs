using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using Firebase.RemoteConfig;
using UnityEngine;

public class RemoteConfig : MonoBehaviour {
    private static readonly ConcurrentQueue<Action> executeOnMainThread = new ConcurrentQueue<Action>();

    public GameObject upgradeGameObject;

    private void Update() {
        while (executeOnMainThread.TryDequeue(out Action action)) {
            action.Invoke();
        }
    }

    public void FetchData() {
        Debug.Log("Fetching data...");
        FirebaseRemoteConfig.FetchAsync(TimeSpan.Zero).ContinueWith(FetchComplete);
    }

    void FetchComplete(System.Threading.Tasks.Task fetchTask) {
        if (fetchTask.IsCanceled) {
            Debug.Log("Fetch canceled.");
        } else if (fetchTask.IsFaulted) {
            Debug.Log("Fetch encountered an error.");
        } else if (fetchTask.IsCompleted) {
            Debug.Log("Fetch completed successfully!");
        }

        var info = FirebaseRemoteConfig.Info;
        switch (info.LastFetchStatus) {
            case LastFetchStatus.Success:
                FirebaseRemoteConfig.ActivateFetched();
                Debug.Log(System.String.Format("Remote data loaded and ready (last fetch time {0}).",
                    info.FetchTime));

                string storeVersion = "";
#if UNITY_ANDROID
                storeVersion = FirebaseRemoteConfig.GetValue("androidStoreBundleVersionCode").StringValue;
#endif
#if UNITY_ANDROID
                Debug.Log("Value: " + (String.IsNullOrEmpty(storeVersion) ? "NA" : storeVersion));
#endif

                executeOnMainThread.Enqueue(() => {
                    PrefUtils.SetAndroidOnlineScreenInterstitial(FirebaseRemoteConfig
                        .GetValue("androidOnlineScreenInterstitial").BooleanValue);

#if UNITY_ANDROID
                    if (Utils.CompareVersions(Application.version, storeVersion) < 0) {
                        upgradeGameObject.SetActive(true);
                    }
#endif
                });
                break;
            case LastFetchStatus.Failure:
                switch (info.LastFetchFailureReason) {
                    case FetchFailureReason.Throttled:
                        Debug.Log("Fetch throttled until " + info.ThrottledEndTime);
                        break;
                    case FetchFailureReason.Error:
                        Debug.Log("Fetch failed for unknown reason");
                        break;
                }

                break;
            case LastFetchStatus.Pending:
                Debug.Log("Latest Fetch call still pending.");
                break;
        }
    }
}
