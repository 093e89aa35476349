/*
 * Fills the three labels of a word entry from a Word: the word, who it was for, and the guess
 * results.
 */
using UnityEngine;

public class MyWord : MonoBehaviour
{
	public UILabel labelWord;
	public UILabel labelRecipient;
	public UILabel labelGuessed;

	public void SetDetails (Word word)
	{
		labelWord.text = word.GetWord ();

		// With no author name, the entry is shown as meant for everyone, with the guessed and
		// not-guessed counts on two lines. A count of exactly 1 gets one wording and any other
		// count, including 0, gets the other.
		if (string.IsNullOrEmpty (word.GetAuthorName ())) {
			if (word.GetGuessedTimes () == 1) {
				labelGuessed.text = word.GetGuessedTimes () + " a ghicit\n";
			} else {
				labelGuessed.text = word.GetGuessedTimes () + " au ghicit\n";
			}
			if (word.GetNotGuessedTimes () == 1) {
				labelGuessed.text += word.GetNotGuessedTimes () + " n-a ghicit";
			} else {
				labelGuessed.text += word.GetNotGuessedTimes () + " n-au ghicit";
			}

			labelRecipient.text = "Pentru toată lumea";

		} else {
			// With an author name, only a yes or no result is shown: any guessed count above 0
			// reads as guessed.
			labelRecipient.text = "Pentru " + word.GetAuthorName();
			if (word.GetGuessedTimes () > 0) {
				labelGuessed.text = "A ghicit!";
			} else {
				labelGuessed.text = "N-a ghicit";
			}
		}
	}
}
