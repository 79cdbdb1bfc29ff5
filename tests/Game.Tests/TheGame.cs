using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as a new install, on a data folder of its own, through the example's host.
static class TheGame {
	public static void NewInstall () {
		Program.Setup(Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
	}

	// The level as its button on the level select starts it: the Start board first.
	public static ObjectsManager Play (int level, string script = "") {
		Program.StartLevel(level);
		Program.Run(script);
		return Manager();
	}

	public static ObjectsManager Manager () {
		return Program.Manager();
	}

	public static T Find<T> () where T : Component {
		return Host.AllObjects().Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
	}
}
