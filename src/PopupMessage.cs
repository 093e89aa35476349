/*
 * Sets the popup text and toggles its alpha tween, so each call flips the direction the fade
 * plays.
 */
using UnityEngine;

public class PopupMessage : MonoBehaviour
{
	public UILabel messageLabel;
	public TweenAlpha tweenAlpha;

	public void ShowMessage(string msg) {
		messageLabel.text = msg;
		tweenAlpha.Toggle ();
	}
}
