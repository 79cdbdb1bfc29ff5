/*
 * Drives the leaderboard screen. On start it loads the saved RemoteData, prepares the score pane
 * and the board, and then either submits the score of a registered player or creates a new user,
 * which starts the connector's request chain. Each reply reaches Update on the main thread. Update
 * runs the stored processor to parse the reply into RemoteData and, when that returns no message,
 * the stored callback, which starts the next request or finally shows the data. Any error text
 * replaces the board with a message panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class RemoteController : MonoBehaviour 
{
	public RemoteConnector connector;

	public RemoteData data;
    public ScoreBoard board;
    public MyScorePane myScore;

    public TempMesageController tempMessage;

    public GameObject boardGO;
    public GameObject myScoreGO;

    /// <summary>
    /// Set by RemoteConnector.SendRequest before each request starts; Update calls currentProcessor
    /// without a null check.
    /// </summary>
    public RemoteConnector.ProcessResponce currentProcessor = null;
    public RemoteConnector.ResponseCallback currentCallback = null;

	void Start () 
	{
        // The message panel stays up with its button off until ShowRemoteData or ShowError
        // replaces it.
        tempMessage.gameObject.SetActive(true);
        tempMessage.setText("CONNECTING", string.Empty, true);
        tempMessage.setButtonEnabled(false);
        data = new RemoteData();
        // The data must be loaded before the pane and the board initialize, because
        // ScoreBoard.initialize copies data.remote_scores through TransferInfoLines.
        data.load();

        myScore.initialize(this);
        board.initialize(this);

        connector.initialize(this);

        // A registered player already has a name and password, so the chain starts at score
        // submission and skips user creation.
        if (data.registered)
        {
            connector.SubmitScore();
        }
        else
        {
            connector.CreateUser();
        }
	}

	void Update () 
	{
        // Polls the flag that FinishWebRequest sets on a worker thread. The flag is cleared before
        // handling so that each reply is processed once and the next request may set it again.
        if (connector.requestComplete)
        {
            connector.requestComplete = false;
            // A transport error is shown directly, and the processor is not run.
            if (connector.error != null && connector.error != String.Empty)
            {
                ShowError(connector.error);
            }
            else
            {
                // A non-empty result from the processor is an error message; only an empty one
                // lets the chain go on.
                string processMsg = currentProcessor(connector.responseStr);
                if (processMsg != null && processMsg != String.Empty)
                {
                    ShowError(processMsg);
                }
                else if (currentCallback != null)
                {
                    currentCallback();
                }
            }
        }
	}

    public void ShowRemoteData()
    {
        setMyInfo();
        setInfoLines();

        tempMessage.gameObject.SetActive(false);
        boardGO.SetActive(true);
        board.available = true;
        myScoreGO.SetActive(true);
    }

    /// <summary>
    /// Hides the board and the pane. The panel's button is enabled only when top-score data was
    /// received at some point, in this session or a saved one.
    /// </summary>
    public void ShowError(string error)
    {
        boardGO.SetActive(false);
        myScoreGO.SetActive(false);

        tempMessage.gameObject.SetActive(true);

        tempMessage.setText("OOPS, AN ERROR APPEARED", error, false);

        if (data.data_received)
        {
            tempMessage.setButtonEnabled(true);
        }
    }

    private void setMyInfo()
	{
        this.TransferMyInfo();
        myScore.updateAppearance();
    }

    public void TransferMyInfo()
    {
        myScore.playerName = data.myInfo.name;
        myScore.rankVal = data.myInfo.rank;
        myScore.totalPlayers = data.total_players;
        myScore.country = data.myInfo.country;
    }

    void setInfoLines()
	{
        this.TransferInfoLines();  
		board.updatelines();
    }

    /// <summary>
    /// Copies all data_length entries into the board lines, numbers them 1 to data_length by
    /// position and marks each as not empty, whatever the source entry's empty flag says.
    /// </summary>
    public void TransferInfoLines()
	{
       for(int i = 0; i < RemoteData.data_length; i++)
		{ 
			board.infoLines[i].copyFrom(data.remote_scores[i]);
			board.infoLines[i].empty = false;
            board.infoLines[i].rank = i + 1;
		}
	}

    /// <summary>
    /// Collects each distinct character once, in first-seen order, and asks the font to render them
    /// into its texture; "AABC" requests "ABC".
    /// </summary>
    public void PreComputeString(string data, Font font)
	{
        List<char> chars = new List<char>();
        char[] charList = data.ToCharArray();
        string dataToPrepare = string.Empty;
        foreach (char c in charList)
        {
            if (!chars.Contains(c))
            {
                chars.Add(c);
                dataToPrepare += c;
            }
        }
        font.RequestCharactersInTexture(dataToPrepare);
    }
	
    /// <summary>
    /// Expects the new user id in square brackets. A reply of "[42]" names the player "Player 42",
    /// marks them registered and saves, which also stores the password set when the request was
    /// built.
    /// </summary>
    public string ProcessNewUser(string responce){
        if (responce.StartsWith("[") && responce.EndsWith("]"))
        {
            try
            {
                string id = responce.Substring(1, responce.Length - 2);
                data.myInfo.empty = false;
                data.myInfo.name = "Player " + id;
                data.registered = true;
                data.save();
            }
            catch (UnityEngine.UnityException)
            {
                return "EXCEPTION IN GAME.";
            }
            return string.Empty;
        }
        else if (responce.StartsWith("ERROR"))
        {
            // Drops "ERROR" plus one separator character (6 in total). A bare "ERROR" tells no reason.
            return responce.Length > 6 ? responce.Remove(0, 6) : "SERVER ERROR.";
        }
        return "SERVER ERROR.";
    }

    public string ProcessScoreSubmission(string responce)
    {
        // Only an exact "OK" counts as success; the save then keeps the totalScore that
        // prepareDataInURL raised.
        if (responce.Equals("OK"))
        {
            try
            {
                data.save();
            }
            catch (UnityEngine.UnityException)
            {
                return "EXCEPTION IN GAME.";
            }
            return string.Empty;
        }
        else if (responce.StartsWith("ERROR"))
        {
            return responce.Length > 6 ? responce.Remove(0, 6) : "SERVER ERROR.";
        }
        return "SERVER ERROR.";
    }

    public string ProcessUserInfo(string responce)
    {
        // A reply for this player ends with the stored name, which is the last field of the format
        // that updateMyPlayerInfo parses.
        if (responce.EndsWith(data.myInfo.name))
        {
            try
            {
                updateMyPlayerInfo(responce);
                data.save();
            }
            catch (Exception)
            {
                return "EXCEPTION IN GAME.";
            }
            return string.Empty;
        }
        else if (responce.StartsWith("ERROR"))
        {
            return responce.Length > 6 ? responce.Remove(0, 6) : "SERVER ERROR.";
        }
        return "SERVER ERROR.";
    }

    public string ProcessTopScore(string responce)
    {
        // Anything not starting with ERROR is parsed as the score list; parse failures and save
        // failures alike become EXCEPTION IN GAME.
        if (!responce.StartsWith("ERROR"))
        {
            try
            {
                data.setFromStrVal(data.remote_scores, responce);
                data.data_received = true;
                data.remote_lastUpdate = DateTime.UtcNow;
                data.save();
            }
            catch (Exception)
            {
                return "EXCEPTION IN GAME.";
            }
            return string.Empty;
        }
        else if (responce.StartsWith("ERROR"))
        {
            return responce.Length > 6 ? responce.Remove(0, 6) : "SERVER ERROR.";
        }
        return "SERVER ERROR.";
    }

    /// <summary>
    /// Parses a rank and a player count, then three fields for country, platform and name, each
    /// written as its length, a space and the text, so names may contain spaces. "3 150 2 DE 3 AND
    /// 8 Player 7" gives rank 3, 150 players, country DE, platform AND and name "Player 7".
    /// </summary>
    public void updateMyPlayerInfo(string strVal)
    {
        string separator = " ";

        int nextStop = strVal.IndexOf(separator);
        data.myInfo.rank = int.Parse(strVal.Substring(0, nextStop));
        strVal = strVal.Substring(nextStop + 1);

        nextStop = strVal.IndexOf(separator);
        data.total_players = int.Parse(strVal.Substring(0, nextStop));
        strVal = strVal.Substring(nextStop + 1);

        nextStop = strVal.IndexOf(separator);
        int currentLen = int.Parse(strVal.Substring(0, nextStop));
        strVal = strVal.Substring(nextStop + 1);
        // A length of zero keeps the old value instead of clearing it.
        if (currentLen > 0)
        {
            data.myInfo.country = strVal.Substring(0, currentLen);
        }
        strVal = strVal.Substring(currentLen + 1);

        nextStop = strVal.IndexOf(separator);
        currentLen = int.Parse(strVal.Substring(0, nextStop));
        strVal = strVal.Substring(nextStop + 1);
        if (currentLen > 0)
        {
            data.myInfo.platform = strVal.Substring(0, currentLen);
        }
        strVal = strVal.Substring(currentLen + 1);

        nextStop = strVal.IndexOf(separator);
        currentLen = int.Parse(strVal.Substring(0, nextStop));
        strVal = strVal.Substring(nextStop + 1);
        if (currentLen > 0)
        {
            data.myInfo.name = strVal.Substring(0, currentLen);
        }
        // The name may be the last thing in the reply, so the skip over a trailing space happens
        // only when text remains.
        if (strVal.Length > currentLen)
        {
            strVal = strVal.Substring(currentLen + 1);
        }
        data.myInfo.empty = false;
    }
}
