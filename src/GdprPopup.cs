/*
 * Shows a consent popup until the player answers it, then records the answer so it is not shown
 * again. Accepting also passes consent to the Unity Ads and Vungle mediation adapters, while
 * declining only hides the popup.
 */
using Assets.Scripts;
using GoogleMobileAds.Api.Mediation.UnityAds;
using GoogleMobileAds.Api.Mediation.Vungle;
using UnityEngine;

public class GdprPopup : MonoBehaviour {
    public TweenAlpha backgroundTweenAlpha;
    public TweenScale popupTweenScale;
    
    private void Start() {
        // Accept and decline both set the shown flag, so after either one the popup stays hidden
        // on later starts.
        if (PrefUtils.GetGdprPopupShown() == false) {
            popupTweenScale.PlayForward();
            backgroundTweenAlpha.PlayForward();
        }
    }

    public void AcceptGDPR() {
        // Update Unity ads privacy consent
        UnityAds.SetGDPRConsentMetaData(true);

        // Update Vungle ads privacy consent
        Vungle.UpdateConsentStatus(VungleConsent.ACCEPTED);

        PrefUtils.SetGdprPopupShown(1);
        popupTweenScale.PlayReverse();
        backgroundTweenAlpha.PlayReverse();
    }

    public void DeclineGdpr() {
        PrefUtils.SetGdprPopupShown(1);
        popupTweenScale.PlayReverse();
        backgroundTweenAlpha.PlayReverse();
    }

    public void ViewPrivacyPolicy() {
        Application.OpenURL(Constants.PRIVACY_POLICY_URL);
    }
}
