/*
 * Opens the level select on a saved page and drives it with taps, swipes and releases on the
 * hidden egg. It checks which levels start, which buttons show stars or locks, and where the pages
 * move.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The level select and its hidden unlock, through the example's Levels scene and its steps.
public class LevelSelectTests {
	// The level select, opened on the saved page given.
	static BlockSwiper Open (int page) {
		// The page is saved before the scene loads, since the opened page comes from the saved
		// value.
		DataHolder.getInstance().saveCurrentBlock(page);
		Application.LoadLevel("Levels");
		Host.Frames(2);
		return TheGame.Find<BlockSwiper>();
	}

	static Transform Button (int level) {
		return GameObject.Find("Level" + level).transform;
	}

	[Fact]
	public void TappingAnOpenLevelStartsItBehindTheStartBoard () {
		TheGame.NewInstall();
		Open(1);
		Program.RunLevels("tap 1");
		ObjectsManager m = TheGame.Manager();
		Assert.Equal("PlayLevel", Application.loadedLevelName);
		Assert.Equal(1, m.levelInfo.number);
		Assert.Equal(MessageBoardController.BoardType.StartScreen, m.messageBoard.type);
	}

	[Fact]
	public void ButtonsShowTheSavedStarsAndALockedLevelStays () {
		TheGame.NewInstall();
		DataHolder.getInstance().updateStars(1, 3);
		Open(1);
		// Three stars saved for level 1 must light all three of its Gem1 to Gem3 children.
		Assert.Equal(3, Enumerable.Range(1, 3).Count(g => Button(1).FindChild("Gems").FindChild("Gem" + g).gameObject.activeSelf));
		Assert.False(Button(1).FindChild("Lock").gameObject.activeSelf);
		Assert.True(Button(2).FindChild("Lock").gameObject.activeSelf);
		Program.RunLevels("tap 2");
		Assert.Equal("Levels", Application.loadedLevelName);
		// A tap on locked level 2 stays on Levels and creates no game manager.
		Assert.Null(TheGame.Manager());
	}

	[Fact]
	public void ASwipeTurnsThePageAndPressesNoButton () {
		TheGame.NewInstall();
		BlockSwiper swiper = Open(0);
		Program.RunLevels("left");
		Assert.Equal(1, swiper.currentBlock);
		Assert.Equal(-18f, swiper.blocks.transform.position.x, 3);
		Assert.Equal("Levels", Application.loadedLevelName);
		Program.RunLevels("right");
		Assert.Equal(0, swiper.currentBlock);
		Assert.Equal("Levels", Application.loadedLevelName);
	}

	[Fact]
	public void TheFiftiethReleaseOnTheEggOpensEveryLevel () {
		TheGame.NewInstall();
		Open(1);
		DataHolder dh = DataHolder.getInstance();
		Program.RunLevels("egg 49");
		// Forty-nine releases leave level 2 locked; the fiftieth unlocks every level from 0 to
		// maxLevelNumber.
		Assert.True(dh.getLock(2));
		Program.RunLevels("egg 1");
		Assert.All(Enumerable.Range(0, dh.maxLevelNumber + 1), l => Assert.False(dh.getLock(l)));
	}
}
