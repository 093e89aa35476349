// The builders of the online scenes: hierarchy, fight, guess words, my words and tried words.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Each builder calls this with its own parent, so every scene gets its own "Grid".
    /// </summary>
    static GameObject Grid(GameObject parent)
    {
        return Obj<UIGrid>("Grid", parent).gameObject;
    }

    /// <summary>
    /// The row prefab carries three labels: position, name and points. Hierarchy gets the prefab,
    /// while the grid is created with no field set.
    /// </summary>
    static void BuildHierarchy()
    {
        GameObject root = Root();
        Hierarchy hierarchy = Obj<Hierarchy>("Hierarchy", root);
        hierarchy.twoButtonPopup = TwoButtonPopupPrefab();
        hierarchy.row = Prefab("Player");
        RowLeaderboard row = hierarchy.row.AddComponent<RowLeaderboard>();
        row.labelPosition = Label("Position", row.gameObject);
        row.labelName = Label("Name", row.gameObject);
        row.labelPoints = Label("Points", row.gameObject);
        Grid(root);
        Button("Back", root, hierarchy, "backButton");
    }

    /// <summary>
    /// Send sits inside WordBox, which starts at alpha 0. Shown therefore rejects Send until
    /// tweenAlphaSetWord shows the box.
    /// </summary>
    static void BuildFight()
    {
        GameObject root = Root();
        Fight fight = Obj<Fight>("Fight", root);
        fight.tweenAlphaSetWord = Fade("WordBox", root);
        fight.addWordLabel = Label("AddWordLabel", fight.tweenAlphaSetWord.gameObject);
        Button("Send", fight.tweenAlphaSetWord.gameObject, fight, "SendWord");
        Button("Everybody", root, fight, "clickEverybody");
        Button("Friend", root, fight, "clickFriend");
        Button("GuessWords", root, fight, "guessWords");
        // The target is whatever Overlay.Instance holds when this scene is built. The scene-name
        // argument matches a key added in Register.
        Button("MyWords", root, Overlay.Instance, "LoadScene", "MyWords");
        Button("TriedWords", root, Overlay.Instance, "LoadScene", "TriedWords");
        Button("Back", root, fight, "backButton");
    }

    /// <summary>
    /// Each Word row is a button with author, guessed and tried labels that WordToGuess.SetDetails
    /// fills.
    /// </summary>
    static void BuildGuessWords()
    {
        GameObject root = Root();
        GuessWordsScene scene = Obj<GuessWordsScene>("GuessWords", root);
        scene.twoButtonPopupPrefab = TwoButtonPopupPrefab();
        scene.grid = Grid(root);
        scene.rowPrefab = Prefab("Word");
        scene.rowPrefab.AddComponent<UIButton>();
        WordToGuess row = scene.rowPrefab.AddComponent<WordToGuess>();
        row.labelAuthor = Label("Author", row.gameObject);
        row.labelGuessed = Label("Guessed", row.gameObject);
        row.labelTried = Label("Tried", row.gameObject);
        Button("Back", root, scene, "BackButton");
    }

    static void BuildMyWords()
    {
        GameObject root = Root();
        MyWords scene = Obj<MyWords>("MyWords", root);
        // Both fade objects start inactive, while the "..." loading label shows from the start.
        scene.fadeOut = Hidden("FadeOut", root);
        scene.scrollviewFadeOut = Hidden("ScrollViewFadeOut", root);
        scene.loading = Label("ListLoading", root, "...").gameObject;
        scene.scrollView = Obj<UIScrollView>("ScrollView", root);
        // The grid is a child of the scroll view, so the rows sit under it.
        scene.grid = Grid(scene.scrollView.gameObject);
        scene.popupMessagePrefab = TwoButtonPopupPrefab();
        scene.rowPrefab = Prefab("MyWord");
        MyWord row = scene.rowPrefab.AddComponent<MyWord>();
        row.labelWord = Label("Word", row.gameObject);
        row.labelRecipient = Label("Recipient", row.gameObject);
        row.labelGuessed = Label("Guessed", row.gameObject);
        Button("Back", root, scene, "backButton");
    }

    /// <summary>
    /// Rows go into a grid under ScrollView, which starts at alpha 0. Shown rejects them until
    /// twAlphaScrollView plays. scrollViewTweenAlpha sits on a separate "ScrollViewFade" object.
    /// </summary>
    static void BuildTriedWords()
    {
        GameObject root = Root();
        TriedWords scene = Obj<TriedWords>("TriedWords", root);
        scene.fadeOut = Hidden("FadeOut", root);
        scene.scrollViewTweenAlpha = Obj<TweenAlpha>("ScrollViewFade", root);
        scene.loading = Label("ListLoading", root, "...").gameObject;
        scene.twAlphaScrollView = Fade("ScrollView", root);
        scene.grid = Grid(scene.twAlphaScrollView.gameObject);
        scene.popupMessagePrefab = TwoButtonPopupPrefab();
        scene.rowPrefab = Prefab("TriedWord");
        TriedWord row = scene.rowPrefab.AddComponent<TriedWord>();
        row.labelWord = Label("Word", row.gameObject);
        row.labelRecipient = Label("Recipient", row.gameObject);
        row.labelGuessed = Label("Guessed", row.gameObject);
        // TriedWord rows have a fourth label, YouGuessed, that MyWord rows lack.
        row.labelYouGuessed = Label("YouGuessed", row.gameObject);
        Button("Back", root, scene, "BackButton");
    }

    /// <summary>
    /// An empty object that starts inactive, unlike Fade, which keeps it active at alpha 0.
    /// </summary>
    static GameObject Hidden(string name, GameObject parent)
    {
        GameObject go = Obj(name, parent);
        go.SetActive(false);
        return go;
    }
}
