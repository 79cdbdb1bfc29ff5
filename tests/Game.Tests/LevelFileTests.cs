/*
 * Checks that a level saved to a file and loaded back rebuilds the objects printed on screen. It
 * also checks that loading a missing file fails, logs an exception and leaves the scene as it was.
 */
using System;
using System.IO;
using Xunit;

public class LevelFileTests {
	// What the example's load-level prints of the objects on screen.
	static string Shown (ObjectsManager m) {
		StringWriter w = new StringWriter();
		// Console output is redirected only around the print and then restored, so the returned
		// text holds only the object list.
		TextWriter o = Console.Out;
		Console.SetOut(w);
		Program.PrintObjects(m);
		Console.SetOut(o);
		return w.ToString();
	}

	[Fact]
	public void AShippedLevelSavedAndLoadedBackRebuildsTheSameObjects () {
		TheGame.NewInstall();
		ObjectsManager m = TheGame.Play(5);
		string shipped = Shown(m);
		Assert.True(new LevelMap().Save(m, "five", false));
		m = TheGame.Play(1);
		LevelMap map = new LevelMap();
		Assert.True(map.Load("five", m, false));
		Assert.All(map.enemies, e => Assert.Equal(EnemyInfo.EnemyType.Simple, e.type));
		m.forceClearEditor();
		m.forceRestoreFromMap(map);
		Assert.Equal(shipped, Shown(m));
		Assert.Contains("crystals Red", shipped);
	}

	[Theory]
	[InlineData("nosuch", false)]
	[InlineData("level099", true)]
	public void AMissingLevelIsLoggedAndLeavesTheObjects (string name, bool isMainLevel) {
		TheGame.NewInstall();
		ObjectsManager m = TheGame.Play(1);
		string before = Shown(m);
		StringWriter log = new StringWriter();
		TextWriter e = Console.Error;
		Console.SetError(log);
		LevelMap map = new LevelMap();
		bool loaded = map.Load(name, m, isMainLevel);
		// Standard error is restored before the asserts, so a failing assert leaves the console as
		// it was.
		Console.SetError(e);
		Assert.False(loaded);
		Assert.Contains("Exception", log.ToString());
		Assert.Empty(map.fieldPaths);
		Assert.Equal(before, Shown(m));
	}
}
