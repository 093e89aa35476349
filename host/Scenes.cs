// The scene files' part: one builder a scene name, creating the objects and fields that the
// scripts look up, and wiring the handlers that the scenes wire. Art and sounds are blank
// placeholders; prefabs are kept under an inactive "Prefabs" object of the scene.
using Assets.Scripts;
using UnityEngine;

public static partial class Scenes
{
    static GameObject prefabs;

    public static void Register()
    {
        Engine.Scenes[Constants.SCENE_MENU] = BuildMenu;
        Engine.Scenes[Constants.SCENE_GAME] = BuildGame;
        Engine.Scenes[Constants.SCENE_CATEGORIES] = BuildCategories;
        foreach (string map in new[] { "FotbalScene", "CarsScene", "BiologyScene", "UniverseScene", "FarmScene", "NatureScene", "AnimalsScene" })
        {
            Engine.Scenes[map] = BuildLevelMap;
        }
        Engine.Scenes[Constants.SCENE_FIGHT] = BuildFight;
        Engine.Scenes[Constants.GUESS_WORDS_SCENE] = BuildGuessWords;
        Engine.Scenes[Constants.SCENE_HIERARCHY] = BuildHierarchy;
        Engine.Scenes["MyWords"] = BuildMyWords;
        Engine.Scenes["TriedWords"] = BuildTriedWords;
    }

    /// <summary>The first scene's objects that stay for good: MediaPlayer, Overlay, FirebaseSession and Ads.</summary>
    public static void BuildFirstScene()
    {
        MediaPlayer media = Obj<MediaPlayer>("MediaPlayer");
        media.audioSource = media.gameObject.AddComponent<AudioSource>();
        media.musicSource = media.gameObject.AddComponent<AudioSource>();
        media.tap = new AudioClip { name = "tap" };

        Overlay overlay = Obj<Overlay>("Overlay");
        overlay.backgroundTweenAlpha = Fade("Background", overlay.gameObject);
        overlay.fadeInTweenAlpha = overlay.fadeOutTweenAlpha = Fade("Fade", overlay.gameObject);
        overlay.fadeOutTweenAlpha.duration = 0.5f;
        overlay.messageTweenScale = Pop("Message", overlay.gameObject);
        overlay.messageLabel = Label("MessageLabel", overlay.messageTweenScale.gameObject);
        Button("OK", overlay.messageTweenScale.gameObject, overlay, "HideMessage");
        overlay.loadingTweenScale = Pop("Loading", overlay.gameObject);
        overlay.loadingMessageLabel = Label("LoadingLabel", overlay.loadingTweenScale.gameObject);

        FirebaseSession session = Obj<FirebaseSession>("FirebaseSession");
        session.upgradeGameObject = Obj("UpgradePanel", session.gameObject);
        Button("Upgrade", session.upgradeGameObject, session.upgradeGameObject.AddComponent<UpgradeGame>(), "UpgradeGamePress");
        session.upgradeGameObject.SetActive(false);

        Obj<Ads>("Ads");
    }

    /// <summary>The scene's "UI Root", tagged "Root" for the scripts that add popups to it.</summary>
    static GameObject Root()
    {
        GameObject root = Obj("UI Root");
        root.tag = "Root";
        return root;
    }

    public static GameObject Obj(string name, GameObject parent = null)
    {
        var go = new GameObject(name);
        go.transform.parent = parent?.transform;
        return go;
    }

    public static T Obj<T>(string name, GameObject parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    public static UILabel Label(string name, GameObject parent, string text = "")
    {
        UILabel label = Obj<UILabel>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>A button whose tap runs target's method with the given arguments.</summary>
    public static UIButton Button(string name, GameObject parent, MonoBehaviour target, string method, params object[] args)
    {
        UIButton button = Obj<UIButton>(name, parent);
        On(button.onClick, target, method, args);
        return button;
    }

    public static void On(System.Collections.Generic.List<EventDelegate> list, MonoBehaviour target, string method, params object[] args)
    {
        var handler = new EventDelegate(target, method);
        for (int i = 0; i < args.Length; i++)
        {
            handler.parameters[i].value = args[i];
        }
        list.Add(handler);
    }

    /// <summary>A widget hidden at alpha 0 that its TweenAlpha shows forward.</summary>
    public static TweenAlpha Fade(string name, GameObject parent)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<UIWidget>().alpha = 0;
        return go.AddComponent<TweenAlpha>();
    }

    /// <summary>A panel hidden at scale 0 that its TweenScale shows forward.</summary>
    public static TweenScale Pop(string name, GameObject parent)
    {
        TweenScale tween = Obj<TweenScale>(name, parent);
        tween.transform.localScale = tween.from = Vector3.zero;
        tween.to = Vector3.one;
        return tween;
    }

    /// <summary>A prefab of the scene being built: kept under an inactive holder, so only copies show.</summary>
    public static GameObject Prefab(string name)
    {
        if (prefabs == null)
        {
            prefabs = Obj("Prefabs");
            prefabs.SetActive(false);
        }
        return Obj(name, prefabs);
    }

    /// <summary>The TwoButtonPopup prefab: a message, a positive button with its label and a negative button.</summary>
    public static GameObject TwoButtonPopupPrefab()
    {
        TweenAlpha tween = Fade("TwoButtonPopup", Prefab("TwoButtonPopupHolder"));
        TwoButtonPopup popup = tween.gameObject.AddComponent<TwoButtonPopup>();
        popup.tweenAlpha = tween;
        popup.messageLabel = Label("PopupMessage", tween.gameObject);
        popup.positiveButton = Obj<UIButton>("PopupYes", tween.gameObject);
        popup.positiveButtonLabel = Label("PopupYesLabel", popup.positiveButton.gameObject, "Ok");
        popup.negativeButton = Obj<UIButton>("PopupNo", tween.gameObject);
        return tween.gameObject;
    }
}
