/*
 * Sums saved per-level results into lifetime totals shown as text; drop clears the saved data and
 * shows the emptied totals.
 */
using UnityEngine;

public class TotalsController : MonoBehaviour {

	public TextMesh totalScore;
	public TextMesh totalGems;
	public TextMesh totalGemsGolden;
	public TextMesh totalGemsSilver;
	public TextMesh totalGemsBronze;
	public TextMesh totalWins;
	public TextMesh totalLosses;
	public TextMesh winLossPercent;

	void Start () {
		renew();
	}

	private void renew()
	{
		DataHolder data = DataHolder.getInstance();
		int totalScoreInt = 0;
		int goldenGems = 0;
		int silverGems = 0;
		int bronzeGems = 0;
		int losses = data.getTotalLosses();
		int wins = data.getTotalWins();
		// Levels 0 through maxLevelNumber inclusive are summed. A 3-star level counts one gem of
		// each color, 2 stars a bronze and a silver, 1 star a bronze, and other star counts add
		// nothing.
		for (int i=0;i<=data.maxLevelNumber;i++)
		{
			totalScoreInt+=data.getHighscore(i);
			int stars = data.getStars(i);
			switch (stars)
			{
				case 1:  bronzeGems++;  break;
				case 2:  bronzeGems++; silverGems++;  break;
				case 3:  bronzeGems++; silverGems++; goldenGems++;  break;
			}
		}

		totalScore.text = totalScoreInt.ToString();
		totalGems.text = (bronzeGems + silverGems + goldenGems).ToString();
		totalGemsBronze.text = bronzeGems.ToString();
		totalGemsSilver.text = silverGems.ToString();
		totalGemsGolden.text = goldenGems.ToString();
		totalWins.text = wins.ToString();
		totalLosses.text = losses.ToString();
		int gamesCount = wins+losses;
		if (gamesCount > 0)
		{
			// The ratio is rounded to one decimal: 2 wins and 1 loss give round(666.67)/10 = 66.7,
			// shown as "66.7 %"; with no games the text is "-", which avoids dividing by zero.
			float winLossPercentFloat = 
				Mathf.Round(1000f*wins/gamesCount)/10f;
			winLossPercent.text = winLossPercentFloat.ToString("0.0") + " %";
		}
		else
		{
			winLossPercent.text = "-";
		}
	}

	public void drop()
	{
		DataHolder data = DataHolder.getInstance();
		data.clear();
		renew();
	}

}
