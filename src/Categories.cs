using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts;

public class Categories : MonoBehaviour
{
	public GameObject subject;
	List<String> subjects;
	List<String> sceneNames;
	public Texture[] icons;

	/// <summary>
	/// subjects, sceneNames and icons are matched by index; keep all three in the same order.
	/// </summary>
	public Categories()
	{
		this.subjects = new List<string>()
		{
			"Football",//       0
			"Cars",//           1
			"Biology",//        2
			"Universe",//       3
			"Farm",//           4
			"Nature",//         5
			"Animals"//         6
		};
		this.sceneNames = new List<string>()
		{
			"FotbalScene",
			"CarsScene",
			"BiologyScene",
			"UniverseScene",
			"FarmScene",
			"NatureScene",
			"AnimalsScene"
		};

		icons = new Texture[10];
	}

	// Use this for initialization
	void Start()
	{
		GameObject grid = GameObject.Find("Grid");

		// clear data...
		SessionData.Instance.clearData();

		// add subjects to list
		for (int i = 0; i < subjects.Count; i++)
		{
			// instantiate subject prefab and put it into grid
			GameObject subjectInstance = NGUITools.AddChild(grid, subject);

			// update subject Name
			subjectInstance.transform.Find("Name").GetComponent<UILabel>().text = Localization.Get(subjects[i].ToLower());

			// update subject icon / texture / avatar
			subjectInstance.transform.Find("SubjectIcon").GetComponent<UITexture>().mainTexture = icons[i];
			// Fill runs from 0 to 1, the share of levels with at least one star.
			subjectInstance.transform.Find("ProgressFull").GetComponent<UITexture>().fillAmount = CurrentUser.getProgressForSubject(subjects[i]);

			// and open a level!
			UIButton button = subjectInstance.GetComponent<UIButton>(); // find button component in subject

			// OpenLevel is bound by its name as a string; renaming it or changing its single int
			// parameter breaks the button.
			EventDelegate eventDelegate = new EventDelegate(this, "OpenLevel"); // add eventDelegate callback
			// Each button carries its own subject index, passed to OpenLevel on click.
			eventDelegate.parameters[0].value = i; // add subject index to call as parameter
			EventDelegate.Set(button.onClick, eventDelegate);
		}

		// enable grid to reposition sorted elements
		grid.transform.GetComponent<UIGrid>().enabled = true;
	}

	public void OpenLevel(int subjectPosition)
	{
		MediaPlayer.Instance.Click();
		// Combines subject and current language, e.g. "Cars" plus "_" plus the language name.
		SessionData.Instance.categoryFileName = subjects[subjectPosition] + "_" + Localization.language;
		SessionData.Instance.currentCategoryName = subjects[subjectPosition];
		SessionData.Instance.currentCategoryScenario = sceneNames[subjectPosition];
		// open next scene
		Overlay.Instance.LoadScene(sceneNames[subjectPosition]);
	}
	// Update is called once per frame
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			backButton();
		}
	}

	public void backButton()
	{
		MediaPlayer.Instance.Click();
		Overlay.Instance.LoadScene(Constants.SCENE_MENU);
	}
}
