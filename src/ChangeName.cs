/*
 * Shows the stored nickname in a label on start and, when triggered, saves the label's text as the
 * new nickname only if it has at least three characters.
 */
using UnityEngine;
using Firebase;
using Firebase.Auth;
using Assets.Scripts;

public class ChangeName : MonoBehaviour 
{
    public UILabel nickNameLabel;

    private void Start()
    {
        nickNameLabel.text = CurrentUser.GetNickname();
    }

    public void OnChangeName()
    {
        if (nickNameLabel.text.Length < 3)
        {
            Overlay.Instance.ShowMessage(Localization.Get(Constants.LOCALIZE_MINIMUM_THREE_CHARS_NICKNAME));
            return;
        }

        CurrentUser.SetNickname(nickNameLabel.text);
        CurrentUser.UpdateUserDetails();

    }
}
