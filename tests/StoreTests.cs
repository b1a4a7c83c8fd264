/*
 * Tests buying letters and packages, restoring purchases, redeem codes and sales. The game server
 * location comes from the GAME_SERVER variable: the constructor points it at the shipped directory
 * and Dispose clears it. Sale swaps in a temporary directory holding a chosen sale reply and only
 * the GIFT code. Buy seeds the random numbers, taps a buy button and answers the parent question.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

public class StoreTests : Fresh, IDisposable
{
    /// <summary>
    /// Four levels above the test output directory, then into the shipped game-server folder.
    /// </summary>
    static readonly string Shipped = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/game-server"));

    public StoreTests()
    {
        Environment.SetEnvironmentVariable("GAME_SERVER", Shipped);
    }

    public void Dispose() { Environment.SetEnvironmentVariable("GAME_SERVER", null); }

    // A game server with this sale reply and the shipped code GIFT.
    static void Sale(string reply)
    {
        // Builds a host folder holding a sale file with the reply, plus redeem/GIFT copied from
        // the shipped tree.
        string dir = Directory.CreateTempSubdirectory().FullName, host = Path.Combine(dir, "game-server.example");
        Directory.CreateDirectory(host + "/redeem");
        File.WriteAllText(host + "/sale", reply);
        File.Copy(Shipped + "/game-server.example/redeem/GIFT", host + "/redeem/GIFT");
        Environment.SetEnvironmentVariable("GAME_SERVER", dir);
    }

    static void Start(string scene)
    {
        Scenes.Start();
        Engine.Run(1);
        SceneManager.LoadScene(scene);
        Engine.Run(1);
    }

    static void Tap(string name) { Engine.Tap(Scenes.Find(name)); Engine.Run(1); }
    static string Text(string name) { return Scenes.Find(name).GetComponent<TextMesh>().text; }
    static bool Unlocked(int level) { return PlayerPrefs.GetInt("unlock " + level) == 1; }
    static string Scene() { return SceneManager.GetActiveScene().name; }

    static void Code(string code, bool cancel = false)
    {
        Tap("Redeem");
        Engine.Type(code, cancel);
        Engine.Run(1);
    }

    // Taps a buy button and answers the parent question rightly or wrongly (seeded: no option repeats the sum).
    static void Buy(string button, bool right)
    {
        UnityEngine.Random.InitState(6);
        Tap(button);
        string[] q = Text("Purchase Question").Split(' ');
        // The sum comes from words 0 and 2 of the question, and the option showing it is either
        // tapped or avoided.
        string sum = (int.Parse(q[0]) + int.Parse(q[2])).ToString();
        Tap(Enumerable.Range(0, 3).Select(i => "Purchase Option " + i).First(o => (Text(o) == sum) == right));
        Assert.Null(Scenes.Find("Purchase Question"));
        Assert.False(ButtonPurchase.busy);
    }

    [Fact]
    public void LockedLetterIsSoldThroughParentQuestion()
    {
        Start("Big Map");
        Tap("Letter E");
        Assert.Equal("Big Map", Scene());
        Assert.True(Scenes.Find("Purchase Popup").GetComponent<Animator>().GetBool("show"));
        Assert.Equal(new[] { "$9.99", "$0.99", "Only letter E" }, new[] { Text("Full Price"), Text("Mini Price"), Text("Mini Description") });
        // The first three purchases all leave E locked: a right answer while the store does not
        // pay, a paying store with a wrong answer, and a right answer once the product has no
        // price. Only with both the price and payment restored does E unlock, and F stays locked.
        Buy("Buy Mini", true);
        Assert.False(Unlocked(4));
        StandInStore.pays = true;
        Buy("Buy Mini", false);
        Assert.False(Unlocked(4));
        StandInStore.prices.Remove("com.kins.dranozo.e");
        Buy("Buy Mini", true);
        Assert.False(Unlocked(4));
        StandInStore.Price("com.kins.dranozo.e", "$0.99", 0.99m);
        Buy("Buy Mini", true);
        Assert.True(Unlocked(4));
        Assert.False(Unlocked(5));
        Tap("Purchase Close");
        string opened = null;
        // Keeps only the first scene loaded after the tap, since ??= ignores any later loads.
        SceneManager.sceneLoaded += (s, m) => opened ??= s.name;
        Tap("Letter E");
        Assert.Equal("Small Map", opened);
    }

    [Theory]
    [InlineData("0", "$9.99", null)]
    [InlineData("1", "$9.99 -> $6.79", "30%\noff")]
    public void PopupShowsFullSaleAndGiftPrices(string sale, string price, string off)
    {
        Sale(sale);
        Start("Big Map");
        Tap("Letter F");
        Assert.Equal(price, Text("Full Price"));
        // With sale 0 there is no Percent Off object, so ?. yields null.
        Assert.Equal(off, Scenes.Find("Percent Off")?.GetComponent<TextMesh>().text);
        // The GIFT code replaces either price with 4.99 and 50% off.
        Code("GIFT");
        Assert.Contains("Code accepted", Scenes.Texts());
        Assert.Equal("$9.99 -> $4.99", Text("Full Price"));
        Assert.Equal("50%\noff", Text("Percent Off"));
        StandInStore.pays = true;
        Buy("Buy Full", true);
        Assert.True(Gift.boughtAll());
        Assert.Contains(Purchaser.kProductIdGiftPackage, StandInStore.owned);
    }

    [Fact]
    public void RestoreDeliversOnlyWhatTheAccountOwns()
    {
        // With nothing owned, Yes delivers nothing; No delivers nothing even once the full package
        // is owned; Yes then delivers every letter.
        Start("Parents");
        Tap("Restore");
        Assert.Null(Scenes.Find("Restore Now"));
        Tap("Restore Yes");
        Assert.Null(Scenes.Find("Restore Question"));
        Assert.False(Unlocked(4));
        StandInStore.owned.Add(Purchaser.kProductIdFullPackage);
        Tap("Restore");
        Tap("Restore No");
        Assert.Null(Scenes.Find("Restore Question"));
        Assert.False(Unlocked(4));
        Tap("Restore");
        Tap("Restore Yes");
        Assert.True(Gift.boughtAll());
        Assert.False(Popup.main.visible);
    }

    [Fact]
    public void RedeemCodeIsCheckedWithServer()
    {
        Start("Parents");
        Assert.Equal("$9.99", Text("Package Price"));
        // A cancelled entry shows no Code message, and unknown or used codes leave the price
        // unchanged.
        Code("GIFT", cancel: true);
        Assert.DoesNotContain(Scenes.Texts(), t => t.StartsWith("Code"));
        Code("NOSUCH");
        Assert.Contains("Code not valid", Scenes.Texts());
        Code("USED");
        Assert.Contains("Code already used", Scenes.Texts());
        Assert.Equal("$9.99", Text("Package Price"));
        Code("GIFT");
        Assert.Contains("Code accepted", Scenes.Texts());
        Assert.Equal(1, PlayerPrefs.GetInt("Redeem"));
        Assert.Equal("$9.99 -> $4.99", Text("Package Price"));
    }

    [Theory]
    [InlineData("1", false, true)]
    [InlineData("0", false, false)]
    [InlineData("1", true, false)]
    public void GiftAsksServerOnceForSale(string reply, bool boughtAll, bool on)
    {
        Sale(reply);
        // Unlocks levels 4 to 25 only in the bought-all row.
        for (int i = 4; i < 26 && boughtAll; i++)
            PlayerPrefs.SetInt("unlock " + i, 1);
        Scenes.Start();
        Engine.Run(1);
        // The gift button and sale popup show only for reply 1 while letters are still left to
        // buy.
        Assert.Equal(on, Scenes.Find("Gift Button") != null);
        Assert.Equal(on, Scenes.Find("Sale Popup(Clone)") != null);
        if (!on)
            return;
        Assert.Equal("$9.99 -> $6.79", Text("Full Price"));
        Tap("Purchase Close");
        Assert.Null(Scenes.Find("Sale Popup(Clone)"));
        // After the reply is switched to 0, reloading Main Menu shows no popup, yet tapping Gift
        // still opens it.
        Sale("0");
        SceneManager.LoadScene("Main Menu");
        Engine.Run(1);
        Assert.Null(Scenes.Find("Sale Popup(Clone)"));
        Tap("Gift");
        Assert.NotNull(Scenes.Find("Sale Popup(Clone)"));
    }
}
