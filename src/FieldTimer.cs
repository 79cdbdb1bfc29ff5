using UnityEngine;

/// <summary>
/// Counts the level's time down while running; running out costs the player a life.
/// </summary>
public class FieldTimer : MonoBehaviour {

	public float initialTime;
	public PlayerController player;
	float time;
	bool running;

	void FixedUpdate () {
		if (!running) {
			return;
		}
		time -= Time.fixedDeltaTime;
		if (time <= 0) {
			// Stopped before decreaseLives, which restarts the timer while lives are left.
			time = 0;
			running = false;
			player.decreaseLives(1);
		}
	}

	public void startTimer(float inTime) {
		time = inTime;
		running = true;
	}

	public void pause() {
		running = false;
	}

	public void resume() {
		running = true;
	}

	public void addTime(float delta) {
		time += delta;
	}

	/// <summary>
	/// Whole seconds left, rounded up, as m:ss; 75.3 s gives "1:16".
	/// </summary>
	public string getThisTimeStr() {
		int seconds = Mathf.CeilToInt(time);
		return (seconds / 60) + ":" + (seconds % 60).ToString("00");
	}

	/// <summary>
	/// 0 above ten seconds, then one more per second: "0:10" gives 1, "0:01" and "0:00" give 10.
	/// </summary>
	public int getAlertLevel() {
		int seconds = Mathf.CeilToInt(time);
		if (seconds > 10) {
			return 0;
		}
		return Mathf.Min(11 - seconds, 10);
	}
}
