// The builders of the online scenes: hierarchy, fight, guess words, my words and tried words.
using UnityEngine;

public static partial class Scenes
{
    static void BuildHierarchy()
    {
    }

    static void BuildFight()
    {
    }

    static void BuildGuessWords()
    {
    }

    static void BuildMyWords()
    {
    }

    static void BuildTriedWords()
    {
    }
}
