/*
 * Opens the Android app link from Constants when its button is pressed.
 */
using Assets.Scripts;
using UnityEngine;

public class UpgradeGame : MonoBehaviour
{
    public void UpgradeGamePress() {
        Application.OpenURL(Constants.ANDROID_APP_LINK);
    }
}
