/*
 * Drives levels through TheGame.Play and Program.Run scripts, then reads the live objects to check
 * how lives are lost, how the dizzy time, bonuses, crystals and acids behave, and how the clock
 * counts down. Each test calls TheGame.NewInstall before it plays. The loss test then calls
 * Program.Setup to reload from Host.DataFolder, so the total it reads is the saved one.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LivesTests {
	/// <summary>
	/// A loop of moves that brings the marker back across its own cut. Each run of it costs one
	/// life: after the first the lives are 3, and two more runs take them to 0.
	/// </summary>
	const string SelfCut = " up wait 30 right wait 30 up wait 30 left wait 10 down wait 50 wait 80";

	/// <summary>
	/// Gathers the text of every PopupMsgController under the popups object, so a test can check
	/// which messages appeared.
	/// </summary>
	static string[] Popups (ObjectsManager m) {
		return m.popups.GetComponentsInChildren<PopupMsgController>().Select(p => p.line.text).ToArray();
	}

	[Fact]
	public void AnEnemyOnTheCutLineCostsALife () {
		TheGame.NewInstall();
		// Level 1's enemy runs up and down at x = -2, across the cut that runs right from the left border.
		ObjectsManager m = TheGame.Play(1, "start left wait 80 up wait 60 right wait 170");
		PlayerController p = m.player;
		// After the hit, the lives drop from 3 to 2 and the marker is dizzy and back at (-1,
		// -3.5). The cut stops, its path is hidden and the clock is reset to 2:00.
		Assert.Equal(2, p.lives);
		Assert.True(p.dizzy);
		Assert.Equal(new Vector3(-1, -3.5f, -0.1f), p.transform.position);
		Assert.False(p.GetComponent<CutController>().Cutting);
		Assert.False(m.cutPath.gameObject.activeSelf);
		Assert.Equal("2:00", m.timer.getThisTimeStr());
		// While dizzy, an up command leaves the marker in place. Once the dizzy time ends, the
		// same command moves it above -3.2.
		Program.Run("up wait 30");
		Assert.Equal(new Vector3(-1, -3.5f, -0.1f), p.transform.position);
		Program.Run("wait 50 up wait 30");
		Assert.False(p.dizzy);
		Assert.True(p.transform.position.y > -3.2f);
	}

	[Fact]
	public void WithNoLifeLeftTheGameIsLostAndTheLossSaved () {
		TheGame.NewInstall();
		ObjectsManager m = TheGame.Play(1, "start" + SelfCut);
		// The dropped cut's last node owns no colliders and no forward.
		Assert.Equal(2, m.cutPath.length);
		Assert.False(m.cutPath.end.pathCollider);
		Assert.Equal(Vector3.zero, m.cutPath.end.forward);
		// Two more loops take the two remaining lives, which must end the game.
		Program.Run(SelfCut + SelfCut);
		Assert.Equal(0, m.player.lives);
		Assert.Equal(ObjectsManager.State.Lost, m.state);
		Assert.Equal(MessageBoardController.BoardType.GameOver, m.messageBoard.type);
		Assert.True(m.messageBoard.gameObject.activeSelf);
		// Reloading from the data folder proves the loss count was saved and not just held in
		// memory.
		Program.Setup(Host.DataFolder);
		Assert.Equal(1, DataHolder.getInstance().getTotalLosses());
	}

	[Fact]
	public void TheMarkerPicksABonus () {
		TheGame.NewInstall();
		ObjectsManager m = TheGame.Play(5, "start up wait 70");
		Assert.Equal("2:14", m.timer.getThisTimeStr());
		Assert.Contains("+_", Popups(m));
		Assert.Empty(m.bonuses.GetComponentsInChildren<BonusController>());
		Assert.Equal(6, m.bonusPool.avaialble);
	}

	[Fact]
	public void ACrystalSendsTheMarkerToItsTwinAndThenRestsThreeSeconds () {
		TheGame.NewInstall();
		ObjectsManager m = TheGame.Play(4, "start right wait 45");
		PlayerController p = m.player;
		// Moving right onto a crystal leaves the marker at y -0.5 and sets every crystal charging.
		// A dust blow shows at y 0.5, just left of x 0.
		Assert.Equal(-0.5f, p.transform.position.y);
		Assert.All(m.crystals.GetComponentsInChildren<CrystalController>(), c => Assert.True(c.charging));
		Vector3 dust = m.dustblows.GetComponentInChildren<DustBlowController>().transform.position;
		Assert.Equal(0.5f, dust.y);
		Assert.InRange(dust.x, -0.2f, 0);
		// Back over the grey twin: no way up.
		Program.Run("left wait 30");
		Assert.Equal(-0.5f, p.transform.position.y);
		Assert.True(p.transform.position.x < -0.2f);
		// After 150 more frames the rest is over and no crystal is charging.
		Host.Frames(150);
		Assert.All(m.crystals.GetComponentsInChildren<CrystalController>(), c => Assert.False(c.charging));
	}

	[Fact]
	public void AnAcidInACapturedPartIsKilled () {
		TheGame.NewInstall();
		// The cut closes the lower left corner of level 3 around the small acid.
		ObjectsManager m = TheGame.Play(3, "start down wait 60 right wait 60 down wait 110");
		// Only the horizontal acid survives the capture. The capture shows the +5 popup, leaves a
		// single acid path and releases bubbles.
		Assert.Equal(AcidInfo.AcidType.Horizontal, m.acids.GetComponentsInChildren<AcidController>().Single().type);
		Assert.Contains("+5", Popups(m));
		Assert.Equal(1, m.acidPaths.GetComponentsInChildren<PathOfNodes>().Length);
		Assert.NotEmpty(m.bubbles.GetComponentsInChildren<BubbleController>());
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void HitsDuringTheDizzyTimeCostNothing (bool acid) {
		TheGame.NewInstall();
		ObjectsManager m = TheGame.Play(3, "start");
		PlayerController p = m.player;
		Transform enemy = m.enemies.transform.GetChild(0);
		// Starting the dizzy time by hand makes the first hit free, so the lives go 3, 2, 2 and
		// then, 80 frames later, 1.
		p.decreaseLives(1);
		Vector3 start = p.transform.position;
		// Puts the marker in an acid at (-1.5, -2), or makes it attackable and moves the first
		// enemy onto it, for exactly one frame. It then restores the position and clears
		// attackable, so no later frame can hit.
		System.Action hit = () => {
			if (acid) {
				p.transform.position = new Vector3(-1.5f, -2, 0);
			} else {
				p.setAttackable(true);
				enemy.position = start;
			}
			Host.Frame();
			p.transform.position = start;
			p.setAttackable(false);
		};
		hit();
		Assert.Equal(2, p.lives);
		Host.Frames(80);
		hit();
		Assert.Equal(1, p.lives);
	}

	[Fact]
	public void ASecondSpeedBonusOnlyRestartsItsTime () {
		TheGame.NewInstall();
		ObjectsManager m = TheGame.Play(1, "start");
		// A second bonus 200 frames into the first keeps the speed at 2 past the first one's end.
		// The speed drops back to 1 only between 500 and 601 frames after the second bonus.
		m.PlayerSpeedMultiplier(2, 8);
		Host.Frames(200);
		m.PlayerSpeedMultiplier(2, 8);
		Assert.Equal(2, m.player.pathSpeed);
		Host.Frames(300);
		Assert.Equal(2, m.player.pathSpeed);
		Host.Frames(101);
		Assert.Equal(1, m.player.pathSpeed);
	}

	[Theory]
	[InlineData(75.3f, "1:16", 0)]
	[InlineData(10.5f, "0:11", 0)]
	[InlineData(10f, "0:10", 1)]
	[InlineData(9.5f, "0:10", 1)]
	[InlineData(2f, "0:02", 9)]
	[InlineData(0.5f, "0:01", 10)]
	public void TheClockShowsItsAlertOverTheLastTenSeconds (float left, string shown, int alert) {
		TheGame.NewInstall();
		FieldTimer timer = TheGame.Play(1, "start").timer;
		timer.startTimer(left);
		Assert.Equal(shown, timer.getThisTimeStr());
		Assert.Equal(alert, timer.getAlertLevel());
	}

	[Fact]
	public void RunningOutOfTimeCostsALifeAndTheLastOneTheGame () {
		TheGame.NewInstall();
		ObjectsManager m = TheGame.Play(1, "start");
		// With 0.1 s left, the lives are still 3 after four frames and 2 after the fifth, and the
		// clock is back at 2:00. With one life left, the next run-out sets Lost.
		m.timer.startTimer(0.1f);
		Host.Frames(4);
		Assert.Equal(3, m.player.lives);
		Host.Frames(1);
		Assert.Equal(2, m.player.lives);
		Assert.Equal("2:00", m.timer.getThisTimeStr());
		m.player.lives = 1;
		m.timer.startTimer(0.02f);
		Host.Frame();
		Assert.Equal(ObjectsManager.State.Lost, m.state);
	}
}
