// The game's scenes as the host builds them, in the place of Unity's scene files: objects made from
// the real classes with their public fields set. Art and sound are blank placeholders.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    /// <summary>The words of the built-in letters A to D: the flashcards' texts and card scenes.</summary>
    public static readonly string[][] Words =
    {
        new[] { "Apple", "Ant", "Airplane", "Alligator", "Anchor", "Arrow" },
        new[] { "Ball", "Bear", "Banana", "Boat", "Bee", "Bird" },
        new[] { "Cat", "Car", "Cake", "Cow", "Cup", "Clock" },
        new[] { "Dog", "Duck", "Drum", "Door", "Dolphin", "Dinosaur" },
    };

    /// <summary>Starts the game as the player does: the objects kept across scenes, then the Main Menu.</summary>
    public static void Start()
    {
        // The handler runs for every load, so it is added before the first LoadScene; each scene
        // is then built from its name by Build.
        SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);
        // Persistent runs before the first load, so the sound, toast, bundle and purchase objects
        // exist when the Main Menu is built.
        Persistent();
        SceneManager.LoadScene("Main Menu");
        Engine.Frame();
    }

    /// <summary>Builds the scene of that name, as loading its scene file would.</summary>
    public static void Build(string name)
    {
        // The name without spaces picks a parameterless private static method here: "Main Menu"
        // runs MainMenu and "Big Map" runs BigMap. Helpers with no parameters also answer to a
        // matching name.
        MethodInfo scene = typeof(Scenes).GetMethod(name.Replace(" ", ""), BindingFlags.Static | BindingFlags.NonPublic, null, new System.Type[0], null);
        if (scene != null)
            scene.Invoke(null, null);
        else if (Words.Any(w => w.Contains(name)))
            CardScene();
    }

    public static GameObject Find(string name)
    {
        // Only active objects with the exact name match, so hidden popups and their children are
        // skipped; the first match in Engine.Objects wins, and no match gives null.
        return Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    /// <summary>What the screen shows: the texts of the active objects.</summary>
    public static string[] Texts()
    {
        // Texts set to empty, such as the toast's and the name and gem fields as built, are left
        // out until something fills them; the order follows Engine.Objects.
        return Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<TextMesh>())
            .Where(t => t != null && t.text != "").Select(t => t.text).ToArray();
    }

    // ---- building blocks

    public static GameObject Obj(string name, float x = 0, float y = 0, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        // The parent is set first, so x and y are local to it: assigning a parent in Unity keeps
        // the world position, so the other order would shift the object.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    public static T Add<T>(string name, float x = 0, float y = 0, Transform parent = null) where T : Component, new()
    {
        return Obj(name, x, y, parent).AddComponent<T>();
    }

    public static TextMesh Text(string name, string text, float x = 0, float y = 0, Transform parent = null)
    {
        TextMesh t = Add<TextMesh>(name, x, y, parent);
        t.text = text;
        return t;
    }

    public static BoxCollider2D Collider(Component c, float size = 1)
    {
        // A square box with sides of size units, on the component's own object; Unity's OnMouse
        // events, which ActivityDrag uses, need a collider to be hit.
        BoxCollider2D box = c.gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(size, size);
        return box;
    }

    public static Sprite[] Art(int count)
    {
        return Enumerable.Range(0, count).Select(i => new Sprite()).ToArray();
    }

    public static AudioSource Sound(GameObject go, float seconds = 1)
    {
        AudioSource a = go.AddComponent<AudioSource>();
        // A silent mono clip at 8000 samples a second: the default 1 second gives 8000 samples,
        // 0.25 gives 2000, and the cast drops any fraction of a sample.
        a.clip = AudioClip.Create("clip", (int)(seconds * 8000), 1, 8000, false);
        return a;
    }

    /// <summary>The mask every screen opens behind, and the popup flag.</summary>
    static void Common(bool bigMap = false, bool inGame = false)
    {
        // Each scene method here calls this first, so every screen it builds holds one Mask, one
        // Popup and one Music object.
        Add<Animator>("Mask").gameObject.AddComponent<TransitionAnimator>();
        Add<Popup>("Popup");
        BackgroundSound music = Add<BackgroundSound>("Music");
        music.isBigMap = bigMap;
        music.isInGame = inGame;
    }

    static T Button<T>(string name, float x, float y, Transform parent = null) where T : Component, new()
    {
        T button = Add<T>(name, x, y, parent);
        Collider(button);
        return button;
    }

    static SceneTransition SceneButton(string name, string scene, float x, float y)
    {
        SceneTransition t = Button<SceneTransition>(name, x, y);
        t.sceneName = scene;
        return t;
    }

    // ---- the objects that live across scenes

    static void Persistent()
    {
        GameObject sound = Obj("Sound");
        SoundController s = sound.AddComponent<SoundController>();
        // Every public AudioSource field of SoundController, found by reflection, gets its own
        // 1-second source on the Sound object, so a field added to that class is filled without
        // changing this code.
        foreach (FieldInfo f in typeof(SoundController).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
            f.SetValue(s, Sound(sound));
        s.compliments = new[] { Sound(sound), Sound(sound), Sound(sound) };
        Toast toast = Add<Toast>("Toast");
        // The toast's text is a child made with an empty string, so Texts shows nothing for it
        // until it is given one.
        toast.text = Text("Toast Text", "", 0, 0, toast.transform);
        s.toast = Engine.Prefab(toast.gameObject);

        // AssetBundleIniter is given the file URL of the bundle folder that BundleUrl prepares.
        Add<AssetBundleIniter>("Asset Bundles").url = BundleUrl();
        StorePrices();
        Add<Purchaser>("Purchaser");
    }

    // ---- scenes

    static void MainMenu()
    {
        Common(bigMap: true);
        global::MainMenu menu = Add<global::MainMenu>("Main Menu");
        // The quit popup's Yes carries value true and No keeps the default false; both point back
        // at the popup object, and the menu keeps what Engine.Prefab returns for it.
        GameObject quit = Obj("Quit Popup", 0, 0);
        ProcessQuit yes = Button<ProcessQuit>("Yes", -1, -1, quit.transform);
        yes.value = true;
        yes.popup = quit;
        Button<ProcessQuit>("No", 1, -1, quit.transform).popup = quit;
        menu.quitPopup = Engine.Prefab(quit);

        MainMenuSelect adventure = Button<MainMenuSelect>("Adventure", -3, 0);
        adventure.sceneName = "Big Map";
        adventure.isAdventure = true;
        Text("Adventure Label", "Adventure", 0, 0, adventure.transform);
        MainMenuSelect play = Button<MainMenuSelect>("Play", 3, 0);
        play.sceneName = "Minigame";
        Text("Play Label", "Play", 0, 0, play.transform);
        Text("Gems", "", 6, 4).gameObject.AddComponent<GemController>();
        TextMesh name = Text("Name", "", -5, 4);
        name.gameObject.AddComponent<LoadName>();
        Collider(name.gameObject.AddComponent<GoToSetName>(), 2);
        BarMenu bar = Add<BarMenu>("Bar", 0, -4);
        bar.backButton = Obj("Bar Back", -7, 0, bar.transform);
        bar.everythingElse = Obj("Bar Buttons", 0, 0, bar.transform);
        GiftObject();
        // MainMenuParts comes last: it finds "Bar Buttons" by name, and that object exists only
        // once the bar above is built.
        MainMenuParts();
    }

    static void BigMap()
    {
        Common(bigMap: true);
        SceneButton("Back", "Main Menu", -8, 4);
        LevelList list = Add<LevelList>("Levels");
        // Nine letters to a row, 1.8 apart, with rows 2 apart: A is at (-7.2, 3), J starts the
        // second row at (-7.2, 1), and Z is at (5.4, -1); levels[i] holds letter i's collider.
        list.levels = new BoxCollider2D[26];
        for (int i = 0; i < 26; i++)
        {
            string letter = ((char)('A' + i)).ToString();
            list.levels[i] = Collider(Text("Letter " + letter, letter, -7.2f + (i % 9) * 1.8f, 3 - (i / 9) * 2, list.transform));
        }
        list.purchasePopup = PurchasePopupObject();
    }

    /// <summary>The purchase popup waits above the screen (y 20) until its animator shows it.</summary>
    static PurchasePopup PurchasePopupObject()
    {
        PurchasePopup p = Add<PurchasePopup>("Purchase Popup", 0, 20);
        p.gameObject.AddComponent<Animator>();
        p.ui = Obj("Purchase UI", 0, 0, p.transform).transform;
        p.parent = Obj("Purchase Parent", 0, 0, p.transform).transform;
        p.fullPackPrice = Text("Full Price", "", 0, 2, p.ui);
        p.salePercentage = Text("Percent Off", "", 0, 0, Obj("Price Off", 3, 2, p.ui).transform);
        p.priceOff = p.salePercentage.transform.parent.gameObject.AddComponent<Animator>();
        p.fullPackButton = Button<ButtonPurchase>("Buy Full", 5, 2, p.ui);
        p.miniPackIcon = Add<SpriteRenderer>("Mini Icon", -3, -1, p.ui);
        p.miniPackPrice = Text("Mini Price", "", 0, -1, p.ui);
        p.miniPackDescription = Text("Mini Description", "", 0, -2, p.ui);
        p.miniPackButton = Button<ButtonPurchase>("Buy Mini", 5, -1, p.ui);
        p.letters = Art(26);
        p.question = Text("Purchase Question", "", 0, 2, p.parent);
        p.options = new TextMesh[3];
        for (int i = 0; i < 3; i++)
        {
            // Three answer options sit at x -3, 0 and 3, each ParentAnswer tied to this popup and
            // holding its index from 0 to 2.
            p.options[i] = Text("Purchase Option " + i, "", -3 + 3 * i, 0, p.parent);
            ParentAnswer answer = p.options[i].gameObject.AddComponent<ParentAnswer>();
            answer.purchase = p;
            answer.answer = i;
            Collider(answer);
        }
        // This button must stay the third child, after Purchase UI and Purchase Parent, because
        // GiftObject reaches it by GetChild(2).
        ShopClose close = Button<ShopClose>("Purchase Close", 7, 4, p.transform);
        close.gameObject.AddComponent<SpriteRenderer>();
        close.shop = p.GetComponent<Animator>();
        StoreButtons(p);
        return p;
    }

    static void SmallMap()
    {
        Common();
        Text("Gems", "", 6, 4).gameObject.AddComponent<GemController>();
        Text("Stars", "", 4, 4).gameObject.AddComponent<StarController>();
        RabbitController r = Add<RabbitController>("Rabbit Path");
        r.rabbit = Add<Animator>("Rabbit");
        // Collider returns the box, so the receiver is fetched back from the same object to give
        // it its controller.
        Collider(r.rabbit.gameObject.AddComponent<RabbitTouchReceiver>()).GetComponent<RabbitTouchReceiver>().controller = r;
        r.tap = Add<Animator>("Tap");
        r.paths = new[] { PathPrefab() };
        r.active = Art(5);
        r.passed = Art(5);
        r.decors = Art(26 * 5);
        r.popup = Obj("Complete Popup");
        r.popup.AddComponent<Animator>();
        r.complete = Add<CompleteAnimator>("Reward", 0, 0, r.popup.transform);
        r.popup.SetActive(false);

        MinigameLoader loader = Add<MinigameLoader>("Loader", 0, -3);
        loader.text = Text("Loading", "", 0, 0, loader.transform);
        loader.anim = loader.gameObject.AddComponent<Animator>();
        loader.backButton = SceneButton("Back", "Big Map", -8, 4);
    }

    static GameObject PathPrefab()
    {
        PathController p = Add<PathController>("Path");
        p.lineContainer = Obj("Lines", 0, 0, p.transform).transform;
        p.stepContainer = Obj("Steps", 0, 0, p.transform).transform;
        p.placeHolder = Obj("Decors", 0, 0, p.transform).transform;
        for (int i = 0; i < 5; i++)
        {
            Obj("Line " + i, -4.5f + 3 * i, 0, p.lineContainer);
            // Five steps sit at x -6, -3, 0, 3 and 6, their y alternating -1 and 1 starting from
            // Step 0, each with a decor slot above it at y 3.
            Add<SpriteRenderer>("Step " + i, -6 + 3 * i, -1 + (i % 2) * 2, p.stepContainer);
            Add<SpriteRenderer>("Decor " + i, -6 + 3 * i, 3, p.placeHolder);
        }
        return Engine.Prefab(p.gameObject);
    }

    static void Flashcard()
    {
        Common(inGame: true);
        Button<BackButton>("Back", -8, 4);
        FlashCardPlaceHolder holder = Add<FlashCardPlaceHolder>("Flashcards");
        holder.test = -1;
        // One flashcard set for each row of Words, four in all, for A to D.
        holder.list = Enumerable.Range(0, Words.Length).Select(FlashcardSet).ToArray();
        holder.popup = Obj("Done Popup");
        holder.popup.AddComponent<Animator>();
        holder.popup.SetActive(false);
    }

    static GameObject FlashcardSet(int letter)
    {
        GameObject set = Obj("Flashcard " + (char)('A' + letter));
        CardManager m = Add<CardManager>("Cards", 0, 0, set.transform);
        m.assetBundlePrefix = "";
        m.cards = new Card[6];
        // Chained assignment makes bgColors and textColors one array, and screens and texts the
        // very Words row, so a change through one name shows through the other.
        m.bgColors = m.textColors = Enumerable.Repeat(new Color(0.9f, 0.5f, 0.2f), 6).ToArray();
        m.screens = m.texts = Words[letter];
        m.sprites = Art(6);
        m.positions = new Vector3[6];
        m.scales = Enumerable.Repeat(new Vector3(1, 1, 1), 6).ToArray();
        m.backs = Art(3);
        for (int i = 0; i < 6; i++)
        {
            // Six cards, three to a row: x is -5, 0 or 5, and y is 2 for cards 0 to 2 and -2 for
            // cards 3 to 5.
            Card c = Add<Card>("Card " + i, -5 + (i % 3) * 5, 2 - (i / 3) * 4, m.transform);
            c.background = Add<SpriteRenderer>("Background", 0, 0, c.transform);
            c.icon = Add<SpriteRenderer>("Icon", 0, 0, c.transform);
            c.shadow = Add<SpriteRenderer>("Shadow", 0, 0, c.transform);
            c.backSprite = Add<SpriteRenderer>("Back Cover", 0, 0, c.transform);
            c.text = Text("Word", "", 0, -1, c.transform);
            Collider(c.gameObject.AddComponent<SceneTransition>(), 3);
            m.cards[i] = c;
        }
        return Engine.Prefab(set);
    }
}
