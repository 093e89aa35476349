// The builders of the game scene, the categories scene and the seven level maps.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Fills the scene that Register maps to Constants.SCENE_GAME, creating each object the Game
    /// script reads through its fields and wiring its buttons and tween ends to Game's handlers by
    /// method name.
    /// </summary>
    static void BuildGame()
    {
        GameObject root = Root();
        Game game = Obj<Game>("Game", root);
        // Every public AudioClip field of Game gets a blank clip named after the field, so no clip
        // field is left null.
        Sounds(game);
        Label("Label", Fade("UnMoment", root).gameObject);
        // Splitting on whitespace gives six part names, so Componente holds six objects in this
        // order: 0 is head, 1 is body and 5 is right-leg. All six are named "Hangman" and differ
        // only by their text.
        game.Componente = System.Array.ConvertAll("head body left-arm right-arm left-leg right-leg".Split(), p => Label("Hangman", root, p).gameObject);
        // Five empty slots; no textures are put in them.
        game.pictures = new Texture[5];
        game.wordLanguageTexture = Obj<UITexture>("WordLanguage", root);
        game.english_flag = new Texture2D { name = "English" };
        game.romania_flag = new Texture2D { name = "Romanian" };
        game.wordLabel = Label("WordLabel", root);
        game.labelPoints = Label("LabelPoints", root);
        // From and to are both one, so playing the pulse leaves the label's scale unchanged.
        game.TweenScale_Banuti = Pulse(game.labelPoints);
        game.labelSeconds = Label("LabelSeconds", root);
        game.twScaleSeconds = Pulse(game.labelSeconds);
        game.labelMillis = Label("LabelMillis", root);
        game.twScaleMillis = Pulse(game.labelMillis);
        game.lifeBox = Obj("LifeBox", root);
        game.levelBar = Obj("LevelBar", root);
        game.spriteFilledLevelBar = Obj<UISprite>("LevelBarFill", game.levelBar);
        game.darkBackgroundTweenAlpha = Fade("DarkBackground", root);
        game.TwoButtonPopupPrefab = TwoButtonPopupPrefab();

        GameObject letters = Obj("Letters", root);
        // 28 keys: the 26 Latin letters plus ș and ț. Each key is named by its lower-case letter
        // and shows it upper-cased, so 'ș' shows as "Ș".
        foreach (char c in "abcdefghijklmnopqrstuvwxyzșț")
        {
            UIButton key = Obj<UIButton>(c + "", letters);
            // litera_apasata gets two arguments, in this order: the key's UIButton and its label.
            On(key.onClick, game, "litera_apasata", key, Label("Key", key.gameObject, (c + "").ToUpperInvariant()));
        }

        // The game-over panel starts hidden at alpha 0, and its TweenAlpha shows it.
        TweenAlpha over = Fade("GameOver", root);
        TweenPosition slide = over.gameObject.AddComponent<TweenPosition>();
        // The two handlers run in the order they were added, so showStars runs before the panel's
        // fade-in starts.
        On(slide.onFinished, game, "showStars");
        On(slide.onFinished, over, "PlayForward");
        Label("Label_GameOver", over.gameObject);
        Label("LabelGuessedWord", over.gameObject);
        // Three stars are made the same way and start inactive. Screen and Click skip them until
        // Game activates one.
        game.starFilled1 = StarOff(over.gameObject);
        game.starFilled2 = StarOff(over.gameObject);
        game.starFilled3 = StarOff(over.gameObject);
        Fade("Label_comment", over.gameObject);
        Button("SpriteNext", over.gameObject, game, "urmatorul_cuvant");
        Button("Definition", over.gameObject, game, "vezi_definitia");
        Button("Replay", root, game, "replay");
        Button("Back", root, game, "BackButton");

        GameObject box = Fade("Container_MsgBox", root).gameObject;
        // The next handler receives the Label_PuneCuvantul label of the same box as its argument.
        Button("NextWord", box, game, "next", Label("Label_PuneCuvantul", box));

        game.clueCharacterTweenPosition = Obj<TweenPosition>("ClueCharacter", root);
        game.clueTweenAlpha = Fade("ClueBubble", root);
        game.clueLabel = Label("ClueLabel", game.clueTweenAlpha.gameObject);
        Button("Clue", root, game, "ShowClue");

        // The coin lives under the inactive prefab holder, so this object itself never counts as
        // shown.
        GameObject coin = Prefab("Coin");
        // The finish handler gets the prefab coin object itself as its argument.
        On(coin.AddComponent<TweenPosition>().onFinished, game, "banut_ajuns", coin);
        game.banut = coin;
        PlusTime plus = Prefab("PlusTime").AddComponent<PlusTime>();
        plus.twPosition = plus.gameObject.AddComponent<TweenPosition>();
        plus.labelText = Label("PlusTimeLabel", plus.gameObject);
        // When the plus-time text finishes moving, a DeleteObject on the same object runs
        // DestroyInOneSecond.
        On(plus.twPosition.onFinished, plus.gameObject.AddComponent<DeleteObject>(), "DestroyInOneSecond");
        game.plusTime = plus.gameObject;
        UILabel glass = Prefab("ShatteredGlass").AddComponent<UILabel>();
        // A non-empty text lets Screen list the glass while it is shown, because labels with empty
        // text are left out.
        glass.text = "crack";
        On(glass.gameObject.AddComponent<TweenAlpha>().onFinished, glass.gameObject.AddComponent<DeleteObject>(), "DestroyInOneSecond");
        // PlayOnStart starts the glass's fade. When the fade ends, the object's DeleteObject
        // schedules its removal.
        glass.gameObject.AddComponent<PlayOnStart>();
        game.shatteredGlass = glass.gameObject;

        // Button returns the UIButton, and its GameObject is kept. LabelWordShoot is a child of
        // the gun, so deactivating the gun hides the label as well.
        game.gunDown = Button("Gun", root, game, "gunShots").gameObject;
        game.labelWordShoot = Label("LabelWordShoot", game.gunDown);
        game.gunDown.SetActive(false);
        TweenPosition shake = Obj<TweenPosition>("NotGood", root);
        // Only the end point is set: 20 units along x, with from left at its default.
        shake.to = new Vector3(20, 0);
        game.notGood = shake.gameObject;
        game.notGood.SetActive(false);
        game.psLoseChakra = Obj<ParticleSystem>("LoseChakra", root);
        game.psLoseChakra.gameObject.AddComponent<Renderer>().sharedMaterial = new Material(null);
        game.psLoseChakra.gameObject.AddComponent<SetRenderQueue>();
        // Tapping the rope runs misca on the same misca_funia that sits beside the Rigidbody.
        misca_funia rope = Obj<misca_funia>("Rope", root);
        rope.gameObject.AddComponent<Rigidbody>();
        On(rope.gameObject.AddComponent<UIButton>().onClick, rope, "misca");
    }

    /// <summary>
    /// Fills the categories scene. Subject is a prefab with a button, a name label and two
    /// textures, and the grid is a sibling of the Categories script.
    /// </summary>
    static void BuildCategories()
    {
        GameObject root = Root();
        Categories categories = Obj<Categories>("Categories", root);
        Obj<UIGrid>("Grid", root);
        categories.subject = Prefab("Subject");
        categories.subject.AddComponent<UIButton>();
        Label("Name", categories.subject);
        Obj<UITexture>("SubjectIcon", categories.subject);
        Obj<UITexture>("ProgressFull", categories.subject);
        Button("Back", root, categories, "backButton");
    }

    /// <summary>
    /// Register maps all seven level-map scene names to this one builder, so every map gets the
    /// same objects.
    /// </summary>
    static void BuildLevelMap()
    {
        GameObject root = Root();
        nivele map = Obj<nivele>("Levels", root);
        Sounds(map);
        // Both particle systems are prefabs, so they show only through copies.
        map.currentLevelParticle = Prefab("CurrentLevelParticle").AddComponent<ParticleSystem>();
        map.psNewLevelOpened = Prefab("LevelOpenedParticle").AddComponent<ParticleSystem>();
        Level level = Prefab("Level").AddComponent<Level>();
        level.gameObject.AddComponent<BoxCollider>();
        level.gameObject.AddComponent<UIButton>();
        level.labelNumber = Label("Number", level.gameObject);
        level.spriteLock = Obj<UISprite>("Lock", level.gameObject);
        level.goStar1 = StarOff(level.gameObject);
        level.goStar2 = StarOff(level.gameObject);
        level.goStar3 = StarOff(level.gameObject);
        map.level = level.gameObject;
        GameObject places = Obj<UIDragCamera>("Map", root).gameObject;
        // Ten place markers, "Position (0)" to "Position (9)", at x 0 and y = i/2. For example, i
        // = 3 gives y 1.5 and i = 9 gives 4.5.
        for (int i = 0; i < 10; i++)
        {
            Obj<UIWidget>("Position (" + i + ")", places).transform.localPosition = new Vector3(0, i / 2f);
        }
        GameObject camera = Obj<Camera>("Main Camera", root).gameObject;
        // The MainCamera tag is what Camera.main looks for.
        camera.tag = "MainCamera";
        camera.AddComponent<UIDraggableCamera>();
        Button("Back", root, map, "backButton");
    }

    /// <summary>
    /// Type.GetFields() without flags returns public fields, including inherited ones. Only fields
    /// whose type is exactly AudioClip are filled, so arrays of clips stay untouched.
    /// </summary>
    static void Sounds(MonoBehaviour script)
    {
        foreach (var f in script.GetType().GetFields())
        {
            if (f.FieldType == typeof(AudioClip))
            {
                // Each clip's name is its field's name, so a clip can be traced back to the field
                // that holds it.
                f.SetValue(script, new AudioClip { name = f.Name });
            }
        }
    }

    static TweenScale Pulse(UILabel label)
    {
        TweenScale tween = label.gameObject.AddComponent<TweenScale>();
        tween.from = tween.to = Vector3.one;
        return tween;
    }

    /// <summary>
    /// A "*" label that starts inactive. Shown rejects an inactive object, so the star stays off
    /// the screen until it is activated.
    /// </summary>
    static GameObject StarOff(GameObject parent)
    {
        GameObject star = Label("Star", parent, "*").gameObject;
        star.SetActive(false);
        return star;
    }

    // NGUI plays an enabled tween once its object starts.
    class PlayOnStart : MonoBehaviour
    {
        void Start()
        {
            // GetComponent returns the first UITweener on the object. On the shattered glass that
            // is its only tweener, the TweenAlpha.
            GetComponent<UITweener>().PlayForward();
        }
    }
}
