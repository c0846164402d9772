// Stand-in for the Prime31 Facebook plug-in (FacebookAndroid, FacebookManager, Facebook): a sign-in service with a stand-in user, no network.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum FacebookSessionDefaultAudience { NONE, ONLY_ME, FRIENDS, EVERYONE }

/// <summary>
/// The session: none until login() opens one for the stand-in user. Dialogs and reauthorizations are
/// recorded for a host/test; Reset() ends the session and clears the records.
/// </summary>
public static class FacebookAndroid
{
	/// <summary>The stand-in user's id (a host may set another: the start's setting); its token is "standin-fb-token-" + id.</summary>
	public static string standInUserId = "100000000000001";

	static string s_Token = string.Empty;
	static int s_RequestId = 0;

	/// <summary>Each showDialog call: its type and parameters.</summary>
	public static readonly List<KeyValuePair<string, Dictionary<string, string>>> dialogs = new List<KeyValuePair<string, Dictionary<string, string>>>();
	/// <summary>The publish permissions granted on the open session.</summary>
	public static readonly List<string> publishPermissions = new List<string>();

	public static bool isSessionValid() { return s_Token.Length > 0; }

	/// <summary>The session's token, or "" without a session.</summary>
	public static string getAccessToken() { return s_Token; }

	public static void login()
	{
		s_Token = "standin-fb-token-" + standInUserId;
		Facebook.instance.accessToken = s_Token;
		FacebookManager.OnSessionOpened();
	}

	public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience defaultAudience)
	{
		if (!isSessionValid())
		{
			FacebookManager.OnReauthorizationFailed("no open session");
			return;
		}
		foreach (string p in permissions)
		{
			if (!publishPermissions.Contains(p)) publishPermissions.Add(p);
		}
	}

	/// <summary>
	/// Records the dialog. An "apprequests" dialog on an open session completes with
	/// "fbconnect://success?request=N&amp;to%5B0%5D=id..." naming the ids of the "to" parameter
	/// (comma separated); without a session the dialog fails.
	/// </summary>
	public static void showDialog(string dialogType, Dictionary<string, string> parameters)
	{
		dialogs.Add(new KeyValuePair<string, Dictionary<string, string>>(dialogType, new Dictionary<string, string>(parameters)));
		if (!isSessionValid())
		{
			FacebookManager.OnDialogFailed("no open session");
			return;
		}

		string url = "fbconnect://success?request=" + (++s_RequestId + 1000);
		string to;
		if (dialogType == "apprequests" && parameters.TryGetValue("to", out to) && !string.IsNullOrEmpty(to))
		{
			string[] ids = to.Split(',');
			for (int i = 0; i < ids.Length; i++) url += "&to%5B" + i + "%5D=" + ids[i].Trim();
		}
		FacebookManager.OnDialogCompleted(url);
	}

	/// <summary>
	/// Host/test hook: ends the session, forgets the recorded calls and drops FacebookManager's
	/// handlers (a world reset runs no OnDisable to remove them).
	/// </summary>
	public static void Reset()
	{
		FacebookManager.ClearHandlers();
		s_Token = string.Empty;
		Facebook.instance.accessToken = null;
		Facebook.instance.posts.Clear();
		Facebook.instance.friends.Clear();
		dialogs.Clear();
		publishPermissions.Clear();
	}
}

/// <summary>The plug-in's events; the stand-in raises them at once from the call that causes them.</summary>
public class FacebookManager : MonoBehaviour
{
	public static event Action sessionOpenedEvent;
	public static event Action<string> reauthorizationFailedEvent;
	public static event Action<string> dialogCompletedWithUrlEvent;
	public static event Action<string> dialogFailedEvent;
#pragma warning disable 0414 // raised only by the device's plug-in
	public static event Action<string> loginFailedEvent;
	public static event Action<string> shareDialogFailedEvent;
	public static event Action<string> graphRequestFailedEvent;
	public static event Action<string> restRequestFailedEvent;
#pragma warning restore 0414

	internal static void OnSessionOpened() { if (sessionOpenedEvent != null) sessionOpenedEvent(); }
	internal static void OnReauthorizationFailed(string error) { if (reauthorizationFailedEvent != null) reauthorizationFailedEvent(error); }
	internal static void OnDialogCompleted(string url) { if (dialogCompletedWithUrlEvent != null) dialogCompletedWithUrlEvent(url); }
	internal static void OnDialogFailed(string error) { if (dialogFailedEvent != null) dialogFailedEvent(error); }

	internal static void ClearHandlers()
	{
		sessionOpenedEvent = null;
		reauthorizationFailedEvent = null;
		dialogCompletedWithUrlEvent = null;
		dialogFailedEvent = null;
		loginFailedEvent = null;
		shareDialogFailedEvent = null;
		graphRequestFailedEvent = null;
		restRequestFailedEvent = null;
	}
}

/// <summary>The Graph helper: the session's token, the stand-in user's friends and photo posts.</summary>
public class Facebook
{
	static Facebook s_Instance;

	public static Facebook instance { get { if (s_Instance == null) s_Instance = new Facebook(); return s_Instance; } }

	public string accessToken { get; set; }

	/// <summary>The stand-in user's friends, as the Graph gives them: "id", "name" and, for friends who play the game, "installed".</summary>
	public readonly List<Dictionary<string, object>> friends = new List<Dictionary<string, object>>();

	/// <summary>With an open session answers (null, {"data": [friend, ...]}) at once; otherwise an error.</summary>
	public void getFriends(Action<string, object> completionHandler)
	{
		if (!FacebookAndroid.isSessionValid())
		{
			completionHandler("OAuthException: no open session", null);
			return;
		}
		Dictionary<string, object> result = new Dictionary<string, object>();
		result["data"] = friends.ConvertAll(f => (object)new Dictionary<string, object>(f));
		completionHandler(null, result);
	}

	/// <summary>The message of every photo posted on an open session.</summary>
	public readonly List<string> posts = new List<string>();

	/// <summary>With an open session records the post and answers (null, {"id": ...}); otherwise an error.</summary>
	public void postImage(byte[] image, string message, Action<string, object> completionHandler)
	{
		if (!FacebookAndroid.isSessionValid() || image == null)
		{
			if (completionHandler != null) completionHandler("OAuthException: no open session", null);
			return;
		}
		posts.Add(message);
		Dictionary<string, object> result = new Dictionary<string, object>();
		result["id"] = FacebookAndroid.standInUserId + "_" + posts.Count;
		if (completionHandler != null) completionHandler(null, result);
	}
}
