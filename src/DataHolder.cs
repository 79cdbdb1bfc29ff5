/*
 * Awake stores the instance that getInstance returns and keeps the object through scene loads, so
 * every scene reaches the same holder; before that Awake runs, getInstance returns null. Awake
 * also reads the sound flags and the page from PlayerPrefs, and their setters write back and save
 * at once. Per-level progress lives under keys made of a word plus the level number.
 */
using UnityEngine;

/// <summary>
/// The one object kept through every scene: the level to play, the sound settings and the
/// progress saved in PlayerPrefs.
/// </summary>
public class DataHolder : MonoBehaviour
{
	public string levelPrefix = "level";
	public int levelToLoad;
	public bool showStartInfo;
	public int currentBlock;
	public int restartCount;
	public int maxLevelNumber = 5;
	public bool playMusic;
	public bool playSFX;
	public BG_AudioPlayer audioPlayer;

	static DataHolder instance;

	public static DataHolder getInstance ()
	{
		return instance;
	}

	void Awake ()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
		// A stored value above zero means on; a missing key reads as 1, so sound starts on.
		playMusic = PlayerPrefs.GetInt("playMusic", 1) > 0;
		playSFX = PlayerPrefs.GetInt("playSFX", 1) > 0;
		loadCurrentBlock();
	}

	public void saveSoundSettings (string key, bool on)
	{
		// Any key other than playMusic switches the effects flag, yet the key given is what gets
		// stored.
		if (key == "playMusic")
			playMusic = on;
		else
			playSFX = on;
		PlayerPrefs.SetInt(key, on ? 1 : 0);
		save();
	}

	public int loadCurrentBlock ()
	{
		currentBlock = PlayerPrefs.GetInt("currentBlock", 0);
		return currentBlock;
	}

	public void saveCurrentBlock (int block)
	{
		currentBlock = block;
		PlayerPrefs.SetInt("currentBlock", block);
		save();
	}

	public int getHighscore (int level)
	{
		return PlayerPrefs.GetInt("highscore" + level, 0);
	}

	// Highscores and stars only ever rise.
	public void updateHighscore (int level, int score)
	{
		// For example, 500 over a stored 300 replaces it, while 200 leaves 300.
		if (score > getHighscore(level))
			PlayerPrefs.SetInt("highscore" + level, score);
	}

	public int getStars (int level)
	{
		return PlayerPrefs.GetInt("stars" + level, 0);
	}

	public void updateStars (int level, int stars)
	{
		if (stars > getStars(level))
			PlayerPrefs.SetInt("stars" + level, stars);
	}

	// Levels 0 and 1 are open from the start.
	public bool getLock (int level)
	{
		// Level 2 with no stored key reads 1, so it is locked; level 1 reads 0, so it is open.
		return PlayerPrefs.GetInt("lock" + level, level > 1 ? 1 : 0) > 0;
	}

	public void updateLock (int level, bool locked)
	{
		// Unlike the sound and page setters, this and the other update methods do not call save.
		PlayerPrefs.SetInt("lock" + level, locked ? 1 : 0);
	}

	public int getTotalWins ()
	{
		return PlayerPrefs.GetInt("totalWins", 0);
	}

	public int getTotalLosses ()
	{
		return PlayerPrefs.GetInt("totalLosses", 0);
	}

	public void updateWinLoss (int win, int loss)
	{
		PlayerPrefs.SetInt("totalWins", getTotalWins() + win);
		PlayerPrefs.SetInt("totalLosses", getTotalLosses() + loss);
	}

	public void save ()
	{
		PlayerPrefs.Save();
	}

	public void PlayClip (int index)
	{
		audioPlayer.PlayClip(index);
	}

	public void PlaySFXSound (int index)
	{
		audioPlayer.PlaySFX(index);
	}

	// Wipes the progress; the sound settings, the page and the leaderboard registration stay.
	public void clear ()
	{
		// The bound is inclusive, so levels 0 through maxLevelNumber are reset, each lock to
		// getLock's default.
		for (int i = 0; i <= maxLevelNumber; i++)
		{
			PlayerPrefs.SetInt("highscore" + i, 0);
			PlayerPrefs.SetInt("stars" + i, 0);
			updateLock(i, i > 1);
		}
		PlayerPrefs.SetInt("totalWins", 0);
		PlayerPrefs.SetInt("totalLosses", 0);
		save();
	}
}
