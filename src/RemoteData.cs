/*
 * Holds one device's leaderboard state (the player's own entry, a pending edited entry, the
 * top-score list and a few flags) and keeps it in PlayerPrefs. save writes scalar keys plus text
 * forms of the entries built by getStrVal. load reads them back through setFromStrVal, first
 * writing cleaned defaults when no keys exist yet. An entry's text is its rank, its total score
 * and three length-prefixed strings for country, platform and name, all joined by single spaces.
 */
using System;
using UnityEngine;

public class RemoteData 
{
    /// <summary>
    /// The remote_scores array is sized from this value at construction, and loops here and in
    /// ScoreBoard and RemoteController run to it, assuming arrays of this length.
    /// </summary>
    public static int data_length = 20;
	public bool registered;
	public bool data_received;
	public int total_players;
	public DateTime remote_lastUpdate = new DateTime();
	public PlayerScoreInfo myInfo = null;
	public PlayerScoreInfo[] remote_scores = null;

    public PlayerScoreInfo myNewInfo = null;

    private static string separator = " ";	
	
	public RemoteData()
	{ 	
		registered = false;
		data_received = false;
        remote_lastUpdate = new DateTime(1, 1, 1, 0,0,0);
		myInfo = new PlayerScoreInfo();
        myNewInfo = new PlayerScoreInfo();
        total_players = 0;
        // On a first run clean empties this platform, and the parse of the saved entry leaves it
        // empty.
        myInfo.platform = "AND";
		remote_scores = new PlayerScoreInfo[data_length];
		for(int i = 0; i < data_length; i++)
		{ 
			remote_scores[i] = new PlayerScoreInfo();
		}
	}	
	
	public void load()
	{ 
		// On a first run every key is written from cleaned defaults, so the reads and parses below
		// always find their keys.
		if(! PlayerPrefs.HasKey("remote_registered") )
		{ 
			clean();
			save();
		}
		registered = PlayerPrefs.GetInt("remote_registered") > 0;
		data_received = PlayerPrefs.GetInt("remote_data_received") > 0;
		total_players = PlayerPrefs.GetInt("remote_total_players");
		// The date is kept as six colon-separated numbers, year through second, in the form that
		// save writes.
		string[] dateVars = PlayerPrefs.GetString("remote_lastUpdate").Split(new string[]{":"}, StringSplitOptions.RemoveEmptyEntries);
		remote_lastUpdate = new DateTime( int.Parse(dateVars[0]), int.Parse(dateVars[1]), int.Parse(dateVars[2]), int.Parse(dateVars[3]), int.Parse(dateVars[4]), int.Parse(dateVars[5]));
		string strVal = PlayerPrefs.GetString("remote_scores", string.Empty);
		setFromStrVal(remote_scores, strVal);
		strVal = PlayerPrefs.GetString("remote_scores_my");
		setFromStrVal(myInfo, strVal);
        myInfo.password = PlayerPrefs.GetString("remote_password");
	}
	
	public void clean()
	{ 
		registered = false;
		data_received = false;
		total_players = 0;
		remote_lastUpdate = new DateTime(1, 1, 1, 0,0,0);
		clean(myInfo);
		clean(myNewInfo);
		myInfo.password = string.Empty;
		for(int i = 0; i < data_length; i++)
		{ 
			clean(remote_scores[i]);
		}
	}
	
	private void clean(PlayerScoreInfo info)
	{ 
		info.country = string.Empty;
		info.platform = string.Empty;
		info.name = string.Empty;
		info.rank = 0;
		info.totalScore = 0;
		info.empty = true;
	}
	
	public void save()
	{ 
		PlayerPrefs.SetInt("remote_registered", registered?1:0);
		PlayerPrefs.SetInt("remote_data_received", data_received?1:0);
		PlayerPrefs.SetInt("remote_total_players", total_players);
		// For the default date of 1/1/0001 at midnight this writes "1:1:1:0:0:0".
		PlayerPrefs.SetString("remote_lastUpdate", string.Empty + remote_lastUpdate.Year + ":" + remote_lastUpdate.Month + ":" + remote_lastUpdate.Day + ":" + remote_lastUpdate.Hour + ":" + remote_lastUpdate.Minute + ":" + remote_lastUpdate.Second);
		PlayerPrefs.SetString("remote_scores", getStrVal(remote_scores));
		PlayerPrefs.SetString("remote_scores_my", getStrVal(myInfo));
        PlayerPrefs.SetString("remote_password", myInfo.password);
    }
	
	/// <summary>
	/// Writes the element count and then each entry, each preceded by one space.
	/// </summary>
	private string getStrVal(PlayerScoreInfo[] dataArray)
	{ 
		string res = string.Empty;
		res += string.Empty + dataArray.Length;
        
        for (int i = 0; i < dataArray.Length; i++)
		{
			PlayerScoreInfo current = dataArray[i];
			res += separator + getStrVal(current);
		}
		return res;
	}
	
	/// <summary>
	/// A named entry such as rank 1, score 900 becomes "1 900 2 DE 3 AND 8 Player 7". An entry
	/// marked empty keeps its rank and score but writes zero lengths with empty strings, giving "0
	/// 0 0  0  0 " for rank 0 and score 0.
	/// </summary>
	private string getStrVal(PlayerScoreInfo data)
	{ 
		string res = string.Empty;
		if(! data.empty)
		{ 
			res += data.rank + separator + data.totalScore + separator + data.country.Length +
				separator + data.country + separator + data.platform.Length + separator + data.platform +
				separator + data.name.Length + separator + data.name;
		}
		else
		{ 
			res += data.rank + separator + data.totalScore + separator + 0 +
				separator + string.Empty + separator + 0 + separator + string.Empty +
				separator + 0 + separator + string.Empty;
		}
		return res;
	}
	
	/// <summary>
	/// Reads the leading count and fills that many entries in order, passing the rest of the text
	/// from one entry to the next by ref; the count has to be no greater than the array length.
	/// </summary>
	public void setFromStrVal(PlayerScoreInfo[] dataArray, string strVal)
	{ 
		int nextStop = strVal.IndexOf(separator);
		int lenth = int.Parse(strVal.Substring(0, nextStop));
		strVal = strVal.Substring(nextStop + 1);
		
		for(int i = 0; i < lenth; i++)
		{ 
			PlayerScoreInfo current = dataArray[i];
			parseDataPiece(current, ref strVal);
		}	
	}
	
	public void setFromStrVal(PlayerScoreInfo data, string strVal)
	{ 
		parseDataPiece(data, ref strVal);
		if(data.name == null || data.name == string.Empty)
		{ 
			data.empty = true;
		}
		else
		{
			data.empty = false;
		}
	}
	
	/// <summary>
	/// Consumes one entry from the front of strVal. Each length field gives how many characters to
	/// take, and one more character is skipped for the following space. After the name that skip
	/// happens only if text remains, so the final entry may end right after its name. A length of
	/// zero keeps the field's previous value.
	/// </summary>
	private void parseDataPiece(PlayerScoreInfo current, ref string strVal)
	{ 
		int nextStop;
		nextStop = strVal.IndexOf(separator);
		current.rank = int.Parse(strVal.Substring(0, nextStop));
		strVal = strVal.Substring(nextStop + 1);
			
		nextStop = strVal.IndexOf(separator);
		current.totalScore = int.Parse(strVal.Substring(0, nextStop));
		strVal = strVal.Substring(nextStop + 1);
			
		nextStop = strVal.IndexOf(separator);
		int currentLen = int.Parse(strVal.Substring(0, nextStop));
		strVal = strVal.Substring(nextStop + 1);
		if(currentLen > 0)
		{ 
			current.country = strVal.Substring(0, currentLen);
		}	
		strVal = strVal.Substring(currentLen + 1);
			
		nextStop = strVal.IndexOf(separator);
		currentLen = int.Parse(strVal.Substring(0, nextStop));
		strVal = strVal.Substring(nextStop + 1);
		if(currentLen > 0)
		{ 
			current.platform = strVal.Substring(0, currentLen);
		}
		strVal = strVal.Substring(currentLen + 1);
			
		nextStop = strVal.IndexOf(separator);
		currentLen = int.Parse(strVal.Substring(0, nextStop));
		strVal = strVal.Substring(nextStop + 1);
		if(currentLen > 0)
		{ 
			current.name = strVal.Substring(0, currentLen);
		}
		if(strVal.Length > currentLen)
		{ 
			strVal = strVal.Substring(currentLen + 1);
		}
		// The empty flag follows the name alone, whatever the other fields hold.
		if(current.name != null && current.name.Length > 0)
		{ 
			current.empty = false;
		}
		else
		{ 
			current.empty = true;
		}
	}
}
