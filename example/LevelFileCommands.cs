using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

// The level maker's calls: save the level on screen as a custom level file, load one back into the scene.
static partial class Program {
	// save-level LEVEL NAME: the level as play starts it, saved to custlvls/NAME.xml.
	static int SaveLevel (string[] args) {
		ObjectsManager m = StartLevel(int.Parse(args[0]));
		bool saved = new LevelMap().Save(m, args[1], false);
		FileInfo file = new FileInfo(Path.Combine(Application.dataPath, "custlvls", args[1] + ".xml"));
		Console.WriteLine("saved " + saved + ": " + file.FullName + "  " + (file.Exists ? file.Length + " bytes" : "missing"));
		return saved ? 0 : 1;
	}

	// load-level NAME: level 1 on screen, then custlvls/NAME.xml read, the objects cleared and rebuilt from it.
	static int LoadLevel (string[] args) {
		ObjectsManager m = StartLevel(1);
		LevelMap map = new LevelMap();
		bool loaded = map.Load(args[0], m, false);
		Console.WriteLine("loaded " + loaded);
		if (loaded) {
			m.forceClearEditor();
			m.forceRestoreFromMap(map);
		}
		PrintObjects(m);
		return loaded ? 0 : 1;
	}

	public static void PrintObjects (ObjectsManager m) {
		LevelInfo li = m.levelInfo;
		Console.WriteLine("info: number " + li.number + "  reach " + li.reachPercent + "%  lives " + li.initialLives + "  time " + li.lifeTime
			+ "  gems " + li.score_gem1 + "/" + li.score_gem2 + "/" + li.score_gem3);
		foreach (PathOfNodes p in m.fillerPaths.GetComponentsInChildren<PathOfNodes>()) {
			Console.WriteLine("field " + string.Join(" ", Ring(p).Select(v => Fmt(v))));
		}
		foreach (PathOfNodes p in m.holePaths.GetComponentsInChildren<PathOfNodes>()) {
			Console.WriteLine("hole " + string.Join(" ", Ring(p).Select(v => Fmt(v))));
		}
		foreach (EnemyController e in m.enemies.GetComponentsInChildren<EnemyController>()) {
			Console.WriteLine("enemy at " + Fmt(e.transform.position) + "  speed " + Fmt(e.initialSpeed));
		}
		foreach (BonusController b in m.bonuses.GetComponentsInChildren<BonusController>()) {
			Console.WriteLine("bonus " + b.type + " at " + Fmt(b.initialPosition));
		}
		foreach (CrystalController c in m.crystals.GetComponentsInChildren<CrystalController>().Where(c => c.name.EndsWith("FIRST"))) {
			Console.WriteLine("crystals " + c.teleColor + " " + Fmt(c.transform.position) + " <-> " + Fmt(c.twin.transform.position));
		}
		Console.WriteLine("player at " + Fmt(m.player.transform.position));
	}

	// The ring's node positions from begin round to it.
	public static List<Vector3> Ring (PathOfNodes p) {
		List<Vector3> ring = new List<Vector3>();
		PathNode n = p.begin;
		do {
			ring.Add(n.transform.position);
			n = n.nextNode;
		} while (n != null && n != p.begin);
		return ring;
	}
}
