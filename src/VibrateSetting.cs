/*
 * Mirrors the saved vibrate preference in a toggle and saves each change made to it.
 */
using UnityEngine;

public class VibrateSetting : MonoBehaviour
{
    public UIToggle vibrateToggle;
    
    private void Start() {
        vibrateToggle.value = PrefUtils.GetVibrate();
    }

    public void OnValueChanged() {
        PrefUtils.SetVibrate(vibrateToggle.value);
    }
}
