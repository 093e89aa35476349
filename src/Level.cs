/*
 * Holds a level button's number label, lock sprite and three star objects, and turns on as many
 * stars as have been gained.
 */
using UnityEngine;

public class Level : MonoBehaviour
{
	public UILabel labelNumber;
	public UISprite spriteLock;
	public GameObject goStar1;
	public GameObject goStar2;
	public GameObject goStar3;

	/// <summary>
	/// The stars are only ever switched on. A count of 0, or anything outside 1 to 3, changes
	/// nothing, and stars that are already on stay on.
	/// </summary>
	public void showStars (int starsGained)
	{
		if (starsGained == 3) {
			goStar1.SetActive (true);
			goStar2.SetActive (true);
			goStar3.SetActive (true);
		}

		if (starsGained == 2) {
			goStar1.SetActive (true);
			goStar2.SetActive (true);
		}

		if (starsGained == 1) {
			goStar1.SetActive (true);
		}
	}
		
}
