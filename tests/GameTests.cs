/*
 * Drives the hangman game through scripted commands and checks the texts, log lines and saved
 * preferences that result. Each test calls Start first, then passes command strings such as "click
 * a", "set ... value", "wait 1" and "back" to Do, and asserts on the string Do returns, on screen
 * or on log. The helpers build those commands from the word in play: Word finds it in the word
 * list, Right clicks each distinct letter key after the first, and Miss clicks consonants the word
 * lacks. Points reads the score saved in PlayerPrefs.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GameTests : Play
{
    /// <summary>
    /// Folds each letter form onto the key that serves it: ă and â give "a", î gives "i", both
    /// cedilla and comma ş/ș give "ș", both ţ/ț give "ț", and any other char stands for itself. For
    /// example, "şoaptă" gives the keys ș, o, a, p, t, a.
    /// </summary>
    static string Key(char c) => "ăâ".Contains(c) ? "a" : c == 'î' ? "i" : "şș".Contains(c) ? "ș" : "ţț".Contains(c) ? "ț" : c + "";

    // The word in play: the one of the file that fits the letters on the screen.
    string Word(string file)
    {
        // Turns the shown word into a regex, one "." per hidden letter: "m a _ _ _ ă " becomes
        // "ma...ă".
        string shown = Regex.Match(screen, "WordLabel: (.*)").Groups[1].Value.Replace(" ", "").Replace("_", ".");
        // Takes the first line of the word list that matches the whole pattern; First throws if no
        // line fits.
        return File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", file + ".txt")).First(w => Regex.IsMatch(w, "^" + shown + "$"));
    }

    /// <summary>
    /// The first distinct key is skipped because its letter is already shown at the default
    /// difficulty. For "casa" the keys are c, a, s, so the clicks are "click a" and "click s".
    /// </summary>
    static string[] Right(string word) => word.Select(Key).Distinct().Skip(1).Select(k => "click " + k).ToArray();

    /// <summary>
    /// Takes only consonants, in this fixed order, whose key is absent from the word, so each click
    /// is a sure miss. For "casa" with n = 2 this gives "click b" and "click d". It gives fewer
    /// than n clicks when the word uses too many of them.
    /// </summary>
    static string[] Miss(string word, int n) => "bcdfghjklmnpqrstvwxyz".Select(c => c + "").Where(k => !word.Select(Key).Contains(k)).Take(n).Select(k => "click " + k).ToArray();

    static int Points() => PlayerPrefs.GetInt("POINTS");

    [Fact]
    public void TwoPlayersGuessTheTypedWordThenTypeTheNext()
    {
        Start();
        // A two-letter word starts no round, so the screen still shows the menu scene.
        Assert.Contains("scene: menu", Do("set Label_PuneCuvantul ab", "click LaDublu"));
        Do("set Label_PuneCuvantul mașină", "click LaDublu", "click a");
        // One click on "a" reveals both the a and the ă, and the a key is then switched off.
        Assert.Contains("WordLabel: m a _ _ _ ă \n", screen);
        Assert.Contains("[a off]", screen);
        // ș is right and x is wrong, so exactly one part, the head, is drawn.
        Assert.Contains("Hangman: head\n", Do("click ș", "click x"));
        Assert.DoesNotContain("Hangman: body", screen);
        Do("click i", "click n");
        Assert.Contains("Label_GameOver: Ai ghicit!", screen);
        Assert.Contains("LabelGuessedWord: \"mașină\"", screen);
        // "ţă" is too short, so NextWord keeps the solved word on screen.
        Do("click SpriteNext", "set Label_PuneCuvantul ţă", "click NextWord");
        Assert.Contains("WordLabel: m a ș i n ă", screen);
        Do("set Label_PuneCuvantul ţară", "click NextWord");
        Assert.Contains("WordLabel: ţ _ _ _ \n", screen);
        // Six misses lose the round, and the right leg is the last part drawn.
        Do(Miss("ţară", 6));
        Assert.Contains("Label_GameOver: N-a fost să fie...", screen);
        Assert.Contains("LabelGuessedWord: \"ţară\"", screen);
        Assert.Contains("Hangman: right-leg", screen);
    }

    [Fact]
    public void DifficultyRevealsFirstAndLastLetters()
    {
        Start();
        string[] play = { "set Label_PuneCuvantul şoaptă", "click LaDublu" };
        // Easy shows the first and last letters and switches off their keys. Normal shows only the
        // first letter, and hard shows none and switches no key off.
        Do("set DifficultyPopup easy");
        Do(play);
        Assert.Contains("WordLabel: ş _ a _ _ ă\n", screen);
        Assert.Contains("[a off]", screen);
        Assert.Contains("[ș off]", screen);
        Do("click Back", "set DifficultyPopup normal");
        Do(play);
        Assert.Contains("WordLabel: ş _ _ _ _ _ \n", screen);
        Assert.Contains("[a] ", screen);
        Assert.Contains("[ș off]", screen);
        Do("click Back", "set DifficultyPopup hard");
        Do(play);
        Assert.Contains("WordLabel: _ _ _ _ _ _ \n", screen);
        Assert.DoesNotContain(" off]", screen);
    }

    [Fact]
    public void PointsComeWithCoinsAndNeverFallBelowZero()
    {
        Start();
        Do("click Solo", "click Subject(Clone) 2", "click Level(Clone)");
        string word = Word("Cars_Romanian");
        string[] right = Right(word);
        Assert.Contains("LabelPoints: 1\n", Do(right[0]));
        // Starting from 1 point, two misses leave 0 rather than a negative score.
        Assert.Contains("LabelPoints: 0\n", Do(Miss(word, 2)));
        Do(right.Skip(1).ToArray());
        // Winning adds the word's length to one point per right letter. For a 5-letter word with 4
        // right keys: 1, then 0 after the misses, then 3 more letters, then 3 + 5 = 8.
        int points = right.Length - 1 + word.Length;
        Assert.Contains("LabelPoints: " + points + "\n", Do("wait 1"));
        Assert.Equal(points, Points());

        Do("click Replay");
        word = Word("Cars_Romanian");
        Do(Miss(word, 6));
        // A loss takes 5 plus the word's length, with 0 as the floor. For example, 8 points and a
        // 4-letter word give 8 - 5 - 4 = -1, which is kept at 0.
        points = Math.Max(0, points - 5 - word.Length);
        Assert.Contains("LabelPoints: " + points + "\n", Do("wait 1"));
        Assert.Equal(points, Points());
    }

    [Fact]
    public void CrazinessRunsAClockThatRightLettersFeed()
    {
        Start();
        // Craziness starts the clock at 14 seconds. A right letter adds 1 second, a solved word
        // adds 5, and six misses run the clock down to 0.
        Assert.Contains("LabelSeconds: 14\n", Do("click Craziness"));
        string word = Word("Madness_Romanian");
        string[] right = Right(word);
        Assert.Contains("PlusTimeLabel: +1", Do(right[0]));
        Do(Miss(word, 1));
        Assert.Equal(20, GameObject.Find("NotGood").transform.localPosition.x);
        Assert.Contains("PlusTimeLabel: +5", Do(right.Skip(1).ToArray()));
        word = Word("Madness_Romanian");
        Do(Miss(word, 6));
        Assert.Contains("LabelSeconds: 0\n", screen);
        Assert.Contains("LabelWordShoot: Ai auzit de \"" + word.ToUpper() + "\"?!", screen);
        Assert.Contains("ShatteredGlass(Clone): crack", Do("click Gun"));
        // Counts every gunshot sound logged during the whole test, not just those from the final
        // click.
        Assert.Equal(8, Regex.Matches(log.ToString(), "Sound: soundGunShot").Count);
    }

    [Fact]
    public void ClueShowsAHiddenLetterForTwoSeconds()
    {
        Start();
        Do("set Label_PuneCuvantul casa", "click LaDublu", "click Clue");
        Assert.Contains("ClueLabel: Intuiția îmi spune \"a\"", screen);
        // The clue label has disappeared once the wait has run.
        Assert.DoesNotContain("ClueLabel", Do("wait 1"));
    }

    [Fact]
    public void DefinitionOpensDexonline()
    {
        Start();
        Do("set Label_PuneCuvantul casă", "click LaDublu", "click a", "click s", "click Definition");
        // The ă in "casă" is percent-encoded as its two UTF-8 bytes, C4 83.
        Assert.Contains("OpenURL: http://dexonline.ro/definitie/cas%C4%83", log.ToString());
    }

    [Fact]
    public void ReplayAndBacksLeaveOrRestartTheRound()
    {
        Start();
        // With vibration on, the miss on x is logged as Vibrate.
        Do("set VibrateToggle true", "set Label_PuneCuvantul casa", "click LaDublu", "click x");
        Assert.Contains("\nVibrate\n", log.ToString());
        Assert.Contains("Hangman", screen);
        // Replay clears the hangman and switches the x key back on.
        Do("click Replay");
        Assert.DoesNotContain("Hangman", screen);
        Assert.Contains("[x]", screen);
        Do("click a", "click s", "wait 2");
        // Winning and then waiting 2 seconds logs an interstitial ad.
        Assert.Contains("Ads: interstitial shown", log.ToString());
        Assert.Contains("scene: menu", Do("back"));
        Do("set Label_PuneCuvantul casa", "click LaDublu");
        Assert.Contains("scene: menu", Do("click Back"));
    }

    [Fact]
    public void AdventureGoesThroughSubjectsAndLevels()
    {
        Start();
        Do("click Solo");
        foreach (string name in new[] { "Fotbal", "Mașini", "Biologie", "Univers", "Fermă", "Natură", "Animale" })
        {
            Assert.Contains("Name: " + name + "\n", screen);
        }
        Do("click Subject(Clone) 2");
        Assert.Contains("scene: CarsScene\nNumber: 1\nbuttons:", screen);
        // The second level starts locked: its widget is half transparent and its button's collider
        // is off.
        Assert.Equal(0.5f, GameObject.Find("Position (1)").GetComponent<UIWidget>().alpha);
        Assert.False(GameObject.Find("Position (1)").transform.GetChild(0).GetComponent<BoxCollider>().enabled);
        Do("click Level(Clone)");
        Do(Right(Word("Cars_Romanian")));
        Do("click SpriteNext");
        // The first saved number is the level's stars, 3 after a round with no misses;
        // StarsFollowTheMistakes stores 2 after two misses.
        Assert.StartsWith("3,0,-1", PlayerPrefs.GetString("Cars"));
        Assert.DoesNotContain("Number: 2", screen);
        // The next level number appears only after the one-second wait.
        Assert.Contains("Number: 2", Do("wait 1"));

        Do("click Level(Clone) 2");
        Do(Miss(Word("Cars_Romanian"), 6));
        Assert.Contains("N-a fost", screen);
        Assert.DoesNotContain("[SpriteNext]", screen);
        Assert.Contains("WordLabel: ", Do("click Replay"));
        Assert.DoesNotContain("Hangman", screen);

        Assert.Contains("scene: categories", Do("back", "click Solo"));
        // After one level is won, the Cars subject's progress bar is filled to 0.1.
        Assert.Equal(0.1f, GameObject.Find("Grid").transform.GetChild(1).Find("ProgressFull").GetComponent<UITexture>().fillAmount);
        Assert.Contains("scene: categories", Do("click Subject(Clone) 2", "click Back"));
        Assert.Contains("scene: menu", Do("click Back"));
    }

    [Fact]
    public void RopeSwingsSideways()
    {
        Start();
        Do("set Label_PuneCuvantul casa", "click LaDublu");
        Rigidbody rope = GameObject.Find("Rope").GetComponent<Rigidbody>();
        float moved = 0;
        for (int i = 0; i < 3; i++)
        {
            float x = rope.force.x;
            Do("click Rope");
            // Sums how far the rope's horizontal force changes over three clicks; y and z must
            // stay 0.
            moved += Math.Abs(rope.force.x - x);
        }
        Assert.True(moved > 0 && rope.force.y == 0 && rope.force.z == 0);
    }

    [Fact]
    public void DiacriticKeysTakeEveryForm()
    {
        Start();
        Do("set DifficultyPopup hard", "set Label_PuneCuvantul îmbrăţişat", "click LaDublu", "click i", "click a", "click ț", "click ș");
        // On hard, each key reveals every form of its letter: "i" reveals î and i, "ț" reveals ţ,
        // "ș" reveals ş. Since no click misses, no hangman part appears.
        Assert.Contains("WordLabel: î _ _ _ ă ţ i ş a _ \n", screen);
        Assert.DoesNotContain("Hangman", screen);
    }

    [Fact]
    public void StarsFollowTheMistakes()
    {
        Start();
        Do("click Solo", "click Subject(Clone) 2", "click Level(Clone)");
        string word = Word("Cars_Romanian");
        Do(Miss(word, 4));
        Do(Right(word));
        // Four misses before the win leave a single star, and two misses leave two.
        Assert.Single(Regex.Matches(Do("wait 1"), "Star: "));
        Do("click SpriteNext", "click Level(Clone)");
        word = Word("Cars_Romanian");
        Do(Miss(word, 2));
        Do(Right(word));
        Assert.Equal(2, Regex.Matches(Do("wait 1"), "Star: ").Count);
        Do("click SpriteNext");
        Assert.StartsWith("2,0,", PlayerPrefs.GetString("Cars"));
    }
}
