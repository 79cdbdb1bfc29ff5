using UnityEngine;

/// <summary>
/// A lesson action at its time: a point (hand, message or listen value) and two lines of text.
/// </summary>
public class ScenarioPoint
{
	public float atTime;
	public string actionName;
	public Vector2 vectorInfo;
	public string line1;
	public string line2;

	public ScenarioPoint(float inAtTime, string inActionName, float x, float y, string inLine1, string inLine2)
	{
		atTime = inAtTime;
		actionName = inActionName;
		vectorInfo = new Vector2(x, y);
		line1 = inLine1;
		line2 = inLine2;
	}
}
