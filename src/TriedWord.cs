/*
 * Fills one row of the tried-words list from a Word: the word text, who it was meant for, how
 * other players did with it, and whether this player guessed it.
 */
using UnityEngine;

public class TriedWord : MonoBehaviour
{
    public UILabel labelWord;
    public UILabel labelRecipient;
    public UILabel labelGuessed;
    public UILabel labelYouGuessed;

    public void SetDetails(Word word)
    {

        labelWord.text = word.GetWord();
        // An empty author name means the word was for everyone, so both the guessed and the missed
        // counts are shown; each uses singular wording only for exactly 1, while 0 or 2 take the
        // plural.
        if (string.IsNullOrEmpty(word.GetAuthorName()))
        {
            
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
            labelRecipient.text = "Pentru toată lumea";
        }
        else
        {
            labelRecipient.text = "Pentru " + word.GetAuthorName();
            // When there is an author the row shows a single yes or no, and any guess count above
            // zero counts as guessed.
            if (word.GetGuessedTimes() > 0)
            {
                labelGuessed.text = "A ghicit!";
            } else
            {
                labelGuessed.text = "N-a ghicit";
            }
        }
        // Zero stars still counts as guessed; only a negative star value marks the word red as
        // missed.
        if (word.GetPlayerStars() >= 0)
        {
            labelYouGuessed.color = Color.green;
            labelYouGuessed.text = "L-ai ghicit";
        } else
        {
            labelYouGuessed.color = Color.red;
            labelYouGuessed.text = "N-ai ghicit";
        }
      
    }

}
