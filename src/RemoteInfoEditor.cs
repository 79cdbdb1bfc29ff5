/*
 * Backs the player-info editing screen: it loads RemoteData, shows the stored name and country,
 * and owns the connector for the update request. RemoteInfoEditorButtonActions writes the edited
 * name into data.myNewInfo and starts the request. The reply comes back through Update,
 * ProcessUserUpdate adopts the new name and saves it, and the callback loads the TopPlayers scene.
 */
using UnityEngine;

public class RemoteInfoEditor : MonoBehaviour {

    public RemoteData data;
    public RemoteConnector connector;
    public TempMesageController tempMsg;
    public TextMesh nameTxt;
    public TextMesh country;
    public GameObject nameGO;
    public GameObject countryGO;

    /// <summary>
    /// Filled in by RemoteConnector.SendRequest when UpdateUser starts a request.
    /// </summary>
    public RemoteConnector.ProcessResponce currentProcessor = null;
    public RemoteConnector.ResponseCallback currentCallback = null;

    void Start()
    {
        data = new RemoteData();
        data.load();
        connector.initialize(this);
        updateScreenInfo();
    }

    /// <summary>
    /// Polls as RemoteController does: the reply is handled on the main thread, then the flag is
    /// cleared; here no callback starts another request.
    /// </summary>
    void Update()
    {
        if (connector.requestComplete)
        {
            if (connector.error != null && connector.error != string.Empty)
            {
                ShowError(connector.error);
            }
            else
            {
                string processMsg = currentProcessor(connector.responseStr);
                if (processMsg != null && processMsg != string.Empty)
                {
                    ShowError(processMsg);
                }
                else if (currentCallback != null)
                {
                    currentCallback();
                }
            }
            connector.requestComplete = false;
        }
    }

    public void ShowRemoteData()
    {
        Application.LoadLevel("TopPlayers");
    }

    /// <summary>
    /// Leaves the name field and the edit buttons hidden, as SendUpdate left them; unlike
    /// RemoteController.ShowError, it always enables the panel's button.
    /// </summary>
    public void ShowError(string errorMsg)
    {
        tempMsg.setText("OOPS, AN ERROR APPEARED", errorMsg, false);
        tempMsg.setButtonEnabled(true);
    }

    private void updateScreenInfo()
    {
        nameTxt.text = data.myInfo.name;
        string countryVal = data.myInfo.country;
        
        // A null or empty country shows as a question mark.
        if (countryVal == null || countryVal == string.Empty)
        {
            country.text = "?";
        }
        else
        {
            country.text = countryVal;
        }
    }

    /// <summary>
    /// On an exact "OK" the pending name in myNewInfo becomes the player's name and is saved, so
    /// later requests send it as username.
    /// </summary>
    public string ProcessUserUpdate(string responce)
    {
        if (responce.Equals("OK"))
        {
            try
            {
                data.myInfo.name = data.myNewInfo.name;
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
            // Drops "ERROR" and one separator character; a bare "ERROR" tells no reason.
            return responce.Length > 6 ? responce.Remove(0, 6) : "SERVER ERROR.";
        }
        return "SERVER ERROR.";
    }
}
