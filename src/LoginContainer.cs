/*
 * Drives the login form: it validates nickname, email and password, then takes one of three paths
 * before the hierarchy scene loads. It refreshes an existing account, converts the current account
 * to the typed email and password, or signs in and falls back to creating an account. Firebase
 * continuations do not touch Unity directly; they post closures to a static queue that Update
 * drains each frame. The conversion path chains Reauthenticate, UpdateEmailAndPassword,
 * UpdatePassword and finally SignIn, and several failures along the way also end in SignIn. The
 * loading overlay is hidden by the queued closures.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using Firebase.Auth;
using Assets.Scripts;
using Firebase.Functions;
using Firebase.RemoteConfig;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoginContainer : MonoBehaviour {
    public UIInput passwordInput;
    public UIInput nicknameInput;
    public UIInput emailInput;
    public TweenAlpha loginContainerTweenAlpha;
    /// <summary>
    /// Shared by all instances of the class; whichever instance's Update runs in a frame drains it
    /// to empty.
    /// </summary>
    private static readonly ConcurrentQueue<Action> executeOnMainThread = new ConcurrentQueue<Action>();

    private void Start() {
        nicknameInput.value = CurrentUser.GetNickname();
    }

    private void Update() {
        // Runs every queued closure on the main thread. This includes closures enqueued by
        // closures run in this same loop, since the loop stops only when the queue is empty.
        while (executeOnMainThread.TryDequeue(out Action action)) {
            action.Invoke();
        }
    }

    /// <summary>
    /// Checks run in the order nickname, email, password, and only the first failure is reported.
    /// For example, a two-letter nickname shows the three-character message even if the email is
    /// also invalid.
    /// </summary>
    public void OnDoneClick() {
        if (nicknameInput.value.Length >= 3) {
            if (IsValidEmail(emailInput.value)) {
                if (passwordInput.value.Length > 0) {
                    // A signed-in user whose stored email lacks the checked domain string counts
                    // as a real account: the nickname is updated and the scene loads without
                    // signing in again. A signed-in user with that string goes through
                    // reauthentication and credential replacement. With no user, a normal sign-in
                    // is attempted.
                    if (CurrentUser.GetUser() != null && !PrefUtils.GetEmail().Contains("@players.example")) {
                        UpdateNickname();
                        CurrentUser.UpdateUserDetails();
                        SceneManager.LoadScene(Constants.SCENE_HIERARCHY);
                    } else if (CurrentUser.GetUser() != null) {
                        Overlay.Instance.ShowLoading();
                        Reauthenticate();
                    } else {
                        SignIn();
                    }
                } else {
                    Overlay.Instance.ShowMessage(Localization.Get(Constants.LOCALIZE_PASSWORD_TOO_SHORT));
                }
            } else {
                Overlay.Instance.ShowMessage(Localization.Get(Constants.LOCALIZE_INVALID_EMAIL));
            }
        } else {
            Overlay.Instance.ShowMessage(Localization.Get(Constants.LOCALIZE_MINIMUM_THREE_CHARS_NICKNAME));
        }
    }

    private void Reauthenticate() {
        FirebaseAuth auth = FirebaseAuth.DefaultInstance;
        // Reauthenticates with the stored credentials, not the typed ones; UpdateEmailAndPassword
        // applies the typed ones afterwards.
        Credential credential = EmailAuthProvider.GetCredential(PrefUtils.GetEmail(), PrefUtils.GetPassword());
        auth.CurrentUser.ReauthenticateAsync(credential).ContinueWith(task => {
            if (task.IsCanceled) {
                executeOnMainThread.Enqueue(() => { Overlay.Instance.HideLoading(); });
                return;
            }

            if (task.IsFaulted) {
                executeOnMainThread.Enqueue(() => {
                    Overlay.Instance.HideLoading();
                    Overlay.Instance.ShowMessage(Utils.GetFirebaseErrorMessage(task.Exception));
                });
                return;
            }

            // Reached only after the cancel and fault checks have returned, so this is the success
            // case. The email change is started from the main thread.
            if (task.IsCompleted) {
                executeOnMainThread.Enqueue(() => { UpdateEmailAndPassword(); });
            }
        });
    }

    private void SignIn() {
        Overlay.Instance.ShowLoading();
        // Uses the typed email and password; the stored ones are overwritten only after this
        // succeeds.
        FirebaseAuth.DefaultInstance.SignInWithEmailAndPasswordAsync(emailInput.value, passwordInput.value)
            .ContinueWith(task => {
                Debug.Log("SignInWithEmailAndPasswordAsync");
                if (task.IsCanceled) {
                    Debug.LogError("SignInWithEmailAndPasswordAsync was canceled.");
                    executeOnMainThread.Enqueue(() => { Overlay.Instance.HideLoading(); });
                    return;
                }

                if (task.IsFaulted) {
                    Debug.LogError("SignInWithEmailAndPasswordAsync encountered an error: " +
                                   task.Exception);
                    executeOnMainThread.Enqueue(() => {
                        // Wrong password, invalid email and invalid credential each stop with a
                        // message. Any other sign-in error is taken to mean the account must be
                        // created, and the loading overlay stays up for CreateUser to hide.
                        if (Utils.CheckError(task.Exception, (int) AuthError.WrongPassword)) {
                            Overlay.Instance.HideLoading();
                            Overlay.Instance.ShowMessage(Localization.Get(Constants.LOCALIZE_INVALID_PASSWORD));
                            return;
                        }

                        if (Utils.CheckError(task.Exception, (int) AuthError.InvalidEmail)) {
                            Overlay.Instance.HideLoading();
                            Overlay.Instance.ShowMessage(Localization.Get(Constants.LOCALIZE_INVALID_EMAIL));
                            return;
                        }

                        if (Utils.CheckError(task.Exception, (int) AuthError.InvalidCredential)) {
                            Overlay.Instance.HideLoading();
                            Overlay.Instance.ShowMessage(Localization.Get(Constants.LOCALIZE_INVALID_EMAIL));
                            return;
                        }

                        CreateUser();
                    });
                    return;
                }

                Firebase.Auth.FirebaseUser newUser = task.Result;
                Debug.LogFormat("User signed in successfully: {0} ({1})",
                    newUser.DisplayName, newUser.UserId);

                // Stores the typed credentials and nickname before pushing details, so later
                // logins with stored credentials use what was just accepted.
                executeOnMainThread.Enqueue(() => {
                    Overlay.Instance.HideLoading();
                    CurrentUser.SetEmail(emailInput.value);
                    CurrentUser.SetPassword(passwordInput.value);
                    CurrentUser.SetNickname(nicknameInput.value);
                    UpdateNickname();
                    CurrentUser.UpdateUserDetails();
                    SceneManager.LoadScene(Constants.SCENE_HIERARCHY);
                });
            });
    }

    private void CreateUser() {
        FirebaseAuth.DefaultInstance.CreateUserWithEmailAndPasswordAsync(emailInput.value,
            passwordInput.value).ContinueWith(task => {
            // Hides the loading overlay whatever the outcome, before the cancel and fault checks.
            executeOnMainThread.Enqueue(() => { Overlay.Instance.HideLoading(); });
            if (task.IsCanceled) {
                Debug.LogError("CreateUserWithEmailAndPasswordAsync was canceled.");
                return;
            }

            if (task.IsFaulted) {
                executeOnMainThread.Enqueue(() => {
                    Overlay.Instance.ShowMessage(Utils.GetFirebaseErrorMessage(task.Exception));
                });
                Debug.LogError("CreateUserWithEmailAndPasswordAsync encountered an error: " +
                               task.Exception);

                return;
            }

            Firebase.Auth.FirebaseUser newUser = task.Result;
            Debug.LogFormat("Firebase user created successfully: {0} ({1})",
                newUser.DisplayName, newUser.UserId);

            executeOnMainThread.Enqueue(() => {
                CurrentUser.SetEmail(emailInput.value);
                CurrentUser.SetPassword(passwordInput.value);
                CurrentUser.SetNickname(nicknameInput.value);
                UpdateNickname();
                CurrentUser.UpdateUserDetails();
                SceneManager.LoadScene(Constants.SCENE_HIERARCHY);
            });
        });
    }

    /// <summary>
    /// Sets the nickname locally right away and once more from the queue, then sends it to Firebase
    /// as the display name. The result of the profile update is only logged.
    /// </summary>
    private void UpdateNickname() {
        executeOnMainThread.Enqueue(() => { CurrentUser.SetNickname(nicknameInput.value); });

        CurrentUser.SetNickname(nicknameInput.value);
        FirebaseUser user = FirebaseAuth.DefaultInstance.CurrentUser;
        UserProfile profile = new UserProfile {DisplayName = nicknameInput.value};
        user.UpdateUserProfileAsync(profile).ContinueWith(task => {
            if (task.IsCanceled) {
                Debug.LogError("UpdateUserProfileAsync was canceled.");
                return;
            }

            if (task.IsFaulted) {
                Debug.LogError("UpdateUserProfileAsync encountered an error: " + task.Exception);
                return;
            }

            Debug.Log("User profile updated successfully.");
        });
    }

    private void UpdateEmailAndPassword() {
        FirebaseUser user = FirebaseAuth.DefaultInstance.CurrentUser;
        // With no current user the method does nothing.
        if (user != null) {
            user.UpdateEmailAsync(emailInput.value).ContinueWith(task => {
                if (task.IsCanceled) {
                    Debug.LogError("UpdateEmailAsync was canceled.");
                    executeOnMainThread.Enqueue(() => { Overlay.Instance.HideLoading(); });
                    return;
                }

                if (task.IsFaulted) {
                    // If the typed email already belongs to another account, the current user is
                    // deleted when its stored email contains the checked domain string. The player
                    // is then signed in with the typed credentials instead.
                    if (Utils.CheckError(task.Exception, (int) AuthError.EmailAlreadyInUse)) {
                        executeOnMainThread.Enqueue(() => {
                            if (PrefUtils.GetEmail().Contains("@players.example")) {
                                CurrentUser.GetUser().DeleteAsync();
                            }

                            SignIn();
                        });
                    } else {
                        executeOnMainThread.Enqueue(() => {
                            Overlay.Instance.HideLoading();
                            Overlay.Instance.ShowMessage(Utils.GetFirebaseErrorMessage(task.Exception));
                        });
                    }

                    Debug.LogError("UpdateEmailAsync encountered an error: " + task.Exception);
                    return;
                }

                // The password change follows only a successful email change.
                UpdatePassword();
                Debug.Log("User email updated successfully.");
            });
        }
    }

    private void UpdatePassword() {
        FirebaseUser user = FirebaseAuth.DefaultInstance.CurrentUser;
        string newPassword = passwordInput.value;
        if (user != null) {
            user.UpdatePasswordAsync(newPassword).ContinueWith(task => {
                if (task.IsCanceled) {
                    Debug.LogError("UpdatePasswordAsync was canceled.");
                    executeOnMainThread.Enqueue(() => { Overlay.Instance.HideLoading(); });
                    return;
                }

                // Whether or not the password change fails, the chain ends in SignIn with the
                // typed credentials. On failure the typed password is stored first.
                if (task.IsFaulted) {
                    executeOnMainThread.Enqueue(() => {
                        CurrentUser.SetPassword(passwordInput.value);
                        SignIn();
                    });
                    Debug.LogError("UpdatePasswordAsync encountered an error: " + task.Exception);
                    return;
                }

                executeOnMainThread.Enqueue(SignIn);
            });
        }
    }

    /// <summary>
    /// Accepts only strings that MailAddress parses and whose parsed address equals the input. So a
    /// display-name form such as Name &lt;address&gt;, or one with surrounding whitespace, is
    /// rejected. A null or empty input throws and returns false.
    /// </summary>
    bool IsValidEmail(string email) {
        try {
            var addr = new System.Net.Mail.MailAddress(email);
            return addr.Address == email;
        } catch {
            return false;
        }
    }

    /// <summary>
    /// Validates the typed email first and only then asks Firebase to send a reset email, reporting
    /// success or the Firebase error through the overlay.
    /// </summary>
    public void ForgotPassword() {
        if (!IsValidEmail(emailInput.value)) {
            Overlay.Instance.ShowMessage(Localization.Get(Constants.LOCALIZE_INVALID_EMAIL));
            return;
        }

        string emailAddress = emailInput.value;

        Overlay.Instance.ShowLoading();

        FirebaseAuth.DefaultInstance.SendPasswordResetEmailAsync(emailAddress).ContinueWith(task => {
            if (task.IsCanceled) {
                Debug.LogError("SendPasswordResetEmailAsync was canceled.");
                executeOnMainThread.Enqueue(() => { Overlay.Instance.HideLoading(); });
                return;
            }

            if (task.IsFaulted) {
                Debug.LogError("SendPasswordResetEmailAsync encountered an error: " + task.Exception);
                executeOnMainThread.Enqueue(() => {
                    Overlay.Instance.HideLoading();
                    Overlay.Instance.ShowMessage(Utils.GetFirebaseErrorMessage(task.Exception));
                });
                return;
            }

            executeOnMainThread.Enqueue(() => {
                Overlay.Instance.HideLoading();
                Overlay.Instance.ShowMessage(Localization.Get(Constants.LOCALIZE_PASSWORD_RESET_WITH_SUCCESS));
            });

            Debug.Log("Password reset email sent successfully.");
        });
    }
}
