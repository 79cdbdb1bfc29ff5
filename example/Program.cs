using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

// The host: picks the command, keeps the saved data, builds the scenes, plays the input script and prints.
static partial class Program {
	// Each command takes its arguments; other screens add theirs here.
	static readonly Dictionary<string, Func<string[], int>> commands = new Dictionary<string, Func<string[], int>> {
		{ "play", Play },
		{ "levels", Levels },
		{ "save-level", SaveLevel }, { "load-level", LoadLevel },
		{ "watch", Watch },
		{ "top", Top }, { "rename", Rename },
		{ "menu", Menu },
	};

	static int Main (string[] args) {
		if (args.Length == 0 || !commands.ContainsKey(args[0])) {
			Console.WriteLine("usage: play LEVEL [SCRIPT]   (" + string.Join(", ", commands.Keys) + ")");
			return 1;
		}
		Setup(Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA") ?? "example-data"));
		Console.WriteLine("data: " + Host.DataFolder);
		return commands[args[0]](args.Skip(1).ToArray());
	}

	// A new start of the game on the saved data in the folder: the scenes registered, the DataHolder made.
	public static void Setup (string dataFolder) {
		Host.Reset();
		Directory.CreateDirectory(dataFolder);
		Host.DataFolder = dataFolder;
		Scenes.Register();
		Scenes.MakeDataHolder();
	}

	// play LEVEL [SCRIPT]: starts the level as its button on the level select does, then plays the script.
	static int Play (string[] args) {
		StartLevel(int.Parse(args[0]));
		Run(string.Join(" ", args.Skip(1)));
		PrintLevel();
		return 0;
	}

	// As a level button does: the level to load, its start board, PlayLevel.
	public static ObjectsManager StartLevel (int level) {
		DataHolder dh = DataHolder.getInstance();
		dh.levelToLoad = level;
		dh.showStartInfo = true;
		Application.LoadLevel("PlayLevel");
		Host.Frames(3);
		return Manager();
	}

	public static ObjectsManager Manager () {
		return Host.AllObjects().Select(o => o.GetComponent<ObjectsManager>()).FirstOrDefault(c => c != null);
	}

	// Steps: start, left, right, up, down, tap, pause, wait N, press NAME.
	public static void Run (string script) {
		string[] steps = script.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < steps.Length; i++) {
			string s = steps[i].ToLowerInvariant();
			Console.WriteLine("> " + s + (s == "wait" || s == "press" ? " " + steps[i + 1] : ""));
			switch (s) {
			case "wait": Host.Frames(int.Parse(steps[++i])); break;
			case "press": Press(steps[++i]); break;
			case "start": Press("start"); break;
			case "pause": Press("pause"); break;
			case "left": Swipe(-1, 0); break;
			case "right": Swipe(1, 0); break;
			case "up": Swipe(0, 1); break;
			case "down": Swipe(0, -1); break;
			case "tap": Swipe(0, 0); break;
			default: throw new ArgumentException("unknown step " + s);
			}
		}
	}

	// A finger on the middle of the screen, moved 30 pixels a frame for four frames, then lifted.
	static void Swipe (int dx, int dy) {
		Vector3 p = new Vector3(Screen.width / 2, Screen.height / 3, 0);
		Host.mousePosition = p;
		Host.mouseButton = true;
		Host.Frame();
		for (int i = 1; i <= (dx == 0 && dy == 0 ? 0 : 4); i++) {
			Host.mousePosition = p + new Vector3(dx, dy, 0) * (30 * i);
			Host.Frame();
		}
		Host.mouseButton = false;
		Host.Frames(2);
	}

	// Mouse over the active button NAME + "Button" or NAME (first letter upper case), held one frame, released.
	public static void Press (string name) {
		name = char.ToUpperInvariant(name[0]) + name.Substring(1);
		GameObject go = GameObject.Find(name + "Button") ?? GameObject.Find(name);
		if (go == null) {
			Console.WriteLine("  no button " + name);
			return;
		}
		BoxCollider2D button = go.GetComponent<BoxCollider2D>();
		Host.mousePosition = GameObject.Find("Main Camera").camera.WorldToScreenPoint(go.transform.TransformPoint(button.center));
		Host.mouseButton = true;
		Host.Frame();
		Host.mouseButton = false;
		Host.Frames(2);
	}

	static void PrintLevel () {
		Console.WriteLine("scene " + Application.loadedLevelName);
		ObjectsManager m = Manager();
		if (m == null) {
			return;
		}
		LevelInfo li = m.levelInfo;
		Console.WriteLine("level " + li.number + "  state " + m.state + "  reach " + li.reachPercent + "%");
		Console.WriteLine("fields " + Count<FieldController>(m.fillers) + "  holes " + Count<FieldController>(m.holes) + "  enemies " + Count<EnemyController>(m.enemies)
			+ "  acids " + Count<AcidController>(m.acids) + "  crystals " + Count<CrystalController>(m.crystals) + "  bonuses " + Count<BonusController>(m.bonuses));
		Console.WriteLine("fullSquare " + m.fullSquare.ToString("0.00") + "  percentage " + li.current_percentage.ToString("0.0") + "  score " + li.current_score
			+ "  lives " + m.player.lives + "  timer " + m.timer.getThisTimeStr());
		Console.WriteLine("player at " + Fmt(m.player.transform.position) + "  moving " + m.player.movingDirection + (m.player.attackable ? "  cutting" : ""));
		Transform gui = GameObject.Find("GUI").transform;
		TextMesh clock = gui.FindChild("Clock").GetComponent<TextMesh>();
		Console.WriteLine("hud: " + gui.GetComponent<TextMesh>().text + "  clock: " + clock.text + " (green " + clock.color.g.ToString("0.00") + ")"
			+ "  score: " + GameObject.Find("Score").GetComponent<TextMesh>().text);
		if (m.infoController != null) {
			Transform msg = m.infoController.message.transform;
			TouchGesturesReceiver r = m.commandsReceiver;
			Console.WriteLine("lesson: " + msg.FindChild("Line1").GetComponent<TextMesh>().text + " / " + msg.FindChild("Line2").GetComponent<TextMesh>().text
				+ "  commands " + (r.filtered ? r.allowed1 + ", " + r.allowed2 : "all"));
		}
		Console.WriteLine("board " + (m.messageBoard.gameObject.activeSelf ? m.messageBoard.transform.FindChild("Title").GetComponent<TextMesh>().text.Replace("\n", " / ") : "hidden"));
		if (m.state == ObjectsManager.State.Won || m.state == ObjectsManager.State.Lost) {
			DataHolder dh = DataHolder.getInstance();
			Console.WriteLine("saved: highscore " + dh.getHighscore(dh.levelToLoad) + "  stars " + dh.getStars(dh.levelToLoad) + "  next level locked " + dh.getLock(dh.levelToLoad + 1)
				+ "  wins " + dh.getTotalWins() + "  losses " + dh.getTotalLosses());
		}
	}

	static int Count<T> (GameObject parent) where T : Component {
		return parent.GetComponentsInChildren<T>().Length;
	}

	public static string Fmt (Vector3 v) {
		return "(" + v.x.ToString("0.00") + ", " + v.y.ToString("0.00") + ")";
	}
}
