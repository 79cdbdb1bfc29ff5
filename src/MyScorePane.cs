/*
 * Fills the local player's leaderboard row: rank of total players, name, a bracketed country and
 * platform tag, and a total of the stored per-level highscores. initialize must run first, because
 * it records the starting heights of the text lines that the name layout later moves between.
 * alignName then picks a one-line or split name by its measured rendered width.
 */
using UnityEngine;

public class MyScorePane : MonoBehaviour {
	
	public int rankVal;
	public int totalPlayers;
	public string playerName;
	public string country;
	public string platform;
	public int totalScore;

	public TextMesh rank;
	public TextMesh name1;
	public TextMesh name2;
	public TextMesh CountryPlaform;
	public TextMesh score;
	public float maxNameWidth = 4.5f;
	float name1width;
	
	public RemoteController parent;

	float nameLine1Y;
	float nameLine2Y;
	float platfLineY; 

		
	// Use this for initialization
	void Start () {
	
	}
	
	public void initialize(RemoteController inParent)
	{
		parent = inParent;
		nameLine1Y = name1.transform.position.y;
		nameLine2Y = name2.transform.position.y;
		platfLineY = CountryPlaform.transform.position.y;
		parent.TransferMyInfo();
		platform = "AND";

        DataHolder dh = DataHolder.getInstance();
		totalScore = 0;
        if (dh != null)
        {
            // Levels 0 through maxLevelNumber are summed inclusive; without a DataHolder instance
            // the total stays 0.
            for (int i = 0; i <= dh.maxLevelNumber; i++)
            {
                totalScore += dh.getHighscore(i);
            }
        }
		updateAppearance();
	}
	
	public void updateAppearance()
	{
		rank.text = ((rankVal <= 0) ? "Rate: ?" : ("Rate: " + rankVal.ToString())) + " of " + totalPlayers.ToString();
		// A null or empty part shows as " ? ", e.g. a null country with platform AND gives "[ ?
		// |AND]".
		CountryPlaform.text = "[" + ((country == null || country == string.Empty)  ? " ? " : country) 
			+ "|" + ((platform == null || platform == string.Empty) ? " ? " : platform) + "]";
		// Thousands are grouped with commas; a score below 10 shows as one digit, e.g. "0" or "5".
		score.text = totalScore.ToString("#,0");
		alignName();
	}
	
	public void alignName()
	{
		name1.text = playerName;
		Bounds nameBounds = name1.renderer.bounds;
		name1width = nameBounds.size.x;
		if (name1width > maxNameWidth)
		{
			setSplitName();
		}
		else
		{
			setOneLineName();
		}
	}
	
	private void setOneLineName()
	{
		Vector3 position = name1.transform.position;
		// One line is centred between both name heights, and the country line moves halfway toward
		// the hidden name2's height.
		position.y = (nameLine1Y + nameLine2Y) * 0.5f;
		name1.transform.position = position;
		name2.gameObject.SetActive(false);

		position = CountryPlaform.transform.position;
		position.y = (platfLineY + nameLine2Y) * 0.5f;
		CountryPlaform.transform.position = position;
	}
	
	private void setSplitName()
	{
		Vector3 position = name1.transform.position;
		position.y = nameLine1Y;
		name1.transform.position = position;
		position = name2.transform.position;
		position.y = nameLine2Y;
		name2.transform.position = position;
		position = CountryPlaform.transform.position;
		position.y = platfLineY;
		CountryPlaform.transform.position = position;
		
		name2.gameObject.SetActive(true);
		name1.text = getShortenedName();
		// name2 gets the rest after the fitted prefix.
		name2.text = playerName.Substring(name1.text.Length);
	}
	
	private string getShortenedName()
	{
		int iter = playerName.Length;
		// Tries prefixes from one character short of the full name downward and keeps the first
		// narrower than maxNameWidth; name1 is left showing it.
		for (int i = iter - 1; i >= 0; i--)
		{
			name1.text = playerName.Substring(0, i);
			if (name1.renderer.bounds.size.x < maxNameWidth)
			{
				return name1.text;
			}
		}
		return playerName.Substring(0, 10);
	}
}
