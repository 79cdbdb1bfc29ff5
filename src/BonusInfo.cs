/*
 * Serializable record of one bonus: its type and its position.
 */
using UnityEngine;

[System.Serializable]
public class BonusInfo
{
	public BonusController.BonusType type;
	public Vector2 position;
}
