/*
 * Connects the game to the Facebook SDK for Unity. Awake starts or reuses the SDK, and the game
 * pauses while the SDK hides it. Login asks for read permissions, and the score calls use the
 * Graph API: one reads the app's score entries and one posts the player's score. Each callback
 * logs the raw response. The score query also parses the response into scoresList and logs each
 * entry's user name and score.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;
using Facebook.MiniJSON;

public class FacebookManager : MonoBehaviour
{
    /// <summary>
    /// Holds the entries from the latest score query; it stays null until QueryScoresCallback has
    /// run once.
    /// </summary>
    List<object> scoresList = null;

    void Awake()
    {
        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(InitCallback, OnHideUnity, null);
        }
        else
        {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
        }
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    /// <summary>
    /// FB.Init takes this as its hide callback; timeScale 0 stops time-scaled updates while the
    /// game is hidden, and 1 restores normal speed.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }
    
    public void Login()
    {
        // No request is made when a session already exists, so AuthCallback only runs for a new
        // login attempt.
        if (!FB.IsLoggedIn)
        {
            var perms = new List<string>(){"public_profile", "email", "user_friends"};
            FB.LogInWithReadPermissions(perms, AuthCallback); 
        }
    }

    void AuthCallback(ILoginResult result)
    {
        Debug.Log("Auth Callback:" + result.RawResult);
    }

    public void QueryScores()
    {
        FB.API("/app/scores?fields=score,user.limit(10)", HttpMethod.GET, QueryScoresCallback);
    }

    private void QueryScoresCallback(IGraphResult result)
    {
        Debug.Log("Score Result Callback:" + result.RawResult);
        scoresList = DeserializeScores(result.RawResult);

        foreach(object scoreEntry in scoresList)
        {
            // Each entry must be a JSON object with a "user" object holding "name" and with a
            // "score" value, or the casts and lookups here fail.
            var entryDict = (Dictionary<string,object>)scoreEntry;
            var user = (Dictionary<string,object>)entryDict["user"];
            Debug.Log("USER: " + user["name"].ToString() + " - " + entryDict["score"].ToString());
        }
    }

    public static List<object> DeserializeScores(string response)
    {
        var dict = Json.Deserialize(response) as Dictionary<string,object>;
        // A response that is not an object or has no "data" returns an empty list.
        object data;
        var scores = new List<object>();
        // A present "data" value must be a JSON array, which MiniJSON returns as List<object>.
        if (dict != null && dict.TryGetValue("data", out data))
            scores = (List<object>) data;

        return scores;
    }

    public void SetScore(int Score)
    {
        var scoreData = new Dictionary<string, string>();
        // The parameters are strings, so the score goes out as its decimal text, e.g. 10 becomes
        // "10".
        scoreData.Add("score", Score.ToString());

        FB.API("/me/scores", HttpMethod.POST, SetScoreCallback, scoreData);
    }

    private void SetScoreCallback(IGraphResult result)
    {
        Debug.Log("Set Score Callback:" + result.RawResult);
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Each key press sends one request: A queries scores, S posts a score of 10 and D starts
        // login.
        if(Input.GetKeyDown(KeyCode.A))
        {
            QueryScores();
        }
        if(Input.GetKeyDown(KeyCode.S))
        {
            SetScore(10);
        }
        if(Input.GetKeyDown(KeyCode.D))
        {
            Login();
        }
    }
}
