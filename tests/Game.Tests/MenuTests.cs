/*
 * Checks the menu's settings and the totals it shows, both through the scene's objects and through
 * DataHolder. Menu loads the scene, waits three frames, runs the script and returns the
 * TotalsController it then finds.
 */
using UnityEngine;
using Xunit;

// The Menu scene as the example builds it, pressed as a player would.
public class MenuTests {
	static TotalsController Menu (string script) {
		Application.LoadLevel("Menu");
		Host.Frames(3);
		Program.Run(script);
		return TheGame.Find<TotalsController>();
	}

	[Fact]
	public void MusicOffMutesThePlayerAndTheNextRunStartsMuted () {
		TheGame.NewInstall();
		// Music off sets mute but not SFXmute. After a reload, a fresh menu starts muted with the
		// music button's On child hidden.
		Menu("press settings wait 20 press music");
		Assert.True(DataHolder.getInstance().audioPlayer.mute);
		Assert.False(DataHolder.getInstance().audioPlayer.SFXmute);
		Program.Setup(Host.DataFolder);
		Menu("");
		Assert.True(DataHolder.getInstance().audioPlayer.mute);
		Assert.False(GameObject.Find("MusicButton").transform.FindChild("On").gameObject.activeSelf);
	}

	[Theory]
	[InlineData("ok", "0", "0", "-", true)]
	[InlineData("cancel", "500", "3", "50.0 %", false)]
	public void TheDropButtonAsksFirstAndOnlyOkWipesTheProgress (string answer, string score, string gems, string rate, bool level2Locked) {
		TheGame.NewInstall();
		DataHolder dh = DataHolder.getInstance();
		// Seeds level 1 with 500 points, 3 stars and a win and a loss, which shows as 50.0 %, and
		// unlocks level 2.
		dh.updateHighscore(1, 500);
		dh.updateStars(1, 3);
		dh.updateWinLoss(1, 1);
		dh.updateLock(2, false);
		TotalsController t = Menu("press drop wait 60 press settings");
		Assert.Equal("50.0 %", t.winLossPercent.text);
		// While the warning is up, the drop button is blocked and the settings pane sits at y 10.
		Assert.True(GameObject.Find("DropButton").GetComponent<DropButtonController>().blocked);
		Assert.Equal(10f, GameObject.Find("SettingsPane").transform.position.y);
		// Either answer removes the warning and unlocks the settings button. Only ok resets the
		// totals to 0, 0 and "-" and locks level 2 again.
		Program.Run("press " + answer + " wait 20");
		Assert.Null(GameObject.Find("Warning"));
		Assert.Equal(new[] { score, gems, rate }, new[] { t.totalScore.text, t.totalGems.text, t.winLossPercent.text });
		Assert.Equal(level2Locked, dh.getLock(2));
		Assert.False(GameObject.Find("SettingsButton").GetComponent<SimpleTouchableButton>().locked);
	}

	[Fact]
	public void TheLevelsButtonLoadsTheLevelSelect () {
		TheGame.NewInstall();
		Menu("press levels");
		Assert.Equal("Levels", Application.loadedLevelName);
	}
}
