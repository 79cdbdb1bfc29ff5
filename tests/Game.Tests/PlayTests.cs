/*
 * Plays level 1, and levels 5 and 2 where a board or button needs them, through scripts. It then
 * checks the win and its saved progress, how cut nodes are numbered, the pause and the board
 * buttons, the HUD, and how much area a cut captures. Tests that reach into the scene move
 * enemies, add nodes or set the timer directly between script steps.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Level 1: a 5 x 7 field, the marker at (-1, -3.5) on its bottom edge, one ball going up and down at x = -2.
public class PlayTests {
	[Fact]
	public void TwoCutsWinLevelOneAndItsProgressIsSaved () {
		TheGame.NewInstall();
		// The README's script: a cut up and right, down the new border, a second cut left and down.
		ObjectsManager m = TheGame.Play(1, "start up wait 30 right wait 60 up wait 320 down wait 110 left wait 70 down wait 400");
		DataHolder dh = DataHolder.getInstance();
		Assert.Equal(ObjectsManager.State.Won, m.state);
		Assert.Equal(64.26f, m.levelInfo.current_percentage, 2);
		// 464 + 179 for the cuts, then the three lives at 50 each.
		Assert.Equal(793, m.levelInfo.current_score);
		Assert.Equal(0, m.player.lives);
		Assert.Empty(m.enemies.GetComponentsInChildren<EnemyController>());
		Assert.Equal(MessageBoardController.BoardType.Win, m.messageBoard.type);
		// The saved record is the 793 score, 2 stars and one total win, and level 2 is unlocked.
		// Next then loads level 2 at its start screen.
		Assert.Equal(new[] { 793, 2, 1 }, new[] { dh.getHighscore(1), dh.getStars(1), dh.getTotalWins() });
		Assert.False(dh.getLock(2));
		Program.Press("next");
		Assert.Equal(2, TheGame.Manager().levelInfo.number);
		Assert.Equal(MessageBoardController.BoardType.StartScreen, TheGame.Manager().messageBoard.type);
	}

	[Fact]
	public void ANodeAddedAfterTheFirstIsNumberedAndTheNodesAfterItRenumbered () {
		TheGame.NewInstall();
		// The cut up, then right: begin, a corner and the end.
		PathOfNodes cut = TheGame.Play(1, "start up wait 30 right wait 10").cutPath;
		// Inserts a node right after begin. Walking nextNode from begin must then give names CN0
		// to CN3 with indexes equal to their places, so the old corner and end each moved up by
		// one.
		cut.begin.AddNext(false, 15);
		List<string> nodes = new List<string>();
		for (PathNode n = cut.begin; n != null; n = n.nextNode) {
			nodes.Add(n.name + " " + n.index);
		}
		Assert.Equal(new[] { "CN0 0", "CN1 1", "CN2 2", "CN3 3" }, nodes);
	}

	[Fact]
	public void PauseHoldsEverythingUntilResume () {
		TheGame.NewInstall();
		ObjectsManager m = TheGame.Play(1, "start up wait 30 pause");
		Transform ball = m.enemies.transform.GetChild(0);
		// The positions are taken under the pause board. 100 frames leave them and the clock
		// unchanged. After resume and 60 frames both have moved and the clock reads 1:58.
		Vector3[] at = { m.player.transform.position, ball.position };
		Host.Frames(100);
		Assert.Equal(MessageBoardController.BoardType.Pause, m.messageBoard.type);
		Assert.Equal(at, new[] { m.player.transform.position, ball.position });
		Assert.Equal("2:00", m.timer.getThisTimeStr());
		Assert.True(m.bringer.paused);
		Program.Run("press resume wait 60");
		Assert.Equal(ObjectsManager.State.Playing, m.state);
		Assert.False(m.messageBoard.gameObject.activeSelf);
		Assert.NotEqual(at, new[] { m.player.transform.position, ball.position });
		Assert.Equal("1:58", m.timer.getThisTimeStr());
		Assert.False(m.bringer.paused);
	}

	// From level 5 on the ad service is asked first; it never has an ad, so the scene loads at once.
	[Theory]
	[InlineData(1, "restart", "PlayLevel")]
	[InlineData(5, "restart", "PlayLevel")]
	[InlineData(1, "levels", "Levels")]
	public void TheBoardsButtonsLoadTheirScene (int level, string button, string scene) {
		TheGame.NewInstall();
		ObjectsManager m = TheGame.Play(level, "start pause");
		Program.Press(button);
		Assert.Equal(scene, Application.loadedLevelName);
		// A loaded scene brings a new ObjectsManager. A restarted level keeps its number and is
		// already playing.
		Assert.NotEqual(m, TheGame.Manager());
		if (scene == "PlayLevel") {
			Assert.Equal(level, TheGame.Manager().levelInfo.number);
			Assert.Equal(ObjectsManager.State.Playing, TheGame.Manager().state);
		}
	}

	[Fact]
	public void ThePauseButtonDoesNothingUnderTheStartAndWinBoards () {
		TheGame.NewInstall();
		// Pause before start keeps the start board. After the win, pause keeps the Win board and
		// the Won state.
		ObjectsManager m = TheGame.Play(5, "pause");
		Assert.Equal(MessageBoardController.BoardType.StartScreen, m.messageBoard.type);
		m = TheGame.Play(1, "start up wait 30 right wait 60 up wait 320 down wait 110 left wait 70 down wait 400 pause");
		Assert.Equal(MessageBoardController.BoardType.Win, m.messageBoard.type);
		Assert.Equal(ObjectsManager.State.Won, m.state);
	}

	[Fact]
	public void TheHudTellsLivesPercentClockAndScoreAndFlashesOverTheLastTenSeconds () {
		TheGame.NewInstall();
		ObjectsManager m = TheGame.Play(1, "start right wait 100 up wait 400");
		Transform gui = GameObject.Find("GUI").transform;
		// Capturing 27.0 % with three lives shows those numbers in the GUI text and 270 as the
		// score.
		Assert.Equal("| 3   % 27.0", gui.GetComponent<TextMesh>().text);
		Assert.Equal("SCORE:270", GameObject.Find("Score").GetComponent<TextMesh>().text);
		Transform clock = gui.FindChild("Clock");
		Assert.Equal("_ " + m.timer.getThisTimeStr(), clock.GetComponent<TextMesh>().text);
		m.timer.startTimer(11);
		Material flash = GameObject.Find("Lightning").renderer.material;
		List<float> flashes = new List<float>();
		// The variable a holds the previous frame's alpha, so only a rise of more than 0.1 in one
		// frame counts as a flash. Over the last ten seconds there are three flashes, at 0.3, 0.6
		// and 0.9.
		for (float a = 0, i = 0; i < 500; i++, a = flash.color.a) {
			Host.Frame();
			if (flash.color.a > a + 0.1f) {
				flashes.Add(flash.color.a);
			}
		}
		Assert.Equal(new[] { 0.3f, 0.6f, 0.9f }, flashes.ConvertAll(f => Mathf.Round(f * 10) / 10));
		Assert.Equal("_ 0:01", clock.GetComponent<TextMesh>().text);
		Assert.Equal(10, m.timer.getAlertLevel());
		// At alert 10 the clock reads 0:01 and is scaled to 1.6 in x.
		Assert.Equal(1.6f, clock.localScale.x, 3);
	}

	// Each cut takes its strip; a part with no ball is captured with it.
	[Theory]
	[InlineData("up wait 400", -2f, 0f, 71f)]
	[InlineData("up wait 400", 1.5f, 0f, 31f)]
	[InlineData("up wait 400", -2f, 1.5f, 2f)]
	[InlineData("right wait 100 up wait 400 left wait 50 down wait 400", -2f, 0f, 51f)]
	public void ThePartsWithNoBallAreCaptured (string cuts, float ballX, float secondBallX, float percent) {
		TheGame.NewInstall();
		// Playing without a script stops before start, so the ball can be placed at (ballX, 2.5).
		// A second enemy is restored at (secondBallX, 0) unless secondBallX is 0.
		ObjectsManager m = TheGame.Play(1);
		m.enemies.transform.GetChild(0).position = new Vector3(ballX, 2.5f, -0.1f);
		if (secondBallX != 0) {
			m.restoreEnemy(new EnemyInfo { initialPosition = new Vector2(secondBallX, 0) }, 1);
		}
		Program.Run("start " + cuts);
		// One cut up keeps 71 % with the ball at -2 and 31 % with it at 1.5. With balls on both
		// sides it keeps only 2 %.
		Assert.Equal(percent, m.levelInfo.current_percentage, 1);
	}
}
