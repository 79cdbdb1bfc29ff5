/*
 * Serializable record of one acid: its kind and its starting position.
 */
using UnityEngine;

[System.Serializable]
public class AcidInfo
{
	public enum AcidType { ExtraSmall, Small, Vertical, Horizontal, Large, Mine };

	public AcidType type;
	public Vector2 initialPosition;
}
