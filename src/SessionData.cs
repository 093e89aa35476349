/*
 * Holds state that is shared across scenes in one lazily created instance: the current level, the
 * stars it was finished with, the current word and category, and the Romanian and English word
 * lists read from text resources. Each list is loaded on first use and grouped by first letter, so
 * callers can fetch every word that starts with a letter or find which language a word belongs to.
 * It also downloads images into NGUI textures through a coroutine and sends analytics events to
 * Firebase outside debug builds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Firebase.Analytics;
using Assets.Scripts;

public class SessionData
{
    /// <summary>
    /// -1 means no level is set, and clearData restores that value together with finishedWithStars.
    /// </summary>
    public int currentLevel = -1;
    //finished the level with the amount of stars 
    public int finishedWithStars = -1;
    private Dictionary<char, List<string>> dictionary = new Dictionary<char, List<string>>();
    private string currentLanguage = Localization.language;

    //singleton class
    private static SessionData instance;
    private Dictionary<char, List<string>> englishDictionary = new Dictionary<char, List<string>>();
    private Dictionary<char, List<string>> romanianDictionary = new Dictionary<char, List<string>>();
    public Word currentWord = new Word();

    /// <summary>
    /// Created on first access; as a plain static instance it survives scene loads.
    /// </summary>
    public static SessionData Instance
    {
        get
        {
            if(instance == null) {
                instance = new SessionData();
            }
            return instance;
        }
    }

    public void clearData()
    {
        currentLevel = -1;   
        finishedWithStars = -1;
    }

    /// <summary>
    /// Runs only when a MonoBehaviour starts it as a coroutine, and the WWW request is disposed
    /// when the using block ends.
    /// </summary>
    public IEnumerator loadImage(string url, UITexture uiTexture)
    {
        using (WWW www = new WWW(url))
        {
            yield return www;
            // Keeps the old texture when the download failed.
            if(string.IsNullOrEmpty(www.error))
            {
                uiTexture.mainTexture = www.texture;
            }
        }
    }

    internal void LanguageChanged()
    {
        if(Localization.language != currentLanguage)
        {
            dictionary = new Dictionary<char, List<string>>();
            currentLanguage = Localization.language;
        }
    }

    public string currentCategoryName;
    public string categoryFileName;
    public string currentCategoryScenario;
    public Dictionary<char, List<string>> GetDictionary()
    {
       // Each list is read once, because the load runs only while its dictionary is empty. Lines
       // are split on newline and the trailing carriage return is trimmed, so CRLF files work. A
       // new key is created when a word's first letter differs from the previous word's, so the
       // file must keep all words of one letter together; if a letter came back later, Add would
       // get an existing key and throw. Example: "aer", "arc", "bun" gives 'a' → [aer, arc] and
       // 'b' → [bun].
       if(romanianDictionary.Count == 0) { 
            List<string> words = new List<string>();
            TextAsset bindData = Resources.Load("cuvinte") as TextAsset;
            string[] lineData = bindData.text.Split("\n"[0]);
            int i =0;
            foreach (string word in lineData)
            {
                words.Add(word.TrimEnd('\r', '\n'));
                if(i == 0)
                {
                    romanianDictionary.Add(words[i][0], new List<string> { words[i] });
                }else if(words[i][0] != words[i-1][0])
                {
                    romanianDictionary.Add(words[i][0], new List<string> { words[i] });
                }
                else
                {
                    romanianDictionary[words[i][0]].Add(words[i]);
                }
                i++;
            }
        }
       
        if(englishDictionary.Count== 0)  { 
            List<string> words = new List<string>();
            TextAsset bindData = Resources.Load("english_words") as TextAsset;
            string[] lineData = bindData.text.Split("\n"[0]);
            int i =0;
            foreach (string word in lineData)
            {
                words.Add(word.TrimEnd('\r', '\n'));
                if(i == 0)
                {
                    englishDictionary.Add(words[i][0], new List<string> { words[i] });
                }else if(words[i][0] != words[i-1][0])
                {
                    englishDictionary.Add(words[i][0], new List<string> { words[i] });
                }
                else
                {
                    englishDictionary[words[i][0]].Add(words[i]);
                }
                i++;
            }
        }
        // Any language other than English selects the Romanian list.
        if (Localization.language == Constants.ENGLISH_LANGUAGE)
        {
            return englishDictionary;
        }
        else
            return romanianDictionary;
    }
    
    public List<string> GetListBegginingWithLetter(char letter)
    {
        // Throws KeyNotFoundException when no loaded word starts with the letter.
        return GetDictionary()[letter];
    }

    public string GetLanguageFromWord(string word)
    {
        // Called for its side effect of loading both lists before they are searched.
        GetDictionary();
        // Romanian is checked first, so a word found in both lists is reported as Romanian.
        if (romanianDictionary[word[0]].Contains(word))
            return Constants.ROMANIAN_LANGUAGE;
        else
            if (englishDictionary[word[0]].Contains(word))
            return Constants.ENGLISH_LANGUAGE;
        return "";
    }

    internal void LogEvent(string name, string parameterName, string parameterValue)
    {
        // Null parameters are replaced with fixed defaults, and debug builds return before
        // anything reaches Firebase Analytics.
        if (parameterName == null)
            parameterName = "emptyDefault";
        if (parameterValue == null)
            parameterValue = "clickDefault";
        if (Debug.isDebugBuild) return;
        FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);

    }
}
