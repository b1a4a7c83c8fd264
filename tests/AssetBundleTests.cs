using System;
using System.IO;
using System.Linq;
using AssetBundles;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AssetBundleTests : Fresh, IDisposable
{
    string dir = Path.Combine(Path.GetTempPath(), "bundles-" + Guid.NewGuid());

    public void Dispose() { if (Directory.Exists(dir)) Directory.Delete(dir, true); }

    /// <summary>Writes bundle files, "name: lines separated by commas"; the manifest, AssetBundles, lists no dependencies unless given.</summary>
    void Write(params string[] bundles)
    {
        // The manifest comes first and empty, so a later entry named AssetBundles overwrites it,
        // as the offline test does to list a dependency.
        foreach (string b in bundles.Prepend("AssetBundles: "))
        {
            string[] p = b.Split(": ");
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(dir, p[0])));
            // Commas become line breaks because a bundle's text is read back one line per entry;
            // "flashcard/common: " writes an empty file.
            File.WriteAllText(Path.Combine(dir, p[0]), p[1].Replace(',', '\n'));
        }
    }

    void Start(params string[] bundles)
    {
        Write(bundles);
        foreach (string b in bundles)
            AssetBundle.Register(b.Split(": ")[1], Engine.Prefab(new GameObject(b)));
        Scenes.Bundles = dir;
        Scenes.Start();
    }

    static string[] Level4()
    {
        string f = "flashcard/flashcard4/";
        // Six flashcard and six activity bundles, four readings and the main, listening and
        // writing ones make 19 in all; i = 0 gives "flashcard/flashcard4/0: flashcard4-0" and
        // "activity/activity24: Activity24".
        return Enumerable.Range(0, 6).SelectMany(i => new[] { f + i + ": flashcard4-" + i, "activity/activity" + (24 + i) + ": Activity" + (24 + i) })
            .Concat(Enumerable.Range(0, 4).Select(i => "reading/reading4/" + i + ": reading4-" + i))
            .Append(f + "main: flashcard4").Append("listening/listening4: Listening4").Append("writing/writing4: Drawing4").ToArray();
    }

    static void Online(bool on)
    {
        string d = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(d, "stubs"))) d = Path.GetDirectoryName(d);
        // Walks up from the test binary's folder to the first one holding stubs; the setting is
        // process-wide, so it lasts until the next call.
        Environment.SetEnvironmentVariable("GAME_SERVER", on ? Path.Combine(d, "stubs", "game-server") : null);
    }

    static void Open(string scene)
    {
        SceneManager.LoadScene(scene);
        // LoadScene only queues the scene; the end of this frame loads it.
        Engine.Frame();
    }

    static MinigameLoader SmallMap(int level)
    {
        LevelList.selectedLevel = level;
        Open("Small Map");
        return Scenes.Find("Loader").GetComponent<MinigameLoader>();
    }

    /// <summary>The Flashcard scene showing set 4, a registered prefab, if its bundle loads.</summary>
    static GameObject FlashcardSetE()
    {
        FlashCardPlaceHolder.selected = 4;
        AssetBundle.Register("flashcard4", Engine.Prefab(new GameObject("Set E")));
        Open("Flashcard");
        Engine.Run(0.2f);
        return Scenes.Find("Set E(Clone)");
    }

    [Fact]
    public void StartUpInitialisesOnceAndALaterIniterGoes()
    {
        Start();
        Engine.Run(0.1f);
        Assert.True(AssetBundleIniter.isAssetBundleInited);
        Assert.NotNull(AssetBundleManager.LoadAssetAsync("a", "a", typeof(GameObject)));
        Open("Big Map");
        AssetBundleIniter second = Scenes.Add<AssetBundleIniter>("Second");
        Engine.Run(0.1f);
        // A destroyed object compares equal to null, so this checks that the second initer was
        // destroyed while the first object survives.
        Assert.True(second == null);
        Assert.NotNull(Scenes.Find("Asset Bundles"));
    }

    [Fact]
    public void LevelDownloadLoadsNineteenBundlesThenSkips()
    {
        Online(true);
        Start(Level4());
        MinigameLoader loader = SmallMap(4);
        // Reads the loader's text on each of 100 frames and keeps each distinct non-empty value,
        // one per progress step.
        var shown = Enumerable.Range(0, 100).Select(i => { Engine.Frame(); return loader.text.text; }).Distinct().Where(t => t != "").ToArray();
        Assert.Equal(19, shown.Length);
        // With 19 bundles, one done is 1/19, about 5.3%, shown as 5%; all 19 give 100%.
        Assert.Equal("Loading...(5%)", shown[0]);
        Assert.Equal("Loading...(100%)", shown[18]);
        Assert.True(loader.anim.GetBool("end"));
        Assert.Equal(1, PlayerPrefs.GetInt("Loaded Level 4"));
        Assert.Equal(4, PlayerPrefs.GetInt("Rabbit Bigmap"));
        loader = SmallMap(4);
        Engine.Frame();
        Assert.True(loader.anim.GetBool("disable"));
        // Deleting the bundle folder first means set E must still load without those files.
        Directory.Delete(dir, true);
        Assert.NotNull(FlashcardSetE());
    }

    [Fact]
    public void AFailedReadingBundleGoesBackAndLeavesTheLevelUnloaded()
    {
        Online(true);
        // Drops reading/reading4/2, so one of the level's bundles fails.
        Start(Level4().Where(b => !b.StartsWith("reading/reading4/2")).ToArray());
        MinigameLoader loader = SmallMap(4);
        Engine.Run(1);
        Assert.Equal("Big Map", SceneManager.GetActiveScene().name);
        Assert.False(loader.anim.GetBool("end"));
        Assert.Equal(0, PlayerPrefs.GetInt("Loaded Level 4"));
    }

    [Fact]
    public void OfflineGoesBackAndAFailedDependencyIsRetried()
    {
        Online(false);
        // The manifest's one line pairs flashcard/flashcard4/main with flashcard/common, and no
        // common file is written until later, so that dependency fails.
        Start("AssetBundles: flashcard/flashcard4/main flashcard/common", "flashcard/flashcard4/main: flashcard4");
        Assert.NotNull(SmallMap(2));
        Engine.Frame();
        Assert.Null(Scenes.Find("Loader"));

        Assert.Null(FlashcardSetE());

        MinigameLoader loader = SmallMap(4);
        Engine.Run(1);
        Assert.Equal("Big Map", SceneManager.GetActiveScene().name);
        Assert.Contains("Please check your internet connection!", Scenes.Texts());
        Assert.False(loader.anim.GetBool("end"));
        Assert.Equal(0, PlayerPrefs.GetInt("Loaded Level 4") + PlayerPrefs.GetInt("Rabbit Bigmap"));

        // Write also rewrites the manifest empty, since it always leads with AssetBundles.
        Write("flashcard/common: ");
        Assert.NotNull(FlashcardSetE());
    }

    [Fact]
    public void FlashcardSetFromBundleOpensItsBundleCards()
    {
        Start(Level4());
        FlashCardPlaceHolder.selected = 4;
        Open("Flashcard");
        GameObject set = Scenes.Find("Flashcards").GetComponent<FlashCardPlaceHolder>().list[1];
        set.transform.GetChild(0).GetComponent<CardManager>().assetBundlePrefix = "flashcard/flashcard4/";
        AssetBundle.Register("flashcard4", set);
        Engine.Run(0.2f);
        Assert.NotNull(Scenes.Find("Flashcard B(Clone)"));
        Engine.Tap(Scenes.Find("Card 2"));
        Engine.Run(0.5f);
        Assert.Equal("flashcard4-2", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ActivityPicturesPastTheBuiltInListComeFromBundles()
    {
        Start(Level4());
        Engine.Run(0.1f);
        GameObject Picture(string name) { GameObject p = Engine.Prefab(new GameObject(name)); p.AddComponent<ActivityDrag>(); return p; }
        for (int i = 24; i < 30; i++)
            AssetBundle.Register("Activity" + i, Picture("Activity" + i));
        ActivityList list = Scenes.Add<ActivityList>("Activity");
        list.test = 4;
        list.cols = 3;
        list.title = Scenes.Text("Title", "");
        list.basketText = Scenes.Text("Basket", "");
        // Twenty-four built-in pictures; the six past them, Activity24 to Activity29, come only
        // from registered bundle prefabs.
        list.abc = Enumerable.Range(0, 24).Select(i => Picture("Picture " + i)).ToList();
        Engine.Run(0.5f);
        Assert.Equal(6, list.list.Count);
        Assert.Equal(3, list.list.Count(p => p.name.StartsWith("Activity2") && p.GetComponent<ActivityDrag>().valid));
    }
}
