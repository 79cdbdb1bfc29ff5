// Stand-in for the reward service: its button stays invisible.
using UnityEngine;

public class GiftizBinding
{
	public enum GiftizButtonState { Invisible, Naked, Badge, Warning }

	public static GiftizButtonState giftizButtonState = GiftizButtonState.Invisible;

	public static void buttonClicked ()
	{
		Debug.Log("Reward service: button clicked");
	}

	public static void missionComplete ()
	{
		Debug.Log("Reward service: mission complete");
	}
}
