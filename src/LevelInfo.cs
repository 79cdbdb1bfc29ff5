/*
 * Per-level settings stored in the level XML, plus runtime score fields that XmlIgnore keeps out
 * of the file. CopyFrom copies every serialized setting but leaves the target's current score,
 * percentage and highscore unchanged.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;


[System.Serializable]
public class LevelInfo
{
	public int number;
	[XmlIgnore]
	public int current_score;
	[XmlIgnore]
	public float current_percentage;
	public float reachPercent;

	[XmlIgnore]
	public int highscore;
	public int initialLives;
	public int lifeTime;
	public int score_gem1;
	public int score_gem2;
	public int score_gem3;
	
	public LevelInfo(){	}

	public void CopyFrom(LevelInfo info)
	{
		this.number = info.number;
		this.reachPercent = info.reachPercent;
		this.initialLives = info.initialLives;
		this.lifeTime = info.lifeTime;
		this.score_gem1 = info.score_gem1;
		this.score_gem2 = info.score_gem2;
		this.score_gem3 = info.score_gem3;
	}
}
