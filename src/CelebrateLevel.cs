/*
 * Scores a finished level from the PlayerPrefs keys LEVEL (1-based), NR_GRESELI and SUBJECT, and
 * writes the star count into the subject's level array. It then animates the stars and loads the
 * next scene. Start saves before animate runs, so animate reads back the value Start just wrote.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CelebrateLevel : MonoBehaviour
{
	public GameObject ParticleStars;

	public UILabel LabelNumber;
	public UILabel LabelNumber2;
	public UITexture picture;

	// Use this for initialization
	void Start()
	{
		int index = PlayerPrefs.GetInt("LEVEL") - 1;
		int greseli = PlayerPrefs.GetInt("NR_GRESELI");
		int nrStars = 0;
		// Mistakes map to stars: 0 gives 3, 1 to 3 give 2, and more give 1; for example, 2
		// mistakes give 2 stars.
		if (greseli == 0)
		{
			nrStars = 3;
		}
		else if (greseli > 0 && greseli <= 3)
		{
			nrStars = 2;
		}
		else
		{
			nrStars = 1;
		}

		List<int> levels = CurrentUser.getLevelsForSubject(PlayerPrefs.GetString("SUBJECT"));
		// This overwrites the slot with the new count whether or not it is lower than the stored
		// one.
		levels[index] = nrStars;

		PlayerPrefsX.SetIntArray(PlayerPrefs.GetString("SUBJECT"), levels.ToArray());

		LabelNumber.text = index + "";

		// The label first shows the 0-based index and is replaced by the 1-based level number
		// whenever index is below 20.
		if(index < 20) { 
			LabelNumber.text = (index + 1) + "";

			StartCoroutine("animate");
		}
	}

	IEnumerator animate()
	{
		// The one-second wait comes before any star is revealed.
		yield return new WaitForSeconds(1);
		int greseli = PlayerPrefs.GetInt("NR_GRESELI");
		int level = PlayerPrefs.GetInt("LEVEL");
		// LEVEL is 1-based, so the slot written in Start is LEVEL - 1.
		List<int> levels = CurrentUser.getLevelsForSubject(PlayerPrefs.GetString("SUBJECT"));
		print(levels[level - 1] +" "+ greseli);
		// The stored count of 1 to 3 makes that many star widgets fully visible.
		if (levels[level - 1] > 0){
			GameObject.Find("Star1").GetComponent<UIWidget>().alpha =1;
		}
		if (levels[level - 1] > 1)
		{
			GameObject.Find("Star2").GetComponent<UIWidget>().alpha = 1;
		}if (levels[level - 1] > 2)
		{
			GameObject.Find("Star3").GetComponent<UIWidget>().alpha = 1;
		}

		if (levels[level - 1] < 1 && greseli < 5){
			Instantiate(ParticleStars, GameObject.Find("Star1").transform, false);
			GameObject.Find("Star1").GetComponent<TweenAlpha>().enabled = true;

			yield return new WaitForSeconds(2);
		}

		if (levels[level - 1] < 2 && greseli < 4)
		{
			Instantiate(ParticleStars, GameObject.Find("Star2").transform, false);
			GameObject.Find("Star2").GetComponent<TweenAlpha>().enabled = true;

			yield return new WaitForSeconds(2);
		}

		if (levels[level - 1] < 3 && greseli == 0)
		{
			Instantiate(ParticleStars, GameObject.Find("Star3").transform, false);
			GameObject.Find("Star3").GetComponent<TweenAlpha>().enabled = true;

			yield return new WaitForSeconds(2);
		}

		// Levels below 20 slide the subject textures and continue to the "joc" scene; level 20 and
		// above go back to categories.
		if (level < 20)
		{
			GameObject.Find("SubjectTexture").GetComponent<TweenPosition>().enabled = true;
			GameObject.Find("SubjectTexture2").GetComponent<TweenPosition>().enabled = true;

			yield return new WaitForSeconds(2);

			SceneManager.LoadScene("joc");
		}
		else
		{
			SceneManager.LoadScene("categories");
		}
	}
}
