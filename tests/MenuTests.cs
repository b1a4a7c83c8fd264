/*
 * Tests the menus, buttons, popups and shared helpers. Each test either adds components to the
 * running scene or loads the game's scenes, then feeds taps, drags, typed text and Escape through
 * the engine. Make places a component at height 2 with a collider, so presses at At(0, 2) land on
 * it. SceneButton also runs one frame before any input reaches the button.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static UnityEngine.Engine;
using static Xunit.Assert;

public class MenuTests : Fresh
{
	static string Scene => SceneManager.GetActiveScene().name;
	static Animator Mask => TransitionAnimator.main.GetComponent<Animator>();
	static bool Masked => Mask.GetBool("mask");
	static Animator Anim(Component c) => c.gameObject.AddComponent<Animator>();
	static SoundController Sounds => SoundController.main;
	static string[] Texts => Scenes.Texts();
	static GameObject Find(string n) => Scenes.Find(n);
	static int Pref(string k) => PlayerPrefs.GetInt(k);
	static string PrefText(string k) => PlayerPrefs.GetString(k);
	static Vector3 At(float x, float y) => new Vector3(x, y, 0);
	static void Escape() => Press(KeyCode.Escape);
	static void Load(string s) { SceneManager.LoadScene(s); Frame(); }
	static void Menu() { Scenes.Start(); Run(0.5f); }
	static T Make<T>(float x = 0) where T : Component, new() { T c = Scenes.Add<T>(typeof(T).Name, x, 2); Scenes.Collider(c); return c; }
	static SceneTransition SceneButton(string scene) { var b = Make<SceneTransition>(); b.sceneName = scene; Frame(); return b; }

	[Fact]
	public void MainMenu()
	{
		PlayerPrefs.SetString("name", "Alexandrinaaa"); PlayerPrefs.SetInt("gem", 7);
		BackButton.backToRevision = true; LetterTile.unlock = LetterTile.unlockSmall = 3;
		Menu();
		// Start-up clears backToRevision and resets the two unlock statics, whose sum the test
		// expects to be -2.
		False(BackButton.backToRevision); Equal(-2, LetterTile.unlock + LetterTile.unlockSmall);
		Null(Find("Bar Back")); Equal(-0.5f, Find("Bar Buttons").transform.localPosition.x);
		// A 13-letter name is cut to its first 10 letters followed by three dots, and the gem
		// count shows as saved.
		Contains("Alexandrin...", Texts); Contains("7", Texts);
		// A second Escape still leaves exactly one quit popup; No closes it without quitting, and
		// Yes quits.
		Escape(); Escape(); Single(Objects, g => g.name == "Quit Popup(Clone)");
		Tap(Find("No")); True(Find("Quit Popup(Clone)") == null && !Application.hasQuit);
		Escape(); Tap(Find("Yes")); True(Application.hasQuit);
		Tap(Find("Play")); True(Sounds.letsPlay.isPlaying && Masked && !Sounds.letsGo.isPlaying);
		Run(0.3f); Equal("Minigame", Scene);
		Load("Main Menu"); Run(0.5f); Tap(Find("Adventure")); True(Sounds.letsGo.isPlaying);
	}

	[Fact]
	public void SceneButtons()
	{
		Menu();
		var b = SceneButton("Big Map"); b.disableOnPopupShow = b.willStayAtCard = true;
		// The 3-unit drag, the short drag once dragCheck is set, and a tap while a popup shows all
		// leave the button idle, as the later unmasked check confirms.
		Drag(At(0, 2), At(3, 2));
		b.dragCheck = true; Drag(At(0, 2), At(0.3f, 2)); // 21 px
		Popup.main.visible = true; Tap(b.gameObject); Popup.main.visible = false;
		Run(0.5f); False(Masked);
		// A press and release in place squashes the button below 0.9 and masks. It is back to
		// scale 1 after 0.22 s and in Big Map 0.1 s later.
		Drag(At(0, 2), At(0, 2)); True(b.transform.localScale.x < 0.9f && Masked);
		Run(0.22f); Equal(1, b.transform.localScale.x);
		Run(0.1f); Equal("Big Map", Scene);
		// The transition saves BackScene as the scene it left, and saves StayAtCard because
		// willStayAtCard is set.
		True(Mask.GetBool("unmask") && Pref("unmask") == 0 && Pref("StayAtCard") == 1);
		Equal("Main Menu", PrefText("BackScene"));
		// With dontRecord set, the later Escape to Main Menu leaves BackScene at Main Menu rather
		// than Big Map.
		TransitionAnimator.main.dontRecord = true;
		var s = SceneButton(""); s.shop = Anim(s);
		Tap(s.gameObject); Run(0.5f); True(s.shop.GetBool("show") && Scene == "Big Map");
		SceneButton("Main Menu").androidBackButton = true;
		Escape(); Run(0.5f); Equal("Main Menu", Scene); Equal("Main Menu", PrefText("BackScene"));
		SceneButton("Big Map").defaultEvent = true;
		Drag(At(0, 2), At(3, 2)); Run(0.5f); Equal("Big Map", Scene); // OnMouseUp, wherever released
	}

	[Fact]
	public void BackPopupPositiveAndEffectButtons()
	{
		Menu();
		var e = Make<ButtonEffect>(); Frame();
		Drag(At(0, 2), At(0, 2)); True(e.transform.localScale.x < 0.9f);
		Run(0.3f); Equal(1, e.transform.localScale.x);
		// Placed at x 3, clear of the effect button at 0. By 0.2 s it has shrunk to 0, started its
		// animation and disabled its collider, but it masks only once the 0.3 s animDelay has
		// passed.
		var p = Make<PopupPositiveSceneButton>(3); p.sceneName = "Big Map"; p.animDelay = 0.3f; p.anim = Anim(p);
		Frame(); Tap(p.gameObject); Run(0.2f);
		True(p.transform.localScale.x == 0 && p.anim.GetBool("start")); False(p.GetComponent<BoxCollider2D>().enabled || Masked);
		Run(0.1f); True(Masked && Pref("unmask") == 1);
		Run(0.6f); Equal("Big Map", Scene);
		Tap(Make<BackButton>().gameObject); True(Masked);
		Run(0.6f); Equal("Small Map", Scene);
		BackButton.backToRevision = true; Make<BackButton>(); Frame();
		Escape(); Run(0.6f); Equal("Minigame", Scene);
	}

	[Fact]
	public void SetName()
	{
		Scenes.Start(); Load("Yes No"); Frame();
		var q = Find("Question").GetComponent<AudioSource>();
		False(q.isPlaying); Run(0.2f); True(q.isPlaying);
		Tap(Find("Yes")); Run(0.5f); Equal("Set Name", Scene);
		// A cancelled text entry keeps the name screen; typing into the field saves the name and
		// returns to Main Menu.
		Type("Zed", true); Run(0.2f); Equal("Set Name", Scene);
		Tap(Find("Name Field")); Type("Ann"); Run(0.2f);
		Equal("Main Menu", Scene); Contains("Ann", Texts);
		Tap(Find("Name")); Run(0.5f); Equal("Set Name", Scene); Contains("Ann", Texts);
		Type("Bo"); Run(0.2f); Equal("Bo", PrefText("name"));
		// Once a name is saved, loading Yes No goes straight to Main Menu unless stay is set, and
		// stay is cleared after one use.
		Load("Yes No"); Run(0.1f); Equal("Main Menu", Scene);
		YesNoController.stay = true; Load("Yes No"); Frame();
		True(Find("Question").GetComponent<AudioSource>().isPlaying && !YesNoController.stay);
		Escape(); True(Application.hasQuit && Scene == "Yes No");
	}

	[Fact]
	public void ParentsArea()
	{
		Random.InitState(3); Menu();
		var pb = Find("Parents Button").GetComponent<ParentButton>();
		GameObject Ask(bool right)
		{
			Tap(pb.gameObject);
			// Splitting a + b =  ? on spaces puts the numbers at words 0 and 2; the double space
			// before ? only adds an empty word.
			string[] w = pb.question.text.Split(' '); int a = int.Parse(w[0]), b = int.Parse(w[2]); string sum = a + b + "";
			Equal(a + " + " + b + " =  ?", pb.question.text); InRange(a, 30, 99); InRange(b, 30, 99);
			True(Popup.main.visible && pb.popup.GetBool("show")); Single(pb.options, o => o.text == sum);
			return pb.options.First(o => (o.text == sum) == right).gameObject;
		}
		Tap(Ask(false)); False(Popup.main.visible || pb.popup.GetBool("show")); True(Sounds.activityIncorrect.isPlaying);
		Tap(Ask(true)); True(Sounds.activityCorrect.isPlaying && Masked);
		Run(0.6f); Equal("Parents", Scene);
	}

	[Fact]
	public void HiddenReset()
	{
		string[] keys = { "unlock 25", "unlock small 0", "Loaded Level 3", "gem", "star", "Redeem" };
		foreach (string k in keys) PlayerPrefs.SetInt(k, 1);
		Menu();
		var r = Find("Hidden Reset");
		// Four taps change nothing; the fifth resets every listed pref to 0, removes the button
		// and shows gem 0.
		for (int i = 0; i < 4; i++) Tap(r);
		Run(0.1f); True(r != null && keys.All(k => Pref(k) == 1));
		Tap(r); Run(0.1f);
		True(r == null && Scene == "Main Menu" && keys.All(k => Pref(k) == 0)); Contains("0", Texts);
	}

	[Fact]
	public void PopupShopCloseToastIntroQuitPopup()
	{
		Menu();
		var p = Scenes.Add<Popup>("P"); Frame(); Same(p, Popup.main);
		p.gameObject.SendMessage("Show"); True(p.visible); p.gameObject.SendMessage("Hide"); False(p.visible);
		var c = Make<ShopClose>(); c.gameObject.AddComponent<SpriteRenderer>();
		c.shop = Anim(c); c.shop.SetBool("show", true); c.popup = Scenes.Obj("Box");
		Frame(); p.visible = true; Tap(c.gameObject);
		False(c.shop.GetBool("show") || c.popup.activeSelf || p.visible);
		c.destroy = true; c.popup = Scenes.Obj("Box");
		Scenes.Add<IntroductionPage>("Intro").toast = Sounds.toast.GetComponent<Toast>();
		// After two Escapes, the close button's new popup is gone and exactly one toast exists,
		// which survives loading Big Map until it is sent Destroy.
		Escape(); Escape(); Frame(); True(c.popup == null);
		var t = Single(Objects, g => g.GetComponent<Toast>() != null);
		Equal("You cannot go back on this stage", t.GetComponent<Toast>().text.text);
		Equal(new Vector3(0, -5, -9), t.transform.position);
		Load("Big Map"); Frame(); True(t != null && Toast.show);
		t.SendMessage("Destroy"); Frame(); True(t == null && !Toast.show);
		var q = Scenes.Add<QuitPopup>("Q"); q.anim = Anim(q); Frame();
		Escape(); True(q.anim.GetBool("show"));
		q.Hide(); False(q.anim.GetBool("show") || Application.hasQuit); q.Quit(); True(Application.hasQuit);
	}

	[Fact]
	public void AlignMusicAnimationEventsGems()
	{
		PlayerPrefs.SetInt("gem", 2); Menu();
		float[] Volumes() => new[] { Sounds.bigMap.volume, Sounds.inGame.volume, Sounds.smallMap.volume };
		Equal(new float[] { 1, 0, 0 }, Volumes());
		// AddValue alone leaves 2 on screen; the total of 5 appears only after UpdateValue.
		GemController.main.AddValue(3); Contains("2", Texts);
		GemController.main.gameObject.SendMessage("UpdateValue"); Contains("5", Texts);
		var a = Scenes.Add<Align>("A"); a.tr = true; a.space = At(-1, -1);
		var b = Scenes.Add<Align>("B"); b.align = new Vector2(0.5f, 0); b.space = At(0, 1);
		var fx = Scenes.Add<ParticleSystem>("FX"); fx.gameObject.AddComponent<ParticleControl>();
		var d = Scenes.Add<Destroyable>("D"); Frame();
		// With half height 5, the top-right corner is at x 5*1280/720 = 8.889, y 5, so an offset
		// of -1 puts A at 7.889, 4. B sits bottom-centre at 0, -5, plus 1 in y.
		Equal(5 * 1280f / 720 - 1, a.transform.position.x, 3); Equal(4, a.transform.position.y);
		Equal(At(0, -4), b.transform.position);
		fx.gameObject.SendMessage("PlayParticle"); True(fx.isPlaying && Sounds.listeningCorrect.isPlaying);
		d.gameObject.SendMessage("Remove"); Frame(); True(d == null);
		// A scene with BackgroundSound mutes all three tracks, while Small Map plays only its own.
		Load("Reading"); Scenes.Add<BackgroundSound>("M"); Frame(); Equal(new float[3], Volumes());
		Load("Small Map"); Frame(); Equal(new float[] { 0, 0, 1 }, Volumes());
	}
}
