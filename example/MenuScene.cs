/*
 * Builds the Menu scene in code and, for the menu command, replays a script on it and prints the
 * menu after each step. MenuScene.Build creates the long buttons, the corner buttons and the
 * settings pane, the totals, the drop button with its warning dialog, and the amoeba pools. It
 * links the controllers that refer to each other, such as the warning, the drop button and the
 * settings button. Program.Menu splits the script into steps, pairs wait and press with the word
 * after them, and runs each step. PrintMenu looks objects up by the names Build gave them. It
 * keeps the list of amoebas it last saw in swimming, so the next call can report which ones went
 * back to a pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Scenes;

// The Menu scene: the long buttons to the level select and the leaderboard, the settings button with its
// pane of two switches, the statistics with the drop button and its warning, the reward button, the background.
static class MenuScene {
	public static void Build () {
		Camera cam = MakeCamera();
		Transform prefabs = Make("Prefabs", null, 0, 0).transform;
		// The amoeba prefab is built under this inactive object and given to both pools.
		prefabs.gameObject.SetActive(false);

		// The two long buttons are 1 apart: Levels at y 1.5 and TopPlayers at 0.5.
		LongButton("LevelsButton", 1.5f, "Levels");
		LongButton("TopPlayersButton", 0.5f, "TopPlayers");

		// The corner buttons are put in place by their GUISideButtonController.
		SimpleTouchableButton settings = Corner("SettingsButton", cam, GUISideButtonController.HorizontalStickTo.Left).AddComponent<SimpleTouchableButton>();
		settings.mainCamera = cam;
		// The pane starts at y 10. Its controller gets the settings button as parentButton.
		GameObject pane = Make("SettingsPane", null, 0, 10);
		Paint<MeshRenderer>(pane, Color.gray);
		pane.AddComponent<SettingsSmallPaneController>().parentButton = settings;
		// The two switches sit 0.5 above and 0.5 below the pane's centre.
		Switch("MusicButton", pane.transform, 0.5f, BG_MusicDelegates.Type.SwitchBGMusic);
		Switch("SoundsButton", pane.transform, -0.5f, BG_MusicDelegates.Type.SwitchSounds);

		GameObject reward = Corner("RewardButton", cam, GUISideButtonController.HorizontalStickTo.Right);
		reward.AddComponent<PushableButton>();
		GiftizButtonController gb = reward.AddComponent<GiftizButtonController>();
		// The four materials differ only in name. PrintMenu prints the reward button's
		// sharedMaterial name, so the name tells which state is showing.
		gb.m_textureInvisible = new Material { name = "Invisible" };
		gb.m_textureNaked = new Material { name = "Naked" };
		gb.m_textureBadge = new Material { name = "Badge" };
		gb.m_textureWarning = new Material { name = "Warning" };

		// The totals block sits at y -2, with rows at 0, -0.4, -0.8 and -1.2 below it. The gem
		// kinds and the win figures each spread over x -1, 0 and 1.
		TotalsController totals = Make("Totals", null, 0, -2).AddComponent<TotalsController>();
		totals.totalScore = Text("TotalScore", totals.transform, 0, 0, "");
		totals.totalGems = Text("TotalGems", totals.transform, 0, -0.4f, "");
		totals.totalGemsBronze = Text("BronzeGems", totals.transform, -1, -0.8f, "");
		totals.totalGemsSilver = Text("SilverGems", totals.transform, 0, -0.8f, "");
		totals.totalGemsGolden = Text("GoldenGems", totals.transform, 1, -0.8f, "");
		totals.totalWins = Text("Wins", totals.transform, -1, -1.2f, "");
		totals.totalLosses = Text("Losses", totals.transform, 0, -1.2f, "");
		totals.winLossPercent = Text("WinRate", totals.transform, 1, -1.2f, "");
		GameObject drop = Make("DropButton", null, 0, -4.3f, 2, 0.6f);
		Paint<MeshRenderer>(drop, Color.red);
		DropButtonController dropButton = drop.AddComponent<DropButtonController>();
		dropButton.inputSource = DropButtonController.InputSource.FromMouse;

		// The warning waits above the screen; it comes down to the middle when shown.
		GameObject warning = Make("Warning", null, 0, 10);
		Paint<MeshRenderer>(warning, Color.gray);
		WarningController wc = warning.AddComponent<WarningController>();
		// The warning and the drop button refer to each other, and the warning also gets the
		// settings button. PrintMenu reports the drop button's blocked flag and the settings
		// button's locked flag next to the warning.
		wc.dropButton = dropButton;
		wc.settingsButton = settings;
		dropButton.warning = wc;
		// OK sits at x -1 and Cancel at x 1 inside the warning, and both get the totals.
		DialogButton("OkButton", warning.transform, -1, OKCancelButtonController.OKCancelType.OK, totals);
		DialogButton("CancelButton", warning.transform, 1, OKCancelButtonController.OKCancelType.Cancel, totals);

		AmoebasController amoebas = Make("Amoebas", null, 0, 0).AddComponent<AmoebasController>();
		GameObject amoeba = AmoebaPrefab(prefabs);
		// The two pools share one prefab. Their prefixes come from the pool names, for example
		// "AmoebaPoolA" becomes "AmoebaA".
		amoebas.amoebasPool1 = AmoebaPool("AmoebaPoolA", amoeba);
		amoebas.amoebasPool2 = AmoebaPool("AmoebaPoolB", amoeba);
	}

	static void LongButton (string name, float y, string scene) {
		// A white 3 by 0.8 button, pressed with the mouse, that loads the given scene.
		GameObject b = Make(name, null, 0, y, 3, 0.8f);
		Paint<MeshRenderer>(b, Color.white);
		LongButtonController lb = b.AddComponent<LongButtonController>();
		lb.levelToLoad = scene;
		lb.inputSource = LongButtonController.InputSource.FromMouse;
	}

	static GameObject Corner (string name, Camera cam, GUISideButtonController.HorizontalStickTo side) {
		// The button is made at the origin and is 0.8 square. Its GUISideButtonController keeps it
		// at the top on the given side with margins of 0.5.
		GameObject b = Make(name, null, 0, 0, 0.8f, 0.8f);
		Paint<MeshRenderer>(b, Color.white);
		GUISideButtonController s = b.AddComponent<GUISideButtonController>();
		s.mainCamera = cam;
		s.horizontalStickTo = side;
		s.verticalStickTo = GUISideButtonController.VerticalStickTo.Top;
		s.horizontalMargin = s.verticalMargin = 0.5f;
		return b;
	}

	// A switch shows its child On or Off.
	static void Switch (string name, Transform pane, float y, BG_MusicDelegates.Type type) {
		// The green On and red Off children overlap at the button's centre. PrintMenu reads On's
		// activeSelf to report the switch.
		GameObject b = Make(name, pane, 0, y, 0.8f, 0.8f);
		Paint<MeshRenderer>(Make("On", b.transform, 0, 0), Color.green);
		Paint<MeshRenderer>(Make("Off", b.transform, 0, 0), Color.red);
		BG_MusicDelegates d = b.AddComponent<BG_MusicDelegates>();
		d.type = type;
		// The OnOffButtonController on the same object is handed to the BG_MusicDelegates as its
		// controller.
		d.controller = b.AddComponent<OnOffButtonController>();
	}

	static void DialogButton (string name, Transform warning, float x, OKCancelButtonController.OKCancelType type, TotalsController totals) {
		// A white 1.6 by 0.6 button at y -1.2 inside the warning, pressed with the mouse.
		GameObject b = Make(name, warning, x, -1.2f, 1.6f, 0.6f);
		Paint<MeshRenderer>(b, Color.white);
		OKCancelButtonController c = b.AddComponent<OKCancelButtonController>();
		c.type = type;
		c.totals = totals;
		c.inputSource = OKCancelButtonController.InputSource.FromMouse;
	}

	// A body with an eye and three tails of three chunks.
	static GameObject AmoebaPrefab (Transform prefabs) {
		GameObject go = Make("Amoeba", prefabs, 0, 0);
		Paint<MeshRenderer>(go, new Color(0.5f, 0.8f, 1));
		AmoebaController a = go.AddComponent<AmoebaController>();
		a.rigidBody = go.AddComponent<Rigidbody2D>();
		a.eye = Make("Eye", go.transform, 0, 0.1f).transform;
		// Chunk i belongs to tail i/3+1 and is chunk i%3+1 of that tail. The tail sets x =
		// (i/3-1)*0.15 and the chunk sets y = -0.2*(i%3+1). For example, i = 5 is Tail2Chunk3 at
		// (0, -0.6), and i = 0 is Tail1Chunk1 at (-0.15, -0.2).
		Transform[] c = new Transform[9];
		for (int i = 0; i < 9; i++) {
			c[i] = Make("Tail" + (i / 3 + 1) + "Chunk" + (i % 3 + 1), go.transform, (i / 3 - 1) * 0.15f, -0.2f * (i % 3 + 1)).transform;
		}
		a.tail1Chunk1 = c[0]; a.tail1Chunk2 = c[1]; a.tail1Chunk3 = c[2];
		a.tail2Chunk1 = c[3]; a.tail2Chunk2 = c[4]; a.tail2Chunk3 = c[5];
		a.tail3Chunk1 = c[6]; a.tail3Chunk2 = c[7]; a.tail3Chunk3 = c[8];
		return go;
	}

	static ObjectsPool AmoebaPool (string name, GameObject prefab) {
		ObjectsPool pool = Make(name, null, 0, 0).AddComponent<ObjectsPool>();
		// Replacing "Pool" turns "AmoebaPoolA" into the prefix "AmoebaA". The pool starts with 6
		// objects, is told to add 2 at a time, and keeps its objects under itself.
		pool.prefix = name.Replace("Pool", "");
		pool.objectFolder = pool.transform;
		pool.objectPrefab = prefab;
		pool.initCapacity = 6;
		pool.addCapacity = 2;
		return pool;
	}
}

// menu [SCRIPT]: the first scene on the saved data; after each step (press NAME, wait N) prints what the menu holds.
static partial class Program {
	/// <summary>
	/// The amoebas that were active at the last PrintMenu. The next call lists which of them are
	/// now inactive.
	/// </summary>
	static List<AmoebaController> swimming = new List<AmoebaController>();

	static int Menu (string[] args) {
		Application.LoadLevel("Menu");
		// Three frames run before the first print, so the scene's components have started.
		Host.Frames(3);
		PrintMenu();
		// Arguments are split on spaces and commas with empty pieces dropped, so "press
		// MusicButton,wait 2" becomes four words.
		string[] steps = args.SelectMany(a => a.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries)).ToArray();
		for (int i = 0; i < steps.Length; i++) {
			// "wait" and "press", in any case, take the next word with them, and i moves past that
			// word. Every other word is a step on its own.
			string s = steps[i].ToLowerInvariant() == "wait" || steps[i].ToLowerInvariant() == "press" ? steps[i] + " " + steps[++i] : steps[i];
			Run(s);
			PrintMenu();
		}
		return 0;
	}

	static GameObject Obj (string name) {
		// Returns the first host object with exactly this name, or null.
		return Host.AllObjects().FirstOrDefault(o => o.name == name);
	}

	static void PrintMenu () {
		Console.WriteLine("  t " + Time.time.ToString("0.00") + "  scene " + Application.loadedLevelName);
		TotalsController t = Obj("Totals")?.GetComponent<TotalsController>();
		// Without Totals, for example after a step has left the menu, only the time and scene line
		// is printed.
		if (t == null) {
			return;
		}
		BG_AudioPlayer ap = DataHolder.getInstance().audioPlayer;
		Func<string, string> sw = n => Obj(n).transform.FindChild("On").gameObject.activeSelf ? "on" : "off";
		// shown gives an object's world y while it is active, which shows whether the pane or
		// warning has come down.
		Func<string, string> shown = n => Obj(n).activeSelf ? "at y " + Obj(n).transform.position.y.ToString("0.00") : "hidden";
		// PlayerPrefs falls back to 1 for the music and sound keys, so values that were never
		// saved print as 1.
		Console.WriteLine("    music button " + sw("MusicButton") + " muted " + ap.mute + " saved " + PlayerPrefs.GetInt("playMusic", 1)
			+ "  sounds button " + sw("SoundsButton") + " muted " + ap.SFXmute + " saved " + PlayerPrefs.GetInt("playSFX", 1) + "  settings pane " + shown("SettingsPane"));
		Console.WriteLine("    totals: score " + t.totalScore.text + "  gems " + t.totalGems.text + " (bronze " + t.totalGemsBronze.text + ", silver " + t.totalGemsSilver.text
			+ ", golden " + t.totalGemsGolden.text + ")  wins " + t.totalWins.text + "  losses " + t.totalLosses.text + "  win rate " + t.winLossPercent.text);
		Console.WriteLine("    warning " + shown("Warning") + "  drop blocked " + Obj("DropButton").GetComponent<DropButtonController>().blocked
			+ "  settings locked " + Obj("SettingsButton").GetComponent<SimpleTouchableButton>().locked + "  corners: settings " + Fmt(Obj("SettingsButton").transform.position)
			+ " reward " + Fmt(Obj("RewardButton").transform.position) + "  reward service " + GiftizBinding.giftizButtonState + ", button shows " + Obj("RewardButton").renderer.sharedMaterial.name);
		// GetComponentsInChildren without includeInactive returns only active amoebas, so these
		// are the ones swimming now.
		List<AmoebaController> now = Obj("Amoebas").GetComponentsInChildren<AmoebaController>().ToList();
		Console.WriteLine("    amoebas swimming " + now.Count + ": " + string.Join(" ", now.Select(a => a.name + Fmt(a.transform.position) + "v" + Fmt(a.rigidbody2D.velocity)))
			+ "  back in pool: " + string.Join(" ", swimming.Where(a => a && !a.gameObject.activeSelf).Select(a => a.name + " under " + a.transform.parent.name))
			+ "  free A " + Obj("AmoebaPoolA").GetComponent<ObjectsPool>().avaialble + " B " + Obj("AmoebaPoolB").GetComponent<ObjectsPool>().avaialble);
		swimming = now;
	}
}
