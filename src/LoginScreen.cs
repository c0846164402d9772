using UnityEngine;
using System.Collections;

/// <summary>
/// Login level controller, on the GameObject "LoginScreen". The response object tells it when a
/// login is accepted (OnLoginSuccess), failed (OnFinishAnim) or needs a display name first
/// (OnShowCharacterForm).
/// </summary>
public class LoginScreen : MonoBehaviour
{
	public GameObject loginForm;		// LoginForm and RegisterForm buttons
	public GameObject characterForm;	// display name form
	public UIInput m_nameInput;

	// The shared response object lives from the first level on (back key, session state).
	void Start()
	{
		int[] version = EGHttpResponseXedien.instance.m_XeDienVersion;
		Debug.Log("Xedien " + version[0] + "." + version[1] + "." + version[2]);
	}

	void OnEnable()
	{
		FacebookManager.sessionOpenedEvent += facebookLoginSuccess;
	}

	void OnDisable()
	{
		FacebookManager.sessionOpenedEvent -= facebookLoginSuccess;
	}

	public void FacebookLogin()
	{
		FacebookAndroid.login();
	}

	void facebookLoginSuccess()
	{
		StartCoroutine(facebookVerifyAccessToken());
	}

	/// <summary>
	/// As NhinXepHang: the Graph API "me" reply gives the user id behind the token, then the game
	/// server login is sent with the device id, that id and the token.
	/// </summary>
	IEnumerator facebookVerifyAccessToken()
	{
		string fbToken = FacebookAndroid.getAccessToken();
		WWW www = new WWW(EGHttpConfig.GraphURL("https://graph.facebook.com/me?access_token=" + fbToken));
		yield return www;
		JSONObject jsonObj = new JSONObject(www.text);
		if (jsonObj.GetJSONObject("error") != null)
		{
			yield break;
		}

		EGHttpRequestXedien.LoginByFacebook(new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForLoginFacebook),
			SystemInfo.deviceUniqueIdentifier, jsonObj.GetString("id"), fbToken);
	}

	// Logged in: the buttons go away while the player info loads.
	void OnLoginSuccess()
	{
		NGUITools.SetActive(loginForm, false);
	}

	// Login failed: back to the login buttons.
	void OnFinishAnim()
	{
		NGUITools.SetActive(characterForm, false);
		NGUITools.SetActive(loginForm, true);
	}

	void OnShowCharacterForm()
	{
		NGUITools.SetActive(loginForm, false);
		NGUITools.SetActive(characterForm, true);
	}

	/// <summary>
	/// The name form's OK button. The SET_DISPLAY_NAME reply loads "Nhaxe".
	/// </summary>
	void OnCharacterOkClick()
	{
		if (m_nameInput.text.Length == 0)
		{
			BangQC.Create(BangQC.LoaiBang.Done, this.gameObject, string.Empty, string.Empty, "Popup_Register_EmptyField");
			return;
		}

		EGHttpRequest.SetDisplayName(new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForSetDisplayName), m_nameInput.text);
	}
}
