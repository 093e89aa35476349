/*
 * Shows a "+seconds" label, for example "+5" for 5, and tweens the object from where it is to a
 * given point.
 */
using UnityEngine;

public class PlusTime : MonoBehaviour
{
	public TweenPosition twPosition;
	public UILabel labelText;

	void Start ()
	{

	}

	public void setAmount (int seconds)
	{
		labelText.text = "+" + seconds;
	}

	public void setPosition (Vector3 vector3)
	{
		twPosition.from = transform.position;
		twPosition.to = vector3;
		twPosition.PlayForward ();
	}
}
