/*
 * Exercises the online screens (leaderboard, login form, sending words, and guessing, listing and
 * playing other players' words) against Firebase auth and callable functions. Call builds a
 * request dictionary from alternating key and value arguments and blocks on the callable's result;
 * Words, AddWord, Tried and Stars build on it to seed server data and read it back. Each test
 * seeds data with these helpers, drives the UI with Do, then checks screen text, PlayerPrefs or
 * server data. FUNCTIONS_OFFLINE and the interstitial override are environment variables that
 * Dispose clears after every test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Firebase.Auth;
using Firebase.Functions;
using UnityEngine;
using Xunit;

public class OnlineTests : Play, IDisposable
{
    const string Offline = "FUNCTIONS_OFFLINE", Interstitial = "REMOTE_CONFIG_androidOnlineScreenInterstitial";

    /// <summary>
    /// xUnit calls Dispose after each test, so a test that stops early cannot leave functions
    /// offline or the interstitial override set for the next one.
    /// </summary>
    public void Dispose()
    {
        Environment.SetEnvironmentVariable(Offline, null);
        Environment.SetEnvironmentVariable(Interstitial, null);
    }

    /// <summary>
    /// Null when nobody is signed in.
    /// </summary>
    static string Me => FirebaseAuth.DefaultInstance.CurrentUser?.UserId;

    /// <summary>
    /// Reads pairs as key, value, key, value: Call("wordTried", "wordId", id, "mistakes", 5,
    /// "userId", u) sends {wordId: id, mistakes: 5, userId: u}; an odd count throws at pairs[i +
    /// 1], and a repeated key keeps the last value.
    /// </summary>
    static object Call(string name, params object[] pairs)
    {
        var data = new Dictionary<string, object>();
        for (int i = 0; i < pairs.Length; i += 2)
        {
            data[(string)pairs[i]] = pairs[i + 1];
        }
        return FirebaseFunctions.DefaultInstance.GetHttpsCallable(name).CallAsync(data).Result.Data;
    }

    static JsonArray Words() => JsonNode.Parse((string)Call("getWords"))["words"].AsArray();

    /// <summary>
    /// The author id doubles as the author name; the returned id is the last word in the list, so
    /// each word must be added before the next lookup.
    /// </summary>
    static string AddWord(string word, string author, string language = "Romanian")
    {
        Call("addWord", "word", word, "authorId", author, "authorName", author, "language", language);
        return (string)Words().Last()["wordId"];
    }

    /// <summary>
    /// From the tests below, 1 mistake counts as guessed, while 5 or 6 count as not guessed.
    /// </summary>
    static void Tried(string wordId, int mistakes, string userId) => Call("wordTried", "wordId", wordId, "mistakes", mistakes, "userId", userId);

    /// <summary>
    /// Single throws if the word id is missing or repeated; a player who has not tried the word
    /// yields null, otherwise stars as text, for example "3" or "-1".
    /// </summary>
    static string Stars(string wordId, string userId) =>
        Words().Single(w => (string)w["wordId"] == wordId)["players"].AsArray().SingleOrDefault(p => (string)p["userId"] == userId)?["stars"]?.ToString();

    [Fact]
    public void LeaderboardAsksTheDeviceAccountToSignInThenListsPlayersByPoints()
    {
        Start();
        // Server players with 50 and 10 points around a local 30 give the expected order 50, 30,
        // 10.
        Call("updateUser", "userId", "b", "nickname", "Bob", "points", 50, "email", "b@x.example");
        Call("updateUser", "userId", "c", "nickname", "Cid", "points", 10, "email", "c@x.example");
        PlayerPrefs.SetInt("POINTS", 30);
        // With only the device account, opening the leaderboard first asks for a login.
        Assert.Contains("[LoginDone]", Do("click Hierarchy"));
        Do("set NicknameInput Ana", "set EmailInput ana@x.example", "set PasswordInput pw", "click LoginDone");
        Assert.Contains("scene: hierarchy\nPosition: 1\nName: Bob\nPoints: 50\nPosition: 2\nName: Ana\nPoints: 30\nPosition: 3\nName: Cid\n", screen);
        Assert.DoesNotContain("LoadingLabel", screen);
        Assert.Equal("ana@x.example", PlayerPrefs.GetString("PREF_EMAIL"));
        Transform grid = GameObject.Find("Grid").transform;
        // Only the signed-in player's row, second here, is coloured red.
        Assert.Equal(new[] { Color.white, Color.red, Color.white }, Enumerable.Range(0, 3).Select(i => grid.GetChild(i).Find("Name").GetComponent<UILabel>().color));
        // Once logged in, a second visit skips the form and goes straight to the list.
        Assert.Contains("scene: hierarchy", Do("click Back", "click Hierarchy"));
    }

    [Fact]
    public void LeaderboardOffersRetryAndBackOnFailureOrAnEmptyList()
    {
        Start();
        // Logging in first makes later visits fetch the list directly, so only the fetch can fail.
        Do("click Hierarchy", "set NicknameInput Ana", "set EmailInput ana@x.example", "set PasswordInput pw", "click LoginDone", "click Back");
        Environment.SetEnvironmentVariable(Offline, "1");
        Assert.Contains("PopupMessage: Nu am putut aduce lista jucătorilor.\nPopupYesLabel: Reîncearcă", Do("click Hierarchy"));
        Environment.SetEnvironmentVariable(Offline, null);
        // After the reset the retry fetch finds no players and shows the empty-list message with
        // the same retry button.
        Firebase.FirebaseApp.ResetForTests();
        Assert.Contains("PopupMessage: Lista este goală. Încearcă mai târziu.\nPopupYesLabel: Reîncearcă", Do("click PopupYes"));
        Assert.Contains("scene: menu", Do("wait 1", "click PopupNo"));
    }

    [Fact]
    public void LoginFormChecksItsInputsAndSendsPasswordResets()
    {
        Start();
        // The form checks nickname length, then email format, then password length; ForgotPassword
        // checks format and then whether the account exists.
        Assert.Contains("MessageLabel: Porecla trebuie să aibă cel puțin trei caractere.", Do("click Hierarchy", "set NicknameInput Al", "click LoginDone"));
        Assert.Contains("MessageLabel: Adresa de email nu este validă.", Do("click OK", "set NicknameInput Ana", "set EmailInput ana@", "click LoginDone"));
        Assert.Contains("MessageLabel: Parola este prea scurtă.", Do("click OK", "set EmailInput ana@x.example", "click LoginDone"));
        Assert.Contains("MessageLabel: Adresa de email nu este validă.", Do("click OK", "set EmailInput ana", "click ForgotPassword"));
        Assert.Contains("MessageLabel: There is no such user.", Do("click OK", "set EmailInput ana@x.example", "click ForgotPassword"));
        // The device account's own address exists, so the reset email is sent.
        Do("click OK", "set EmailInput " + SystemInfo.deviceUniqueIdentifier + "@players.example", "click ForgotPassword");
        Assert.Contains("MessageLabel: Ți-am trimis un email pentru resetarea parolei.", screen);
    }

    [Fact]
    public void LinkingAUsedEmailDropsTheDeviceAccountAndSignsInToIt()
    {
        // Created before Start, so the device account signed in by Start is a different user.
        string bob = FirebaseAuth.DefaultInstance.CreateUserWithEmailAndPasswordAsync("bob@x.example", "right").Result.UserId;
        Start();
        Assert.NotEqual(bob, Me);
        Do("click Hierarchy", "set NicknameInput Bob", "set EmailInput bob@x.example", "set PasswordInput wrong", "click LoginDone");
        Assert.Contains("MessageLabel: Parola este greșită.", screen);
        // Even the failed login with a wrong password has already removed the device account: a
        // reset request for its address now faults.
        Assert.True(FirebaseAuth.DefaultInstance.SendPasswordResetEmailAsync(SystemInfo.deviceUniqueIdentifier + "@players.example").ContinueWith(t => t.IsFaulted).Result);
        Assert.Contains("scene: hierarchy", Do("click OK", "set PasswordInput right", "click LoginDone"));
        Assert.Equal(bob, Me);
    }

    [Fact]
    public void FightSendsDictionaryWordsForEverybodyWithinTheDaysAllowance()
    {
        Start();
        Assert.Contains("[Send]", Do("click Online", "click Everybody"));
        // "anchor" is accepted and stored as English, so the word's language is found from the
        // dictionaries rather than the UI language.
        Do("set AddWordLabel anchor", "click Send");
        Assert.Contains("MessageLabel: Cuvântul tău a fost trimis!", screen);
        Assert.Equal("Se adaugă cuvântul tău...", GameObject.Find("LoadingLabel").GetComponent<UILabel>().text);
        // One send uses one word of the daily allowance.
        Assert.Equal(19, Utils.GetAvailableWordsEverybody());
        Assert.Contains("MessageLabel: Cuvântul tău a fost trimis!", Do("click OK", "set AddWordLabel abac", "click Send"));
        Assert.Equal(new[] { "anchor English " + Me, "abac Romanian " + Me }, Words().Select(w => w["word"] + " " + w["language"] + " " + w["authorId"]));
        Assert.Contains("MessageLabel: Cuvântul nu există în dicționar.", Do("click OK", "set AddWordLabel qqqq", "click Send"));
        // A two-letter word is ignored without any message.
        Assert.DoesNotContain("MessageLabel", Do("click OK", "set AddWordLabel ab", "click Send"));
        // With no allowance left the send is refused and the server still holds only the two
        // words.
        Utils.SetWordsEverybody(0);
        Assert.Contains("MessageLabel: Ai trimis destule cuvinte azi. Revino mâine!", Do("set AddWordLabel abac", "click Send"));
        Assert.Equal(2, Words().Count);
        // At zero allowance the Everybody tab hides Send, while the Friend tab still shows it.
        Assert.DoesNotContain("[Send]", Do("click OK", "click Everybody"));
        Assert.Contains("[Send]", Do("click Friend"));
        Assert.Contains("scene: menu", Do("click Back"));
    }

    [Fact]
    public void GuessWordsListsEverybodysWordsAndStartsTheGameOnAFreeOne()
    {
        Environment.SetEnvironmentVariable(Interstitial, "true");
        Start();
        // The player's own word is left out of the list; of the two words by another author, one
        // is marked as tried and the other untried.
        AddWord("abac", Me);
        string tried = AddWord("arbore", "bob"), free = AddWord("anchor", "bob", "English");
        Tried(tried, 5, Me);
        Do("click Online", "click GuessWords");
        Assert.Contains("Author: De la bob\nGuessed: 0 au ghicit / 1 n-a ghicit\nTried: L-ai încercat\nAuthor: De la bob\nGuessed: 0 au ghicit / 0 n-au ghicit\nTried: Nu l-ai încercat\n", screen);
        Assert.Contains("Ads: interstitial shown", log.ToString());
        // The first two entries keep the list open; only the third, the untried English word,
        // starts the game and stores its id, text and language.
        Assert.Contains("scene: guess_words", Do("click Word(Clone) 1", "click Word(Clone) 2"));
        Assert.Contains("scene: joc", Do("click Word(Clone) 3"));
        Assert.Equal(new[] { free, "anchor", "English" }, new[] { PlayerPrefs.GetString("ONLINE_WORD_ID"), PlayerPrefs.GetString("WORD"), SessionData.Instance.currentWord.language });
    }

    [Fact]
    public void GuessWordsOffersRetryOnFailureAndBackWhenThereAreNoWords()
    {
        // Offline before Start, so the first words fetch fails and offers a retry.
        Environment.SetEnvironmentVariable(Offline, "1");
        Start();
        Do("click Online", "click GuessWords");
        Assert.Contains("PopupMessage: Nu am putut aduce cuvintele.\nPopupYesLabel: Încearcă din nou", screen);
        Environment.SetEnvironmentVariable(Offline, null);
        // Back online the retry finds nothing, and that popup's Yes returns to the fight scene.
        Assert.Contains("PopupMessage: Nu sunt cuvinte de ghicit. Încearcă mai târziu.", Do("click PopupYes", "wait 1"));
        Assert.Contains("scene: fight", Do("click PopupYes"));
    }

    [Fact]
    public void MyWordsShowHowManyGuessedEachAndHowManyDidNot()
    {
        Start();
        // One guess with 1 mistake and two failures with 5 and 6 mistakes give "1 guessed / 2 did
        // not"; another author's word is not listed.
        string mine = AddWord("abac", Me);
        AddWord("zebra", "bob");
        Tried(mine, 1, "bob");
        Tried(mine, 5, "cid");
        Tried(mine, 6, "dan");
        Assert.Contains("scene: MyWords\nWord: abac\nRecipient: Pentru toată lumea\nGuessed: 1 a ghicit / 2 n-au ghicit\nbuttons: [Back]", Do("click Online", "click MyWords"));
        Assert.Contains("scene: fight", Do("click Back", "wait 1"));
    }

    [Fact]
    public void TriedWordsShowThePlayersOwnResult()
    {
        Start();
        string won = AddWord("abac", "bob"), lost = AddWord("arbore", "bob");
        AddWord("zebra", "bob");
        Tried(won, 1, Me);
        Tried(lost, 5, Me);
        Do("click Online", "click TriedWords");
        // Each entry has two lines between the word and the result; the untried word is not
        // listed.
        Assert.Matches("Word: abac\n(.*\n){2}YouGuessed: L-ai ghicit\nWord: arbore\n(.*\n){2}YouGuessed: N-ai ghicit\nbuttons: \\[Back\\]\n", screen);
        Assert.Contains("scene: fight", Do("click Back", "wait 1"));
    }

    [Fact]
    public void PlayingAWordReportsAGuessALossOrLeaving()
    {
        Start();
        // Each word ends a different way: guessed, lost, or left mid-game.
        string guess = AddWord("abac", "bob"), lose = AddWord("arbore", "bob"), leave = AddWord("anchor", "bob", "English");
        Do("click Online", "click GuessWords", "click Word(Clone) 1");
        Assert.Equal("Romanian", GameObject.Find("WordLanguage").GetComponent<UITexture>().mainTexture.name);
        // Two letter clicks finish the word and store 3 stars for the player.
        Do("click b", "click c");
        Assert.Equal("3", Stars(guess, Me));
        Assert.Contains("scene: guess_words", Do("click SpriteNext"));
        // Six letters, none of them in the word, lose the game and store -1.
        Do("click Word(Clone) 2", "click c", "click d", "click f", "click g", "click h", "click j");
        Assert.Equal("-1", Stars(lose, Me));
        Assert.Contains("scene: guess_words", Do("click SpriteNext"));
        Do("click Word(Clone) 3");
        Assert.Equal("English", GameObject.Find("WordLanguage").GetComponent<UITexture>().mainTexture.name);
        // Leaving with back and confirming the popup is recorded as a loss, -1.
        Assert.Contains("scene: menu", Do("back", "click PopupYes"));
        Assert.Equal("-1", Stars(leave, Me));
    }
}
