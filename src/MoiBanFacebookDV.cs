/*
 * Facebook counterpart of the contact invite row. Set fills the name label from a contact record,
 * but the phone label is always cleared. The invite button opens an OK/Cancel confirmation naming
 * OnSendInviteOK, which opens the Facebook app request dialog addressed to the contact. Set must
 * run before the invite handlers or RefreshUI, since they read info.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using EG;

public class MoiBanFacebookDV : MonoBehaviour
{
	public UILabel	userIdLabel;
	public UILabel	phoneLabel;
	public UIButton	inviteButton;

	int				_index = 0;
	public int index
	{
		set { _index = value; }
		get { return _index; }
	}

	public string userId
	{
		set { userIdLabel.text = value; }
		get { return userIdLabel.text; }
	}
	public string phoneNumber
	{
		// Ignores the value and always clears the label, so Set never shows a phone number in this
		// row.
		set { phoneLabel.text = string.Empty; }
		get { return phoneLabel.text; }
	}

	EGHttpResponse.ContactInfo	info;
	public string user_Id
	{
		get { return info.m_Name; }
	}
	public string imageURL
	{
		get { return info == null ? null : String.Empty;}
	}

	[HideInInspector] public NhinXeScreen	viewPortCar;
	[HideInInspector] public XepHangQuanLy	rankManager;
	[HideInInspector] public bool 			isLoadedUserPicture = false;
	Material								defMaterial;

	void Awake()
	{
	}

	void Start()
	{
	}

	void OnInviteBtn()
	{
		Debug.Log ("Invite Facebook Pressed &&&");
		// The popup gets this object, the handler name OnSendInviteOK and the contact's name.
		BangQC.Create(BangQC.LoaiBang.OkCancel, gameObject, "OnSendInviteOK", null, "Facebook_Invite_Confirm", info.m_Name);
	}

	public void OnSendInviteOK()
	{
		// share with facebook api


		string tMsg = string.Format(	Localization.instance.Get("InviteSMS"),
			EGHttpResponseXedien.instance.m_GameDownloadLink);

		Dictionary<String, String> dialogParams = new Dictionary<String, String>();
		dialogParams.Add("message", "Chơi Xế Siêu hạng đi! - Xế Siêu hạng - Jalmedex JSC");
		dialogParams.Add("redirect_url", "http://xe.jalmedex.example/dl");	// android store URL
		// The contact's m_Phone field fills the dialog's recipient parameter.
		dialogParams.Add("to", info.m_Phone);
		dialogParams.Add("frictionless", "1");

		// Opens the app request dialog with the fixed message and parameters built above.
		FacebookAndroid.showDialog("apprequests", dialogParams);
	}

	public void OnSendFail()
	{
		DangTai.ReleaseObject();
	}

	public void OnSendSuccess()
	{
	}

	void InviteCancel()
	{
		Debug.Log ("[InviteCancel]");
	}

	void GetItemListFailServer()
	{
		DangTai.ReleaseObject();
	}

	void GetUserInfoFailedServer()
	{
		DangTai.ReleaseObject();
	}

	public void RefreshUI()
	{
		// Button enabled exactly when the contact's m_CanSendInvite flag is set.
		if (info.m_CanSendInvite)
		{
			inviteButton.isEnabled = true;
		}
		else
		{
			inviteButton.isEnabled = false;
		}
	}

	public void Set(int idx, EGHttpResponse.ContactInfo data)
	{
		_index = idx;
		info = data;

		userId = data.m_Name;
		phoneNumber = data.m_Phone;
	}

	public void SetEmpty()
	{
		// Clears only the name label and picture flag; info and index keep their values.
		userId = string.Empty;
		isLoadedUserPicture = false;
	}
}
