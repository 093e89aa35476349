// The menu scene's builder (Constants.SCENE_MENU).
using UnityEngine;

public static partial class Scenes
{
    static void BuildMenu()
    {
    }
}
