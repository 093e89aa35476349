// The builders of the game scene, the categories scene and the seven level maps.
using UnityEngine;

public static partial class Scenes
{
    static void BuildGame()
    {
    }

    static void BuildCategories()
    {
    }

    static void BuildLevelMap()
    {
    }
}
