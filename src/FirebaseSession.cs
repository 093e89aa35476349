/*
 * Keeps one persistent object that signs the player in to Firebase with an email and password read
 * from preferences, creating the account when sign-in reports an unknown user, and then fetches
 * remote configuration. The Firebase results arrive in ContinueWith callbacks, which may run off
 * Unity's main thread. So any work that touches Unity objects or preferences is wrapped in an
 * action and put on a static concurrent queue, which Update drains each frame. The chain runs
 * Start, then LoginAnonymously, then ContinueLogin and FetchData together on the main thread;
 * CreateUser is queued only from a failed sign-in. The remote config result sets an interstitial
 * preference and may activate the upgrade object.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using UnityEngine;

using Firebase;
using Firebase.Auth;
using System;
using System.Threading.Tasks;
using Firebase.RemoteConfig;
using Assets.Scripts;

public class FirebaseSession : MonoBehaviour
{

    /// <summary>
    /// Set by Awake. Instance falls back to a scene search when Awake has not run yet.
    /// </summary>
    private static FirebaseSession instance = null;
    public GameObject upgradeGameObject;

    public static FirebaseSession Instance {
        get {
            if (instance == null)
            {
                instance = FindObjectOfType<FirebaseSession> ();
            }
            return instance;
        }
    }

    private Firebase.Auth.FirebaseAuth auth;
    /// <summary>
    /// Stays unavailable until the dependency check reports a status.
    /// </summary>
    private Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;

    /// <summary>
    /// Static, so it is shared by every instance. It is concurrent because background continuations
    /// enqueue while Update dequeues on the main thread.
    /// </summary>
    private static readonly ConcurrentQueue<Action> executeOnMainThread = new ConcurrentQueue<Action>();

    void Awake ()
    {
        // The first instance wins. A duplicate, for example from reloading a scene, destroys its
        // whole GameObject and stops before DontDestroyOnLoad.
        if (instance != null && instance != this)
        {
            Destroy (this.gameObject);
            return;
        } else
        {
            instance = this;
        }

        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        LoginAnonymously ();
    }

    public void LoginAnonymously ()
    {
        Debug.Log ("LoginAnonymously");
        // Every other Firebase call waits for this check. On Available, sign-in and the remote
        // fetch are queued as one main-thread action; otherwise only an error is logged and
        // nothing retries.
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
            dependencyStatus = task.Result;
            if (dependencyStatus == Firebase.DependencyStatus.Available) {
                Debug.Log ("ContinueLogin");
                executeOnMainThread.Enqueue (() => {
                    ContinueLogin ();
                    FetchData ();
                });

            } else {
                Debug.LogError(
                    "Could not resolve all Firebase dependencies: " + dependencyStatus);
            }
        });
    }

    private void ContinueLogin ()
    {
        Debug.Log ("Current user null. Signing with " + PrefUtils.GetEmail());
        // auth is assigned only here, and CreateUser relies on it, so CreateUser has to run after
        // this method.
        auth = FirebaseAuth.DefaultInstance;
        // With nothing stored, PrefUtils supplies an email built from the device identifier and a
        // default password.
        auth.SignInWithEmailAndPasswordAsync(PrefUtils.GetEmail(), PrefUtils.GetPassword()).ContinueWith(task => {
            if (task.IsCanceled) {
                Debug.LogError("SignInWithEmailAndPasswordAsync was canceled.");
                return;
            }
            if (task.IsFaulted) {
                Debug.LogError("SignInWithEmailAndPasswordAsync encountered an error: " + task.Exception);
                // Only UserNotFound leads to creating an account with the same credentials;
                // cancellation and any other error just log and leave the user signed out.
                if (Utils.CheckError (task.Exception, (int) AuthError.UserNotFound)) {
                    executeOnMainThread.Enqueue (() => {
                        CreateUser ();
                    });
                }
                return;
            }

            // The details update is queued for the main thread, while the log below runs on the
            // continuation's thread.
            executeOnMainThread.Enqueue (() => {
                CurrentUser.UpdateUserDetails ();
            });
            Firebase.Auth.FirebaseUser newUser = task.Result;
            Debug.LogFormat("User signed in successfully: {0} ({1})",
                newUser.DisplayName, newUser.UserId);
        });
    }

    private void CreateUser ()
    {
        Debug.Log ("CreateUser");
        auth.CreateUserWithEmailAndPasswordAsync(PrefUtils.GetEmail(), PrefUtils.GetPassword()).ContinueWith(task => {
            if (task.IsCanceled) {
                Debug.LogError("CreateUserWithEmailAndPasswordAsync was canceled.");
                return;
            }
            if (task.IsFaulted) {
                Debug.LogError("CreateUserWithEmailAndPasswordAsync encountered an error: " + task.Exception);

                // After a failed account creation the stored email and password are removed, so
                // the next attempt uses the PrefUtils defaults.
                executeOnMainThread.Enqueue(() => {
                    PrefUtils.DeleteLoginData();
                });

                return;
            }

            // The localized new-player nickname is set before the details update, in that order,
            // within one queued action.
            executeOnMainThread.Enqueue(() => {
                CurrentUser.SetNickname(Localization.Get(Constants.LOCALIZE_NEW_PLAYER, true));
                CurrentUser.UpdateUserDetails();
            });

            Firebase.Auth.FirebaseUser newUser = task.Result;
            Debug.LogFormat("User signed in successfully: {0} ({1})",
                newUser.DisplayName, newUser.UserId);
        });
    }

    void Update ()
    {
        // Runs every queued action in this frame, including any that are enqueued while the loop
        // drains.
        while(executeOnMainThread.TryDequeue(out Action action)) {
            action();
        }
    }
    public void FetchData() {
        Debug.Log("Fetching data...");
        // A zero cache expiration asks for fresh values on each call. The server may still
        // throttle the fetch, which FetchComplete logs.
        System.Threading.Tasks.Task fetchTask =
            Firebase.RemoteConfig.FirebaseRemoteConfig.FetchAsync(TimeSpan.Zero);
        fetchTask.ContinueWith(FetchComplete);
    }

    /// <summary>
    /// Runs as a task continuation, possibly off the main thread. The task's state is only logged;
    /// the outcome is decided by FirebaseRemoteConfig.Info.LastFetchStatus.
    /// </summary>
    void FetchComplete(Task fetchTask) {
        if (fetchTask.IsCanceled) {
            Debug.Log("Fetch canceled.");
        } else if (fetchTask.IsFaulted) {
            Debug.Log("Fetch encountered an error.");
        } else if (fetchTask.IsCompleted) {
            Debug.Log("Fetch completed successfully!");
        }

        var info = Firebase.RemoteConfig.FirebaseRemoteConfig.Info;
        switch (info.LastFetchStatus) {
        case Firebase.RemoteConfig.LastFetchStatus.Success:
            // Fetched values become readable through GetValue only after activation, so this call
            // comes before the reads below.
            Firebase.RemoteConfig.FirebaseRemoteConfig.ActivateFetched();
            Debug.Log(String.Format("Remote data loaded and ready (last fetch time {0}).",
                info.FetchTime));

            // Read on the continuation's thread and captured by the queued action below.
            string storeVersion = Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("androidStoreBundleVersionCode").StringValue;
            Debug.Log ("Value: " + (String.IsNullOrEmpty(storeVersion)? "NA" : storeVersion));

            // Writing preferences and calling SetActive use Unity APIs, so both are deferred to
            // Update.
            executeOnMainThread.Enqueue (() => {
                PrefUtils.SetAndroidOnlineScreenInterstitial (Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("androidOnlineScreenInterstitial").BooleanValue);
                // The upgrade object shows when the app's version comes before the remote one,
                // compared part by part as numbers. An empty remote value never triggers it.
                if (Utils.CompareVersions (Application.version, storeVersion) < 0) {
                    upgradeGameObject.SetActive(true);
                }
            });

            break;
        case Firebase.RemoteConfig.LastFetchStatus.Failure:
            // Failure reasons other than these two are not logged.
            switch (info.LastFetchFailureReason) {
            case Firebase.RemoteConfig.FetchFailureReason.Error:
                Debug.Log("Fetch failed for unknown reason");
                break;
            case Firebase.RemoteConfig.FetchFailureReason.Throttled:
                Debug.Log(String.Concat("Fetch throttled until ", info.ThrottledEndTime));
                break;
            }
            break;
        case Firebase.RemoteConfig.LastFetchStatus.Pending:
            Debug.Log("Latest Fetch call still pending.");
            break;
        }
    }
}
