/*
 * Keeps a popup list and a label in step with the current localization language, and notifies the
 * session when the player picks another.
 */
using UnityEngine;

public class LanguagePicker : MonoBehaviour {
    public UILabel languageLabel;
    public UIPopupList languageList;

    private void Start() {
        languageLabel.text = Localization.language;
        languageList.Set(Localization.language);
    }

    public void OnLanguageChanged() {
        Localization.language = languageList.value;
        languageLabel.text = Localization.language;
        SessionData.Instance.LanguageChanged();
    }
}
