using UnityEngine;

/// <summary>
/// The in-level board: the start screen, pause, win and game over, each with its own title and
/// buttons. Start and resume go on with the level; restart, next and levels load a scene.
/// </summary>
public class MessageBoardController : MonoBehaviour {

	public enum BoardType { StartScreen, Pause, Win, GameOver }

	public BoardType type;
	public ObjectsManager manager;
	public string levelsScene = "Levels";

	TextMesh title;
	GameObject startButton;
	GameObject resumeButton;
	GameObject restartButton;
	GameObject nextButton;
	GameObject levelsButton;

	void Awake () {
		title = transform.FindChild("Title").GetComponent<TextMesh>();
		startButton = setButton("StartButton", () => {
			InterstitialController.loadInterstitial();
			manager.resumeAll();
		});
		resumeButton = setButton("ResumeButton", () => manager.resumeAll());
		restartButton = setButton("RestartButton", () => {
			DataHolder.getInstance().restartCount++;
			manager.loadLevelWithAds("PlayLevel");
		});
		nextButton = setButton("NextButton", () => {
			DataHolder dh = DataHolder.getInstance();
			dh.levelToLoad++;
			dh.showStartInfo = true;
			manager.loadLevelWithAds("PlayLevel");
		});
		levelsButton = setButton("LevelsButton", () => manager.loadLevelWithAds(levelsScene));
	}

	GameObject setButton(string childName, PushableButton.Do action) {
		Transform child = transform.FindChild(childName);
		child.GetComponent<PushableButton>().doer = action;
		return child.gameObject;
	}

	/// <summary>
	/// The start screen offers only start; next only after a win below the last shipped level.
	/// While any board is up the pause button is locked; resumeAll unlocks it.
	/// </summary>
	public void setType(BoardType newType) {
		type = newType;
		manager.pauseButton.locked = true;
		DataHolder dh = DataHolder.getInstance();
		startButton.SetActive(type == BoardType.StartScreen);
		resumeButton.SetActive(type == BoardType.Pause);
		restartButton.SetActive(type != BoardType.StartScreen);
		levelsButton.SetActive(type != BoardType.StartScreen);
		nextButton.SetActive(type == BoardType.Win && dh.levelToLoad < dh.maxLevelNumber);
		switch (type) {
		case BoardType.StartScreen:
			title.text = "LEVEL " + manager.levelInfo.number + "\nREACH " + manager.levelInfo.reachPercent + "%";
			break;
		case BoardType.Pause:
			title.text = "PAUSE";
			break;
		case BoardType.Win:
			title.text = "LEVEL COMPLETE";
			break;
		case BoardType.GameOver:
			title.text = "GAME OVER";
			break;
		}
	}

	/// <summary>
	/// Called once the board is active; after a win it also tells the score, life bonus included.
	/// </summary>
	public void show(bool win) {
		if (win) {
			title.text += "\nSCORE " + manager.levelInfo.current_score;
		}
	}

	public void hide() {
		gameObject.SetActive(false);
	}
}
