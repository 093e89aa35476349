/*
 * Builds the level map for the current category. For each child of Map it adds a level prefab
 * under the matching position object, unlocks and numbers the levels whose result is above -1, and
 * wires their buttons to openLevel. It then either animates the camera to a newly opened level,
 * after the current level was finished with stars, or centers the camera on a level. Each camera
 * move is followed by a bounds constraint, and the buttons load scenes through Overlay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts;

public class nivele : MonoBehaviour
{
	public GameObject level;

	public ParticleSystem currentLevelParticle;
	public ParticleSystem psNewLevelOpened;
	public AudioClip sound_level_opened;

	void Start ()
	{
		// The level count comes from Map's children, so position objects must be named "Position
		// (i)" with i counting from 0.
		int totalLevelsNumber = GameObject.Find ("Map").transform.childCount;
		// One result per level. A value above -1 unlocks the level and is passed to showStars as
		// its star count.
		List<int> levelResults = CurrentUser.getLevelsForSubject (SessionData.Instance.currentCategoryName, totalLevelsNumber);
		Level lastPlayedAssetLevel = null;
		Level lastUnlockedAssetLevel = null;
		GameObject unlockedAssetLevelGraphic = null;
		GameObject nextUnlockedLevel = null;
		int nextUnlockedLevelIndex = 1;
		GameObject currentAssetLevel = null;
        
		for (int i = 0; i < totalLevelsNumber; i++) {
			GameObject position = GameObject.Find ("Position (" + i + ")");
			GameObject assetLevel = NGUITools.AddChild (position, level);
			assetLevel.transform.localScale = new Vector3 (0.3f, 0.3f, 0.3f);

			Level scriptLevel = assetLevel.GetComponent<Level> ();

            // This fires on the iteration after lastPlayedAssetLevel is set, so it picks the level
            // after the current one. Example: currentLevel 2 is set at i=2, and at i=3 the index
            // becomes 4, that level's displayed number.
            if (lastUnlockedAssetLevel == null && lastPlayedAssetLevel != null) {
				nextUnlockedLevelIndex = i + 1;
				lastUnlockedAssetLevel = assetLevel.GetComponent<Level> ();
			}

            // The level after the current one counts as just opened only if its result is 0. The i
            // + 1 check keeps the read inside the list.
            if (SessionData.Instance.currentLevel == i && i + 1 < levelResults.Count && levelResults [i + 1] == 0) {
				lastPlayedAssetLevel = scriptLevel;
				nextUnlockedLevel = GameObject.Find ("Position (" + (i + 1) + ")");
				MoveCameraToCurrentLevel (position.transform);
			}

            if (levelResults [i] > -1) {
                if (SessionData.Instance.currentLevel == i) {
					currentAssetLevel = assetLevel;
				}
				// Ends up holding the last unlocked level in map order.
				unlockedAssetLevelGraphic = assetLevel;
				assetLevel.GetComponent<BoxCollider> ().enabled = true;
				UIButton buttonAssetLevel = assetLevel.GetComponent<UIButton> ();
                // openLevel is bound by name, and its int parameter is set to this level's 0-based
                // index.
                EventDelegate onClick = new EventDelegate (this, "openLevel");
				onClick.parameters [0].value = i;
				EventDelegate.Set(buttonAssetLevel.onClick, onClick);

				scriptLevel.labelNumber.text = (i + 1) + "";
				scriptLevel.spriteLock.enabled = false;
				scriptLevel.showStars (levelResults [i]);

			} else {
				assetLevel.GetComponent<BoxCollider> ().enabled = false;
				// Locked levels are dimmed through their position widget, and moveCameraToObject
				// sets the target back to alpha 1.
				position.GetComponent<UIWidget> ().alpha = 0.5f;
			}
		}

		// finishedWithStars is reset to -1 so the opening animation plays only once per finished
		// level.
		if (SessionData.Instance.finishedWithStars > -1 && lastPlayedAssetLevel != null) {
			lastPlayedAssetLevel.showStars (SessionData.Instance.finishedWithStars);
			SessionData.Instance.finishedWithStars = -1;
			StartCoroutine (moveCameraToObject (nextUnlockedLevel.transform, lastUnlockedAssetLevel, nextUnlockedLevelIndex));

		} else {
			// A currentLevel of 0 or below centers on the last unlocked level. Otherwise the
			// current level must be unlocked, because currentAssetLevel is set only for unlocked
			// levels.
			if (SessionData.Instance.currentLevel <= 0) {
				ParticleSystem effectsInstance = Instantiate (currentLevelParticle);
				effectsInstance.transform.position = unlockedAssetLevelGraphic.transform.position;

				MoveCameraToCurrentLevel (unlockedAssetLevelGraphic.transform.parent.transform);

			} else {
                ParticleSystem effectsInstance = Instantiate(currentLevelParticle);
                effectsInstance.transform.position = unlockedAssetLevelGraphic.transform.position;

                MoveCameraToCurrentLevel(currentAssetLevel.transform);
			}

		}
	}

	private void Update() {
		// The Escape key acts as the back button.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			backButton ();
		}
	}

	IEnumerator CameraZoomIn()
	{
		yield return new WaitForSeconds (0.01f);
		Camera.main.orthographicSize = 3f;

		while (Camera.main.orthographicSize > 1f) {
			Camera.main.orthographicSize -= 0.01f;
			yield return new WaitForSeconds (0.01f);
		}
			
		Camera.main.orthographicSize = 1f;
	}

	IEnumerator BoundsCheck()
	{
		// Waits until the end of the frame so the simulated press and ConstrainToBounds act on the
		// camera's new position.
		yield return new WaitForEndOfFrame ();
		GameObject.Find ("Map").GetComponent<UIDragCamera> ().SendMessage ("OnPress", true);
		Camera.main.GetComponent<UIDraggableCamera> ().ConstrainToBounds (true);
	}

	void MoveCameraToCurrentLevel(Transform currentObject)
	{
		Camera.main.transform.position = currentObject.position;
		StartCoroutine (BoundsCheck ());
	}

	IEnumerator moveCameraToObject(Transform targetToMoveTo, Level openedLevel, int levelNr)
	{
		// The lock shows and the number is hidden while the camera travels; both are restored on
		// arrival.
		openedLevel.spriteLock.enabled = true;
		openedLevel.labelNumber.text = "";

		float speed = 1;
		// step is computed once, so the camera moves a fixed distance per frame, about 0.0167
		// units at 60 fps.
		float step = speed * Time.deltaTime;
		float minDistance = 0.01f;

		Vector3 lastposition = new Vector3 ();

		yield return new WaitForSeconds (1);

		// Stops within 0.1 units (a squared distance of 0.01) or when the camera did not move
		// since the last frame, for example when the bounds hold it back.
		while ((Camera.main.transform.position - targetToMoveTo.position).sqrMagnitude > minDistance && Camera.main.transform.position != lastposition) {
			lastposition = Camera.main.transform.position;
			Camera.main.transform.position = Vector3.MoveTowards (Camera.main.transform.position, targetToMoveTo.position, step);
			GameObject.Find ("Map").GetComponent<UIDragCamera> ().SendMessage ("OnPress", true);
			Camera.main.GetComponent<UIDraggableCamera> ().ConstrainToBounds (true);

			yield return new WaitForEndOfFrame ();
		}

		MediaPlayer.Instance.PlaySound (sound_level_opened);

		ParticleSystem effectsInstance = Instantiate (psNewLevelOpened);
		effectsInstance.transform.position = targetToMoveTo.position;

		targetToMoveTo.gameObject.GetComponent<UIWidget> ().alpha = 1;
		openedLevel.spriteLock.enabled = false;
		openedLevel.labelNumber.text = levelNr + "";

		yield return new WaitForSeconds (2);

		// After 2 seconds, the current-level effect is placed on the new level.
		ParticleSystem currentLessonEffect = Instantiate (currentLevelParticle);
		currentLessonEffect.transform.position = targetToMoveTo.transform.position;
	}

	/// <summary>
	/// level is the 0-based index stored into SessionData before the game scene loads.
	/// </summary>
	public void openLevel (int level)
	{
		MediaPlayer.Instance.Click ();
		SessionData.Instance.currentLevel = level;
		Overlay.Instance.LoadScene (Constants.SCENE_GAME);
	}

	public void backButton ()
	{
		MediaPlayer.Instance.Click ();
		Overlay.Instance.LoadScene (Constants.SCENE_CATEGORIES);
	}
}
