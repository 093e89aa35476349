/*
 * Loads the saved music volume into a slider and, on change, saves the new value and applies it to
 * the media player.
 */
using UnityEngine;

public class MusicVolume : MonoBehaviour {
    public UISlider musicSlider;

    private void Start() {
        musicSlider.value = PrefUtils.GetMusicVolume();
    }

    public void OnMusicVolumeChanged() {
        PrefUtils.SetMusicVolume(musicSlider.value);
        MediaPlayer.Instance.SetMusicVolume(musicSlider.value);
    }
}
