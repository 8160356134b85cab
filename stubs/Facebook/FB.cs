// Stand-in for the Facebook SDK for Unity and Facebook's sign-in and Graph API services, which are
// not on these machines: FB with the calls the game makes, the results it answers, and AccessToken.
// The signed-in user is named by FB_USER (default: the OS user name); scores are kept in the JSON
// file named by FB_SCORES_FILE (default fb-scores.json), so runs as other users add entries.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.MiniJSON;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        static HideUnityDelegate onHideUnity;
        static AccessToken accessToken;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return accessToken != null; }
        }

        static string UserName
        {
            get { return System.Environment.GetEnvironmentVariable("FB_USER") ?? System.Environment.UserName; }
        }

        static string UserId
        {
            get { return UserName.Aggregate(17L, (hash, c) => (hash * 31 + c) % 1000000007L).ToString(); }
        }

        static string ScoresFile
        {
            get { return System.Environment.GetEnvironmentVariable("FB_SCORES_FILE") ?? "fb-scores.json"; }
        }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse = null)
        {
            IsInitialized = true;
            FB.onHideUnity = onHideUnity;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
            Debug.Log("[Facebook] app activated");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            LogIn(permissions, callback, false);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            LogIn(permissions, callback, true);
        }

        // Publish permissions ("publish_...") and read permissions are asked for by separate logins;
        // a login asking for the other kind is refused.
        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback, bool publish)
        {
            if (permissions.Any(permission => permission.StartsWith("publish_") != publish))
            {
                callback?.Invoke(Failure("Cannot ask for " + (publish ? "read" : "publish") + " permissions in a " + (publish ? "publish" : "read") + " login."));
                return;
            }
            onHideUnity?.Invoke(false);
            accessToken = new AccessToken(System.Guid.NewGuid().ToString("N"), UserId, permissions.ToList());
            onHideUnity?.Invoke(true);
            var raw = new Dictionary<string, object> { { "access_token", accessToken.TokenString }, { "user_id", UserId }, { "name", UserName }, { "permissions", accessToken.Permissions } };
            callback?.Invoke(new Result(Json.Serialize(raw)) { AccessToken = accessToken });
        }

        public static void LogOut()
        {
            accessToken = null;
        }

        /// <summary>POST /me/scores stores formData["score"]; GET /app/scores... lists them, highest first.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            // Unlike the SDK, whose Graph requests answer after a network round trip, this API
            // reads and writes a local file and runs the callback before it returns.
            if (!IsLoggedIn)
            {
                callback?.Invoke(Failure("An active access token must be used to query information about the current user."));
                return;
            }

            List<object> scores = File.Exists(ScoresFile) ? (List<object>)Json.Deserialize(File.ReadAllText(ScoresFile)) : new List<object>();
            if (method == HttpMethod.POST && query == "/me/scores")
            {
                scores.RemoveAll(entry => (string)((Dictionary<string, object>)((Dictionary<string, object>)entry)["user"])["id"] == UserId);
                var user = new Dictionary<string, object> { { "id", UserId }, { "name", UserName } };
                scores.Add(new Dictionary<string, object> { { "score", long.Parse(formData["score"]) }, { "user", user } });
                File.WriteAllText(ScoresFile, Json.Serialize(scores));
                callback?.Invoke(new Result("{\"success\":true}"));
            }
            else if (method == HttpMethod.GET && query.StartsWith("/app/scores"))
            {
                List<object> data = scores.OrderByDescending(entry => (long)((Dictionary<string, object>)entry)["score"]).ToList();
                callback?.Invoke(new Result(Json.Serialize(new Dictionary<string, object> { { "data", data } })) { ResultList = data });
            }
            else
            {
                callback?.Invoke(Failure("Unknown path components: " + query));
            }
        }

        public static void FeedShare(string toId, System.Uri link, string linkName, string linkCaption, string linkDescription,
                                     System.Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
        {
            if (!IsLoggedIn)
            {
                callback?.Invoke(Failure("The user must be logged in to share."));
                return;
            }

            onHideUnity?.Invoke(false);
            string postId = UserId + "_" + System.DateTime.UtcNow.Ticks;
            Debug.Log("[Facebook] " + UserName + " posted \"" + linkName + "\": " + linkCaption + " / " + linkDescription + " " + link);
            onHideUnity?.Invoke(true);
            callback?.Invoke(new Result("{\"id\":\"" + postId + "\"}") { PostId = postId });
        }

        static Result Failure(string message)
        {
            var error = new Dictionary<string, object> { { "error", new Dictionary<string, object> { { "message", message } } } };
            return new Result(Json.Serialize(error), message);
        }

        class Result : ILoginResult, IGraphResult, IShareResult
        {
            public Result(string rawResult, string error = null)
            {
                RawResult = rawResult;
                Error = error;
                ResultDictionary = Json.Deserialize(rawResult) as Dictionary<string, object>;
            }

            public string Error { get; private set; }
            public IDictionary<string, object> ResultDictionary { get; private set; }
            public string RawResult { get; private set; }
            /// <summary>
            /// Cancelled is always false, so no login or share reads as cancelled; in the SDK it is
            /// true when the user closes the dialog.
            /// </summary>
            public bool Cancelled { get { return false; } }
            public string PostId { get; set; }
            public IList<object> ResultList { get; set; }
            /// <summary>
            /// Texture is always null here; in the SDK a Graph request for a picture fills it.
            /// </summary>
            public Texture2D Texture { get { return null; } }
            public AccessToken AccessToken { get; set; }
        }
    }

    /// <summary>
    /// This AccessToken holds only the token string, user id and permissions; the SDK's class also
    /// carries expiry and refresh times and the static CurrentAccessToken.
    /// </summary>
    public class AccessToken
    {
        public AccessToken(string tokenString, string userId, IEnumerable<string> permissions)
        {
            TokenString = tokenString;
            UserId = userId;
            Permissions = permissions;
        }

        public string TokenString { get; private set; }
        public string UserId { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }
    }
}
