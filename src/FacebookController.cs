/*
 * Wraps the Facebook Unity SDK behind static calls for login, feed sharing, achievement sharing,
 * friend invites and opening web pages. Init builds a persistent GameObject carrying this
 * component, and that component's Awake starts or activates the SDK, which the other static
 * methods rely on. SDK requests are asynchronous: each call names a private callback, and the
 * callback writes its outcome into shared static fields such as logInStatus, inviteStatus,
 * hasPublishPermission and appLink instead of returning it. Share, Invite and LoginWithPublishPerm
 * start a read-permission login when nobody is logged in, so the caller has to repeat the action
 * once login completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.MiniJSON;
using Facebook.Unity;
using UnityEngine;

public class FacebookController : MonoBehaviour
{
    private const string FB_PAGE_URI = @"https://studio.example/facebook";
    private const string FB_SHARE_URI = @"https://www.facebook.com/sharer/sharer.php?u=https://studio.example/facebook";
    private const string FB_LIKE_URI = @"https://studio.example/facebook";
    private const string GPLUS_LIKE_URI = @"https://studio.example/gplus";

    /// <summary>
    /// Image attached to every achievement share made by ShareAchievement.
    /// </summary>
    private const string pictureUri = @"https://studio.example/images/share-picture.png";

    /// <summary>
    /// Assigned only in Init, where it also guards against creating a second manager object; Awake
    /// does not set it.
    /// </summary>
    public static FacebookController instance;

    /// <summary>
    /// Written only by LoginPermissionCallback: true after a publish-permission request that was
    /// neither cancelled nor returned an error, false otherwise.
    /// </summary>
    static bool hasPublishPermission = false;
    /// <summary>
    /// Three states: null means no login result has arrived since Init, true or false is the last
    /// outcome reported by LoginCallback or LogOut; inviteStatus below follows the same pattern for
    /// invite callbacks.
    /// </summary>
    public static bool? logInStatus = null;
    public static bool? inviteStatus = null;

    /// <summary>
    /// Every log call in this class checks this flag, so with it false the class writes nothing to
    /// the console.
    /// </summary>
    static bool enableDebugLogs = false;

    /// <summary>
    /// Runs when Init adds the component, so SDK setup happens once per created manager; an already
    /// initialized SDK only gets the app activation event.
    /// </summary>
    void Awake()
    {
        // Initialize the Facebook SDK
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            FB.Init(InitCallback, OnHideCallback);
        }
    }
    /// <summary>
    /// Asks for publish_actions only on top of an existing login; otherwise it starts the read
    /// login and the request has to be made again after LoginCallback reports success.
    /// </summary>
    static void LoginWithPublishPerm()
    {
        if (IsLoggedIn())
        {
            var permissions = new List<string> { "publish_actions" };
            FB.LogInWithPublishPermissions(permissions, LoginPermissionCallback);
        }
        else
        {
            LogIn();
        }
    }

    #region CallBacks

    //-----------------------CALL BACK FUNCIONS --------------------------
    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            if (enableDebugLogs)
                Debug.Log("Success Initializing");
            // Signal an app activation App Event
            FB.ActivateApp();
        }
        else
        {
            if (enableDebugLogs)
                Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    private void OnHideCallback(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we want to stop the game running in the background because it consumes resources and it will destroy the
            // character state. We handle the behaviour when we are been shown again with OnHideUnity(false).
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Success is judged from FB.IsLoggedIn rather than from fields of the result, so any path that
    /// leaves the SDK logged in sets logInStatus to true.
    /// </summary>
    private static void LoginCallback(ILoginResult result)
    {
        if (enableDebugLogs)
            Debug.Log("Call back status " + FB.IsLoggedIn);
        if (FB.IsLoggedIn)
        {
            if (enableDebugLogs)
                Debug.Log("Logged in!");
            var autho = AccessToken.CurrentAccessToken;
            if (enableDebugLogs)
                Debug.Log("User id: " + autho.UserId);
            foreach (var perm in autho.Permissions)
            {
                if (enableDebugLogs)
                    Debug.Log(perm);
            }
            logInStatus = true;
        }
        else
        {
            if (enableDebugLogs)
                Debug.Log("Login failed");
            logInStatus = false;
        }
    }

    private static void LoginPermissionCallback(ILoginResult result)
    {
        if (enableDebugLogs)
            Debug.Log("Login Call back status " + FB.IsLoggedIn);
        // Three outcomes: granted (not cancelled, no error), cancelled without error, and any
        // error; only the first sets the flag.
        if (!result.Cancelled && string.IsNullOrEmpty(result.Error))
        {
            if (enableDebugLogs)
                Debug.Log("Has perm");
            hasPublishPermission = true;
        }
        else if (result.Cancelled && string.IsNullOrEmpty(result.Error))
        {
            if (enableDebugLogs)
                Debug.Log("User canceled with no error");
            hasPublishPermission = false;
        }
        else
        {
            if (enableDebugLogs)
                Debug.Log("Error : " + result.Error);
            hasPublishPermission = false;
        }
    }

    private static void ShareCallback(IShareResult result)
    {
        if (enableDebugLogs)
            Debug.Log("Share Call back status " + FB.IsLoggedIn);
        // A cancel or an error counts as failure; a success may or may not carry a PostId, and
        // both success branches only log.
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
        {
            if (enableDebugLogs)
                Debug.Log("ShareLink Error: " + result.Error);
        }
        else if (!string.IsNullOrEmpty(result.PostId))
        {
            if (enableDebugLogs)
                Debug.Log(result.PostId);
        }
        else
        {
            if (enableDebugLogs)
                Debug.Log("ShareLink success!");
        }
    }

    /// <summary>
    /// Replaces the default store link in appLink with the SDK's URL, which Invite and
    /// ShareAchievement then use.
    /// </summary>
    private static void RetrieveAppLink(IAppLinkResult result)
    {
        if (enableDebugLogs)
            Debug.Log("LINK: " + result.Url);
        appLink = result.Url;
        if (enableDebugLogs)
            Debug.Log(appLink);
    }

    private static void RefreshTokenCallback(IAccessTokenRefreshResult result)
    {
        if (enableDebugLogs)
            Debug.Log("Token cal");
        if (enableDebugLogs)
            Debug.Log(result.ToString());
    }

    private static void InviteCallback(IAppInviteResult result)
    {
        if (enableDebugLogs)
            Debug.Log("Invite Call back status ");
        // Success needs both no cancel and an empty error string; every other outcome sets
        // inviteStatus to false.
        if (!result.Cancelled && string.IsNullOrEmpty(result.Error))
        {
            if (enableDebugLogs)
                Debug.Log("InviteLink success!");
            if (enableDebugLogs)
                Debug.Log(result.RawResult);
            // RawResult must parse to a JSON object, otherwise parsedResult is null and the key loop
            // throws.
            var parsedResult = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
            foreach (var key in parsedResult.Keys)
            {
                if (enableDebugLogs)
                    Debug.Log(key);
            }
            inviteStatus = true;
        }
        else
        {
            if (enableDebugLogs)
                Debug.Log("InviteLink Error: " + result.Error);
            inviteStatus = false;
        }
    }

    private static void AppRequestCallback(IAppRequestResult result)
    {
        if (enableDebugLogs)
            Debug.Log("Invite Call back status");
        // The success branch reads the comma-separated recipient ids under the "to" key; for
        // example "11,22,33" splits into 3 entries, which is below 10, so inviteStatus becomes
        // false.
        if (!result.Cancelled && string.IsNullOrEmpty(result.Error))
        {
            var parsedResult = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
            int count = ((string)parsedResult["to"]).Split(',').Count();
            if (enableDebugLogs)
                Debug.Log("Invited player " + count + " times");
            // Ten or more recipients count as a successful invite; fewer count as a failed one.
            if (count >= 10)
            {
                if (enableDebugLogs)
                    Debug.Log("Invide success!");
                inviteStatus = true;
            }
            else
            {
                if (enableDebugLogs)
                    Debug.Log("Invide fail!");
                inviteStatus = false;
            }
        }
        else
        {
            // Unlike InviteCallback, a cancel or an error leaves inviteStatus at its previous
            // value.
            if (enableDebugLogs)
                Debug.Log("InviteLink Error: " + result.Error);
        }
    }


    private static void PostCallback(IGraphResult result)
    {
        if (enableDebugLogs)
            Debug.Log("FACEBOOK POST CALBACK");
        // Only logs; a post counts as successful when it was not cancelled, has no error and its
        // result dictionary prints as a non-empty string.
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
        {
            if (enableDebugLogs)
                Debug.Log("Post error");
        }
        else if (!string.IsNullOrEmpty(result.ResultDictionary.ToString()))
        {
            if (enableDebugLogs)
                Debug.Log("pOst sucess");

        }
    }
    #endregion
    
    /// <summary>
    /// Does nothing if a manager already exists, so repeated calls keep the single instance and its
    /// status fields.
    /// </summary>
    public static void Init()
    {
        if (instance == null)
        {
            if (enableDebugLogs)
                Debug.Log("Add FacebookController");
            var g = new GameObject();
            g.name = "FacebookManager";

            // Parenting under the shared persistent anchor keeps the manager, and with it the SDK
            // callbacks, alive across scenes.
            g.transform.parent = PersistentAnchor.Get();

            instance = g.AddComponent<FacebookController>();

            // Fresh managers start with no reported login or invite result.
            inviteStatus = null;
            logInStatus = null;
        }
    }

    /// <summary>
    /// Returns early when already logged in, so LoginCallback is not invoked again and logInStatus
    /// keeps its current value.
    /// </summary>
    public static void LogIn()
    {
        if (FB.IsLoggedIn)
        {
            if (enableDebugLogs)
                Debug.Log("LOGED ALLLREDY");
            return;
        }
        if (enableDebugLogs)
            Debug.Log("LogIn action");

        // Read permissions only; publish permission is requested separately through
        // LoginWithPublishPerm.
        var permissions = new List<string> { "public_profile", "email", "user_friends" };
        FB.LogInWithReadPermissions(permissions, LoginCallback);
    }
    /// <summary>
    /// Sets logInStatus to false only when a session existed; with no session nothing changes.
    /// </summary>
    public static void LogOut()
    {
        if (FB.IsLoggedIn)
        {
            FB.LogOut();
            logInStatus = false;
        }
    }

    public static bool IsLoggedIn()
    {
        if (enableDebugLogs)
            Debug.Log("Logedin " + FB.IsLoggedIn);
        return FB.IsLoggedIn;
    }

    /// <summary>
    /// All parameters are optional; when logged out it triggers a login instead of sharing, and the
    /// share has to be requested again afterwards.
    /// </summary>
    public static void Share(Uri contUrl = null, string title = "", string caption = "", string content = "", Uri photoUrl = null)
    {
        if (IsLoggedIn())
        {
            if (enableDebugLogs)
                Debug.Log("FEED SHARE");
            FB.FeedShare(
                    string.Empty,
                    contUrl,
                    title,
                    caption,
                    content,
                    photoUrl,
                    string.Empty,
                    ShareCallback
                );
        }
        else
        {
            LogIn();
        }
    }

    /// <summary>
    /// Tier is zero-based here while the displayed name is one-based: tier 0 shares the name from
    /// GetName(1).
    /// </summary>
    public static void ShareAchievement(Achievements.Type type, int tier)
    {
        int threshold = Achievements.GetByType(type).tiers[tier];
        string text = string.Empty;

        switch (type)
        {
            // The Losses type throws instead of sharing, so callers must not pass it.
            case Achievements.Type.Losses: throw new NotImplementedException("It's an old Last Run functionality, so I hope it's not used anymore...");
            default: text = Achievements.GetByType(type).GetName(tier + 1); break;
        }

        if (enableDebugLogs)
            Debug.Log("SHARE ACHIEVEMENT " + appLink.ToString() + " " + text);
        // appLink has to be an absolute URI at this point, because the Uri constructor throws for
        // relative or malformed strings.
        Share(
            new Uri(appLink),
            "Got achievement: " + text,
            "achievement",
            "Galaxy Soldier",
            new Uri(pictureUri)
        );
    }

    /// <summary>
    /// Sends the request only when logged in and appLink is set; the result arrives in
    /// AppRequestCallback, which decides inviteStatus from the recipient count.
    /// </summary>
    public static void Invite()
    {
        if (IsLoggedIn())
        {
            if (enableDebugLogs)
                Debug.Log("App INVITE" + appLink);
            if (appLink != null)
            {
                if (enableDebugLogs)
                    Debug.Log("invite link " + appLink);

                FB.AppRequest(
                    "Play game with me!",
                    null,
                    null,
                    null,
                    null,
                    DateTime.Now.ToString(),
                    "Play Galaxy Soldier!",
                    AppRequestCallback
                );
            }
            else
            {
                if (enableDebugLogs)
                    Debug.Log("invite link is null");
            }
        }
        else
            LogIn();
    }

    /// <summary>
    /// Opens any URL in the platform browser or handler; it does not use the SDK and needs no
    /// login.
    /// </summary>
    public static void Like(string url)
    {
        if (enableDebugLogs)
            Debug.Log("Like " + url);
        Application.OpenURL(url);
    }

    /// <summary>
    /// Default link gating invites and used by achievement shares until RetrieveAppLink replaces it.
    /// </summary>
    static string appLink = @"https://play.google.com/store/apps/details?id=com.example.galaxy";
}
