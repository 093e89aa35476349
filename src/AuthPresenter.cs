/*
 * Signs the player in to Firebase with the email and password held in PrefUtils, and creates that
 * account when sign-in reports the user does not exist. LoginAnonymously first checks Firebase
 * dependencies. Only when they are available does it post ContinueLogin and a remote config fetch
 * to the supplied queue. Continuations post their follow-up work to that queue instead of running
 * it in place. CreateUser relies on the auth field that ContinueLogin sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using Firebase;
using Firebase.Auth;
using Firebase.Functions;
using Firebase.RemoteConfig;
using UnityEngine;
using Assets.Scripts;

public class AuthPresenter {
    Firebase.Auth.FirebaseAuth auth;
    /// <summary>
    /// Starts as unavailable and is overwritten with the result of each dependency check.
    /// </summary>
    DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;
    ConcurrentQueue<Action> executeOnMainThread;
    RemoteConfig remoteConfig;

    /// <summary>
    /// Both arguments default to null, but LoginAnonymously and its continuations use both, so that
    /// path needs real values passed in.
    /// </summary>
    public AuthPresenter(ConcurrentQueue<Action> executeOnMainThread = null, RemoteConfig remoteConfig = null) {
        this.executeOnMainThread = executeOnMainThread;
        this.remoteConfig = remoteConfig;
    }

    public void LoginAnonymously() {
        Debug.Log("LoginAnonymously");

        // The continuation can run off the main thread, so the sign-in and fetch are posted to the
        // queue. Any other dependency status only logs an error and stops.
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
            dependencyStatus = task.Result;
            if (dependencyStatus == DependencyStatus.Available) {
                Debug.Log("ContinueLogin");
                executeOnMainThread.Enqueue(() => {
                    ContinueLogin();
                    remoteConfig.FetchData();
                });
            } else {
                Debug.LogError(
                    "Could not resolve all Firebase dependencies: " + dependencyStatus);
            }
        });
    }

    void ContinueLogin() {
        Debug.Log("Current user null. Signing with " + PrefUtils.GetEmail());
        // Caches the default auth instance in the field. CreateUser reads it, so this assignment
        // must happen before any CreateUser call.
        auth = FirebaseAuth.DefaultInstance;
        auth.SignInWithEmailAndPasswordAsync(PrefUtils.GetEmail(), PrefUtils.GetPassword()).ContinueWith(task => {
            if (task.IsCanceled) {
                Debug.LogError("SignInWithEmailAndPasswordAsync was canceled.");
                return;
            }

            if (task.IsFaulted) {
                Debug.LogError("SignInWithEmailAndPasswordAsync encountered an error: " + task.Exception);

                // Only the user-not-found error leads to account creation. Every other failure
                // ends here after logging.
                if (Utils.CheckError(task.Exception, (int) AuthError.UserNotFound)) {
                    executeOnMainThread.Enqueue(() => {
                        // Create the user
                        CreateUser();
                    });
                }

                return;
            }

            // On successful sign in user data found.
            executeOnMainThread.Enqueue(() => { CurrentUser.UpdateUserDetails(); });

            FirebaseUser newUser = task.Result;
            Debug.LogFormat("User signed in successfully: {0} ({1})",
                newUser.DisplayName, newUser.UserId);
        });
    }

    private void CreateUser() {
        // The user does not exist, fallback to create and save the user data
        Debug.Log("CreateUser");

        // Reuses the same stored credentials that just failed sign-in, so the new account gets
        // exactly those.
        auth.CreateUserWithEmailAndPasswordAsync(PrefUtils.GetEmail(), PrefUtils.GetPassword()).ContinueWith(task => {
            if (task.IsCanceled) {
                Debug.LogError("CreateUserWithEmailAndPasswordAsync was canceled.");
                return;
            }

            if (task.IsFaulted) {
                Debug.LogError("CreateUserWithEmailAndPasswordAsync encountered an error: " + task.Exception);

                // Forget the user credentials, do not try to sign in again
                executeOnMainThread.Enqueue(() => { PrefUtils.DeleteLoginData(); });
                return;
            }

            // Save the new user data
            executeOnMainThread.Enqueue(() => {
                // A freshly created account gets the localized new-player nickname before its
                // details are pushed.
                CurrentUser.SetNickname(Localization.Get(Constants.LOCALIZE_NEW_PLAYER));
                CurrentUser.UpdateUserDetails();
            });

            Firebase.Auth.FirebaseUser newUser = task.Result;
            Debug.LogFormat("User signed in successfully: {0} ({1})",
                newUser.DisplayName, newUser.UserId);
        });
    }
}
