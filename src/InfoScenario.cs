using System.Collections.Generic;

/// <summary>
/// One part of the lesson: points played in list order by their times, stopped at totalTime.
/// </summary>
public class InfoScenario
{
	public float totalTime;
	public List<ScenarioPoint> points;

	public void init()
	{
		points = new List<ScenarioPoint>();
	}

	public void addPoint(float atTime, string actionName, float x, float y, string line1, string line2)
	{
		points.Add(new ScenarioPoint(atTime, actionName, x, y, line1, line2));
	}
}
