/*
 * Plays the lesson scenes through the engine's simulated taps, drags and clock, with each test
 * beginning from the fresh launch that Fresh builds. A test seeds a static selection or saved
 * prefs, opens a scene, acts on it, then checks the active scene, animator flags, sounds and
 * RabbitController.step. The step advances only when the lesson was not opened for revision.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LessonTests : Fresh
{
    static string Scene { get { return SceneManager.GetActiveScene().name; } }
    /// <summary>
    /// Gathers the T component of every engine object, in Engine.Objects order, skipping objects
    /// without one; index 0 is used where a scene has a single such component.
    /// </summary>
    static T[] All<T>() { return Engine.Objects.Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray(); }
    static bool Shows(string name) { return Scenes.Find(name).GetComponent<Animator>().GetBool("show"); }

    /// <summary>
    /// The revision flag is set only after the first frame, since starting the game clears it
    /// (MainMenu expects false after start-up) and an earlier value could be lost.
    /// </summary>
    static void Open(string scene, bool revision = false)
    {
        Scenes.Start();
        SceneManager.LoadScene(scene);
        Engine.Frame();
        BackButton.backToRevision = revision;
        Engine.Run(0.1f);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void FlashcardsOpenTheirCardScenesUntilAllAreDone(bool revision)
    {
        // Marks words 1 to 5 of the first letter as done, so only card 0, Apple, shows its back
        // sprite and is left to finish.
        for (int i = 1; i < 6; i++) PlayerPrefs.SetInt("flashcard0/" + Scenes.Words[0][i], 1);
        Open("Flashcard", revision);
        Card[] cards = All<Card>();
        Assert.Equal(Scenes.Words[0], cards.Select(c => c.text.text));
        Assert.Equal(new[] { true, false, false, false, false, false }, cards.Select(c => c.backSprite.gameObject.activeSelf));
        Engine.Tap(cards[0].gameObject);
        Engine.Run(0.5f);
        Assert.Equal("Apple", Scene);
        TapActivity card = All<TapActivity>()[0];
        // The card's animator holds at speed 0 for about a second before it runs.
        Assert.Equal(0, card.animator.speed);
        Engine.Run(1);
        Assert.Equal(1, card.animator.speed);
        // One screen tap opens the card without playing it; two more taps and a second later, it
        // plays.
        Engine.Tap(Vector3.zero);
        Assert.True(card.animator.GetBool("open") && !card.animator.GetBool("play"));
        Engine.Tap(Vector3.zero);
        Engine.Tap(Vector3.zero);
        Engine.Run(1);
        Assert.True(card.animator.GetBool("play"));
        Assert.Equal("Apple", Scene);
        Engine.Press(KeyCode.Escape);
        Assert.Contains("You cannot go back on this stage", Scenes.Texts());

        // Finish is sent directly instead of playing the card through; with all six words now
        // stored as done, the return to Flashcard shows the Done Popup.
        card.gameObject.SendMessage("Finish");
        Assert.Equal(1, PlayerPrefs.GetInt("flashcard0/Apple"));
        Engine.Tap(Vector3.zero);
        Engine.Run(1.5f);
        Assert.Equal("Flashcard", Scene);
        Assert.True(Scenes.Find("Done Popup").GetComponent<Animator>().GetBool("show"));
        Assert.Equal(revision ? 0 : 1, RabbitController.step);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void ListeningRevealsEachObjectOnItsFirstLetter(bool revision)
    {
        // Selection 1 is the letter B, whose three hidden objects are checked next.
        ListeningPlaceHolder.selected = 1;
        Open("Listening", revision);
        ListenQuestion q = All<ListenQuestion>()[0];
        HiddenObject[] hidden = All<HiddenObject>();
        Assert.Equal(new[] { "Ball", "Bear", "Banana" }, hidden.Select(h => h.text));
        foreach (HiddenObject h in hidden)
        {
            Engine.Tap(h.gameObject);
            Assert.False(q.tap.activeSelf);
            // The question drops the word's first letter, so Ball shows all as its end.
            Assert.Equal(h.text.Substring(1), q.endText.text);
            ListenSelect right = q.select1.text.text == "B" ? q.select1 : q.select2;
            ListenSelect wrong = right == q.select1 ? q.select2 : q.select1;
            Engine.Tap(wrong.gameObject);
            Assert.True(q.wrong.GetBool("show") && SoundController.main.listeningIncorrect.isPlaying);
            Engine.Run(1.1f);
            Assert.True(q.gameObject.activeSelf);
            Assert.Equal(0, h.GetComponent<SpriteRenderer>().color.r);
            // Clears the wrong animator's parameters, so the next object's check of its show flag
            // passes only if that object's wrong answer sets it again.
            q.wrong.parameters.Clear();
            Engine.Tap(right.gameObject);
            Engine.Run(1.1f);
            Assert.False(q.gameObject.activeSelf);
            Assert.True(h.GetComponent<ParticleSystem>().isPlaying);
            Assert.Equal(1, h.GetComponent<SpriteRenderer>().color.r);
            // A revealed object no longer opens the question.
            Engine.Tap(h.gameObject);
            Assert.False(q.gameObject.activeSelf);
        }
        Engine.Run(2);
        Assert.True(q.tap.activeSelf);
        Assert.True(Shows("Listening Popup"));
        Assert.Equal(revision ? 0 : 2, RabbitController.step);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void ActivityKeepsTheThreePicturesOfTheLetterInTheBasket(bool revision)
    {
        ActivityList.selected = 2;
        Open("Activity", revision);
        Assert.Contains("Collect 3 letters C", Scenes.Texts());
        Engine.Run(3.5f);
        ActivityList a = ActivityList.main;
        // Ordering by valid puts invalid pictures first, since false sorts before true, so the
        // last picture dropped is a valid one.
        ActivityDrag[] pictures = a.list.Select(p => p.GetComponent<ActivityDrag>()).OrderBy(p => p.valid).ToArray();
        Assert.Equal(3, pictures.Count(p => p.valid && Scenes.Words[2].Contains(p.name.Replace("(Clone)", ""))));
        Assert.Equal(10, a.dots.Count);
        Vector3 basket = a.basketText.transform.position;
        Vector3 home = pictures[5].transform.position;
        // A drop away from the basket sends the picture home without finishing it or playing the
        // wrong sound.
        Engine.Drag(home, new Vector3(5, 3, 0));
        Assert.False(pictures[5].finish || SoundController.main.activityIncorrect.isPlaying);
        Assert.Equal(home, pictures[5].transform.position);
        foreach (ActivityDrag p in pictures)
        {
            // Records another unfinished picture's position to show that a drop moves only the
            // dragged picture.
            Vector3 place = p.transform.position, other = pictures.First(o => !o.finish && o != p).transform.position;
            Engine.Drag(place, basket);
            Assert.Equal(other, pictures.First(o => !o.finish && o != p).transform.position);
            Assert.Equal(p.valid, p.finish);
            Assert.True((p.valid ? SoundController.main.activityCorrect : SoundController.main.activityIncorrect).isPlaying);
            if (!p.valid) Assert.Equal(place, p.transform.position);
            // Step becomes 5 only at the final, valid drop, and it stays 0 in revision.
            Assert.Equal(pictures.Last() == p && !revision ? 5 : 0, RabbitController.step);
        }
        Assert.Contains(SoundController.main.compliments, c => c.isPlaying);
    }

    [Fact]
    public void RevisionMenuOpensTheLessonOfATile()
    {
        Open("Minigame");
        Engine.Tap(Scenes.Find("Listening"));
        Assert.True(Shows("Side Panel") && Popup.main.visible);
        Assert.Equal("Listening", SidePanel.sceneName);
        Assert.True(BackButton.backToRevision);
        // Tiles count from A as 0, so Tile B opens the lesson with selection 1.
        Engine.Tap(Scenes.Find("Tile B"));
        Engine.Run(0.6f);
        Assert.Equal("Listening", Scene);
        Assert.Equal(1, ListeningPlaceHolder.selected);
        Assert.NotNull(Scenes.Find("Ball"));
        Engine.Tap(Scenes.Find("Back"));
        Engine.Run(0.6f);
        Assert.Equal("Minigame", Scene);
    }

    [Fact]
    public void PanelClosesAndALockedTileShowsItsLock()
    {
        Open("Minigame");
        Engine.Tap(Scenes.Find("Activity"));
        Engine.Tap(Scenes.Find("Panel Close"));
        Assert.False(Shows("Side Panel") || Popup.main.visible);
        Engine.Tap(Scenes.Find("Activity"));
        Engine.Tap(Scenes.Find("Tile E"));
        Engine.Run(0.6f);
        Assert.Equal("Minigame", Scene);
        Assert.True(Shows("Lock Popup") && Popup.main.visible);
        Assert.False(Shows("Side Panel"));

        // Saving unlock 4 opens tile E, index 4, instead of its lock popup.
        PlayerPrefs.SetInt("unlock 4", 1);
        Open("Minigame");
        Engine.Tap(Scenes.Find("Writing"));
        Engine.Tap(Scenes.Find("Tile E"));
        Engine.Run(0.6f);
        Assert.Equal("Writing", Scene);
        Assert.Equal(4, DrawPlaceHolder.selected);
    }

    [Theory, InlineData(2, "Writing"), InlineData(3, "Reading")]
    public void WritingAndReadingOpenOnTheLetter(int step, string lesson)
    {
        LevelList.selectedLevel = 2;
        RabbitController.step = step;
        Open("Small Map");
        Engine.Tap(Scenes.Find("Rabbit"));
        Engine.Run(0.6f);
        Assert.Equal(lesson, Scene);
        Assert.Equal(2, step == 2 ? DrawPlaceHolder.selected : ReadingController.selected);
        Engine.Tap(Scenes.Find("Back"));
        Engine.Run(0.6f);
        Assert.Equal("Small Map", Scene);

        // Opened from the revision menu's tile D, the same lesson selects letter 3.
        SceneManager.LoadScene("Minigame");
        Engine.Run(0.1f);
        Engine.Tap(Scenes.Find(lesson));
        Engine.Tap(Scenes.Find("Tile D"));
        Engine.Run(0.6f);
        Assert.Equal(lesson, Scene);
        Assert.Equal(3, step == 2 ? DrawPlaceHolder.selected : ReadingController.selected);
    }
}
