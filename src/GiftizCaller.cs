/*
 * Reports a completed mission only when level number 1 is won.
 */
using UnityEngine;

public class GiftizCaller 
{
	public static void onWin(LevelInfo levelInfo)
	{
		if (levelInfo.number == 1)
		{
			GiftizBinding.missionComplete();
		}
	}
}
