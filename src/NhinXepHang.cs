/*
 * Drives the ranking and invite panel. It switches between friend and world rankings and between
 * device and Facebook contact lists, shows the active tab by swapping two sprite names on the tab
 * backgrounds, and hands the list work to rankManager. A Facebook login runs as a chain:
 * OnFacebookButton starts the login, sessionOpenedEvent calls facebookLoginSuccess, and that
 * starts facebookVerifyAccessToken, which asks the Graph API for the user id before sending the
 * game-server Facebook login. Invite dialog results arrive in facebookHandle, which marks the
 * invited contact and reports the invite to the server. The contact tab state lives in the static
 * MoiBanScreen.m_bFacebookFriendList, which other screens share.
 */
using UnityEngine;
using P31RestKit;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class NhinXepHang : MonoBehaviour 
{
	public XepHangQuanLy rankManager;

    public DangTai loadingMark;

    public UIButton getAllTurnBtn;

    public UIButton facebookButton;

    public UIButton getGemButton;

    public UILabel rankLabel;

    public PhanThuongInvite inviteReward;

	//새로 설계						
	public GameObject rankTabGroup;						//랭킹 탭 전체
	public GameObject contactTabGroup;					//컨텍트 탭 전체
	
	public UISprite friendTabBkg;						//프렌드 탭의 배경
	public UISprite worldTabBkg;						//월드(세계) 탭의 배경
	
	public UISprite deviceTabBkg;						//기기 탭의 배경
	public UISprite facebookTabBkg;						//페이스북 탭의 배경
	
	void Awake() 
    {
        // Inspector references win, and each lookup in children runs only when the field was left
        // empty.
        if (rankManager == null)
        {
            rankManager = GetComponentInChildren<XepHangQuanLy>();
        }

        // The loading mark is hidden only when it had to be found here; an assigned one keeps its
        // scene state.
        if (loadingMark == null)
        {
            loadingMark = GetComponentInChildren<DangTai>();
            VisibleLoadMark(false);
        }

        // for activate SendMsg
        NGUITools.SetActive(this.gameObject,false);
    }

    /// <summary>
    /// Refreshes tire count, money and the invite reward rows after an invite is sent. It then
    /// shows a reward popup only when the running total lands exactly on a tier, because each check
    /// uses ==: a total of 10 shows InviteReward10, while 11 shows nothing.
    /// </summary>
    void OnSendInviteSuccess()
    {
        rankManager.viewPortCar.tireCount = CBQuanLy.instance.tireCount;
        rankManager.RefreshMoiBanDVUI();

        rankManager.viewPortCar.mainMenu.myCarRoom.SetMoneyUI();

        inviteReward.OnRefresh();
        if (EGHttpResponse.instance.m_GamerInfo.m_iTotalInviteCount == 5)
        {
            BangQC.Create(BangQC.LoaiBang.Done, this.gameObject, null, null, "InviteReward5");
        }

        if (EGHttpResponse.instance.m_GamerInfo.m_iTotalInviteCount == 10)
        {
            BangQC.Create(BangQC.LoaiBang.Done, this.gameObject, null, null, "InviteReward10");
        }

        if (EGHttpResponse.instance.m_GamerInfo.m_iTotalInviteCount == 20)
        {
            BangQC.Create(BangQC.LoaiBang.Done, this.gameObject, null, null, "InviteReward20");
        }
    }
    void Start () 
    {
	}

    /// <summary>
    /// Toggles the whole loading object, so loadingMark must be set, either in the Inspector or by
    /// Awake, before any call.
    /// </summary>
    public void VisibleLoadMark(bool flag)
    {
        NGUITools.SetActive(loadingMark.gameObject, flag);
    }

    public void VisibleGetAllTurnBtn(bool flag)
    {
        NGUITools.SetActive(getAllTurnBtn.gameObject, flag);
    }

    /// <summary>
    /// The reward rows are refreshed only when shown, so hiding them leaves their last state
    /// untouched.
    /// </summary>
    public void VisibleInviteReward(bool flag)
    {
        NGUITools.SetActive(inviteReward.gameObject, flag);

        if (flag == true)
        {
            inviteReward.OnRefresh();
        }
    }

	public void Init()
	{
		rankManager.isTogglePresent = false;
	}
	
	/// <summary>
	/// The friend and world tabs always get opposite sprites of the pair, picked from
	/// rankManager.loaiRank, so call this after loaiRank changes.
	/// </summary>
	public void RefreshRankTabUI()
	{
		if(rankManager.loaiRank == XepHangQuanLy.LoaiRank.Friend)
		{
			friendTabBkg.spriteName = "Xep_hang_10";
			worldTabBkg.spriteName = "Xep_hang_08";
		}
		else
		{
			friendTabBkg.spriteName = "Xep_hang_08";
			worldTabBkg.spriteName = "Xep_hang_10";
		}
	}
	
	/// <summary>
	/// Sprites follow the static MoiBanScreen.m_bFacebookFriendList: true gives the device tab
	/// Xep_hang_10 and the Facebook tab Xep_hang_08, and false gives the reverse.
	/// </summary>
	public void RefreshContactTabUI()
	{
		if(MoiBanScreen.m_bFacebookFriendList == true) //기기
		{
			deviceTabBkg.spriteName = "Xep_hang_10";
			facebookTabBkg.spriteName = "Xep_hang_08";
		}
		
		else	//페북
		{
			deviceTabBkg.spriteName = "Xep_hang_08";
			facebookTabBkg.spriteName = "Xep_hang_10";
		}
	}
    
    public void OnInviteSearch(string inputString) 
    {
        rankManager.OnInviteSearch(inputString);
	}
	
	/// <summary>
	/// Does nothing when the device list is already active. RefreshContactTabUI runs before the
	/// flag is cleared, so it reads the value the flag held on entry; after that, an empty search
	/// string goes to rankManager for the new list.
	/// </summary>
	public void OnInviteSMSSearch()
	{
		if(MoiBanScreen.m_bFacebookFriendList == false)
			return;
		
		RefreshContactTabUI();
		
		MoiBanScreen.m_bFacebookFriendList = false;
		rankManager.OnInviteSearch(string.Empty);
	}
	/// <summary>
	/// Mirrors OnInviteSMSSearch: it returns early when the Facebook list is already active,
	/// otherwise it sets the flag to true and reruns the search with an empty string.
	/// </summary>
	public void OnInviteFacebookSearch()
	{
		if(MoiBanScreen.m_bFacebookFriendList == true)
			return;
			
		RefreshContactTabUI();
		
		MoiBanScreen.m_bFacebookFriendList = true;
		rankManager.OnInviteSearch(string.Empty);
	}
    	
	/// <summary>
	/// The early return keeps a repeat tap from rebuilding the list. loaiRank is set first so that
	/// RefreshRankTabUI reads the new value; the rank units are then cleared and rebuilt locally
	/// with no server request.
	/// </summary>
	public void OnViewFriendTab()
	{
		if(rankManager.loaiRank == XepHangQuanLy.LoaiRank.Friend)
			return;
		
		rankManager.loaiRank = XepHangQuanLy.LoaiRank.Friend;
		
		RefreshRankTabUI();

        VisibleLoadMark(false);

        rankManager.RemoveAllUnitList();
        rankManager.CreateRank();
	}
	/// <summary>
	/// Unlike the friend tab, the world list comes from the server. RefreshWorldScore shows the
	/// loading mark, clears the units and sends the request before loaiRank is switched, and the
	/// reply goes to WaitGetWorldScore on the response singleton.
	/// </summary>
	public void OnViewWorldTab()
	{
		if(rankManager.loaiRank == XepHangQuanLy.LoaiRank.World)	
			return;

        RefreshWorldScore();

		rankManager.loaiRank = XepHangQuanLy.LoaiRank.World;
		
		RefreshRankTabUI();
	}
	
	private void RefreshWorldScore()
	{
        loadingMark.Visible(true);
        rankManager.RemoveAllUnitList();

		EGHttpRequest.GetWorldScore(new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitGetWorldScore), 4);
	}

	/// <summary>
	/// Only starts the login; success and failure come back through the FacebookManager events
	/// subscribed in OnEnable.
	/// </summary>
	public void OnFacebookButton()
    {
        FacebookAndroid.login();

    }

    /// <summary>
    /// Requests the special pack only while it is enabled and not yet marked received, so presses
    /// after that send nothing.
    /// </summary>
    private void OnGetGemButton()
    {
        if (EGHttpResponseXedien.instance.m_bSpecialPackEnable &&
            EGHttpResponseXedien.instance.m_bReceiveSpecialPack == false)
        {
            EGHttpRequestXedien.ReceiveSpecialPack(new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForReceiveSpecialPack));
        }
    }

    /// <summary>
    /// Subscriptions last only while the object is active. OnDisable removes exactly the same
    /// handlers, so re-enabling the object never stacks duplicate calls.
    /// </summary>
    void OnEnable()
    {
        FacebookManager.dialogCompletedWithUrlEvent += facebookHandle;

        FacebookManager.sessionOpenedEvent += facebookLoginSuccess;
        FacebookManager.graphRequestFailedEvent += facebookFailHandle;
        FacebookManager.loginFailedEvent += facebookFailHandle;
        FacebookManager.dialogFailedEvent += facebookFailHandle;
        FacebookManager.reauthorizationFailedEvent += facebookFailHandle;
        FacebookManager.shareDialogFailedEvent += facebookFailHandle;
        FacebookManager.restRequestFailedEvent += facebookFailHandle;
    }

    void OnDisable()
    {
        FacebookManager.dialogCompletedWithUrlEvent -= facebookHandle;

        // Unsubscribe from all possible events
        FacebookManager.sessionOpenedEvent -= facebookLoginSuccess;
        FacebookManager.graphRequestFailedEvent -= facebookFailHandle;
        FacebookManager.loginFailedEvent -= facebookFailHandle;
        FacebookManager.dialogFailedEvent -= facebookFailHandle;
        FacebookManager.reauthorizationFailedEvent -= facebookFailHandle;
        FacebookManager.shareDialogFailedEvent -= facebookFailHandle;
        FacebookManager.restRequestFailedEvent -= facebookFailHandle;
    }

    /// <summary>
    /// Shows the loading mark and hands off to the token check coroutine. StartCoroutine needs this
    /// object to be active.
    /// </summary>
    public void facebookLoginSuccess()
    {        
        VisibleLoadMark(true);

        Debug.Log("Login success &&&");
        StartCoroutine(facebookVerifyAccessToken());
    }

    /// <summary>
    /// Reads the Facebook access token, asks the Graph me endpoint (routed through
    /// EGHttpConfig.GraphURL) for the user, and waits across frames for the WWW request. A reply
    /// holding an error object ends the coroutine. Otherwise the returned id is stored in
    /// m_JalmedexID and sent, with the device id and the token, to the server's Facebook login,
    /// whose reply goes to WaitForLoginFacebook.
    /// </summary>
    public IEnumerator facebookVerifyAccessToken() 
    {
        string fbToken = string.Empty;
        fbToken = FacebookAndroid.getAccessToken();
        var www = new WWW(EGHttpConfig.GraphURL("https://graph.facebook.com/me?access_token=" + fbToken));
        yield return www;
        JSONObject jsonObj = new JSONObject(www.text);	
        if (jsonObj.GetJSONObject("error") != null) 
        {
            yield break;
        }

        VisibleLoadMark(false);

        EGHttpResponseXedien.instance.m_GamerInfo.m_JalmedexID = jsonObj.GetString("id");

        string deviceId = "0";
        deviceId = SystemInfo.deviceUniqueIdentifier;

        EGHttpRequestXedien.LoginByFacebook(new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForLoginFacebook),
            deviceId, EGHttpResponseXedien.instance.m_GamerInfo.m_JalmedexID, fbToken);                      
    }
    
    /// <summary>
    /// Any result text containing error shows the Facebook_Fail popup. Otherwise the result is
    /// split on '&amp;', and for every part containing to, the text after its first '=' is taken; a
    /// result of request=77&amp;to=123 gives 123, and the last matching part wins.
    /// </summary>
    public void facebookHandle(string result)
    {
        Debug.Log("FB Handle Result: " + result);
       
        
        if (result.Contains("error"))
        {
            BangQC.Create(BangQC.LoaiBang.Done, null, string.Empty, string.Empty, "Facebook_Fail");
        }
        else
        {
            Debug.Log(result + "&&&");
            string sParse = string.Empty;
            
            string[] results = result.Split('&');
            foreach (string str in results)
            {
                if (str.Contains("to"))
                {
                    sParse = str.Split('=')[1];
                }                
            }

            // With an id found, it shows the success popup, marks every Facebook contact whose
            // m_Phone equals that id as no longer invitable, and then reports the invite to the
            // server.
            if (sParse != string.Empty)
            {
                BangQC.Create(BangQC.LoaiBang.Done, null, string.Empty, string.Empty, "Facebook_Invite_Success");

                foreach (EGHttpResponse.ContactInfo info in EGHttpResponseXedien.instance.m_FacebookContactList)
                {
                    if (info.m_Phone == sParse)
                    {
                        info.m_CanSendInvite = false;
                    }
                }

                EGHttpRequest.SendPlayGameInvite(new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitSendPlayGameInvite), sParse, "1");
            }
        }        
    }

    public void facebookFailHandle(string result)
    {
    }
}
