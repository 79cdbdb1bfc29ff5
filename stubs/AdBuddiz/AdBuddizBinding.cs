// Stand-in for the second ad service: never has an ad ready.
using UnityEngine;

public class AdBuddizBinding
{
	public static bool IsReadyToShowAd ()
	{
		return false;
	}

	public static void ShowAd ()
	{
		Debug.Log("No ad ready");
	}
}
