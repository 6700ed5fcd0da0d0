/*
 * Stand-in for the Facebook SDK's FB entry point (the sign-in service). Init calls back at once.
 * Login signs in the one local user named by LocalUserSetting and issues an AccessToken for it (no
 * user set: the login answers cancelled); the session is kept in fb_session.json in the data folder
 * until LogOut, and a new run resumes it while it belongs to the local user. Graph calls answer for
 * that user: profile fields, the granted permissions, a blank picture, the scores posted here;
 * friends and requests are empty.
 * App requests, shares and app events are logged and called back with a result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        private const string SessionFileName = "fb_session.json";

        private static readonly HashSet<string> s_permissions = new HashSet<string>();
        /// <summary>Every token issued here, with its user id (PlayFab's stand-in checks tokens against it).</summary>
        private static readonly Dictionary<string, string> s_tokens = new Dictionary<string, string>();
        /// <summary>Scores posted to /me/scores, by user id.</summary>
        private static readonly Dictionary<string, Dictionary<string, object>> s_scores = new Dictionary<string, Dictionary<string, object>>();
        private static LocalUserSetting s_user;

        /// <summary>Marks the run of the app that initialised the SDK: a fresh world (a new run) starts uninitialised.</summary>
        private static GameObject s_run;

        public static bool IsInitialized
        {
            get { return s_run != null; }
        }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null && AccessToken.CurrentAccessToken.ExpirationTime > DateTime.Now; }
        }

        /// <summary>The app id from the environment variable FB_APP_ID, else "0".</summary>
        public static string AppId { get; private set; }

        /// <summary>
        /// The callback runs before Init returns, and onHideUnity is ignored; the SDK calls it when
        /// its own dialogs hide or show the game.
        /// </summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            AppId = Environment.GetEnvironmentVariable("FB_APP_ID") ?? "0";
            if (s_run == null)
            {
                s_run = new GameObject("[FB]");
                UnityEngine.Object.DontDestroyOnLoad(s_run);
                ResumeSession();
            }
            Debug.Log("[FB] Init: app " + AppId);
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        /// <summary>
        /// Only logged here; the SDK reports an app activation to Facebook.
        /// </summary>
        public static void ActivateApp()
        {
            Debug.Log("[FB] ActivateApp");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            LogIn(permissions, callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            LogIn(permissions, callback);
        }

        public static void LogOut()
        {
            Debug.Log("[FB] LogOut");
            AccessToken.CurrentAccessToken = null;
            s_permissions.Clear();
            s_user = null;
            File.Delete(SessionPath);
        }

        /// <summary>
        /// Answered locally by Graph rather than by a request to the Graph API, and the callback
        /// runs before API returns.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData)
        {
            Debug.Log(string.Format("[FB] API {0} {1}", method, query));
            GraphResult result = Graph(query ?? string.Empty, method, formData);
            if (result.Error != null)
            {
                Debug.LogWarning("[FB] API: " + result.Error);
            }
            if (callback != null)
            {
                callback(result);
            }
        }

        /// <summary>
        /// data is ignored here.
        /// </summary>
        public static void AppRequest(string message, IEnumerable<string> to = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            Request(message, null, null, to, title, callback);
        }

        /// <summary>
        /// excludeIds, maxRecipients and data are ignored; no request dialog opens, and a signed-in
        /// caller gets the recipients back exactly as given.
        /// </summary>
        public static void AppRequest(string message, OGActionType actionType, string objectId, IEnumerable<string> to, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            Request(message, actionType, objectId, to, title, callback);
        }

        /// <summary>
        /// No share dialog opens: every call succeeds with a fresh post id, and contentDescription
        /// and photoURL are ignored.
        /// </summary>
        public static void ShareLink(Uri uri = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            string postId = NewId();
            Debug.Log(string.Format("[FB] ShareLink {0} \"{1}\": post {2}", uri, contentTitle, postId));
            if (callback != null)
            {
                callback(new ShareResult(Answer("postId", postId), postId));
            }
        }

        /// <summary>The user a token was issued to, or null for a token not issued here.</summary>
        internal static string UserIdOfToken(string token)
        {
            string userId;
            return token != null && s_tokens.TryGetValue(token, out userId) ? userId : null;
        }

        /// <summary>
        /// No login dialog is shown: the local user is signed in and every requested permission is
        /// granted, read and publish alike, where the SDK lets the user decline.
        /// </summary>
        private static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            LocalUserSetting user = IsInitialized ? LocalUserSetting.Read() : null;
            LoginResult result;
            if (!IsInitialized)
            {
                result = new LoginResult(Answer("error", "FB.Init has not been called"));
            }
            else if (user == null)
            {
                result = new LoginResult(Answer("cancelled", true));
            }
            else
            {
                if (!IsLoggedIn || AccessToken.CurrentAccessToken.UserId != user.Id)
                {
                    s_permissions.Clear();
                    AccessToken.CurrentAccessToken = new AccessToken(Guid.NewGuid().ToString("N"), user.Id, DateTime.Now.AddDays(60));
                    s_tokens[AccessToken.CurrentAccessToken.TokenString] = user.Id;
                }
                s_user = user;
                s_permissions.UnionWith(permissions);
                AccessToken token = AccessToken.CurrentAccessToken;
                File.WriteAllText(SessionPath, new JObject
                {
                    { "user_id", token.UserId },
                    { "access_token", token.TokenString },
                    { "expiration_time", token.ExpirationTime },
                    { "permissions", new JArray(s_permissions) }
                }.ToString());
                result = new LoginResult(new ResultContainer(new Dictionary<string, object>
                {
                    { "user_id", token.UserId },
                    { "access_token", token.TokenString },
                    { "permissions", string.Join(",", s_permissions) }
                }), token);
            }
            Debug.Log("[FB] Login: " + (result.Error ?? (result.Cancelled ? "cancelled (no local user set)" : "signed in " + user.Id)));
            if (callback != null)
            {
                callback(result);
            }
        }

        private static string SessionPath
        {
            get { return Path.Combine(Application.persistentDataPath, SessionFileName); }
        }

        /// <summary>A new run starts with the session of the data folder, when the local user is the one it signed in.</summary>
        private static void ResumeSession()
        {
            AccessToken.CurrentAccessToken = null;
            s_permissions.Clear();
            LocalUserSetting user = LocalUserSetting.Read();
            JObject session = File.Exists(SessionPath) ? JObject.Parse(File.ReadAllText(SessionPath)) : null;
            if (user == null || session == null || (string)session["user_id"] != user.Id)
            {
                return;
            }
            s_user = user;
            AccessToken.CurrentAccessToken = new AccessToken((string)session["access_token"], s_user.Id, (DateTime)session["expiration_time"]);
            s_tokens[AccessToken.CurrentAccessToken.TokenString] = s_user.Id;
            s_permissions.UnionWith(session["permissions"].Values<string>());
            Debug.Log("[FB] Init: session of " + s_user.Id + " resumed");
        }

        private static void Request(string message, OGActionType? actionType, string objectId, IEnumerable<string> to, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            List<string> recipients = to == null ? new List<string>() : to.ToList();
            string requestId = IsLoggedIn ? NewId() : null;
            Debug.Log(string.Format("[FB] AppRequest {0} {1} \"{2}\" to [{3}]: {4}", actionType, objectId, title ?? message, string.Join(",", recipients), requestId ?? "not signed in"));
            if (callback != null)
            {
                callback(requestId == null
                    ? new AppRequestResult(Answer("error", "Not signed in"), null, null)
                    : new AppRequestResult(Answer("request", requestId), requestId, recipients));
            }
        }

        private static GraphResult Graph(string query, HttpMethod method, IDictionary<string, string> formData)
        {
            if (!IsLoggedIn)
            {
                return new GraphResult(Answer("error", "An access token is required"));
            }
            Dictionary<string, string> args = formData == null ? new Dictionary<string, string>() : new Dictionary<string, string>(formData);
            string path = query;
            int mark = query.IndexOf('?');
            if (mark >= 0)
            {
                foreach (string pair in query.Substring(mark + 1).Split('&'))
                {
                    int eq = pair.IndexOf('=');
                    if (eq > 0)
                    {
                        args[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1));
                    }
                }
                path = query.Substring(0, mark);
            }
            string[] parts = path.Trim('/').Split('/');
            string userId = AccessToken.CurrentAccessToken.UserId;
            string node = parts[0] == "me" ? userId : parts[0];
            string edge = parts.Length > 1 ? parts[1] : string.Empty;
            string value;
            if (method == HttpMethod.GET && node == userId)
            {
                switch (edge)
                {
                    case "":
                        Dictionary<string, object> profile = new Dictionary<string, object>();
                        foreach (string field in (args.TryGetValue("fields", out value) ? value : "id,name").Split(','))
                        {
                            string answer = field == "id" ? s_user.Id : field == "name" ? s_user.Name : field == "locale" ? s_user.Locale : null;
                            if (answer != null)
                            {
                                profile[field] = answer;
                            }
                        }
                        return new GraphResult(new ResultContainer(profile));
                    case "friends":
                    case "invitable_friends":
                    case "apprequests":
                        return Data(new List<object>());
                    case "permissions":
                        Dictionary<string, object> granted = new Dictionary<string, object>();
                        foreach (string permission in s_permissions)
                        {
                            granted[permission] = 1L;
                        }
                        return Data(new List<object> { granted });
                    // A blank texture of the asked size, 50 by 50 when width or height is not
                    // given, stands in for the profile photo.
                    case "picture":
                        int width = args.TryGetValue("width", out value) ? int.Parse(value) : 50;
                        int height = args.TryGetValue("height", out value) ? int.Parse(value) : 50;
                        Texture2D picture = new Texture2D(width, height);
                        picture.name = "picture of " + userId;
                        return new GraphResult(new ResultContainer(new Dictionary<string, object> { { "width", (long)width }, { "height", (long)height } }), picture);
                    case "scores":
                        return Data(s_scores.Where(s => s.Key == userId).Select(s => (object)s.Value).ToList());
                }
            }
            else if (method == HttpMethod.GET && node == AppId && edge == "scores")
            {
                return Data(s_scores.Values.OrderByDescending(s => (long)s["score"]).Cast<object>().ToList());
            }
            else if (method == HttpMethod.POST && node == userId && edge == "scores")
            {
                long score;
                if (!args.TryGetValue("score", out value) || !long.TryParse(value, out score))
                {
                    return new GraphResult(Answer("error", "A numeric score is required"));
                }
                s_scores[userId] = new Dictionary<string, object>
                {
                    { "score", score },
                    { "user", new Dictionary<string, object> { { "id", userId }, { "name", s_user.Name } } }
                };
                return new GraphResult(Answer("success", true));
            }
            else if (method == HttpMethod.POST)
            {
                // Stories, batches and scrapes have no effect here beyond the log line.
                return new GraphResult(Answer("id", NewId()));
            }
            return new GraphResult(Answer("error", string.Format("Unsupported graph call: {0} {1}", method, query)));
        }

        private static GraphResult Data(List<object> data)
        {
            return new GraphResult(new ResultContainer(new Dictionary<string, object> { { "data", data } }));
        }

        private static ResultContainer Answer(string key, object value)
        {
            return new ResultContainer(new Dictionary<string, object> { { key, value } });
        }

        private static string NewId()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 16);
        }
    }
}
