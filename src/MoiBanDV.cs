/*
 * One row of a contact invite list, filled from a contact record by Set. The invite button opens
 * an OK/Cancel popup naming OnSendSMSOK as its OK handler. That handler sends a localized SMS
 * carrying the game download link and shows a loading indicator. OnSendFail removes the indicator,
 * and OnSendSuccess reports the invite to the server. Set must run before the invite handlers or
 * RefreshUI, since they read info.
 */
using UnityEngine;
using System;
using EG;

public class MoiBanDV : MonoBehaviour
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
		set { phoneLabel.text = value; }
		get { return phoneLabel.text; }
	}

	EGHttpResponse.ContactInfo	info;
	public string user_Id
	{
		get { return info.m_Name; }
	}
	public string imageURL
	{
		// Null when no contact is set, otherwise an empty string.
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
		// The popup gets this object and the handler name OnSendSMSOK, plus the contact's phone
		// and name.
		BangQC.Create(BangQC.LoaiBang.OkCancel, gameObject, "OnSendSMSOK", null, "PopupSendInviteSMS", info.m_Phone, info.m_Name);
	}

	public void OnSendSMSOK()
	{
		string tMsg = string.Format(	Localization.instance.Get("InviteSMS"),
										EGHttpResponseXedien.instance.m_GameDownloadLink);

		SMSHelper.instance.autoSendSMS(info.m_Phone, tMsg, gameObject);
		DangTai.Create(String.Empty);
	}

	public void OnSendFail()
	{
		// Releases the loading indicator that OnSendSMSOK created.
		DangTai.ReleaseObject();
	}

	public void OnSendSuccess()
	{
		// 서버에 보낸 초대에 대한 보고 메시지 요청
		EGHttpRequest.SendPlayGameInvite(EGHttpResponseXedien.instance.WaitSendPlayGameInvite, info.m_Phone, "0");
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

	/// <summary>
	/// Clears only the name label and picture flag; info, index and the phone label keep their
	/// values.
	/// </summary>
	public void SetEmpty()
	{
		userId = string.Empty;
		isLoadedUserPicture = false;
	}
}
