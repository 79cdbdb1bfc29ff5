/*
 * Builds and sends the leaderboard HTTP requests and hands their replies back to whichever screen
 * owns the connector. One of the two initialize overloads binds it to a RemoteController or a
 * RemoteInfoEditor and to that owner's RemoteData. Each public request method goes through
 * SendRequest, which builds a query string from that data, stores a response processor and a
 * follow-up callback on the owner, and starts the request asynchronously. FinishWebRequest runs on
 * a worker thread, fills responseStr or error and raises requestComplete, which the owner's Update
 * polls on the main thread. For the controller, the callbacks chain user creation, score
 * submission, user info and top scores in that order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System.Security.Cryptography;

public class RemoteConnector : MonoBehaviour
{
    /// <summary>
    /// Turns a raw reply into an error message; a null or empty result means success, which is what
    /// the owners' Update methods check for.
    /// </summary>
    public delegate string ProcessResponce(string responce);
    /// <summary>
    /// Runs after a reply was processed without error, either to start the next request in a chain
    /// or to show the result.
    /// </summary>
    public delegate void ResponseCallback();

    /// <summary>
    /// Written by FinishWebRequest on a worker thread and read and cleared by the owner's Update;
    /// volatile so the main thread sees the write.
    /// </summary>
    public volatile bool requestComplete = false;
    /// <summary>
    /// Only one of parent and parentEditor is set by initialize; SendRequest uses parent when it is
    /// not null and otherwise parentEditor.
    /// </summary>
    public RemoteController parent = null;
    public RemoteInfoEditor parentEditor = null;

    private RemoteData data;

    private static Dictionary<string, int> at = null;
    /// <summary>
    /// FinishWebRequest writes error and responseStr before it sets requestComplete, so the owner
    /// reads them only after it has seen the flag.
    /// </summary>
    public string error = string.Empty;
    public string responseStr = string.Empty;

    public string serverURL = "https://leaderboard.example";
    /// <summary>
    /// Each path is also a case label in prepareDataInURL; a path with no matching case produces a
    /// query holding only the cur_time parameter.
    /// </summary>
    public string req_create_user = "/zonix/user/create";
    public string req_submit_score = "/zonix/score/update";
    public string req_update_user = "/zonix/user/update";
    public string req_get_score = "/zonix/score/info";
    public string req_get_userinf = "/zonix/user/info";
    
    public void initialize(RemoteController inController)
    {
        this.parent = inController;
        this.data = this.parent.data;
        initialize();
    }

    public void initialize(RemoteInfoEditor editor)
    {
        this.parentEditor = editor;
        this.data = parentEditor.data;
        initialize();
    }

    private void initialize()
    {
        // ServicePointManager's callback is process-wide, so it applies to every HTTPS request
        // made through that class, not only to this connector's.
        ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(validator);
    }

    /// <summary>
    /// Accepts a server certificate only when the TLS checks reported no policy errors.
    /// </summary>
    public static bool validator(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
    {
        return sslPolicyErrors == SslPolicyErrors.None;
    }

    /// <summary>
    /// Returns the query string for one request path, reading the shared RemoteData and, for user
    /// creation, writing to it. Each value is URL-escaped as UTF-8, and every query ends with a
    /// cur_time parameter holding the current UTC time.
    /// </summary>
    private string prepareDataInURL(string requestPath)
    {
        string requestStr = string.Empty;
        String unicode = "UTF-8";
        switch (requestPath)
        {
            case "/zonix/user/create":
                {
                    // The new password is stored in myInfo before sending; it reaches PlayerPrefs
                    // only when ProcessNewUser later calls data.save.
                    data.myInfo.password = generateRandomPassword();
                    requestStr += "user_pwd=" + WWW.EscapeURL(data.myInfo.password, Encoding.GetEncoding(unicode));
                    requestStr += "&username=" + WWW.EscapeURL("Player", Encoding.GetEncoding(unicode));
                    break;
                }
            case "/zonix/score/update":
                {
                    requestStr += "user_pwd=" + WWW.EscapeURL(data.myInfo.password, Encoding.GetEncoding(unicode));
                    requestStr += "&username=" + WWW.EscapeURL(data.myInfo.name, Encoding.GetEncoding(unicode));
                    requestStr += "&score_platform=" + WWW.EscapeURL(data.myInfo.platform, Encoding.GetEncoding(unicode));
                    // The total is raised first, so the submitted value is the larger of the
                    // stored total and the sum of the local high scores.
                    renewScore(data);
                    requestStr += "&total_score=" + WWW.EscapeURL("" + data.myInfo.totalScore, Encoding.GetEncoding(unicode));
                    // The three gem counts are always sent as 0.
                    requestStr += "&gems_1="+ WWW.EscapeURL("0", Encoding.GetEncoding(unicode));
                    requestStr += "&gems_2=" + WWW.EscapeURL("0", Encoding.GetEncoding(unicode));
                    requestStr += "&gems_3=" + WWW.EscapeURL("0", Encoding.GetEncoding(unicode));
                    break;
                }
            case "/zonix/user/update":
                {
                    requestStr += "user_pwd=" + WWW.EscapeURL(data.myInfo.password, Encoding.GetEncoding(unicode));
                    requestStr += "&username=" + WWW.EscapeURL(data.myInfo.name, Encoding.GetEncoding(unicode));
                    requestStr += "&new_username=" + WWW.EscapeURL(data.myNewInfo.name, Encoding.GetEncoding(unicode));
                    // Only the name changes; the new password, email and country are sent empty.
                    requestStr += "&new_user_pwd=" + WWW.EscapeURL(string.Empty, Encoding.GetEncoding(unicode));
                    requestStr += "&new_email=" + WWW.EscapeURL(string.Empty, Encoding.GetEncoding(unicode));
                    requestStr += "&new_country=" + WWW.EscapeURL(string.Empty, Encoding.GetEncoding(unicode));
                    break;
                }
            case "/zonix/score/info":
                {
                    requestStr += "user_pwd=" + WWW.EscapeURL(data.myInfo.password, Encoding.GetEncoding(unicode));
                    requestStr += "&username=" + WWW.EscapeURL(data.myInfo.name, Encoding.GetEncoding(unicode));
                    // Asks for the first 20 entries, which matches the default
                    // RemoteData.data_length of 20.
                    requestStr += "&skip=" + WWW.EscapeURL("0", Encoding.GetEncoding(unicode));
                    requestStr += "&take=" + WWW.EscapeURL("20", Encoding.GetEncoding(unicode));
                    break;
                }
            case "/zonix/user/info":
                {
                    requestStr += "user_pwd=" + WWW.EscapeURL(data.myInfo.password, Encoding.GetEncoding(unicode));
                    requestStr += "&username=" + WWW.EscapeURL(data.myInfo.name, Encoding.GetEncoding(unicode));
                    break;
                }
        }
        // DateTime.ToString uses the current culture's format, so the exact text of cur_time
        // depends on the device settings.
        requestStr += "&cur_time=" + WWW.EscapeURL(DateTime.UtcNow.ToString(), Encoding.GetEncoding(unicode));
        return requestStr;
    }

    /// <summary>
    /// Only ever raises the total: a stored 500 with local high scores summing to 420 stays 500,
    /// while a sum of 640 replaces it.
    /// </summary>
    private void renewScore(RemoteData data)
    {
        int score = getHolderScore();
        if (data.myInfo.totalScore < score)
        {
            data.myInfo.totalScore = score;
        }
    }

    /// <summary>
    /// Sums getHighscore over levels 0 through maxLevelNumber inclusive, so a maxLevelNumber of 3
    /// adds four values.
    /// </summary>
    private int getHolderScore()
    {
        int score = 0;
        DataHolder holder = DataHolder.getInstance();
        for (int i = 0; i <= holder.maxLevelNumber; i++)
        {
            score += holder.getHighscore(i);
        }
        return score;
    }

    /// <summary>
    /// Picks six characters from the 62-character set, each indexed by a fresh 4-byte random number
    /// taken modulo 62; for example, the value 130 gives index 6, the letter G.
    /// </summary>
    public string generateRandomPassword()
    {
        string password = string.Empty;
        string characterSet = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
        using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
        {
            byte[] buffer = new byte[4];
            for (int i = 0; i < 6; i++)
            {
                rng.GetBytes(buffer);
                int index = (int)(BitConverter.ToUInt32(buffer, 0) % (uint)characterSet.Length);
                password += characterSet.Substring(index, 1);
            }
        }
        return password;
    }

    public void UpdateUser()
    {
        // Needs the editor overload of initialize: the reply goes to ProcessUserUpdate, and on
        // success ShowRemoteData loads the TopPlayers scene.
        SendRequest(req_update_user, new ProcessResponce(parentEditor.ProcessUserUpdate), new ResponseCallback(parentEditor.ShowRemoteData));
    }

    /// <summary>
    /// CreateUser, SubmitScore, GetUserInfo and GetTopScore dereference parent, so they need the
    /// RemoteController overload of initialize. Each one's callback starts the next, and the last
    /// one shows the board.
    /// </summary>
    public void CreateUser()
    {
        SendRequest(req_create_user, new ProcessResponce(parent.ProcessNewUser), new ResponseCallback(SubmitScore));
    }

    public void SubmitScore()
    {
        SendRequest(req_submit_score, new ProcessResponce(parent.ProcessScoreSubmission), new ResponseCallback(GetUserInfo));
    }

    public void GetUserInfo()
    {
        SendRequest(req_get_userinf, new ProcessResponce(parent.ProcessUserInfo), new ResponseCallback(GetTopScore));
    }

    private void GetTopScore()
    {
        SendRequest(req_get_score, new ProcessResponce(parent.ProcessTopScore), new ResponseCallback(parent.ShowRemoteData));
    }

    /// <summary>
    /// Clears the shared result fields, builds the URL as serverURL, path, "?" and query, and
    /// stores the processor and callback on the owner before the request starts, so both are in
    /// place when the reply arrives. A request started before the previous reply is handled
    /// overwrites them.
    /// </summary>
    private void SendRequest(string requestStr, ProcessResponce processor, ResponseCallback callback)
    {
        requestComplete = false;
        error = string.Empty;
        responseStr = string.Empty;

        string postData = prepareDataInURL(requestStr);

        WebRequest webRequest = WebRequest.Create(serverURL + requestStr + "?" + postData);
        if (parent != null)
        {
            parent.currentProcessor = processor;
            parent.currentCallback = callback;
        }
        else
        {
            parentEditor.currentProcessor = processor;
            parentEditor.currentCallback = callback;
        }
        webRequest.BeginGetResponse(new AsyncCallback(FinishWebRequest), webRequest);
    }

    /// <summary>
    /// Runs on a worker thread when the response arrives, so it only sets plain fields and leaves
    /// all Unity work to the owner's Update. Any exception, including the WebException that
    /// EndGetResponse throws for an HTTP error status, becomes the error text; requestComplete is
    /// set last on both paths.
    /// </summary>
    private void FinishWebRequest(IAsyncResult result)
    {
        error = string.Empty;
        responseStr = string.Empty;
        try
        {
            HttpWebRequest webRequest = result.AsyncState as HttpWebRequest;
            WebResponse resp = webRequest.EndGetResponse(result);
            StreamReader sr = new StreamReader(resp.GetResponseStream(), Encoding.UTF8);
            responseStr = sr.ReadToEnd();
            resp.Close();
            requestComplete = true;
        }
        catch (Exception e)
        {
            error = e.Message;
            requestComplete = true;
        }
    }
}
