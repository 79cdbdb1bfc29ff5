/*
 * Runs the watch command: it starts the numbered level, runs the script steps the way menu does,
 * and prints the play state after each step, ending with PrintLevel. PrintWatch reads everything
 * through the ObjectsManager: the marker, the timer, the score, the enemies with their velocities
 * and snake bodies, pickups, acids, crystals, the effects shown, sounds playing and the message
 * board.
 */
using System;
using System.Linq;
using UnityEngine;

// watch LEVEL SCRIPT: plays as play does and prints, after each step, the marker, its lives and the pickups.
static partial class Program {
	static int Watch (string[] args) {
		// The first argument is parsed as the level number, and everything after it is the script.
		StartLevel(int.Parse(args[0]));
		string[] steps = args.Skip(1).SelectMany(a => a.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries)).ToArray();
		for (int i = 0; i < steps.Length; i++) {
			// As in Menu, "wait" and "press" take the next word with them, and every other word is
			// a step on its own.
			string s = steps[i].ToLowerInvariant() == "wait" || steps[i].ToLowerInvariant() == "press" ? steps[i] + " " + steps[++i] : steps[i];
			Run(s);
			PrintWatch();
		}
		PrintLevel();
		return 0;
	}

	static void PrintWatch () {
		ObjectsManager m = Manager();
		// Without a manager, for example once a step has left the level, PrintLevel reports
		// instead.
		if (m == null) {
			PrintLevel();
			return;
		}
		PlayerController p = m.player;
		// While dizzy, the remaining dizzy time prints, and the marker's material alpha shows
		// whether it is blinking out.
		Console.WriteLine("  t " + Time.time.ToString("0.00") + "  " + m.state + "  lives " + p.lives + (p.dizzy ? "  dizzy " + p.dizzyTime.ToString("0.00") + " " + (p.renderer.material.color.a > 0 ? "shown" : "hidden") : "")
			+ "  at " + Fmt(p.transform.position) + " " + p.movingDirection + "  speed " + p.pathSpeed + (p.attackable ? "  attackable" : "") + (m.cutPath.gameObject.activeSelf ? "  cut nodes " + m.cutPath.length : "")
			+ "  timer " + m.timer.getThisTimeStr() + " alert " + m.timer.getAlertLevel() + "  score " + m.levelInfo.current_score + "  " + m.levelInfo.current_percentage.ToString("0.0") + "%");
		Console.WriteLine("    enemies " + string.Join(" ", m.enemies.GetComponentsInChildren<EnemyController>().Select(e => e.name + Fmt(e.transform.position) + "v" + Fmt(e.rigidbody2D.velocity)
			+ (e.GetComponent<SnakeController>() ? " body" + string.Join("", Enumerable.Range(0, e.transform.childCount).Select(i => Fmt(e.transform.GetChild(i).position))) : "")))
			+ "  bonuses " + string.Join(" ", m.bonuses.GetComponentsInChildren<BonusController>().Select(b => b.tag + Fmt(b.transform.position))) + " pool " + m.bonusPool.avaialble);
		Console.WriteLine("    acids " + string.Join(" ", m.acids.GetComponentsInChildren<AcidController>().Select(a => a.type + Fmt(a.initialPosition))) + "  bubbles " + Count<BubbleController>(m.bubbles)
			+ "  crystals " + string.Join(" ", m.crystals.GetComponentsInChildren<CrystalController>().Select(c => Fmt(c.transform.position) + (c.charging ? " grey" : ""))));
		// The shown line gathers active popups, explosions and dust blows, plus the clips that the
		// SFX object's audio sources are playing.
		Console.WriteLine("    shown: " + string.Join(" ", m.popups.GetComponentsInChildren<PopupMsgController>().Select(x => "popup '" + x.line.text + "'")
			.Concat(m.explosions.GetComponentsInChildren<ExplosionController>().Select(x => "explosion" + Fmt(x.transform.position)))
			.Concat(m.dustblows.GetComponentsInChildren<DustBlowController>().Select(x => "dust" + Fmt(x.transform.position)))
			.Concat(GameObject.Find("SFX").GetComponents<AudioSource>().Where(a => a.isPlaying).Select(a => "sound " + a.clip.name)))
			+ "  board " + (m.messageBoard.gameObject.activeSelf ? m.messageBoard.type.ToString() : "hidden"));
	}
}
