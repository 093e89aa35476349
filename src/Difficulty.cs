/*
 * Shows the saved difficulty as localized text and as the popup selection on start, and writes the
 * popup's value back to preferences whenever it changes.
 */
using UnityEngine;
using Assets.Scripts;

public class Difficulty : MonoBehaviour {

    public UIPopupList popupList;
    public UILabel currentDifficulty;


	// Use this for initialization
	void Start () {
        currentDifficulty.text = Localization.Get(PrefUtils.GetDifficulty());
        popupList.value = PrefUtils.GetDifficulty();
        
	}
	
    public void DifficultyChanged()
    {
        PrefUtils.SetDifficulty(popupList.value);
    }
}
