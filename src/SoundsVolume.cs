/*
 * Loads the saved sound volume into a slider and, on change, saves the new value and applies it to
 * the media player.
 */
using UnityEngine;

public class SoundsVolume : MonoBehaviour {
    public UISlider soundSlider;

    private void Start() {
        soundSlider.value = PrefUtils.GetSoundVolume();
    }

    public void OnSliderChanged() {
        PrefUtils.SetSoundVolume(soundSlider.value);
        MediaPlayer.Instance.SetSoundVolume(soundSlider.value);
    }
}
