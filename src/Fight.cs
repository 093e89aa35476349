/*
 * Drives the word-challenge screen: it toggles the add-word panel, handles navigation, and sends
 * the player's word to a Firebase function. Network callbacks are queued on executeOnMainThread
 * and drained in Update each frame, so Unity objects are only touched on the main thread. A daily
 * allowance read through Utils limits how many words can be sent.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using UnityEngine;
using Assets.Scripts;

public class Fight : MonoBehaviour
{
	public TweenAlpha tweenAlphaSetWord;
	bool everybody;
	bool friend;

	public PopupMessage popupMessage;

	TextAsset file;

	public static readonly ConcurrentQueue<Action> executeOnMainThread = new ConcurrentQueue<Action>();

	public UILabel addWordLabel;

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			MediaPlayer.Instance.IncreaseMusicVolume();
			Overlay.Instance.LoadScene(Constants.SCENE_MENU);
		}

		// Every queued action is run within the same frame until the queue is empty.
		while (executeOnMainThread.TryDequeue(out Action action))
		{
			action.Invoke();
		}
	}

	public void clickEverybody()
	{
		MediaPlayer.Instance.Click();
		SessionData.Instance.LogEvent("FightScene", "AddWord", "click");
		tweenAlphaSetWord.Toggle();
		everybody = true;
		friend = false;
	}

	public void clickFriend()
	{
		MediaPlayer.Instance.Click();
		tweenAlphaSetWord.Toggle();
		everybody = false;
		friend = true;
	}

	public void backButton()
	{
		MediaPlayer.Instance.Click();
		Overlay.Instance.LoadScene(Constants.SCENE_MENU);
	}

	public void guessWords()
	{
		MediaPlayer.Instance.Click();
		Overlay.Instance.LoadScene(Constants.GUESS_WORDS_SCENE);
	}

	public void SendWord()
	{
		// An exhausted allowance stops the send before any lookup or network call.
		if (Utils.GetAvailableWordsEverybody() <= 0)
		{
			Overlay.Instance.ShowMessage(Localization.Get(Constants.LOCALIZE_ENOUGH_WORDS_ADDED));
			return;
		}
		String word = addWordLabel.text.ToLower();
		// Diacritics are stripped only for the language lookup; the dictionary below sends the
		// label's lowercased text as typed.
		word = Utils.RemoveDiacritics(word);
		// Words of one or two characters are ignored and show no message.
		if (word.Length > 2)
			{
				String language = SessionData.Instance.GetLanguageFromWord(word);

				// check if word exists in database
				if (language == "") { // word not found
					Overlay.Instance.ShowMessage(Localization.Get(Constants.LOCALIZE_WORD_NOT_FOUND_IN_DATABASE));
					return;
				}

				IDictionary<string, object> dictionary = new Dictionary<string, object>();
				dictionary.Add("word", addWordLabel.text.ToLower());
				dictionary.Add("authorId", CurrentUser.GetId());
				dictionary.Add("authorName", CurrentUser.GetNickname());
				dictionary.Add("language", language);

				Overlay.Instance.ShowLoading(Localization.Get(Constants.LOCALIZE_ADDING_YOUR_WORD));
				// Both callbacks run through the queue, so they execute on a later Update.
				new FirebaseCloudCall<string>().CallFunction(
					Constants.FUNCTION_ADD_WORD,
					executeOnMainThread,
					WordSentWithSuccess,
					WordSendingFailure,
					dictionary
				);
			}
	}

	void WordSentWithSuccess(String message)
	{
		// When this send uses the last word (the allowance goes from 1 to 0), today's day of year
		// is recorded as the expiry day.
		if (Utils.GetAvailableWordsEverybody() - 1 == 0)
		{ // so 1 would have been added today
			Utils.SetWordsEverybodyExpire(DateTime.Now.DayOfYear);
		}
		// The stored allowance drops by one; the key is spelled as Utils reads it, so its spelling
		// must match there.
		PlayerPrefs.SetInt("AVAILABLE_WORDS_EVERYBORY", Utils.GetAvailableWordsEverybody() - 1);
		PlayerPrefs.Save();
		addWordLabel.text = "";

		Overlay.Instance.HideLoading();
		Overlay.Instance.ShowMessage(Localization.Get(Constants.LOCALIZE_SUCCESS));
	}

	/// <summary>
	/// A failure leaves the allowance and the typed text unchanged.
	/// </summary>
	void WordSendingFailure(String message)
	{
		Overlay.Instance.HideLoading();
		Overlay.Instance.ShowMessage(Localization.Get(Constants.LOCALIZE_FAILED_TO_ADD_WORD));
	}
}
