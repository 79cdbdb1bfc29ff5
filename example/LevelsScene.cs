using System;
using System.Linq;
using UnityEngine;
using static Scenes;

// The level select ("Levels"): the swiper over pages of level buttons (level 0 alone on page 0, then fifteen a page),
// the hidden egg and the back button; `levels SCRIPT` plays a script on it.
static partial class Program {
	public static void BuildLevelsScene () {
		MakeCamera();
		int max = DataHolder.getInstance().maxLevelNumber;
		// Made first: its Update must set the touch state before the buttons read it.
		BlockSwiper swiper = Make("Swiper", null, 0, 0).AddComponent<BlockSwiper>();
		swiper.blocks = Make("Blocks", null, 0, 0);
		swiper.blockCount = Page(max) + 1;
		Transform indicator = Make("BlockIndicator", swiper.transform, 0, -4.2f).transform;
		Transform dots = Make("Background", indicator, 0, 0).transform;
		for (int b = 0; b < swiper.blockCount; b++) {
			Paint<MeshRenderer>(Make("Block" + b, dots, (b - (swiper.blockCount - 1) / 2f) * 0.6f, 0), Color.gray);
			Make("Block" + b, swiper.blocks.transform, b * 18, 0);
		}
		Paint<MeshRenderer>(Make("CurrentBlock", indicator, 0, 0), Color.white);
		LevelButton(swiper.blocks.transform, 0, 0, -1, 2.4f, 2.4f);
		for (int n = 1; n <= max; n++) {
			int k = (n - 1) % 15;
			LevelButton(swiper.blocks.transform, n, (k % 3 - 1) * 1.8f, 2.6f - k / 3 * 1.2f, 1.4f, 1);
		}
		Make("Egg", null, 2.4f, 4.4f, 0.6f, 0.6f).AddComponent<Egg>().inputSource = Egg.InputSource.FromMouse;
		LongButtonController back = Make("BackButton", null, -2.2f, -4.4f, 1.2f, 0.8f).AddComponent<LongButtonController>();
		back.inputSource = LongButtonController.InputSource.FromMouse;
		back.levelToLoad = "Menu";
	}

	// The page of a level, as ObjectsManager.updateBlocksPosition counts them.
	static int Page (int level) {
		return level == 0 ? 0 : (level - 1) / 15 + 1;
	}

	static void LevelButton (Transform blocks, int n, float x, float y, float w, float h) {
		GameObject b = Make("Level" + n, blocks.GetChild(Page(n)), x, y, w, h);
		b.AddComponent<LevelButtonController>().index = n;
		Make("Lock", b.transform, 0, 0);
		Transform pic = Make("MainPic", b.transform, 0, 0).transform;
		Text("Number", pic, 0, 0.1f, "");
		Paint<MeshRenderer>(Make("Background", pic, 0, 0), Color.white);
		Transform gems = Make("Gems", b.transform, 0, -h / 3).transform;
		for (int g = 1; g <= 3; g++) {
			Make("EmptyGem" + g, gems, (g - 2) * 0.3f, 0);
			Make("Gem" + g, gems, (g - 2) * 0.3f, 0);
		}
	}

	static int Levels (string[] args) {
		Application.LoadLevel("Levels");
		Host.Frames(2);
		PrintLevels();
		RunLevels(string.Join(" ", args));
		return 0;
	}

	// On the level select: tap N (level N's button), left / right (drag the pages), egg N (N releases on the egg), back;
	// wait N, press NAME and, once a level is on, play's steps.
	public static void RunLevels (string script) {
		string[] steps = script.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < steps.Length; i++) {
			string s = steps[i].ToLowerInvariant();
			string scene = Application.loadedLevelName;
			if (s == "wait" || s == "press") {
				Run(s + " " + steps[++i]);
			} else if (scene != "Levels") {
				Run(s);
			} else {
				int count = s == "tap" || s == "egg" ? int.Parse(steps[++i]) : 0;
				Console.WriteLine("> " + s + (count > 0 || s == "tap" ? " " + count : ""));
				switch (s) {
				case "tap": TapLevel(count); break;
				case "egg": for (int k = 0; k < count; k++) Press("egg"); break;
				case "back": Press("back"); break;
				// A finger dragged 60 pixels a frame, then the snap's 0.4 s.
				case "left": case "right": Swipe(s == "left" ? -2 : 2, 0); Host.Frames(20); break;
				default: throw new ArgumentException("unknown step " + s);
				}
			}
			if (scene == "Levels" || scene != Application.loadedLevelName) {
				PrintLevels();
			}
		}
	}

	static void TapLevel (int n) {
		GameObject b = GameObject.Find("Level" + n);
		float x = b == null ? -1 : GameObject.Find("Main Camera").camera.WorldToScreenPoint(b.transform.position).x;
		if (x < 0 || x > Screen.width) {
			Console.WriteLine("  level " + n + " is not on this page");
			return;
		}
		Press("Level" + n);
	}

	// The scene; on the level select the page and what each button shows (and the saved lock where it differs).
	static void PrintLevels () {
		if (Application.loadedLevelName != "Levels") {
			PrintLevel();
			return;
		}
		DataHolder dh = DataHolder.getInstance();
		BlockSwiper swiper = GameObject.Find("Swiper").GetComponent<BlockSwiper>();
		Console.WriteLine("scene Levels  page " + swiper.currentBlock + " of " + swiper.blockCount + "  saved page " + dh.currentBlock);
		for (int p = 0; p < swiper.blockCount; p++) {
			Console.WriteLine("  page " + p + ": " + string.Join(" | ", swiper.blocks.transform.GetChild(p).GetComponentsInChildren<LevelButtonController>().Select(b => {
				Transform t = b.transform;
				bool locked = t.FindChild("Lock").gameObject.activeSelf;
				return t.FindChild("MainPic").FindChild("Number").GetComponent<TextMesh>().text + (locked ? " locked" : " open")
					+ (locked != dh.getLock(b.index) ? " (saved " + (locked ? "open)" : "locked)") : "")
					+ " stars " + Enumerable.Range(1, 3).Count(g => t.FindChild("Gems").FindChild("Gem" + g).gameObject.activeSelf);
			})));
		}
	}
}
