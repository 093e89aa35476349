/*
 * Fills a guess-words row from a Word: the author, two lines of guessed and not-guessed counts,
 * and whether the player tried it. Romanian wording uses the singular only for exactly one. For
 * example, counts 1 and 3 give "1 a ghicit" and "3 n-au ghicit".
 */
using UnityEngine;

public class WordToGuess : MonoBehaviour
{
    public UILabel labelAuthor;
    public UILabel labelGuessed;
    public UILabel labelTried;

    public void SetDetails(Word word)
    {
        // The author name follows a fixed "De la " prefix.
        labelAuthor.text = "De la " + word.GetAuthorName();

        if (word.GetGuessedTimes() == 1)
        {
            labelGuessed.text = word.GetGuessedTimes() + " a ghicit\n";
        }
        else
        {
            labelGuessed.text = word.GetGuessedTimes() + " au ghicit\n";
        }
        if (word.GetNotGuessedTimes() == 1)
        {
            labelGuessed.text += word.GetNotGuessedTimes() + " n-a ghicit";
        }
        else
        {
            labelGuessed.text += word.GetNotGuessedTimes() + " n-au ghicit";
        }

        // Only Tried() decides this label.
        if (word.Tried())
        {
            labelTried.text = "L-ai încercat";
        }
        else
        {
            labelTried.text = "Nu l-ai încercat";
        }
    }
}
