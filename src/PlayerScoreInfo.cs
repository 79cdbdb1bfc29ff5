/*
 * Holds one leaderboard row's data and pushes it to an optional ScoreLineController; a new
 * instance is empty, with rank and score 0.
 */
using UnityEngine;

public class PlayerScoreInfo  {
	
	public string name;
	public string country;
	public string platform;
	public string password;
	
	public bool empty;
	
	public int rank;
	public int totalScore;
	
	public ScoreLineController controller;
	
	public PlayerScoreInfo()
	{
		name = string.Empty;
		country = string.Empty;
		platform = string.Empty;
		password = string.Empty;
		
		rank = 0;
		totalScore = 0;
		
		 empty = true;
	}
	
	public void copyFrom ( PlayerScoreInfo psi )
	{
		// Everything but password and controller is copied, so the target keeps its own view.
		name = psi.name; 
		country = psi.country;
		platform = psi.platform;
		empty = psi.empty;
		
		rank = psi.rank;
		totalScore = psi.totalScore;
	}
	
	public void updateController()
	{
		if (controller == null)
		{
			return;
		}
		if (empty)
		{
			controller.setEmpty(rank);
		}
		else
		{
			controller.setData(rank, name, country, platform, totalScore);
		}
	}
}
