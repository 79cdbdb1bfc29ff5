/*
 * Builds the TopPlayers and EditRemoteInfo scenes in code and drives them for the top and rename
 * commands. The Build methods create objects with the shared Make, Text and Paint helpers, fill
 * each controller's fields with the labels and buttons it uses, and point every RemoteConnector at
 * leaderboardUrl. The commands load a scene, run frames through Host and press buttons. Await then
 * steps frames until the board shows, the scene changes, or a message beginning with "OOPS"
 * appears. PrintTop and the console lines then report what the scene shows and what PlayerPrefs
 * holds. Remote finds the live controllers, so a scene must be loaded and run a few frames before
 * the printers or Await can use it.
 */
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using static Scenes;

// The leaderboard's scenes (TopPlayers, EditRemoteInfo) and the commands top and rename.
static partial class Program {
	// The leaderboard server the connectors ask: LEADERBOARD_URL, else the local server the README starts.
	public static string leaderboardUrl = Environment.GetEnvironmentVariable("LEADERBOARD_URL") ?? "http://127.0.0.1:8642";

	// The board of the top players, my pane with its edit button, the message with its button (the cached board), back to the menu.
	public static void BuildTopPlayers () {
		Camera cam = MakeCamera();
		// Children of the inactive Prefabs object, such as the board line, stay inactive and serve
		// only as templates.
		Transform prefabs = Make("Prefabs", null, 0, 0).transform;
		prefabs.gameObject.SetActive(false);
		GameObject remote = Make("Remote", null, 0, 0);
		RemoteController rc = remote.AddComponent<RemoteController>();
		// The connector sits on the same object as the controller that uses it, so one scene
		// object holds both.
		rc.connector = Connector(remote);

		rc.board = Make("Board", null, 0, 2.5f).AddComponent<ScoreBoard>();
		rc.board.mainCamera = cam;
		rc.board.linePrefab = Line(prefabs);
		rc.boardGO = rc.board.gameObject;
		// The board starts hidden, and OpenTop's Await treats its activation as the sign that the
		// board has arrived.
		rc.boardGO.SetActive(false);

		rc.myScoreGO = Make("MyScore", null, 0, -4);
		rc.myScore = rc.myScoreGO.AddComponent<MyScorePane>();
		Transform pane = rc.myScoreGO.transform;
		rc.myScore.rank = Label("Rank", pane, -2.5f, 0.4f);
		rc.myScore.name1 = Label("Name1", pane, -0.5f, 0.6f);
		rc.myScore.name2 = Label("Name2", pane, -0.5f, 0.2f);
		rc.myScore.CountryPlaform = Label("CountryPlatform", pane, -0.5f, -0.2f);
		rc.myScore.score = Label("Score", pane, 2, 0.4f);
		// The edit button is a child of the pane, so it is hidden and shown together with the
		// pane.
		TopButton(Make("EditButton", pane, 2, -0.5f, 1.6f, 0.6f), TopScoreButtonActions.ActionType.EditUserInfo, rc);
		rc.myScoreGO.SetActive(false);

		rc.tempMessage = Message("ShowBoardButton");
		// The message gets its PushableButton here, because Message makes the button without one.
		TopButton(rc.tempMessage.button, TopScoreButtonActions.ActionType.ShowData, rc);
		Back("Menu");
	}

	// The name (pressed: the keyboard), the country, update and cancel, the message whose button goes back to the board.
	public static void BuildEditRemoteInfo () {
		MakeCamera();
		GameObject go = Make("Editor", null, 0, 0);
		RemoteInfoEditor ed = go.AddComponent<RemoteInfoEditor>();
		ed.connector = Connector(go);
		// The name button is 4 by 0.8, and its label and the white EditBG sit at its centre.
		ed.nameGO = Make("EditNameButton", null, 0, 2, 4, 0.8f);
		ed.nameTxt = Label("Name", ed.nameGO.transform, 0, 0);
		GameObject editBG = Make("EditBG", ed.nameGO.transform, 0, 0);
		Paint<MeshRenderer>(editBG, Color.white);
		// EditBG starts hidden. Only the name button's actions receive it, below.
		editBG.SetActive(false);
		ed.country = Label("Country", null, 0, 1);
		ed.countryGO = ed.country.gameObject;
		ed.tempMsg = Message("CloseButton");
		// The message stays hidden until a reply fills it. RenameTo watches its main text for
		// "OOPS".
		ed.tempMsg.gameObject.SetActive(false);
		PushableButton update = Make("UpdateButton", null, -1.2f, -2, 2, 0.8f).AddComponent<PushableButton>(), cancel = Make("CancelButton", null, 1.2f, -2, 2, 0.8f).AddComponent<PushableButton>();
		// Every button gets a RemoteInfoEditorButtonActions that shares the editor and the update
		// and cancel buttons. The message's button is given Cancel, so pressing it does what the
		// cancel button does.
		foreach ((PushableButton b, RemoteInfoEditorButtonActions.ActionType type) in new[] { (ed.nameGO.AddComponent<PushableButton>(), RemoteInfoEditorButtonActions.ActionType.EditUserName),
			(update, RemoteInfoEditorButtonActions.ActionType.UpdateData), (cancel, RemoteInfoEditorButtonActions.ActionType.Cancel), (ed.tempMsg.button.AddComponent<PushableButton>(), RemoteInfoEditorButtonActions.ActionType.Cancel) }) {
			RemoteInfoEditorButtonActions a = b.gameObject.AddComponent<RemoteInfoEditorButtonActions>();
			a.editor = ed;
			a.type = type;
			a.update = update;
			a.cancel = cancel;
		}
		// This must run after the loop, because GetComponent finds the actions the loop added to
		// the name button. Only that button gets the name text, the background and the country
		// label.
		RemoteInfoEditorButtonActions edit = ed.nameGO.GetComponent<RemoteInfoEditorButtonActions>();
		edit.nameTxt = ed.nameTxt;
		edit.editBG = editBG;
		edit.countryTxt = ed.country;
		Back("TopPlayers");
	}

	static RemoteConnector Connector (GameObject go) {
		RemoteConnector c = go.AddComponent<RemoteConnector>();
		c.serverURL = leaderboardUrl;
		return c;
	}

	// A board line: rank, name, [country|platform] and score on its Med child, which fades.
	static Transform Line (Transform prefabs) {
		// The line is made under the inactive Prefabs object and handed to the board as its
		// linePrefab.
		ScoreLineController l = Make("Line", prefabs, 0, 0).AddComponent<ScoreLineController>();
		Transform med = Make("Med", l.transform, 0, 0).transform;
		l.tm_rank = Label("Rank", med, -2.6f, 0);
		// Only the rank label gets a new Font.
		l.tm_rank.font = new Font();
		l.tm_name = Label("Name", med, -2, 0);
		l.tm_countryPlatform = Label("CountryPlatform", med, 0.4f, 0);
		l.tm_score = Label("Score", med, 2, 0);
		return l.transform;
	}

	/// <summary>
	/// The main text sits 0.35 above the secondary text, and the button, 2 by 0.8, sits 1.5 below
	/// it. The button has no behaviour until the caller adds one.
	/// </summary>
	static TempMesageController Message (string button) {
		TempMesageController t = Make("TempMessage", null, 0, 0).AddComponent<TempMesageController>();
		t.mainText = Label("Main", t.transform, 0, 0.35f);
		t.secondaryText = Label("Secondary", t.transform, 0, 0);
		t.button = Make(button, t.transform, 0, -1.5f, 2, 0.8f);
		return t;
	}

	static void TopButton (GameObject go, TopScoreButtonActions.ActionType type, RemoteController rc) {
		go.AddComponent<PushableButton>();
		TopScoreButtonActions a = go.AddComponent<TopScoreButtonActions>();
		a.type = type;
		a.remoteContr = rc;
	}

	static void Back (string scene) {
		// A mouse-driven long button in the top-left corner, at (-2.4, 4.5), that loads the given
		// scene.
		LongButtonController b = Make("BackButton", null, -2.4f, 4.5f, 0.8f, 0.8f).AddComponent<LongButtonController>();
		b.inputSource = LongButtonController.InputSource.FromMouse;
		b.levelToLoad = scene;
	}

	static TextMesh Label (string name, Transform parent, float x, float y) {
		// The label starts empty and is painted white, so a controller's text is the only thing it
		// shows.
		TextMesh t = Text(name, parent, x, y, "");
		Paint<MeshRenderer>(t.gameObject, Color.white);
		return t;
	}

	// top [SCRIPT]: TopPlayers until the board or an error shows, then the script (up/down scroll, press showBoard).
	static int Top (string[] args) {
		// The scene is always reloaded, and two frames let its components start. The first
		// PrintTop shows the screen before any reply, and OpenTop then skips its own load and only
		// waits.
		Application.LoadLevel("TopPlayers");
		Host.Frames(2);
		PrintTop();
		OpenTop();
		PrintTop();
		if (args.Length > 0) {
			// The script words are joined with spaces and run as one Run step, then the screen is
			// printed again.
			Run(string.Join(" ", args));
			PrintTop();
		}
		return 0;
	}

	// rename NAME: the rename screen: edit, NAME typed on the keyboard, update; the reply, then the board that loads.
	static int Rename (string[] args) {
		// The arguments are joined with spaces, so "rename Ann Lee" types "Ann Lee".
		RemoteInfoEditor ed = RenameTo(string.Join(" ", args));
		Console.WriteLine("scene " + Application.loadedLevelName);
		// After RenameTo, the scene is still EditRemoteInfo only when an "OOPS" message stopped
		// the wait. Otherwise the update has led back to TopPlayers, and OpenTop waits there for
		// the board.
		if (Application.loadedLevelName == "TopPlayers") {
			OpenTop();
			PrintTop();
		} else {
			Console.WriteLine("message: " + ed.tempMsg.mainText.text + " / " + ed.tempMsg.secondaryText.text);
		}
		Console.WriteLine("saved: " + PlayerPrefs.GetString("remote_scores_my"));
		return 0;
	}

	// Loads TopPlayers if it is not shown, then runs frames until the board or an error shows.
	public static RemoteController OpenTop () {
		// The scene is loaded only when another scene is showing, so calling this right after
		// Top's load does not reload it.
		if (Application.loadedLevelName != "TopPlayers") {
			Application.LoadLevel("TopPlayers");
			Host.Frames(2);
		}
		RemoteController rc = Remote<RemoteController>();
		// The wait ends either on the board or on an error message.
		Await(() => rc.boardGO.activeSelf || rc.tempMessage.mainText.text.StartsWith("OOPS"));
		return rc;
	}

	public static RemoteInfoEditor RenameTo (string name) {
		// The editor is always reloaded, and the name it shows is printed before typing.
		Application.LoadLevel("EditRemoteInfo");
		Host.Frames(2);
		RemoteInfoEditor ed = Remote<RemoteInfoEditor>();
		Console.WriteLine("name " + ed.nameTxt.text + ", typed " + name);
		// Typing uses the host keyboard. The text is set and a frame runs, then done is set and
		// another frame runs, so each change gets its own update before update is pressed.
		Press("editName");
		Host.keyboard.text = name;
		Host.Frame();
		Host.keyboard.done = true;
		Host.Frame();
		Press("update");
		// The wait ends when the update's reply leaves the scene or puts an "OOPS" message in the
		// editor.
		Await(() => Application.loadedLevelName != "EditRemoteInfo" || ed.tempMsg.mainText.text.StartsWith("OOPS"));
		return ed;
	}

	// Frames until done, at most ten seconds (the replies come on other threads), printing each request as it starts.
	static void Await (Func<bool> done) {
		string last = null;
		// The loop runs at most 1000 rounds of a frame and a 10 ms sleep, about ten seconds. done
		// is checked before each frame, so an already-true condition returns at once. When time
		// runs out, the method returns without any sign of it.
		for (int i = 0; i < 1000 && !done(); i++) {
			// The request in progress comes from whichever controller the scene has. Its method
			// name is printed only when it changes, so a request lasting many frames prints once.
			Delegate d = Remote<RemoteController>()?.currentProcessor ?? Remote<RemoteInfoEditor>()?.currentProcessor;
			if (d != null && d.Method.Name != last) {
				Console.WriteLine("  request " + (last = d.Method.Name));
			}
			Host.Frame();
			Thread.Sleep(10);
		}
	}

	static T Remote<T> () where T : Component {
		// Returns the first component of type T on any host object, or null when no object has
		// one.
		return Host.AllObjects().Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
	}

	static void PrintTop () {
		RemoteController rc = Remote<RemoteController>();
		TempMesageController t = rc.tempMessage;
		// Each part is printed only while its object is active, so hidden panes print nothing.
		if (t.gameObject.activeSelf) {
			Console.WriteLine("message: " + t.mainText.text + " / " + t.secondaryText.text + (t.button.activeSelf ? "  [" + t.button.name + "]" : ""));
		}
		if (rc.myScoreGO.activeSelf) {
			MyScorePane m = rc.myScore;
			// Name2 is added to the name only while its object is active.
			Console.WriteLine("me: " + m.name1.text + (m.name2.gameObject.activeSelf ? m.name2.text : "") + "  " + m.rank.text + "  " + m.CountryPlaform.text + "  " + m.score.text);
		}
		if (rc.boardGO.activeSelf) {
			Console.WriteLine("board at y " + rc.board.transform.localPosition.y.ToString("0.00"));
			foreach (ScoreLineController l in rc.board.lineControllers) {
				float alpha = l.tm_rank.GetComponent<Renderer>().material.color.a;
				// Lines with an empty name are skipped unless they are fading, with the rank
				// label's alpha below 1.
				if (l.tm_name.text != "" || alpha < 1) {
					Console.WriteLine("  " + l.tm_rank.text + "  " + l.tm_name.text + "  " + l.tm_countryPlatform.text + "  " + l.tm_score.text + (alpha < 1 ? "  alpha " + alpha.ToString("0.00") : ""));
				}
			}
		}
		// PlayerPrefs.GetInt gives 0 for a key that was never saved.
		Console.WriteLine("saved: registered " + PlayerPrefs.GetInt("remote_registered") + "  board received " + PlayerPrefs.GetInt("remote_data_received"));
	}
}
