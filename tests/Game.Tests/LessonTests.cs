/*
 * Plays the lesson with scripted swipes, taps, waits and presses. After each part it reads the two
 * message lines, the command filter, the lives and the skip button. It also checks that a filtered
 * swipe leaves the player still, and that pause freezes both the lesson's hand and its skip
 * button.
 */
using UnityEngine;
using Xunit;

// The lesson (level 0): its parts by swipes, the command filter, the skip button.
public class LessonTests {
	static string Lines (ObjectsManager m) {
		Transform msg = m.infoController.message.transform;
		return msg.FindChild("Line1").GetComponent<TextMesh>().text + " / " + msg.FindChild("Line2").GetComponent<TextMesh>().text;
	}

	static void AssertFilter (ObjectsManager m, PlayerController.MovingCommand a, PlayerController.MovingCommand b) {
		// While filtered, only the two allowed commands reach the player; None fills the second
		// slot when a part teaches one command.
		Assert.True(m.commandsReceiver.filtered);
		Assert.Equal(a, m.commandsReceiver.allowed1);
		Assert.Equal(b, m.commandsReceiver.allowed2);
	}

	[Fact]
	public void SwipesTakeTheLessonThroughItsFourPartsToGoodToGo () {
		TheGame.NewInstall();
		ObjectsManager m = TheGame.Play(0, "start wait 50");
		Assert.Equal("SWIPE LEFT / TO GO LEFT", Lines(m));
		AssertFilter(m, PlayerController.MovingCommand.Left, PlayerController.MovingCommand.None);
		Assert.True(m.infoController.skipButton.gameObject.activeSelf);

		Program.Run("left wait 110");
		// The lives count the parts done: 4 once the left part is over, 5 after the right one.
		Assert.Equal(4, m.player.lives);
		AssertFilter(m, PlayerController.MovingCommand.Right, PlayerController.MovingCommand.Stop);

		// Twenty-five frames of moving right, then a tap, must leave the player stopped.
		Program.Run("right wait 25 tap wait 30");
		Assert.Equal(PlayerController.MovingDirection.None, m.player.movingDirection);
		Assert.Equal("SWIPE TO GO RIGHT / THEN TAP TO STOP", Lines(m));
		Program.Run("right wait 150");
		Assert.Equal(5, m.player.lives);
		AssertFilter(m, PlayerController.MovingCommand.Down, PlayerController.MovingCommand.Stop);

		Program.Run("down wait 100");
		Assert.Equal("SWIPE DOWN / TO START CUTTING", Lines(m));
		Program.Run("wait 100");
		Assert.Equal("NOW YOU ARE / GOOD TO GO!", Lines(m));
		Assert.False(m.commandsReceiver.filtered);
		Assert.False(m.infoController.skipButton.gameObject.activeSelf);
		Assert.True(m.levelInfo.current_percentage > 0);
	}

	[Fact]
	public void AFilteredSwipeIsIgnored () {
		TheGame.NewInstall();
		ObjectsManager m = TheGame.Play(0, "start wait 50 right wait 50 up wait 50");
		Assert.Equal(PlayerController.MovingDirection.None, m.player.movingDirection);
		// Right and up are outside the first part's filter, so the player is still at its start, x
		// 0.5 and y 0.
		Assert.Equal(new Vector2(0.5f, 0), (Vector2)m.player.transform.position);
		Program.Run("left wait 5");
		Assert.Equal(PlayerController.MovingDirection.Left, m.player.movingDirection);
	}

	[Fact]
	public void PauseStopsTheLessonAndTheSkipButtonWhichOtherwiseStartsLevelOne () {
		TheGame.NewInstall();
		ObjectsManager m = TheGame.Play(0, "start wait 60 pause");
		Transform hand = m.infoController.hand.transform;
		Vector3 at = hand.position;
		Program.Run("wait 200 press skip");
		// While paused the hand stays put and the skip press loads nothing, so the level number is
		// still 0.
		Assert.Equal(at, hand.position);
		Assert.Equal(0, TheGame.Manager().levelInfo.number);

		Program.Run("press resume wait 30");
		Assert.NotEqual(at, hand.position);
		Program.Run("press skip");
		Assert.Equal(1, TheGame.Manager().levelInfo.number);
		Assert.Equal(1, DataHolder.getInstance().levelToLoad);
	}
}
