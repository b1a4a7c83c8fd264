// The lessons' scenes and the revision menu, built as their scene files would be.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// These names are both scene names, built through Build, and the Minigame's buttons in this
    /// order: a button's y is 3 - 1.5 * i, from Flashcard at 3 down to Activity at -3.
    /// </summary>
    static readonly string[] Lessons = { "Flashcard", "Listening", "Writing", "Reading", "Activity" };

    static void Lesson()
    {
        Common(inGame: true);
        Button<BackButton>("Back", -8, 4);
    }

    /// <summary>A flashcard's own scene, one a word: each tap plays the next part of its animation.</summary>
    static void CardScene()
    {
        Common(inGame: true);
        TapActivity t = Add<TapActivity>("Card Scene");
        t.animator = t.gameObject.AddComponent<Animator>();
        t.triggers = new[] { "open", "play" };
        t.tapTap = Obj("Tap Tap");
        t.tapTap.SetActive(false);
    }

    static void Writing() { Lesson(); Add<DrawPlaceHolder>("Writing"); }

    static void Reading() { Lesson(); Add<ReadingController>("Reading"); }

    static void Listening()
    {
        Lesson();
        ListeningPlaceHolder holder = Add<ListeningPlaceHolder>("Listening Set");
        ListenQuestion q = Add<ListenQuestion>("Question");
        holder.question = q;
        // The holder and its question point at each other; the question starts hidden.
        q.placeHolder = holder;
        q.tap = Obj("Tap Hint", 0, -1);
        q.questionMark = Text("Question Mark", "?", -1, -3, q.transform);
        q.endText = Text("Word End", "", 1, -3, q.transform);
        q.select1 = Choice("Choice 1", -4, q);
        q.select2 = Choice("Choice 2", 4, q);
        q.wrong = Add<Animator>("Wrong", 0, -1, q.transform);
        q.gameObject.SetActive(false);
        Animator popup = Add<Animator>("Listening Popup");
        // One ListenController per row of Words, named by its first letter ("Listening A" to
        // "Listening D"). Its first three words become hidden objects at x -5, 0 and 5, matching
        // count 3, and all four controllers share the one popup.
        holder.list = Words.Select(words =>
        {
            ListenController c = Add<ListenController>("Listening " + words[0][0]);
            c.popup = popup;
            c.count = 3;
            c.objects = words.Take(3).Select((w, i) =>
            {
                HiddenObject o = Button<HiddenObject>(w, -5 + 5 * i, 2, c.transform);
                o.text = w;
                o.controller = c;
                o.gameObject.AddComponent<ParticleSystem>();
                o.gameObject.AddComponent<SpriteRenderer>().color = new Color(0, 0, 0);
                return o;
            }).ToArray();
            return Engine.Prefab(c.gameObject);
        }).ToArray();
    }

    static ListenSelect Choice(string name, float x, ListenQuestion q)
    {
        // Both choices sit at y -5 under the question, at x -4 and 4, with their text and animator
        // on the button's own object.
        ListenSelect s = Button<ListenSelect>(name, x, -5, q.transform);
        s.text = s.gameObject.AddComponent<TextMesh>();
        s.anim = s.gameObject.AddComponent<Animator>();
        s.question = q;
        return s;
    }

    static void Activity()
    {
        Lesson();
        ActivityList a = Add<ActivityList>("Activity", -7, 2);
        a.test = -1;
        a.cols = 3;
        a.space = new Vector2(3, 3);
        a.title = Text("Title", "", 0, 4);
        a.basketText = Text("Basket", "", 5, -2);
        // ActivityDrag tests a dropped picture against this box's bounds, so the basket needs it;
        // size 3 gives a 3 by 3 target.
        Collider(a.basketText, 3);
        // Every word of every row, 24 in all, becomes a draggable text named by its word, with a
        // size-2 collider, passed through Engine.Prefab.
        a.abc = Words.SelectMany(w => w).Select(w => Engine.Prefab(Collider(Text(w, w), 2).gameObject.AddComponent<ActivityDrag>().gameObject)).ToList();
        a.dot = Engine.Prefab(Obj("Dot"));
        a.arrow = Engine.Prefab(Obj("Arrow"));
        a.hint = Obj("Hint").transform;
    }

    /// <summary>The revision menu: a lesson button opens the panel of letter tiles for its lesson.</summary>
    static void Minigame()
    {
        Common();
        SceneButton("Back", "Main Menu", -8, 4);
        SidePanel panel = Add<SidePanel>("Side Panel", 20, 0);
        Animator show = panel.gameObject.AddComponent<Animator>();
        panel.lessons = Lessons.Select((l, i) =>
        {
            SceneTransition t = SceneButton(l, l, -4, 3 - 1.5f * i);
            // Each lesson button opens its own scene and holds the panel's animator.
            t.shop = show;
            return t;
        }).ToArray();
        Animator lockPopup = Add<Animator>("Lock Popup", 0, 20);
        for (int i = 0; i < 26; i++)
        {
            // Six tiles to a row: x is -3 + (i % 6) * 1.2 and y is 3 - (i / 6) * 1.5, so A is at
            // (-3, 3) and Z, index 25, is at (-1.8, -3); selectIndex is the letter's index.
            LetterTile tile = Button<LetterTile>("Tile " + (char)('A' + i), -3 + (i % 6) * 1.2f, 3 - (i / 6) * 1.5f, panel.transform);
            tile.selectIndex = i;
            tile.panel = panel;
            tile.lockPopup = lockPopup;
        }
        ShopClose close = Button<ShopClose>("Panel Close", 4, 4, panel.transform);
        close.gameObject.AddComponent<SpriteRenderer>();
        close.sidePanel = panel;
    }
}
