using UnityEngine;

[System.Serializable]
public class EnemyInfo
{
	public enum EnemyType { Simple, SimpleSquare, Snake, Bomber, RoundBomber };

	public EnemyType type;
	public Vector2 initialPosition;
	public Vector2 initialSpeed;
}
