/*
 * Receives the game's server replies and turns them into client state and screen updates. As a
 * lazily created singleton MonoBehaviour, it overrides the base request lifecycle hooks. Blocking
 * requests show a DangTai loading overlay when they start. On success, handlers chosen by message
 * id copy m_GamerInfo and m_Inventory into CBQuanLy and ThongTinXe data and notify scene objects
 * found by name through SendMessage. For blocking requests, errors and network failures close the
 * overlay and open BangQC popups. The WaitFor coroutines are the OnRequest callbacks of the
 * request builders: they wait on the WWW, mark the RequestInfo DONE, decrypt the body with m_aes,
 * parse its JSON, apply the result, then call the success, error or failed hook. Update runs the
 * turn refill timer, polls system mail after a payment, opens the quit prompt on Escape and shows
 * queued system mails one at a time.
 */
using UnityEngine;
using System;
using System.Text;
using System.IO;
using System.Collections;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Reflection;

public class EGHttpResponseXedien : EGHttpResponse
{
	
	/// <summary>
	/// Garage screen used by the BUY_CAR and UPGRADE_CAR completions and by the box and
	/// first-payment handlers. It is called there without a lookup, so it must be assigned before
	/// those replies arrive.
	/// </summary>
	public NhaXeScreen nhaXeScreen;
	/// <summary>
	/// Number of system-mail polls left after a payment: OnPaymentSuccess sets 5, Update spends one
	/// per poll, and OnGetSystemMail resets it to 0 once mail arrives.
	/// </summary>
	private int m_iPaymentStatusCheckCount = 0;
	/// <summary>
	/// Seconds until the next payment poll; reset to 10 after each poll and when polling starts.
	/// </summary>
	private float m_fPaymentCheckTimer = 0;
	/// <summary>
	/// Chooses which completion OnBuyItemSuccess runs. Handlers assign it just before calling
	/// OnBuyItemSuccess, and nothing resets it afterwards, so it keeps the last kind used.
	/// </summary>
	public enum XEDIEN_REQUEST_TYPE
	{
		NONE =0,
		BUY_CAR,
		UPGRADE_CAR,
		BUY_ITEM,
		BUY_DRIVER,
		BUY_GOLD,
		BUY_TURN
	};
	
	public XEDIEN_REQUEST_TYPE m_XedienRequestType = XEDIEN_REQUEST_TYPE.NONE;
	/// <summary>
	/// Client version as three numeric parts, compared in OnGetUserInfoSuccess against the dotted
	/// version string the server sends.
	/// </summary>
	public int[] m_XeDienVersion = {1,1,2};
	/// <summary>
	/// Opened by OnUpdateNewVerOk when the server reports a newer version.
	/// </summary>
	public string m_GameDownloadLink = "https://play.google.com/store/apps/details?id=APP_PACKAGE_ID";
	public int m_iIosPayment = 0;
	
	/// <summary>
	/// Hides the base instance with this subclass's type. On first access it creates a GameObject
	/// that survives scene loads, adds this component and stores it in the shared mInst; later
	/// calls return that object cast to this type.
	/// </summary>
	public  static  new EGHttpResponseXedien instance
	{
		get{
			if( mInst == null)
			{
				GameObject httpInitHelper = new GameObject("__EGHttpResponseXedien");
				DontDestroyOnLoad(httpInitHelper);
				mInst = httpInitHelper.AddComponent<EGHttpResponseXedien>();
				
			}
			return (EGHttpResponseXedien) mInst;
		}
	}

	public override void SetGold(long new_gold)
	{
		// Logs the old and new gold values before handing the change to the base setter.
		Debug.Log("set gold from " + m_GamerInfo.m_iGold + " to " + new_gold);
		base.SetGold(new_gold);
	}
	
	public override void SetCoin (int new_coin)
	{
		base.SetCoin(new_coin);
	}
	
	public override void SetTurn(int new_turn)
	{
		base.SetTurn (new_turn);
		// Read after the base setter, so the UI turn count mirrors whatever the base stored in
		// m_GamerInfo.m_iTurn rather than the raw argument.
		CBQuanLy.instance.tireCount = m_GamerInfo.m_iTurn;
	}
	
	public override void OnHttpRequestStart(EGHttpConfig.HTTP_MESSAGE_ID message)
	{
		// Requests not listed in isAsyncRequest put up a loading overlay before the base hook
		// runs; a finishing game uses the in-game variant. The success, error or failed hook
		// closes it later.
		if (!isAsyncRequest(message))
		{
				if (message == EGHttpConfig.HTTP_MESSAGE_ID.FINISH_GAME)
					DangTai.CreateInGame(string.Empty);
				else
					DangTai.Create(string.Empty);
		}

		base.OnHttpRequestStart (message);
	}
	
	public bool isAsyncRequest(EGHttpConfig.HTTP_MESSAGE_ID message)
	{
		// These six ids run in the background. They get no loading overlay and no generic error
		// popup, and on success they skip the overlay release and the base success hook.
		if (message == EGHttpConfig.HTTP_MESSAGE_ID.GET_FRIEND_LIST ||
		    message == EGHttpConfig.HTTP_MESSAGE_ID.GET_MAIL_LIST ||
		    message == EGHttpConfig.HTTP_MESSAGE_ID.USE_ITEM || 
			message == EGHttpConfig.HTTP_MESSAGE_ID.SET_CUSTOM_INFO || 
		    message == EGHttpConfig.HTTP_MESSAGE_ID.GET_WORLD_SCORE ||
			message == EGHttpConfig.HTTP_MESSAGE_ID.GET_SYSTEM_MAIL_LIST )
		    
			return true;

		return false;
	}
	
	public override void OnHttpRequestSuccess(EGHttpConfig.HTTP_MESSAGE_ID message)
	{
		if (!isAsyncRequest(message))
		{
			// For blocking requests other than START_GAME, the overlay closes and the base hook
			// runs before the per-message handler. Background requests and START_GAME reach only
			// the switch below, so START_GAME's overlay is still up when OnStartGame runs.
			if (message!=EGHttpConfig.HTTP_MESSAGE_ID.START_GAME)
			{
				DangTai.ReleaseObject();
				base.OnHttpRequestSuccess (message);
			}
		}
		// Message ids without a case here get only the overlay and base handling above.
		switch (message)
		{
			case EGHttpConfig.HTTP_MESSAGE_ID.SEARCH_BY_DISPLAY_NAME:
				OnSearchByDisplayNameSuccess();
				break;
			case EGHttpConfig.HTTP_MESSAGE_ID.INVITE_FRIEND:
				OnInviteFriendSuccess();
				break;
			case EGHttpConfig.HTTP_MESSAGE_ID.REGISTER_JALMEDEX_ACCOUNT:
				OnRegJalmedexAccountSuccess();
				break;
			case EGHttpConfig.HTTP_MESSAGE_ID.SET_DISPLAY_NAME:
				OnSetDisplayNameSuccess();
				break;
			case EGHttpConfig.HTTP_MESSAGE_ID.SEND_CONFIRM_PHONE_NUM_CODE:
				OnSendConfirmPhoneNumCodeSuccess();
				break;
			case EGHttpConfig.HTTP_MESSAGE_ID.SEND_MY_PHONE_NUM:
				OnSendPhoneNumSuccess();
				break;
			case EGHttpConfig.HTTP_MESSAGE_ID.GET_SYSTEM_MAIL_LIST:
				OnGetSystemMail();
				break;
			case EGHttpConfig.HTTP_MESSAGE_ID.PAYMENT:
				OnPaymentSuccess();
				break;
			// Both login routes end the same way: the login screen is notified and the contact
			// list is built.
			case EGHttpConfig.HTTP_MESSAGE_ID.LOGIN:
				OnLoginSuccess();
				CreateContactsList();
				break;
			case EGHttpConfig.HTTP_MESSAGE_ID.GET_USER_INFO:
				OnGetUserInfoSuccess();
				// Each user-info reply assigns a fresh GiaNangCapCSDL, replacing the previous
				// tuning cost table.
				ThongTinXeQuanLy.instance.tuningCost = new GiaNangCapCSDL();
				break;
			case EGHttpConfig.HTTP_MESSAGE_ID.START_GAME:
				OnStartGame();			
				break;
			case EGHttpConfig.HTTP_MESSAGE_ID.FINISH_GAME:
				OnFinishGame();
				break;
			case EGHttpConfig.HTTP_MESSAGE_ID.BUY_ITEM:
				OnBuyItemSuccess();
				break;
			case EGHttpConfig.HTTP_MESSAGE_ID.USE_ITEM:
				OnUseItemSuccess();
				break;
			case EGHttpConfig.HTTP_MESSAGE_ID.GET_FRIEND_LIST:
				OnGetFriendListSuccess();
				break;
			case EGHttpConfig.HTTP_MESSAGE_ID.GET_WORLD_SCORE:
				OnGetWorldScoreSuccess();
				break;
			case EGHttpConfig.HTTP_MESSAGE_ID.SEND_TURN:
				OnSendTurnSuccess();
				break;
			case EGHttpConfig.HTTP_MESSAGE_ID.SEND_PLAY_GAME_INVITE:
				OnSendInviteSuccess();
				break;
			case EGHttpConfig.HTTP_MESSAGE_ID.GET_MAIL_LIST:
				OnGetMailListSuccess();
				break;
			case EGHttpConfig.HTTP_MESSAGE_ID.USE_MAIL:
				OnUseMailListSuccess();
				break;
			case EGHttpConfig.HTTP_MESSAGE_ID.LOGIN_FACEBOOK:
				OnLoginSuccess();
				CreateContactsList();
				break;
		}
		
	}
	/// <summary>
	/// Callback named by the expired-token popup: both of its buttons return to the Login scene.
	/// </summary>
	public void OnExpiredToken()
	{
		Application.LoadLevelAsync("Login");
	}
	/// <summary>
	/// Callback named by the ANOTHER_LOGIN popup; it also returns to the Login scene.
	/// </summary>
	public void OnAnotherLogin()
	{
		Application.LoadLevelAsync("Login");
	}
	public override void OnHttpRequestError(EGHttpConfig.HTTP_MESSAGE_ID message, int error_code, string data_str)
	{
		// Error code 0 and ANOTHER_LOGIN are checked first, whatever the message. The overlay
		// closes and a popup opens whose buttons reload the Login scene, then the method returns
		// without the per-message cases or the base hook.
		if (error_code == 0)
		{
			DangTai.ReleaseObject();
			BangQC.Create(BangQC.LoaiBang.Done,gameObject,"OnExpiredToken","OnExpiredToken","Popup_ExpiredToken",data_str);
			return;
			
		}
		else if (error_code == (int)EGHttpConfig.HTTP_ERROR_CODE.ANOTHER_LOGIN)
		{
			DangTai.ReleaseObject();
			BangQC.Create(BangQC.LoaiBang.Done,gameObject,"OnAnotherLogin","OnAnotherLogin","Popup_AnotherLogin",data_str);
			return;
		}
		// FINISH_GAME returns from inside the switch, so NguoiChoi handles it alone and the
		// overlay release, popup and base hook are skipped. The other cases fall through to the
		// code below.
		switch (message)
		{
			case EGHttpConfig.HTTP_MESSAGE_ID.LOGIN_FACEBOOK:
				OnLoginFailed();
				break;
			case EGHttpConfig.HTTP_MESSAGE_ID.LOGIN:
				OnLoginFailed();
				break;
			case EGHttpConfig.HTTP_MESSAGE_ID.GET_FRIEND_LIST:
				OnGetFriendListFailed();
				break;
			case EGHttpConfig.HTTP_MESSAGE_ID.GET_WORLD_SCORE:
				OnGetWorldScoreFailed();
				break;
			case EGHttpConfig.HTTP_MESSAGE_ID.FINISH_GAME:
				OnFinishGameError();
				return;			
		}
		
		// For blocking requests the overlay closes and one popup is chosen. GET_VERSION maps two
		// login error codes to their own texts and all others to the generic request-error text,
		// which every other message also uses. data_str goes into the popup along with the text
		// key.
		if (!isAsyncRequest(message))
		{
			DangTai.ReleaseObject();
			if (message == EGHttpConfig.HTTP_MESSAGE_ID.GET_VERSION)
			{
				if (error_code == (int)EGHttpConfig.HTTP_ERROR_CODE.LOGIN_CANT_CONNECT_TO_PUBLISHER)
				{
					BangQC.Create(BangQC.LoaiBang.Done,gameObject,string.Empty,string.Empty,"Popup_LoginCantConnectPublisher",data_str);
				}
				else if (error_code == (int)EGHttpConfig.HTTP_ERROR_CODE.LOGIN_INVALID_ACC_OR_PASS)
				{
					BangQC.Create(BangQC.LoaiBang.Done,gameObject,string.Empty,string.Empty,"Popup_LoginInvalidAccOrPass",data_str);
				}
				else
				{
					BangQC.Create(BangQC.LoaiBang.Done,gameObject,string.Empty,string.Empty,"Popup_RequestError",data_str);
				}
			}
			else
			{
				BangQC.Create(BangQC.LoaiBang.Done,gameObject,string.Empty,string.Empty,"Popup_RequestError",data_str);
			}
		}
		
		base.OnHttpRequestError (message, error_code, data_str);
	}
	
	public override void OnHttpRequestFailed(EGHttpConfig.HTTP_MESSAGE_ID message, string error_str)
	{
		switch (message)
		{
			case EGHttpConfig.HTTP_MESSAGE_ID.LOGIN_FACEBOOK:
				OnLoginFailed();
				break;
			case EGHttpConfig.HTTP_MESSAGE_ID.LOGIN:
				OnLoginFailed();
				break;
			case EGHttpConfig.HTTP_MESSAGE_ID.GET_FRIEND_LIST:
				OnGetFriendListFailed();
				break;
			case EGHttpConfig.HTTP_MESSAGE_ID.GET_WORLD_SCORE:
				OnGetWorldScoreFailed();
				break;
			case EGHttpConfig.HTTP_MESSAGE_ID.FINISH_GAME:
				OnFinishGameFailed();
				return;
		}
		
		if (!isAsyncRequest(message))
		{
			DangTai.ReleaseObject();
			BangQC.Create(BangQC.LoaiBang.Done,gameObject,string.Empty,string.Empty,"Popup_NetworkFailed",error_str);
		}
		
		base.OnHttpRequestFailed (message, error_str);
	}
	
	
	
	/// <summary>
	/// Both finish-game outcomes, transport failure here and server error below, are forwarded to
	/// NguoiChoi.instance.
	/// </summary>
	public void OnFinishGameFailed()
	{		
		NguoiChoi.instance.OnFinishGameFailed();
	}
	
	public void OnFinishGameError()
	{
		NguoiChoi.instance.OnFinishGameError();
	}
	
	public void OnGetMailListSuccess()
	{
		// Scene objects are found by name on each call; if "QuaTangScreen" is not in the loaded
		// scene, the notice is skipped.
		GameObject quaTangScreen = GameObject.Find("QuaTangScreen");
		if (quaTangScreen)
		{
			quaTangScreen.SendMessage("OnGetMailListComplete");
		}
	}
	
	public void OnUseMailListSuccess()
	{
		// Using a mail can change gold, coin, turns and items, so all of them are copied into
		// CBQuanLy before the gift screen is told.
		CBQuanLy.instance.myMoney = m_GamerInfo.m_iGold;
		CBQuanLy.instance.myTrophy = m_GamerInfo.m_iCoin;
		CBQuanLy.instance.tireCount = m_GamerInfo.m_iTurn;

		SyncAllUserItem();
		
		GameObject quaTangScreen = GameObject.Find("QuaTangScreen");
		if (quaTangScreen)
		{
			quaTangScreen.SendMessage("OnUseMailComplete");
		}
		
	}
	
	public override void SetHighscore(long new_highscore)
	{
		// After the base setter stores the new best, the first ranking row flagged isMe takes the
		// score cast to int, and the list is re-sorted. If no row is flagged, only the sort runs.
		base.SetHighscore(new_highscore);
		
		// update world score
		int i;
		for(i=0;i<CBQuanLy.instance.rankDataList.Count;++i)
		{
			if (CBQuanLy.instance.rankDataList[i].isMe)
			{
				CBQuanLy.instance.rankDataList[i].score = (int)new_highscore;
				break;
			}
		}

		CBQuanLy.instance.SortRank();
	}

	private void OnSendInviteSuccess()
	{
		// An invite can change currencies and items, so they are synced before the ranking view is
		// notified.
		CBQuanLy.instance.myMoney = m_GamerInfo.m_iGold;
		CBQuanLy.instance.myTrophy = m_GamerInfo.m_iCoin;
		CBQuanLy.instance.tireCount = m_GamerInfo.m_iTurn;

		SyncAllUserItem();

		GameObject gameObject = GameObject.Find("NhinXepHang");
		if (gameObject)
		{
			gameObject.SendMessage("OnSendInviteSuccess");
		}
	}
	
	private void OnSendTurnSuccess()
	{
		GameObject gameObject = GameObject.Find("XepHangGoc");
		if (gameObject)
		{
			gameObject.SendMessage("OnSendTurnSuccess");
		}
	}
	
	private void OnGetFriendListSuccess()
	{
		// Rebuilds the ranking from scratch: one row per entry in m_PlayGameFriend, then one row
		// for the player, then a sort and a notice to "XepHangGoc".
		CBQuanLy.instance.rankDataList.Clear();		
		foreach (EGHttpResponse.FriendInfo f in m_PlayGameFriend.Values)
		{
			CBQuanLy.RankData rankData = new CBQuanLy.RankData();
			rankData.isMe = false;
			rankData.userId = f.m_uid;
			rankData.score = (int)f.m_iScore;
			rankData.nickname = f.m_displayName;
			rankData.friendListKey = f.m_jalmedexAccount;
			rankData.imageUrl = f.m_avatarURL;
			
			// A friend's custom info is ';'-separated. Field 0 is the car type and field 2 the car
			// class, each parsed case-insensitively, and field 1 is not read here. For
			// "PinkMiniVan;Driver1" only the car is set, since the class needs three fields. A
			// name that fails to parse is logged, and the row keeps that field's default.
			if (f.m_CustomInfo != null)
			{
				string [] info = f.m_CustomInfo.Split(';');
				
				if (info.Length >= 2)
				{
					try
					{
						rankData.carNo = (CBQuanLy.LoaiXe)Enum.Parse(typeof(CBQuanLy.LoaiXe), info[0], true);
					}
					catch (Exception)
					{
						Debug.LogWarning("OnGetUserInfoSuccess : Error parse enum");
					}
				}
				if (info.Length >= 3)
				{	
					try
					{
						rankData.carClass = (CBQuanLy.CapDoXe)Enum.Parse(typeof(CBQuanLy.CapDoXe), info[2], true);
					}
					catch (Exception)
					{
						Debug.LogWarning("OnGetUserInfoSuccess : Error parse enum");
					}
				}
			}
				
				
			CBQuanLy.instance.rankDataList.Add(rankData);
		}
		
		
		
		// add 'me'
		CBQuanLy.RankData myRankData = new CBQuanLy.RankData();
		// The player's own row uses m_uid and the stored highscore; its car is the currently
		// ridden one, and its class comes from ThongTinXeQuanLy.
		myRankData.isMe = true;
		myRankData.userId = m_uid;
		myRankData.score = (int)m_GamerInfo.m_iHighscore;
		myRankData.nickname = m_GamerInfo.m_Name;
		myRankData.friendListKey = string.Empty;
		myRankData.carNo = CBQuanLy.instance.rideCar;
		// The player's row gets m_JalmedexID as its image url.
		myRankData.imageUrl = m_GamerInfo.m_JalmedexID;
		myRankData.carClass = ThongTinXeQuanLy.instance.GetThongTinXe(myRankData.carNo).classType;
		
		CBQuanLy.instance.rankDataList.Add(myRankData);

		CBQuanLy.instance.SortRank();
		
		GameObject gameObject = GameObject.Find("XepHangGoc");
		if (gameObject)
		{
			gameObject.SendMessage("OnGetFriendListSuccess");
		}
	}

	private void OnGetFriendListFailed()
	{
		GameObject gameObject = GameObject.Find("XepHangGoc");
		if (gameObject)
		{
			gameObject.SendMessage("OnGetFriendListFailed");
		}
	}
	
	private void OnSearchByDisplayNameSuccess()
	{
		GameObject gameObject = GameObject.Find("XepHangGoc");
		if (gameObject)
		{
			gameObject.SendMessage("OnGetSearchFriendResult");
		}
	}
	
	private void OnGetWorldScoreSuccess()
	{
		GameObject gameObject = GameObject.Find("XepHangGoc");
		if (gameObject)
		{
			gameObject.SendMessage("OnGetWorldScoreSuccess");
		}
	}
	
	private void OnGetWorldScoreFailed()
	{
		GameObject gameObject = GameObject.Find("XepHangGoc");
		if (gameObject)
		{
			gameObject.SendMessage("OnGetWorldScoreFailed");
		}
	}
	
	private void OnLoginFailed()
	{
		// The popup's buttons call OnLoginFailButton on this object by name, which tells the login
		// screen to finish its animation.
		BangQC.Create(BangQC.LoaiBang.Done,gameObject,"OnLoginFailButton","OnLoginFailButton","Popup_NetworkFailed",string.Empty);
	}
	
	private void OnLoginFailButton()
	{
		GameObject gameObject = GameObject.Find("LoginScreen");
		if (gameObject)
		{
			gameObject.SendMessage("OnFinishAnim");
		}
	}
	
	private void OnInviteFriendSuccess()
	{
		BangQC.Create(BangQC.LoaiBang.Done, gameObject, null, null,"Popup_InviteFriendSuccess");
	}
	
	private void OnRegJalmedexAccountSuccess()
	{
		GameObject gameObject = GameObject.Find("Register");
		if (gameObject)
		{
			gameObject.SendMessage("OnRegisterSuccess");
		}
	}
	
	private void OnSetDisplayNameSuccess()
	{
		// A successful name change goes straight to the garage scene.
		Application.LoadLevelAsync("Nhaxe");
	}
	
	private void OnSendConfirmPhoneNumCodeSuccess()
	{
		// The phone-code reply can change currencies, so they are synced and the main board
		// redraws them before the phone screen is notified.
		SyncThongTinTienBac();
		GameObject gameObject = GameObject.Find("BangDKChinh");
		if (gameObject)
		{
			gameObject.SendMessage("OnRefreshMoneyInfo");
		}
		GameObject go = GameObject.Find("XacThucPhone");
		if (go)
		{
			go.SendMessage("OnSendConfirmPhoneNumCodeSuccess");
		}
	}
	
	private void OnSendPhoneNumSuccess()
	{
		GameObject gameObject = GameObject.Find("XacThucPhone");
		if (gameObject)
		{
			gameObject.SendMessage("OnSendPhoneNumberSuccess");
		}
	}
	
	private void OnGetSystemMail()
	{
		// Acts only when the reply filled m_SystemMails. It refreshes currencies and, if a payment
		// poll is running, closes the loading overlay and stops polling. The mails themselves are
		// shown later by Update.
		if (m_SystemMails.Count > 0)
		{
			SyncThongTinTienBac();
			GameObject gameObject = GameObject.Find("BangDKChinh");
			if (gameObject)
			{
				gameObject.SendMessage("OnRefreshMoneyInfo");
			}
			
			if (m_iPaymentStatusCheckCount > 0)
			{
				DangTai.ReleaseObject();
				m_iPaymentStatusCheckCount = 0;
			}
		}
	}
	
	private void OnPaymentSuccess()
	{
		// The payment outcome is not known yet, so a neutral popup is shown and polling starts.
		// Update requests the system mail list every 10 seconds, at most 5 times (about 50
		// seconds), until OnGetSystemMail sees mail.
		BangQC.Create(BangQC.LoaiBang.Done, gameObject, null,null,"PopupNapTheResultUnknown");

		m_iPaymentStatusCheckCount = 5;
		m_fPaymentCheckTimer = 10.0f;
	}
	
	private void OnLoginSuccess()
	{
		GameObject gameObject = GameObject.Find("LoginScreen");
		if (gameObject)
		{
			gameObject.SendMessage("OnLoginSuccess");
		}
	}
	
	private void OnUseItemSuccess()
	{
		SyncPowerupItem();
	}
	
	private void OnBuyItemSuccess()
	{
		// Currencies are always synced first; the rest depends on m_XedienRequestType. Cars resync
		// every ThongTinXe entry and call the garage screen directly. Items, drivers, gold and
		// turns each notify their own screen by name and only log if it is missing. NONE does
		// nothing beyond the currency sync.
		SyncThongTinTienBac();
		if (m_XedienRequestType == XEDIEN_REQUEST_TYPE.BUY_CAR)
		{
			SyncAllCar();
			nhaXeScreen.OnBuyCarComplete();
		}
		else if (m_XedienRequestType == XEDIEN_REQUEST_TYPE.UPGRADE_CAR)
		{
			SyncAllCar();
			nhaXeScreen.OnUpgradeCarComplete();
		}
		else if (m_XedienRequestType == XEDIEN_REQUEST_TYPE.BUY_ITEM)
		{
			SyncPowerupItem();
			GameObject gameObject = GameObject.Find("MuaDoScreen");
			if (gameObject != null)
			{
				gameObject.SendMessage("OnBuyItemComplete");
			}
			else 
			{
				Debug.Log("OnBuyItemMissing");
			}
		}
		else if( m_XedienRequestType == XEDIEN_REQUEST_TYPE.BUY_DRIVER)
		{
			SyncDriverInfo();
			GameObject gameObject = GameObject.Find("DriverList");
			if (gameObject != null)
			{
				gameObject.SendMessage("OnBuyDriverComplete");
			}
			else 
			{
				Debug.Log("OnBuyItemMissing");
			}
		}
		else if( m_XedienRequestType == XEDIEN_REQUEST_TYPE.BUY_GOLD)
		{
			GameObject gameObject = GameObject.Find("ShopGold");
			if (gameObject != null)
			{
				gameObject.SendMessage("OnBuyGoldComplete");
			}
			else 
			{
				Debug.Log("OnBuyItemMissing");
			}
		}
		else if( m_XedienRequestType == XEDIEN_REQUEST_TYPE.BUY_TURN)
		{
			GameObject gameObject = GameObject.Find("ShopTurn");
			if (gameObject != null)
			{
				gameObject.SendMessage("OnBuyTurnComplete");
			}
			else 
			{
				Debug.Log("OnBuyItemMissing");
			}			
			// BUY_TURN also rewrites the turn counter label as "x" followed by the turn count, for
			// example "x5" for five turns.
			gameObject = GameObject.Find("GameStartTireCount");
			if( gameObject != null)
			{
				gameObject.GetComponent<UILabel>().text = "x" + instance.m_GamerInfo.m_iTurn.ToString();
			}			
		}
	}
	
	private void OnStartGame()
	{
		// "KhungNhinXe" must exist when the START_GAME reply arrives, since it is used without a
		// check.
		GameObject gameObject = GameObject.Find("KhungNhinXe");
		gameObject.SendMessage("OnStartGameRequestComplete");
	}
	
	private void OnGetUserInfoSuccess()
	{
		// Restores the saved car and driver from custom info, checks the client version, then
		// routes to the update popup, the name form or the garage.
		if ( m_GamerInfo.m_CustomInfo != null)
		{ 
			string [] info = m_GamerInfo.m_CustomInfo.Split(';');
			if (info.Length >= 2)
			{
				// These defaults are kept when parsing fails. Both parses share one try block, so
				// a bad car name also leaves the driver at Driver1.
				CBQuanLy.LoaiXe selectedCar = CBQuanLy.LoaiXe.PinkMiniVan;
				CBQuanLy.LoaiLaiXe selectedDriver = CBQuanLy.LoaiLaiXe.Driver1;
				try
				{
					selectedCar = (CBQuanLy.LoaiXe)Enum.Parse(typeof(CBQuanLy.LoaiXe), info[0], true);
					selectedDriver = (CBQuanLy.LoaiLaiXe)Enum.Parse(typeof(CBQuanLy.LoaiLaiXe), info[1], true);
				}
				catch (Exception)
				{
					Debug.LogWarning("OnGetUserInfoSuccess : Error parse enum");
				}
				
				// check owned car
				for(int i=0; i< 32; i++)
				{
					// The car is taken if any class index 0 to 31 has an inventory entry
					// "<car>_<class>" with a positive count, or unconditionally for BH. Otherwise
					// rideCar keeps its previous value.
					CBQuanLy.CapDoXe cur = (CBQuanLy.CapDoXe)i;
					string cur_item = selectedCar.ToString() + "_" + cur.ToString();
					
					if (selectedCar == CBQuanLy.LoaiXe.BH ||
						(m_Inventory.ContainsKey(cur_item) && m_Inventory[cur_item].m_iQuanlity > 0))
					{
						CBQuanLy.instance.rideCar = selectedCar;
						break;
					}
				}

				// check driver
				if (m_Inventory.ContainsKey(selectedDriver.ToString()) || selectedDriver == CBQuanLy.LoaiLaiXe.Driver1)
				{
					// The driver is applied only if its name is an inventory key (any count) or it
					// is Driver1.
					CBQuanLy.instance.SelectDriver(selectedDriver);
				}

			}
		}
		// kiểm tra version
		string[] versionParts = m_GameVersion.Split('.');
		// Parts are compared in order, and the first difference decides. With {1,1,2}: "1.2.0"
		// fails at the second part (1 < 2), so the client is outdated; "1.0.9" passes there (1 >
		// 0); "1.1.2" never differs and counts as up to date. An empty version splits into one
		// part and skips the check. A non-numeric part makes Convert.ToInt32 throw.
		bool isUpToDate = true;
		if (versionParts.Length >= 3)
		{
			for(int i=0;i<3;++i)
			{
				if( m_XeDienVersion[i] < Convert.ToInt32(versionParts[i]))
				{
					isUpToDate = false;
					break;
				}
				else if( m_XeDienVersion[i] > Convert.ToInt32(versionParts[i]) )
				{
					isUpToDate = true;
					break;
				}
			}
		}
		// An outdated client gets a popup whose buttons open the download link and quit. An empty
		// name shows the character form on the login screen; otherwise the garage scene loads.
		if(!isUpToDate)
		{
			// có phiên bản mới, bắt ngừng game
			BangQC.Create(BangQC.LoaiBang.Done,gameObject,"OnUpdateNewVerOk","OnUpdateNewVerOk","Popup_NewVer",m_GameVersion);
		}
		else if (m_GamerInfo.m_Name.Length ==0)
		{
			GameObject gameObject = GameObject.Find("LoginScreen");
			if (gameObject)
			{
				gameObject.SendMessage("OnShowCharacterForm");
			}
		}
		else
		{
			Application.LoadLevelAsync("Nhaxe");
		}
		
		// These syncs run in the same call, so they complete before the asynchronous scene load
		// finishes.
		SyncThongTinTienBac();
		SyncAllUserItem();
	}
	
	private void OnUpdateNewVerOk()
	{
		// Opens the store page and then quits the application, so the outdated client cannot
		// continue.
		Application.OpenURL(m_GameDownloadLink);
		Application.Quit();
	}
	
	private void OnFinishGame()
	{
		// Money and powerups are synced before NguoiChoi is told, so the end-of-run screen reads
		// the new counts.
		SyncThongTinTienBac();
		SyncPowerupItem();
		NguoiChoi.instance.OnFinishGameComplete();
	}
	
	private void SyncDriverInfo()
	{
		// Creates the driver table if needed, then marks each driver index from 1 up to
		// MAX_LOAI_LAI_XE - 1 as owned when its name is an inventory key. Flags are only ever set
		// to true here.
		if (CBQuanLy.instance.driver == null)
		{
			CBQuanLy.instance.CreateDriver();
		}
		
		for(int i = 1; i < (int)CBQuanLy.LoaiLaiXe.MAX_LOAI_LAI_XE; ++i)
		{
			CBQuanLy.LoaiLaiXe lx = (CBQuanLy.LoaiLaiXe)i;
			if (m_Inventory.ContainsKey(lx.ToString()))
			{
				CBQuanLy.instance.driver[i].haveDriver = true;
			}
		}
	}
	
	private void SyncThongTinTienBac()
	{
		// Copies gold, coin and turns into CBQuanLy. The refill countdown is 600 minus
		// m_iTurnReceiveSecLeft, clamped at 0: 150 gives 450, and 700 gives 0.
		CBQuanLy.instance.myMoney = m_GamerInfo.m_iGold;
		CBQuanLy.instance.myTrophy = m_GamerInfo.m_iCoin;
		CBQuanLy.instance.tireCount = m_GamerInfo.m_iTurn;
		CBQuanLy.instance.tireRemainSecs = Mathf.Max(600 - (int)m_GamerInfo.m_iTurnReceiveSecLeft,0);
	}
	
	private void SyncAllUserItem()
	{
		SyncAllCar();
		SyncPowerupItem();
		SyncDriverInfo();
	}
	
	/// <summary>
	/// Powerup kinds 1 to 7. Each inventory key is the LoaiVatPham name, and its count is stored
	/// under the MaVatPham with the same number. Kinds not in the inventory (used up: replies drop
	/// items whose count reached 0) count 0.
	/// </summary>
	private void SyncPowerupItem()
	{
		// itemInfo is created the first time powerups are synced.
		if (CBQuanLy.instance.itemInfo == null)
		{
			CBQuanLy.instance.itemInfo = new CBQuanLy.ItemInfo();
		}
		
		for (int i=1; i<=(int)CBQuanLy.LoaiVatPham.Turbo;++i)
		{
			string key = ((CBQuanLy.LoaiVatPham)i).ToString();
			if (m_Inventory.ContainsKey(key))
			{
				CBQuanLy.instance.itemInfo.SetItemCount((CBQuanLy.MaVatPham)i, m_Inventory[key].m_iQuanlity);
			}
			else
			{
				CBQuanLy.instance.itemInfo.SetItemCount((CBQuanLy.MaVatPham)i, 0);
			}
		}
	}
	
	private void SyncAllCar()
	{
		// Visits every car type index below MAX_LOAI_XE, each through the single-car overload that
		// walks its classes.
		for(int i=0;i<(int)CBQuanLy.LoaiXe.MAX_LOAI_XE;++i)
		{
			SyncCarFromItem((CBQuanLy.LoaiXe)i);
		}
	}
	
	// trả về true nếu mua được xe
	private bool SyncCarFromItem(ThongTinXe info,CBQuanLy.LoaiXe carName, CBQuanLy.CapDoXe classType)
	{
		// Rebuilds one car class from the inventory key "<car>_<class>". If the key is held, the
		// car is marked owned at this class with tech levels reset to 0. If it is not held but
		// sold in the shop, the price is set: gold when m_iBuyGold is above 0, otherwise no
		// currency. The return value is info.haveCar after the update.
		string classKey = carName.ToString() + "_" + classType.ToString();
		
		if (carName.ToString() == "CyanMiniVan")
		{
			Debug.Log("Cyan");
		}

		    
		    
		if (m_Inventory.ContainsKey(classKey))
		{
			info.haveCar = true;
			info.classType = classType;
			info.accel = 0;        // chỉ số kĩ thuật ban đầu 
			info.speed = 0;        // chỉ số kĩ thuật ban đầu 
			info.oil = 0;          // chỉ số kĩ thuật ban đầu 
		}
		else if (m_ShopInfo.ContainsKey(classKey))
		{
			if (m_ShopInfo[classKey].m_iBuyGold > 0)
			{
				info.buyCostType = CBQuanLy.LoaiTien.Gold;
				info.buyCost = m_ShopInfo[classKey].m_iBuyGold;
			}
			else
			{
				info.buyCostType = CBQuanLy.LoaiTien.None;
			}
		}
		
		// Tech levels climb only through consecutive levels 1 to 9, read from keys
		// "<car>_<class>_acc_<n>", "_spd_<n>" and "_oil_<n>". Level i+1 counts only once level i
		// is reached, so holding _acc_1, _acc_2 and _acc_4 gives accel 2.
		if (info.haveCar && info.classType == classType )
		{
			for(int i=0;i<9;++i)
			{
				string accelKey = String.Format("{0}_acc_{1}",classKey,(i+1));
				string speedKey = String.Format("{0}_spd_{1}",classKey,(i+1));
				string oilKey = String.Format("{0}_oil_{1}",classKey,(i+1));
				
				if (m_Inventory.ContainsKey(accelKey) && info.accel == i)
				{
					info.accel = i+1; // update tech level
				}
				if (m_Inventory.ContainsKey(speedKey) && info.speed == i)
				{
					info.speed = i+1;
				}
				if (m_Inventory.ContainsKey(oilKey) && info.oil == i)
				{
					info.oil = i+1;
				}
			}
		}

		
		return info.haveCar;
	}
	
	private void SyncCarFromItem(CBQuanLy.LoaiXe carName)
	{
		// Starts from the class currently stored in ThongTinXe and walks down to index 0. Each
		// held class overwrites classType and resets tech, so the lowest held index at or below
		// the start wins: starting at 2 and holding 2 and 0 ends at 0. Classes above the start are
		// never checked, and haveCar is never cleared.
		ThongTinXe info =  ThongTinXeQuanLy.instance.GetThongTinXe(carName);

		int maxClassType = (int)info.classType;
		
		// sync dump class trước
		for(int i = maxClassType; i>=0;--i)
		{
			// sync upto class type
			SyncCarFromItem(info, carName, (CBQuanLy.CapDoXe)i);
		}
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// While turns are below the cap, the inherited timer counts down each frame. When it drops
		// below zero (for example 0.3 minus a 0.5 s frame), it clamps to 0 and ReFresh adds a turn
		// and restarts it at 600, so the label then reads 600. Once the cap is reached the timer
		// stops where it is.
		if(m_GamerInfo.m_iTurn < CBQuanLy.instance.maxHaveTire)
		{
			time -= Time.deltaTime;
		
			if (time<0) {
				time = 0;
				ReFresh();
		    }
			CBQuanLy.instance.tireRemainSecs = (int)time;
		}
		
		base.Update ();
		
		// Escape opens a yes/no quit popup whose callbacks are OnQuitOk and OnQuitCancel.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			BangQC.CreateInGame(BangQC.LoaiBang.YesNo,gameObject,"OnQuitOk","OnQuitCancel","Popup_quit");
		}
		
		// Each time the payment timer drops below zero, one attempt is spent and the system mail
		// list is requested again, with WaitForGetSystemMailList handling the reply.
		if (m_iPaymentStatusCheckCount > 0)
		{
			m_fPaymentCheckTimer -= Time.deltaTime;
			if (m_fPaymentCheckTimer < 0 )
			{
				m_iPaymentStatusCheckCount--;
				m_fPaymentCheckTimer = 10.0f;
				EGHttpRequest.GetSystemMailList(new EGHttpRequest.OnRequest(instance.WaitForGetSystemMailList));
			}
		}
		
		// At most one system mail is shown per frame, and only while no other BangQC popup is
		// open. The shown mail is removed, so the rest wait their turn.
		if (m_SystemMails.Count>0 && BangQC.GetCurrentBangQC() == null)
		{
			BangQC.Create(BangQC.LoaiBang.Done, gameObject, null,null, m_SystemMails[0].m_content);
			m_SystemMails.RemoveAt(0);
		}
	}
	
	void OnQuitOk()
	{
		Application.Quit();
	}
	
	void OnQuitCancel()
	{
	}
	
	public IEnumerator WaitForLoginFacebook( WWW www, EGHttpRequest.RequestInfo request )
	{
		yield return www;
		// The RequestInfo is marked DONE and OnHttpRequestDone runs before any parsing, so both
		// happen on every outcome.
		request.state = EGHttpRequest.RequestState.DONE;

		OnHttpRequestDone( EGHttpConfig.HTTP_MESSAGE_ID.LOGIN_FACEBOOK );
		// check for errors

		string decode_str = m_aes.Decrypt( www.text );
		Debug.Log ("Decode_str received");
		if ( www.error == null && !decode_str.Contains( "Error was encountered" ) && decode_str.Contains("errorCode"))
		{
			JSONObject jsonObj = new JSONObject( decode_str );
			int error_code = jsonObj.GetInt("errorCode");
			if ( error_code == (int)EGHttpConfig.HTTP_ERROR_CODE.OK )
			{
				// The token and uid stored here are the values later request keys are built from.
				m_accessToken = jsonObj.GetString("token");
				m_uid = jsonObj.GetString("uid");
				
				m_GamerInfo.m_Name = jsonObj.GetString("display_name");
				m_GameVersion = jsonObj.GetString("version");
				int payment_enable = jsonObj.GetInt("payment_enable");
				m_fPaymentRate = (float)jsonObj.GetDouble("payment_rate");
				// The reward state advances from the server's "receive_facebook": 0 becomes 1 when
				// the Android Facebook SDK holds a non-empty access token, 1 becomes 2, and other
				// values stay as sent.
				m_GamerInfo.m_iFacebookRewardState = Convert.ToInt32(jsonObj.GetString("receive_facebook"));

				if (m_GamerInfo.m_iFacebookRewardState == 0)
				{
					if (FacebookAndroid.getAccessToken() != null && !FacebookAndroid.getAccessToken().Equals(String.Empty))
					{
						m_GamerInfo.m_iFacebookRewardState = 1;
					}
				}
				else if (m_GamerInfo.m_iFacebookRewardState== 1)
				{
					m_GamerInfo.m_iFacebookRewardState = 2;
				}

				// The server's device_id overwrites the file "account" in the persistent data
				// folder on every successful login.
				string fileName = Application.persistentDataPath + "/account";
                StreamWriter fileWriter = File.CreateText( fileName );
                fileWriter.WriteLine( jsonObj.GetString("device_id") );
                fileWriter.Close();

				// A payment rate of 0 or below becomes 0.1.
				if (m_fPaymentRate <= 0)
				{
					m_fPaymentRate = 0.1f;
				}
				if (payment_enable == 1)
				{
					m_bPaymentEnable = false;
				}

				if (m_GameVersion == null)
				{
					m_GameVersion = string.Empty;
				}

                // total_contacts arrives as a string and must be numeric, or Convert.ToInt32
                // throws.
                m_GamerInfo.m_iMyContactCount = Convert.ToInt32( jsonObj.GetString("total_contacts") );

				// The avatar URL is copied from m_JalmedexID, the same value the player's ranking
				// row uses as its image.
				m_GamerInfo.m_avatarURL = m_GamerInfo.m_JalmedexID;
				if (m_GamerInfo.m_Name == null)
				{
					m_GamerInfo.m_Name = string.Empty;
				}

                JSONObject gift_obj = jsonObj.GetJSONObject("gift");
				// Gift gold and coin are optional: a null string keeps the previous gift value.
				string gift_gold_str = gift_obj.GetString("gold");
				string gift_coin_str = gift_obj.GetString("coin");
				if (gift_gold_str != null)
				{
					m_iLoginGiftGold = Convert.ToInt32( gift_gold_str );
				}
				if (gift_coin_str != null)
				{
					m_iLoginGiftCoin = Convert.ToInt32( gift_coin_str );
				}

				// The user-info request starts before success is reported, so OnLoginSuccess and
				// CreateContactsList run while it is still pending; the base WaitForGetUserInfo
				// handles its reply.
				EGHttpRequest.GetUserInfo(new EGHttpRequest.OnRequest(EGHttpResponse.instance.WaitForGetUserInfo));
				
				OnHttpRequestSuccess( EGHttpConfig.HTTP_MESSAGE_ID.LOGIN_FACEBOOK );
			}
			else
			{
				// A missing "mgs" becomes "--" so the error popup always has text.
				string error_mgs = jsonObj.GetString("mgs");
				if (error_mgs == null)
				{
					error_mgs = "--";
				}
				OnHttpRequestError( EGHttpConfig.HTTP_MESSAGE_ID.LOGIN_FACEBOOK, error_code, error_mgs );
			}
			
		}
		else if( www.error == null || www.error.Length == 0 )
		{
			OnHttpRequestError(  EGHttpConfig.HTTP_MESSAGE_ID.LOGIN_FACEBOOK, (int)EGHttpConfig.HTTP_ERROR_CODE.INVALID_SERVER_RESPONSE, decode_str );
		}
		else
		{
			OnHttpRequestFailed( EGHttpConfig.HTTP_MESSAGE_ID.LOGIN_FACEBOOK, www.error );
		}
	}
	
	public void facebookCompletionHandler(string error, object result)
	{
		// Handles a Facebook friend query result; when error is set, it only logs it.
		if( error != null )
		{
			Debug.Log("FBERR " + error);
            Debug.LogError(error);
        }
		else
		{
			
			int installed_count=0;
			Debug.Log("Result 1: " + result.ToString() );
            // The result must be a dictionary whose "data" is a list of friend dictionaries. Each
            // friend becomes a ContactInfo with its name and its Facebook id (kept in m_Phone) and
            // is appended to m_FacebookContactList. Friends carrying an "installed" key are
            // counted and marked as not invitable.
            Dictionary<string, object> dict = result as Dictionary<string, object>;
            List<object> data = dict["data"] as List<object>;
			
			
			for(int i=0;i<data.Count;++i)
			{
  	   		    Dictionary<string, object> info = data[i] as Dictionary<string, object>;
				ContactInfo ct = new ContactInfo();
				ct.m_Name = info["name"].ToString();
				ct.m_Phone = info["id"].ToString();
				m_FacebookContactList.Add(ct);
				if (info.ContainsKey("installed")){
					  installed_count += 1;
						ct.m_CanSendInvite = false;
				}
				
			}
			// Installed ids are pushed only when there is at least one and their count differs
			// from m_PlayGameFriend.Count: 3 installed and 3 known friends send nothing. A second
			// pass fills an array sized by the first count.
			if( installed_count!= m_PlayGameFriend.Count && installed_count > 0)
			{
				
				string[] installed_uids = new string[installed_count];
				
				
				Debug.Log("Result 3: " + result.ToString() );
							
				int installed_uid_count=0;
				for(int i=0;i<data.Count;++i)
				{
  	   		    	Dictionary<string, object> info = data[i] as Dictionary<string, object>;
					if (info.ContainsKey("installed")){
						  installed_uids[installed_uid_count] = info["id"].ToString();
						  installed_uid_count+=1;
					}
				}
				
				EGHttpRequestXedien.PushFacebookFriend(new EGHttpRequest.OnRequest(instance.WaitForPushFacebookContact),installed_uids );
		
			}
		}
	}
	
	/// <summary>
	/// Callback for the friend push. It reports success, error or failure and changes no state;
	/// PUSH_FACEBOOK_FRIEND is not in isAsyncRequest, so it also shows the loading overlay.
	/// </summary>
	public IEnumerator WaitForPushFacebookContact( WWW www, EGHttpRequest.RequestInfo request )
	{
		yield return www;
		request.state = EGHttpRequest.RequestState.DONE;
		OnHttpRequestDone( EGHttpConfig.HTTP_MESSAGE_ID.PUSH_FACEBOOK_FRIEND );
		// check for errors

		string decode_str = m_aes.Decrypt( www.text );
		Debug.Log( decode_str ); 
		
		if ( www.error == null && !decode_str.Contains( "Error was encountered" ) && decode_str.Contains("errorCode"))
		{
			JSONObject jsonObj = new JSONObject(decode_str);
			
			int error_code = jsonObj.GetInt("errorCode");
			if ( error_code == (int)EGHttpConfig.HTTP_ERROR_CODE.OK )
			{
				OnHttpRequestSuccess( EGHttpConfig.HTTP_MESSAGE_ID.PUSH_FACEBOOK_FRIEND );
			}
			else
			{
				
				string error_mgs = jsonObj.GetString("mgs");
				if (error_mgs == null)
				{
					error_mgs = "--";
				}
				OnHttpRequestError( EGHttpConfig.HTTP_MESSAGE_ID.PUSH_FACEBOOK_FRIEND, error_code, error_mgs );
			}
			
		}
		else if( www.error == null || www.error.Length == 0 )
		{
			OnHttpRequestError(  EGHttpConfig.HTTP_MESSAGE_ID.PUSH_FACEBOOK_FRIEND, (int)EGHttpConfig.HTTP_ERROR_CODE.INVALID_SERVER_RESPONSE, decode_str );
		}
		else
		{
			OnHttpRequestFailed( EGHttpConfig.HTTP_MESSAGE_ID.PUSH_FACEBOOK_FRIEND, www.error );
		}
	}
	
	
	
	/// <summary>
	/// Callback for OPEN_BOX. It sets gold and coin from the reply, shows the chest animation and
	/// merges the received items into m_Inventory. It then requests a user-info refresh and resyncs
	/// cars, currencies and screens.
	/// </summary>
	public IEnumerator WaitForOpenBox( WWW www, EGHttpRequest.RequestInfo request )
	{
		yield return www;
		request.state = EGHttpRequest.RequestState.DONE;

		OnHttpRequestDone( EGHttpConfig.HTTP_MESSAGE_ID.OPEN_BOX );
		// check for errors

		string decode_str = m_aes.Decrypt( www.text );
		if (www.error == null && !decode_str.Contains( "Error was encountered" ) && decode_str.Contains("errorCode"))
		{
			JSONObject jsonObj = new JSONObject( decode_str );
			int error_code = jsonObj.GetInt("errorCode");
			if ( error_code == (int)EGHttpConfig.HTTP_ERROR_CODE.OK )
			{
				// Gold is read with GetInt and widened to long for SetGold.
				long new_gold = jsonObj.GetInt("gold");
				int new_coin = jsonObj.GetInt("coin");
				Debug.Log("new gold: " + new_gold + " new coin: " + new_coin);
				SetGold( new_gold );
				SetCoin( new_coin );
				
				JSONObject[] infoObj = jsonObj.GetJSONArray("items");
				
                // A single item uses the one-chest board, and the box name picks m_bGoldChest:
                // Golden_Chest 1, Silver_Chest 0, Silver_Tool_Chest 2, Golden_Tool_Chest 3. Any
                // other box name leaves the board's previous value.
                if ( infoObj.Length == 1 )
                {
                    string[] itemName = new string[1];
                    int[] itemQuantity = new int[1];
                    itemName[0] = infoObj[0].GetString("item_name");
                    itemQuantity[0] = Convert.ToInt32(infoObj[0].GetString("quantity"));
                    
                    // The board is activated and filled before OpenChest, so the chest opens with
                    // the new names and quantities.
                    BangDKChinh.mo1ChestBoard.active = true;
                    BangDKChinh.mo1ChestBoard.GetComponent<BangMoRuong>().itemName = itemName;
                    BangDKChinh.mo1ChestBoard.GetComponent<BangMoRuong>().itemQuantity = itemQuantity;
					
					if (jsonObj.GetString("box").Equals("Golden_Chest"))
					{
						BangDKChinh.mo1ChestBoard.GetComponent<BangMoRuong>().m_bGoldChest = 1;
					}
				else if (jsonObj.GetString("box").Equals("Silver_Chest"))
					{
						BangDKChinh.mo1ChestBoard.GetComponent<BangMoRuong>().m_bGoldChest = 0;
					}
					else if (jsonObj.GetString("box").Equals("Silver_Tool_Chest"))
					{
						BangDKChinh.mo1ChestBoard.GetComponent<BangMoRuong>().m_bGoldChest = 2;
					}
					else if (jsonObj.GetString("box").Equals("Golden_Tool_Chest"))
					{
						BangDKChinh.mo1ChestBoard.GetComponent<BangMoRuong>().m_bGoldChest = 3;
					}
					
                    BangDKChinh.mo1ChestBoard.GetComponent<BangMoRuong>().OpenChest();
                }
                else
                {
                    // Any other item count uses the ten-chest board, which reads exactly the first
                    // ten entries. Fewer than ten throws on indexing; entries beyond ten are
                    // merged below but not shown. This board always uses m_bGoldChest 1.
                    string[] itemName = new string[10];
                    int[] itemQuantity = new int[10];
					
					for (int i=0; i<10; i++)
					{
						itemName[i] = infoObj[i].GetString("item_name");
                    	itemQuantity[i] = Convert.ToInt32(infoObj[i].GetString("quantity"));
					}
                    
					
                    BangDKChinh.mo10ChestBoard.active = true;
                    BangDKChinh.mo10ChestBoard.GetComponent<BangMoRuong>().itemName = itemName;
                    BangDKChinh.mo10ChestBoard.GetComponent<BangMoRuong>().itemQuantity = itemQuantity;
					BangDKChinh.mo10ChestBoard.GetComponent<BangMoRuong>().m_bGoldChest = 1;
                    BangDKChinh.mo10ChestBoard.GetComponent<BangMoRuong>().OpenChest();
                }


				foreach (JSONObject info in infoObj)
				{
					// Names with a class marker (_A/_B/_C/_S) that are not parts ("_X_" or "car_")
					// are cars. Owning that class or a higher one turns the duplicate into "_Part"
					// credit worth the received car's shop m_iBuyGold instead of a second car. The order
					// from high to low is S, A, B, C.
					if (info.GetString("item_name").Contains("_A") || info.GetString("item_name").Contains("_B")|| info.GetString("item_name").Contains("_C")|| info.GetString("item_name").Contains("_S"))
					{
						if (!info.GetString("item_name").Contains("_A_") && !info.GetString("item_name").Contains("_B_")&& !info.GetString("item_name").Contains("_C_")&& !info.GetString("item_name").Contains("_S_") && !info.GetString("item_name").Contains("car_"))
						{
                    
							
							// Example: receiving "<car>_B" while holding "<car>_A" finds a held
							// higher class through the _A replacement, so "<car>_B_Part" grows by
							// the shop's m_iBuyGold for "<car>_B" (200 held plus a price of 500
							// gives 700). A first copy is added from m_ShopInfo with the reply's
							// quantity.
							if (info.GetString("item_name").Contains("_S"))
							{
								if (m_Inventory.ContainsKey(info.GetString("item_name")))
	                        	{
									if(m_Inventory.ContainsKey(info.GetString("item_name")+"_Part"))
									{
										m_Inventory[info.GetString("item_name")+"_Part"].m_iQuanlity += m_ShopInfo[info.GetString("item_name")].m_iBuyGold;
									}
									else
									{
										m_Inventory.Add(info.GetString("item_name")+"_Part", m_ShopInfo[info.GetString("item_name")+"_Part"]);
										m_Inventory[info.GetString("item_name")+"_Part"].m_iQuanlity = m_ShopInfo[info.GetString("item_name")].m_iBuyGold;
									}
	                        	}
	                        	else
	                        	{
	                            	m_Inventory.Add(info.GetString("item_name"), m_ShopInfo[info.GetString("item_name")]);
                    				m_Inventory[info.GetString("item_name")].m_iQuanlity = Convert.ToInt32(info.GetString("quantity"));
	                        	}
							}
							else if(info.GetString("item_name").Contains("_A"))
							{
								if (m_Inventory.ContainsKey(info.GetString("item_name").Replace("_A","_S")) || m_Inventory.ContainsKey(info.GetString("item_name")) )
	                        	{
									if(m_Inventory.ContainsKey(info.GetString("item_name")+"_Part"))
									{
										m_Inventory[info.GetString("item_name")+"_Part"].m_iQuanlity += m_ShopInfo[info.GetString("item_name")].m_iBuyGold;
									}
									else
									{
										m_Inventory.Add(info.GetString("item_name")+"_Part", m_ShopInfo[info.GetString("item_name")+"_Part"]);
										m_Inventory[info.GetString("item_name")+"_Part"].m_iQuanlity = m_ShopInfo[info.GetString("item_name")].m_iBuyGold;
									}
	                        	}
	                        	else
	                        	{
	                            	m_Inventory.Add(info.GetString("item_name"), m_ShopInfo[info.GetString("item_name")]);
                    				m_Inventory[info.GetString("item_name")].m_iQuanlity = Convert.ToInt32(info.GetString("quantity"));
	                        	}
							}
							else if (info.GetString("item_name").Contains("_B"))
							{
								if (m_Inventory.ContainsKey(info.GetString("item_name").Replace("_B","_S")) || m_Inventory.ContainsKey(info.GetString("item_name").Replace("_B","_A")) 
									|| m_Inventory.ContainsKey(info.GetString("item_name")) )
	                        	{
									if(m_Inventory.ContainsKey(info.GetString("item_name")+"_Part"))
									{
										m_Inventory[info.GetString("item_name")+"_Part"].m_iQuanlity += m_ShopInfo[info.GetString("item_name")].m_iBuyGold;
									}
									else
									{
										m_Inventory.Add(info.GetString("item_name")+"_Part", m_ShopInfo[info.GetString("item_name")+"_Part"]);
										m_Inventory[info.GetString("item_name")+"_Part"].m_iQuanlity = m_ShopInfo[info.GetString("item_name")].m_iBuyGold;
									}
	                        	}
	                        	else
	                        	{
	                            	m_Inventory.Add(info.GetString("item_name"), m_ShopInfo[info.GetString("item_name")]);
                    				m_Inventory[info.GetString("item_name")].m_iQuanlity = Convert.ToInt32(info.GetString("quantity"));
	                        	}
							}
							else if (info.GetString("item_name").Contains("_C"))
							{
								if (m_Inventory.ContainsKey(info.GetString("item_name").Replace("_C","_S")) || m_Inventory.ContainsKey(info.GetString("item_name").Replace("_C","_A")) 
									|| m_Inventory.ContainsKey(info.GetString("item_name").Replace("_C","_B"))|| m_Inventory.ContainsKey(info.GetString("item_name")) )
	                        	{
									if(m_Inventory.ContainsKey(info.GetString("item_name")+"_Part"))
									{
										m_Inventory[info.GetString("item_name")+"_Part"].m_iQuanlity += m_ShopInfo[info.GetString("item_name")].m_iBuyGold;
									}
									else
									{
										m_Inventory.Add(info.GetString("item_name")+"_Part", m_ShopInfo[info.GetString("item_name")+"_Part"]);
										m_Inventory[info.GetString("item_name")+"_Part"].m_iQuanlity = m_ShopInfo[info.GetString("item_name")].m_iBuyGold;
									}
	                        	}
	                        	else
	                        	{
	                            	m_Inventory.Add(info.GetString("item_name"), m_ShopInfo[info.GetString("item_name")]);
                    				m_Inventory[info.GetString("item_name")].m_iQuanlity = Convert.ToInt32(info.GetString("quantity"));
	                        	}
							}
                    		// continue skips the stacking below, so car entries never have their
                    		// count increased.
                    		continue;
						}
					}

				
					// All other items stack: an existing entry gains the received quantity, and a
					// new one is taken from m_ShopInfo. Every received name must be a shop key, or
					// the lookup throws.
					if (m_Inventory.ContainsKey(info.GetString("item_name")))
                    {
                        m_Inventory[info.GetString("item_name")].m_iQuanlity += Convert.ToInt32(info.GetString("quantity"));
                    }
                    else
                    {
                        m_Inventory.Add(info.GetString("item_name"), m_ShopInfo[info.GetString("item_name")]);
                        m_Inventory[info.GetString("item_name")].m_iQuanlity = Convert.ToInt32(info.GetString("quantity"));
                    }
				} // end foreach


				// Success is reported first, which closes the overlay since OPEN_BOX is blocking.
				// The refresh started next later overwrites local counts with the server's.
				OnHttpRequestSuccess( EGHttpConfig.HTTP_MESSAGE_ID.OPEN_BOX );
				EGHttpRequestXedien.GetUserInfoNoAction(new EGHttpRequest.OnRequest(instance.WaitForGetUserInfoNoAction));
				
				SyncAllCar();
				
				//Open Car
				nhaXeScreen.OnOpenHopGetCar();
				SyncThongTinTienBac();
				// "gold_label" and "coin_label" must exist in the scene; they are looked up
				// without a check.
				GameObject.Find("gold_label").GetComponent<UILabel>().text = m_GamerInfo.m_iGold.ToString();
				
				GameObject.Find("coin_label").GetComponent<UILabel>().text = m_GamerInfo.m_iCoin.ToString();
				// Running the BUY_ITEM completion resyncs powerups and notifies the item shop
				// screen if it is open.
				m_XedienRequestType = XEDIEN_REQUEST_TYPE.BUY_ITEM;
				OnBuyItemSuccess();
				// The ridden car's tuning check and the part label refresh run only if their
				// objects are in the scene.
				GameObject _nhaxe = GameObject.Find("NhaXeScreen");
				if (_nhaxe != null)
				{
					_nhaxe.GetComponent<NhaXeScreen>().CheckTune(ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.rideCar).carName);
				}
				_nhaxe = GameObject.Find("PartHave");
				if (_nhaxe != null)
				{
					_nhaxe.GetComponent<GeneralLabel>().OnEnable();
				}
			}
			else
			{
				string error_mgs = jsonObj.GetString("mgs");
				if (error_mgs == null)
				{
					error_mgs = "--";
				}
				OnHttpRequestError( EGHttpConfig.HTTP_MESSAGE_ID.OPEN_BOX, error_code, error_mgs );
			}
		}
		else if( www.error == null || www.error.Length == 0 )
		{
			OnHttpRequestError(  EGHttpConfig.HTTP_MESSAGE_ID.OPEN_BOX, (int)EGHttpConfig.HTTP_ERROR_CODE.INVALID_SERVER_RESPONSE, decode_str );
		}
		else
		{
			OnHttpRequestFailed( EGHttpConfig.HTTP_MESSAGE_ID.OPEN_BOX, www.error );
		}
	}





	/// <summary>
	/// Callback for SELL_ITEM. The reply gives the item's remaining quantity and the new gold
	/// total.
	/// </summary>
	public IEnumerator WaitForSellItem( WWW www, EGHttpRequest.RequestInfo request )
	{
		yield return www;
		request.state = EGHttpRequest.RequestState.DONE;

		OnHttpRequestDone( EGHttpConfig.HTTP_MESSAGE_ID.SELL_ITEM );
		// check for errors
		
		string decode_str = m_aes.Decrypt( www.text );
		if (www.error == null && !decode_str.Contains( "Error was encountered" ) && decode_str.Contains("errorCode"))
		{
			JSONObject jsonObj = new JSONObject( decode_str );
			int error_code = jsonObj.GetInt("errorCode");
			if ( error_code == (int)EGHttpConfig.HTTP_ERROR_CODE.OK )
			{
				// The item is looked up in m_ShopInfo, and the remaining quantity is written into
				// that shop entry and into the inventory entry of the same name. At 0 or below,
				// the inventory entry is removed. The name must be a key in both dictionaries.
				EGHttpResponse.ItemInfo info = m_ShopInfo[jsonObj.GetString("item_name")];
                info.m_iQuanlity = jsonObj.GetInt("quantity");
                m_GamerInfo.m_iGold = jsonObj.GetInt("gold");
				
                m_Inventory[info.m_Name].m_iQuanlity = info.m_iQuanlity;
                if (m_Inventory[info.m_Name].m_iQuanlity <= 0)
                {
                    m_Inventory.Remove(info.m_Name);
                }
				// The sale has ended: the board's item may no longer be held when it is next enabled.
				SellItemConfirmBoard.itemName = null;
				
				
				OnHttpRequestSuccess( EGHttpConfig.HTTP_MESSAGE_ID.SELL_ITEM );
				
				// An InventoryScreen must be loaded; it is redrawn by calling its OnEnable
				// directly.
				InventoryScreen inventoryScreen = (InventoryScreen) FindObjectOfType(typeof(InventoryScreen));
				inventoryScreen.OnEnable();
				SyncThongTinTienBac();
				GameObject.Find("gold_label").GetComponent<UILabel>().text = m_GamerInfo.m_iGold.ToString();
				
				// Two completions run in turn, BUY_ITEM and then BUY_GOLD, leaving
				// m_XedienRequestType at BUY_GOLD.
				m_XedienRequestType = XEDIEN_REQUEST_TYPE.BUY_ITEM;
				OnBuyItemSuccess();
				GameObject _nhaxe = GameObject.Find("NhaXeScreen");
				if (_nhaxe != null)
				{
					_nhaxe.GetComponent<NhaXeScreen>().CheckTune(ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.rideCar).carName);
				}
				_nhaxe = GameObject.Find("PartHave");
				if (_nhaxe != null)
				{
					_nhaxe.GetComponent<GeneralLabel>().OnEnable();
				}
				m_XedienRequestType = XEDIEN_REQUEST_TYPE.BUY_GOLD;
				OnBuyItemSuccess();
				
			}
			else
			{
				string error_mgs = jsonObj.GetString("mgs");
				if (error_mgs == null)
				{
					error_mgs = "--";
				}
				OnHttpRequestError( EGHttpConfig.HTTP_MESSAGE_ID.SELL_ITEM, error_code, error_mgs );
			}
		}
		else if( www.error == null || www.error.Length == 0 )
		{
			OnHttpRequestError(  EGHttpConfig.HTTP_MESSAGE_ID.SELL_ITEM, (int)EGHttpConfig.HTTP_ERROR_CODE.INVALID_SERVER_RESPONSE, decode_str );
		}
		else
		{
			OnHttpRequestFailed( EGHttpConfig.HTTP_MESSAGE_ID.SELL_ITEM, www.error );
		}
	}





	public IEnumerator WaitForCombineCarParts( WWW www, EGHttpRequest.RequestInfo request )
	{
		yield return www;
		request.state = EGHttpRequest.RequestState.DONE;

		OnHttpRequestDone( EGHttpConfig.HTTP_MESSAGE_ID.UNLOCK_CAR );
		// check for errors
		
		string decode_str = m_aes.Decrypt( www.text );
		if (www.error == null && !decode_str.Contains( "Error was encountered" ) && decode_str.Contains("errorCode"))
		{
			JSONObject jsonObj = new JSONObject( decode_str );
			int error_code = jsonObj.GetInt("errorCode");
			if ( error_code == (int)EGHttpConfig.HTTP_ERROR_CODE.OK )
			{
                // The shop entry for car_name is added to the inventory, then the BUY_CAR
                // completion resyncs every car and tells the garage screen. Dictionary.Add throws
                // if the car is already an inventory key.
                m_Inventory.Add(jsonObj.GetString("car_name"), m_ShopInfo[jsonObj.GetString("car_name")]);
				OnHttpRequestSuccess( EGHttpConfig.HTTP_MESSAGE_ID.UNLOCK_CAR );
				
				m_XedienRequestType = XEDIEN_REQUEST_TYPE.BUY_CAR;
				OnBuyItemSuccess();
				
			}
			else
			{
				string error_mgs = jsonObj.GetString("mgs");
				if (error_mgs == null)
				{
					error_mgs = "--";
				}
				OnHttpRequestError( EGHttpConfig.HTTP_MESSAGE_ID.UNLOCK_CAR, error_code, error_mgs );
			}
		}
		else if( www.error == null || www.error.Length == 0 )
		{
			OnHttpRequestError(  EGHttpConfig.HTTP_MESSAGE_ID.UNLOCK_CAR, (int)EGHttpConfig.HTTP_ERROR_CODE.INVALID_SERVER_RESPONSE, decode_str );
		}
		else
		{
			OnHttpRequestFailed( EGHttpConfig.HTTP_MESSAGE_ID.UNLOCK_CAR, www.error );
		}
	}





	public IEnumerator WaitForUpgradeCarClass( WWW www, EGHttpRequest.RequestInfo request )
	{
		yield return www;
		request.state = EGHttpRequest.RequestState.DONE;

		OnHttpRequestDone( EGHttpConfig.HTTP_MESSAGE_ID.UPGRADE_CAR );
		// check for errors
		
		string decode_str = m_aes.Decrypt( www.text );
		if (www.error == null && !decode_str.Contains( "Error was encountered" ) && decode_str.Contains("errorCode"))
		{
			JSONObject jsonObj = new JSONObject( decode_str );
			int error_code = jsonObj.GetInt("errorCode");
			if ( error_code == (int)EGHttpConfig.HTTP_ERROR_CODE.OK )
			{
                // The new class is added from the shop, and one of each of four part kinds of that
                // class is used up. A name containing "_S" spends S parts, else "_A" spends A
                // parts, else "_B" spends B parts; other names spend none. The part entries must
                // exist in the inventory.
                m_Inventory.Add(jsonObj.GetString("car_name"), m_ShopInfo[jsonObj.GetString("car_name")]);
				//Nâng cấp xe giảm phần
				if (jsonObj.GetString("car_name").Contains("_S"))
				{
					m_Inventory["car_body_S"].m_iQuanlity -= 1;
                	m_Inventory["car_tire_S"].m_iQuanlity -= 1;
                	m_Inventory["car_engine_S"].m_iQuanlity -= 1;
                	m_Inventory["car_chassis_S"].m_iQuanlity -= 1;
				}
				else if (jsonObj.GetString("car_name").Contains("_A"))
				{
					m_Inventory["car_body_A"].m_iQuanlity -= 1;
                	m_Inventory["car_tire_A"].m_iQuanlity -= 1;
                	m_Inventory["car_engine_A"].m_iQuanlity -= 1;
                	m_Inventory["car_chassis_A"].m_iQuanlity -= 1;
				}
				else if (jsonObj.GetString("car_name").Contains("_B"))
				{
					m_Inventory["car_body_B"].m_iQuanlity -= 1;
                	m_Inventory["car_tire_B"].m_iQuanlity -= 1;
                	m_Inventory["car_engine_B"].m_iQuanlity -= 1;
                	m_Inventory["car_chassis_B"].m_iQuanlity -= 1;
				}
				
				OnHttpRequestSuccess( EGHttpConfig.HTTP_MESSAGE_ID.UPGRADE_CAR );
				
				
				// The custom info is resent unchanged, through an asynchronous request, before the
				// BUY_CAR completion resyncs the cars.
				EGHttpRequest.SetCustomInfo(new EGHttpRequest.OnRequest(instance.WaitForSetCustomInfo), m_GamerInfo.m_CustomInfo);
				
				m_XedienRequestType = XEDIEN_REQUEST_TYPE.BUY_CAR;
				OnBuyItemSuccess();
			}
			else
			{
				string error_mgs = jsonObj.GetString("mgs");
				if (error_mgs == null)
				{
					error_mgs = "--";
				}
				OnHttpRequestError( EGHttpConfig.HTTP_MESSAGE_ID.UPGRADE_CAR, error_code, error_mgs );
			}
		}
		else if( www.error == null || www.error.Length == 0 )
		{
			OnHttpRequestError(  EGHttpConfig.HTTP_MESSAGE_ID.UPGRADE_CAR, (int)EGHttpConfig.HTTP_ERROR_CODE.INVALID_SERVER_RESPONSE, decode_str );
		}
		else
		{
			OnHttpRequestFailed( EGHttpConfig.HTTP_MESSAGE_ID.UPGRADE_CAR, www.error );
		}
	}






	public IEnumerator WaitForReceiveGold( WWW www, EGHttpRequest.RequestInfo request )
	{
		yield return www;
		request.state = EGHttpRequest.RequestState.DONE;

		OnHttpRequestDone( EGHttpConfig.HTTP_MESSAGE_ID.RECEIVE_GOLD );
		// check for errors
		
		string decode_str = m_aes.Decrypt( www.text );
		if (www.error == null && !decode_str.Contains( "Error was encountered" ) && decode_str.Contains("errorCode"))
		{
			JSONObject jsonObj = new JSONObject( decode_str );

			int error_code = jsonObj.GetInt("errorCode");
			
			if ( error_code == (int)EGHttpConfig.HTTP_ERROR_CODE.OK )
			{
				// Coin is replaced by the server total, while gold is increased by the amount
				// received. "lottery" gives the receive count that drives the labels below.
				instance.m_GamerInfo.m_iCoin = Convert.ToInt32(jsonObj.GetString("coin"));
				instance.m_GamerInfo.m_iGold += Convert.ToInt32(jsonObj.GetString("gold"));
				instance.m_iReceiveGoldCount = Convert.ToInt32(jsonObj.GetString("lottery"));

				GameObject.Find("ReceiveCount").GetComponent<UILabel>().text = "Đã nhận " + instance.m_iReceiveGoldCount.ToString() + " lượt";

				// The next price is (count - 1) times 2, so a count of 3 shows 4. From 12 on, the
				// price reads "--" and the button is disabled; counts of 1 or less leave the
				// labels as they were. ReceiveCount, BuyGoldCost, CupSprite and Gold1Btn must
				// exist.
				if (instance.m_iReceiveGoldCount > 1 && instance.m_iReceiveGoldCount < 12)
				{
					GameObject.Find("BuyGoldCost").GetComponent<UILabel>().text = ((instance.m_iReceiveGoldCount - 1) * 2).ToString();
					GameObject.Find("CupSprite").GetComponent<UISprite>().alpha = 1;
				}
				else if (m_iReceiveGoldCount >= 12)
				{
					GameObject.Find("BuyGoldCost").GetComponent<UILabel>().text = "--";
					GameObject.Find("CupSprite").GetComponent<UISprite>().alpha = 1;
					
					GameObject.Find("Gold1Btn").GetComponent<UIButton>().isEnabled = false;
				}
				(FindObjectOfType(typeof(MuaVangScreen)) as MuaVangScreen).costCoin = (Mathf.Max(0,instance.m_iReceiveGoldCount -1 ) * 2);
				
				SyncThongTinTienBac();
				
				OnHttpRequestSuccess( EGHttpConfig.HTTP_MESSAGE_ID.RECEIVE_GOLD );
				
				m_XedienRequestType = XEDIEN_REQUEST_TYPE.BUY_GOLD;
				OnBuyItemSuccess();

			}
			else
			{
				string error_mgs = jsonObj.GetString("mgs");
				if (error_mgs == null)
				{
					error_mgs = "--";
				}
				OnHttpRequestError( EGHttpConfig.HTTP_MESSAGE_ID.RECEIVE_GOLD, error_code, error_mgs );
			}
		}
		else if( www.error == null || www.error.Length == 0 )
		{
			OnHttpRequestError(  EGHttpConfig.HTTP_MESSAGE_ID.RECEIVE_GOLD, (int)EGHttpConfig.HTTP_ERROR_CODE.INVALID_SERVER_RESPONSE, decode_str );
		}
		else
		{
			OnHttpRequestFailed( EGHttpConfig.HTTP_MESSAGE_ID.RECEIVE_GOLD, www.error );
		}
	}


    /// <summary>
    /// Callback for RECEIVE_SPECIAL_PACK. Only errorCode 1 counts as success here, and an
    /// unparsable reply is reported with code 1000 instead of INVALID_SERVER_RESPONSE.
    /// </summary>
    public IEnumerator WaitForReceiveSpecialPack( WWW www, EGHttpRequest.RequestInfo request )
    {
        yield return www;
        request.state = EGHttpRequest.RequestState.DONE;

        OnHttpRequestDone( EGHttpConfig.HTTP_MESSAGE_ID.RECEIVE_SPECIAL_PACK );
        // check for errors
        
        string decode_str = m_aes.Decrypt( www.text );
        if (www.error == null && !decode_str.Contains( "Error was encountered" ) && decode_str.Contains("errorCode"))
        {
            JSONObject jsonObj = new JSONObject( decode_str );
            
            int error_code = jsonObj.GetInt("errorCode");
            
            if ( error_code == 1 )
            {
                // Coin is added to the current total. The pack is flagged as received, GetGemBtn
                // is disabled and a fixed confirmation popup opens with no target object.
                instance.m_GamerInfo.m_iCoin += Convert.ToInt32(jsonObj.GetString("coin"));
				instance.m_bReceiveSpecialPack = true;


                OnHttpRequestSuccess( EGHttpConfig.HTTP_MESSAGE_ID.RECEIVE_SPECIAL_PACK );
                
                SyncThongTinTienBac();
                GameObject.Find("GetGemBtn").GetComponent<UIButton>().isEnabled = false;
				BangQC.Create(BangQC.LoaiBang.Done, (GameObject)null, String.Empty, String.Empty, "Bạn đã nhận được 80 Cúp cho ngày hôm nay!");
            }
            else
            {
                string error_mgs = jsonObj.GetString("mgs");
                if (error_mgs == null)
                {
                    error_mgs = "--";
                }
                OnHttpRequestError( EGHttpConfig.HTTP_MESSAGE_ID.RECEIVE_SPECIAL_PACK, error_code, error_mgs );
            }
        }
        else if( www.error == null || www.error.Length == 0 )
        {
            OnHttpRequestError(  EGHttpConfig.HTTP_MESSAGE_ID.RECEIVE_SPECIAL_PACK, 1000, decode_str );
        }
        else
        {
            OnHttpRequestFailed( EGHttpConfig.HTTP_MESSAGE_ID.RECEIVE_SPECIAL_PACK, www.error );
        }
    }

	/// <summary>
	/// Callback for FIRST_PAYMENT; as with the special pack, success is errorCode 1 and an
	/// unparsable reply is reported with code 1000.
	/// </summary>
	public IEnumerator WaitForFirstPaymentReward( WWW www, EGHttpRequest.RequestInfo request )
	{
		yield return www;
		request.state = EGHttpRequest.RequestState.DONE;

		OnHttpRequestDone( EGHttpConfig.HTTP_MESSAGE_ID.FIRST_PAYMENT );
		// check for errors

		string decode_str = m_aes.Decrypt( www.text );
        if (www.error == null && !decode_str.Contains( "Error was encountered" ) && decode_str.Contains("errorCode"))
		{
			JSONObject jsonObj = new JSONObject( decode_str );
			
			int error_code = jsonObj.GetInt("errorCode");
			if ( error_code == 1 )
			{
				// Bonus gold and item quantities are parsed with Convert.ToInt16, so values
				// outside -32768 to 32767 throw OverflowException.
				m_GamerInfo.m_iGold += Convert.ToInt16(jsonObj.GetString("bonus_gold"));

                JSONObject[] itemList = jsonObj.GetJSONArray("items");

				// The reward state is set to 2 before items are merged. Items stack as in the box
				// handlers but without the car-duplicate rule, and each name must be a shop key if
				// new.
				m_GamerInfo.m_iPaymentRewardState = 2;
				foreach (JSONObject item in itemList)
				{
					if (m_Inventory.ContainsKey(item.GetString("item_name")))
	                {
	                    m_Inventory[item.GetString("item_name")].m_iQuanlity += Convert.ToInt16(item.GetString("quantity"));
	                }
	                else
	                {
	                    m_Inventory.Add(item.GetString("item_name"), m_ShopInfo[item.GetString("item_name")]);
	                    m_Inventory[item.GetString("item_name")].m_iQuanlity = Convert.ToInt16(item.GetString("quantity"));
	                }
				}

				BangQC.Create(BangQC.LoaiBang.Done,(GameObject)null,String.Empty,String.Empty,"Chúc mừng bạn đã nhận phần thưởng thành công!");
				OnHttpRequestSuccess( EGHttpConfig.HTTP_MESSAGE_ID.FIRST_PAYMENT );
				SyncAllCar();
				
				//Open Car
				nhaXeScreen.OnOpenHopGetCar();
				SyncThongTinTienBac();
				// "reward_btn" must exist; it is deactivated with its children once the reward is
				// taken.
				GameObject.Find("reward_btn").SetActiveRecursively(false);
				GameObject.Find("gold_label").GetComponent<UILabel>().text = m_GamerInfo.m_iGold.ToString();
				
				// BUY_ITEM and then BUY_GOLD completions run, as after selling, with the tuning
				// check and part label refreshed in between.
				m_XedienRequestType = XEDIEN_REQUEST_TYPE.BUY_ITEM;
				OnBuyItemSuccess();

				GameObject nhaxe = GameObject.Find("NhaXeScreen");
				if (nhaxe != null)
				{
					nhaxe.GetComponent<NhaXeScreen>().CheckTune(ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.rideCar).carName);
				}
				nhaxe = GameObject.Find("PartHave");
				if (nhaxe != null)
				{
					nhaxe.GetComponent<GeneralLabel>().OnEnable();
				}

				m_XedienRequestType = XEDIEN_REQUEST_TYPE.BUY_GOLD;
				OnBuyItemSuccess();
			}
			else
			{
				string error_mgs = jsonObj.GetString("mgs");
				if (error_mgs == null)
				{
					error_mgs = "--";
				}
				OnHttpRequestError( EGHttpConfig.HTTP_MESSAGE_ID.FIRST_PAYMENT, error_code, error_mgs );
			}
		}
		else if( www.error == null || www.error.Length == 0 )
		{
			OnHttpRequestError(  EGHttpConfig.HTTP_MESSAGE_ID.FIRST_PAYMENT, 1000, decode_str );
		}
		else
		{
			OnHttpRequestFailed( EGHttpConfig.HTTP_MESSAGE_ID.FIRST_PAYMENT, www.error );
		}
	}

    /// <summary>
    /// Callback that replaces local inventory counts and currencies with the server's.
    /// GET_USER_INFO_NO_ACTION is not in isAsyncRequest, so it shows the loading overlay like other
    /// blocking requests.
    /// </summary>
    public IEnumerator WaitForGetUserInfoNoAction( WWW www, EGHttpRequest.RequestInfo request )
    {
        yield return www;
        request.state = EGHttpRequest.RequestState.DONE;
        
        OnHttpRequestDone( EGHttpConfig.HTTP_MESSAGE_ID.GET_USER_INFO_NO_ACTION );
        // check for errors
        
        string decode_str = m_aes.Decrypt( www.text );
		Debug.Log(decode_str);
		
        if (www.error == null && !decode_str.Contains( "Error was encountered" ) && decode_str.Contains("errorCode"))
        {
            JSONObject jsonObj = new JSONObject( decode_str );
            int error_code = jsonObj.GetInt("errorCode");
            if ( error_code == (int)EGHttpConfig.HTTP_ERROR_CODE.OK )
            {
                // The array key is "Items", capitalised unlike the "items" of box replies. A
                // positive quantity overwrites the count and GUID or adds a new ItemInfo holding
                // only name, count and GUID; zero or less removes the entry. Inventory keys absent
                // from the reply are left as they are.
                JSONObject[] itemArray = jsonObj.GetJSONArray("Items");
                if (itemArray != null)
                {
                    for (int i = 0; i < itemArray.Length; ++i)
                    {
						EGHttpResponse.ItemInfo itemInfo = new EGHttpResponse.ItemInfo();
						itemInfo.m_Name = itemArray[i].GetString("item_name");
                        itemInfo.m_iQuanlity = Convert.ToInt32(itemArray[i].GetString("quantity"));
                        itemInfo.m_sGUID = itemArray[i].GetString("GU_ID");
						
						if (itemInfo.m_iQuanlity > 0)
						{
	                        if (m_Inventory.ContainsKey(itemInfo.m_Name))
	                        {
	                            m_Inventory[itemInfo.m_Name].m_iQuanlity = itemInfo.m_iQuanlity;
	                            m_Inventory[itemInfo.m_Name].m_sGUID = itemInfo.m_sGUID;
	                        }
	                        else
	                        {
	                            m_Inventory.Add(itemInfo.m_Name, itemInfo);
	                            m_Inventory[itemInfo.m_Name].m_sGUID = itemInfo.m_sGUID;
	                        }
						}
						else
						{
							if (m_Inventory.ContainsKey(itemInfo.m_Name))
							{
								m_Inventory.Remove(itemInfo.m_Name);
							}
						}
                    }
                }
                
                // Gold, Coin and Turn arrive as numeric strings and go through the setters, so the
                // turn setter also updates CBQuanLy.tireCount.
                SetGold(Convert.ToInt32(jsonObj.GetString("Gold")));
                SetCoin(Convert.ToInt32(jsonObj.GetString("Coin")));
                SetTurn(Convert.ToInt32(jsonObj.GetString("Turn")));
                SyncThongTinTienBac();
                
                // The labels are updated only when present in the current scene.
                if (GameObject.Find("gold_label") != null)
                {
                    GameObject.Find("gold_label").GetComponent<UILabel>().text = m_GamerInfo.m_iGold.ToString();
                }
                if (GameObject.Find("coin_label") != null)
                {
                    GameObject.Find("coin_label").GetComponent<UILabel>().text = m_GamerInfo.m_iCoin.ToString();
                }
                
                OnHttpRequestSuccess( EGHttpConfig.HTTP_MESSAGE_ID.GET_USER_INFO_NO_ACTION );
            }
            else
            {
                string error_mgs = jsonObj.GetString("mgs");
                if (error_mgs == null)
                {
                    error_mgs = "--";
                }
                OnHttpRequestError( EGHttpConfig.HTTP_MESSAGE_ID.GET_USER_INFO_NO_ACTION, error_code, error_mgs );
            }
        }
        else if( www.error == null || www.error.Length == 0 )
        {
            OnHttpRequestError(  EGHttpConfig.HTTP_MESSAGE_ID.GET_USER_INFO_NO_ACTION, (int)EGHttpConfig.HTTP_ERROR_CODE.INVALID_SERVER_RESPONSE, decode_str );
        }
        else
        {
            OnHttpRequestFailed( EGHttpConfig.HTTP_MESSAGE_ID.GET_USER_INFO_NO_ACTION, www.error );
        }
    }

    /// <summary>
    /// Callback for GET_CUSTOM_EVENT. It rebuilds the quest thresholds, the progress table and the
    /// event list from scratch on every successful reply.
    /// </summary>
    public IEnumerator WaitForGetEventInfo( WWW www, EGHttpRequest.RequestInfo request  )
    {
        yield return www;
        request.state = EGHttpRequest.RequestState.DONE;
		
        OnHttpRequestDone( EGHttpConfig.HTTP_MESSAGE_ID.GET_CUSTOM_EVENT );
		
        string decode_str = m_aes.Decrypt( www.text );
		Debug.Log(decode_str);
		
        if (www.error == null && !decode_str.Contains( "Error was encountered" ) && decode_str.Contains("errorCode"))
        {
            JSONObject jsonObj = new JSONObject( decode_str );
            int error_code = jsonObj.GetInt("errorCode");
            if ( error_code == (int)EGHttpConfig.HTTP_ERROR_CODE.OK )
            {
                // add quest list
                EGHttpResponse.QuestCondition condition = new EGHttpResponse.QuestCondition();

                // Both tables get one entry valued 0 for each ConditionID index from 0 to 38,
                // keyed by the enum name; the lookups below rely on these keys existing.
                m_QuestCondition = new Dictionary<string, EGHttpResponse.QuestCondition>();
                m_QuestStatus = new Dictionary<string, EGHttpResponse.QuestCondition>();
                m_EventInfo = new List<EGHttpResponse.EventInfo>();

                for (int i = 0; i < 39; ++i)
                {
                    condition = new EGHttpResponse.QuestCondition();
                    condition.m_sConditionId = ((ConditionID)i).ToString();
                    condition.m_sConditionName = ((ConditionID)i).ToString();
                    condition.m_iConditionValue = 0;
                    instance.m_QuestCondition.Add(condition.m_sConditionId, condition);

                    condition = new EGHttpResponse.QuestCondition();
                    condition.m_sConditionId = ((ConditionID)i).ToString();
                    condition.m_sConditionName = ((ConditionID)i).ToString();
                    condition.m_iConditionValue = 0;
                    instance.m_QuestStatus.Add(condition.m_sConditionId, condition);
                }

                JSONObject[] eventList = jsonObj.GetJSONArray("events");
                if (eventList != null)
                {
                    foreach (JSONObject jsonEvent in eventList)
                    {
                        EGHttpResponse.EventInfo tempEvent = new EGHttpResponse.EventInfo();
                        tempEvent.m_sDisplayName = jsonEvent.GetString("name");
                        tempEvent.m_sTime = "Từ " + jsonEvent.GetString("start") + " đến " + jsonEvent.GetString("end");

                        // Each event's "content" is itself a JSON string. Its condition index is
                        // TieuChi + 13 times MocThoiGian, so TieuChi 2 and MocThoiGian 1 give
                        // ConditionID 15; the index must lie within 0 to 38 to have a table entry.
                        // The threshold comes from "Dieukiendatthuong", and a later event on the
                        // same condition overwrites it.
                        JSONObject content = new JSONObject(jsonEvent.GetString("content"));
                        tempEvent.m_sStory = content.GetString("Mota");
                        tempEvent.m_QuestList = new List<EGHttpResponse.EventQuest>();
                        EGHttpResponse.EventQuest tempQuest = new EGHttpResponse.EventQuest();
						
                        tempQuest.m_sCondition = content.GetString("DieuKien");
                        tempQuest.m_sReward = content.GetString("TenPt");
                        tempQuest.m_ConditionList = new List<string>();
                        tempQuest.m_ConditionList.Add(((ConditionID)(content.GetInt("TieuChi") + 13 * content.GetInt("MocThoiGian"))).ToString());
                        m_QuestCondition[((ConditionID)(content.GetInt("TieuChi") + 13 * content.GetInt("MocThoiGian"))).ToString()].m_iConditionValue = content.GetInt("Dieukiendatthuong");
						
                        // The quest id is the event's own id.
                        tempQuest.m_sQuestId = jsonEvent.GetString("id");

                        tempEvent.m_QuestList.Add(tempQuest);
						
                        // Events sharing a display name are merged: the new quest is appended to
                        // the existing entry's list instead of adding a second event.
                        bool exist = false;
                        foreach (EGHttpResponse.EventInfo eventInfo in m_EventInfo)
                        {
                            if (eventInfo.m_sDisplayName.Equals(tempEvent.m_sDisplayName))
                            {
                                eventInfo.m_QuestList.AddRange(tempEvent.m_QuestList);
                                exist = true;
                            }
                        }
                        
                        if (!exist)
                        {
                            m_EventInfo.Add(tempEvent);
                        }
                    }
                }

                // The "turn", "day" and "days" objects carry the same 13 string counters, which
                // fill the TURN_, DAILY_ and PERIOD_ conditions in that order. Each counter must
                // be present and numeric.
                JSONObject turnStatus = jsonObj.GetJSONObject("turn");
                m_QuestStatus[ConditionID.TURN_TURN_USED.ToString()].m_iConditionValue = Convert.ToInt32(turnStatus.GetString("sovongdua"));
                m_QuestStatus[ConditionID.TURN_GOLD_COLLECTED.ToString()].m_iConditionValue = Convert.ToInt32(turnStatus.GetString("vangthuthap"));
                m_QuestStatus[ConditionID.TURN_SCORE.ToString()].m_iConditionValue = Convert.ToInt32(turnStatus.GetString("diemtheoluot"));
                m_QuestStatus[ConditionID.TURN_ITEM_USED.ToString()].m_iConditionValue = Convert.ToInt32(turnStatus.GetString("vatphamsd"));
                m_QuestStatus[ConditionID.TURN_COIN_USED.ToString()].m_iConditionValue = Convert.ToInt32(turnStatus.GetString("tieuxu"));
                m_QuestStatus[ConditionID.TURN_GOLD_USED.ToString()].m_iConditionValue = Convert.ToInt32(turnStatus.GetString("tieuvang"));
                m_QuestStatus[ConditionID.TURN_CHEST_USED.ToString()].m_iConditionValue = Convert.ToInt32(turnStatus.GetString("mohop"));
                m_QuestStatus[ConditionID.TURN_UNLOCK_CHARACTER.ToString()].m_iConditionValue = Convert.ToInt32(turnStatus.GetString("muanv"));
                m_QuestStatus[ConditionID.TURN_UNLOCK_CAR.ToString()].m_iConditionValue = Convert.ToInt32(turnStatus.GetString("suutapxe"));
                m_QuestStatus[ConditionID.TURN_INVITE_SENT.ToString()].m_iConditionValue = Convert.ToInt32(turnStatus.GetString("moiban"));
                m_QuestStatus[ConditionID.TURN_TURN_SENT.ToString()].m_iConditionValue = Convert.ToInt32(turnStatus.GetString("tangluot"));
                m_QuestStatus[ConditionID.TURN_SHARE_FACEBOOK.ToString()].m_iConditionValue = Convert.ToInt32(turnStatus.GetString("sharefacebook"));
                m_QuestStatus[ConditionID.TURN_HIGHSCORE.ToString()].m_iConditionValue = Convert.ToInt32(turnStatus.GetString("phakyluc"));

                JSONObject dailyStatus = jsonObj.GetJSONObject("day");
                m_QuestStatus[ConditionID.DAILY_TURN_USED.ToString()].m_iConditionValue = Convert.ToInt32(dailyStatus.GetString("sovongdua"));
                m_QuestStatus[ConditionID.DAILY_GOLD_COLLECTED.ToString()].m_iConditionValue = Convert.ToInt32(dailyStatus.GetString("vangthuthap"));
                m_QuestStatus[ConditionID.DAILY_SCORE.ToString()].m_iConditionValue = Convert.ToInt32(dailyStatus.GetString("diemtheoluot"));
                m_QuestStatus[ConditionID.DAILY_ITEM_USED.ToString()].m_iConditionValue = Convert.ToInt32(dailyStatus.GetString("vatphamsd"));
                m_QuestStatus[ConditionID.DAILY_COIN_USED.ToString()].m_iConditionValue = Convert.ToInt32(dailyStatus.GetString("tieuxu"));
                m_QuestStatus[ConditionID.DAILY_GOLD_USED.ToString()].m_iConditionValue = Convert.ToInt32(dailyStatus.GetString("tieuvang"));
                m_QuestStatus[ConditionID.DAILY_CHEST_USED.ToString()].m_iConditionValue = Convert.ToInt32(dailyStatus.GetString("mohop"));
                m_QuestStatus[ConditionID.DAILY_UNLOCK_CHARACTER.ToString()].m_iConditionValue = Convert.ToInt32(dailyStatus.GetString("muanv"));
                m_QuestStatus[ConditionID.DAILY_UNLOCK_CAR.ToString()].m_iConditionValue = Convert.ToInt32(dailyStatus.GetString("suutapxe"));
                m_QuestStatus[ConditionID.DAILY_INVITE_SENT.ToString()].m_iConditionValue = Convert.ToInt32(dailyStatus.GetString("moiban"));
                m_QuestStatus[ConditionID.DAILY_TURN_SENT.ToString()].m_iConditionValue = Convert.ToInt32(dailyStatus.GetString("tangluot"));
                m_QuestStatus[ConditionID.DAILY_SHARE_FACEBOOK.ToString()].m_iConditionValue = Convert.ToInt32(dailyStatus.GetString("sharefacebook"));
                m_QuestStatus[ConditionID.DAILY_HIGHSCORE.ToString()].m_iConditionValue = Convert.ToInt32(dailyStatus.GetString("phakyluc"));

                JSONObject periodStatus = jsonObj.GetJSONObject("days");
                m_QuestStatus[ConditionID.PERIOD_TURN_USED.ToString()].m_iConditionValue = Convert.ToInt32(periodStatus.GetString("sovongdua"));
                m_QuestStatus[ConditionID.PERIOD_GOLD_COLLECTED.ToString()].m_iConditionValue = Convert.ToInt32(periodStatus.GetString("vangthuthap"));
                m_QuestStatus[ConditionID.PERIOD_SCORE.ToString()].m_iConditionValue = Convert.ToInt32(periodStatus.GetString("diemtheoluot"));
                m_QuestStatus[ConditionID.PERIOD_ITEM_USED.ToString()].m_iConditionValue = Convert.ToInt32(periodStatus.GetString("vatphamsd"));
                m_QuestStatus[ConditionID.PERIOD_COIN_USED.ToString()].m_iConditionValue = Convert.ToInt32(periodStatus.GetString("tieuxu"));
                m_QuestStatus[ConditionID.PERIOD_GOLD_USED.ToString()].m_iConditionValue = Convert.ToInt32(periodStatus.GetString("tieuvang"));
                m_QuestStatus[ConditionID.PERIOD_CHEST_USED.ToString()].m_iConditionValue = Convert.ToInt32(periodStatus.GetString("mohop"));
                m_QuestStatus[ConditionID.PERIOD_UNLOCK_CHARACTER.ToString()].m_iConditionValue = Convert.ToInt32(periodStatus.GetString("muanv"));
                m_QuestStatus[ConditionID.PERIOD_UNLOCK_CAR.ToString()].m_iConditionValue = Convert.ToInt32(periodStatus.GetString("suutapxe"));
                m_QuestStatus[ConditionID.PERIOD_INVITE_SENT.ToString()].m_iConditionValue = Convert.ToInt32(periodStatus.GetString("moiban"));
                m_QuestStatus[ConditionID.PERIOD_TURN_SENT.ToString()].m_iConditionValue = Convert.ToInt32(periodStatus.GetString("tangluot"));
                m_QuestStatus[ConditionID.PERIOD_SHARE_FACEBOOK.ToString()].m_iConditionValue = Convert.ToInt32(periodStatus.GetString("sharefacebook"));
                m_QuestStatus[ConditionID.PERIOD_HIGHSCORE.ToString()].m_iConditionValue = Convert.ToInt32(periodStatus.GetString("phakyluc"));
                // A quest can be claimed once its progress reaches its condition's value.
                foreach (EGHttpResponse.EventInfo info in m_EventInfo)
                    foreach (EGHttpResponse.EventQuest quest in info.m_QuestList)
                        quest.m_iReceiveStatus = m_QuestStatus[quest.m_ConditionList[0]].m_iConditionValue >= m_QuestCondition[quest.m_ConditionList[0]].m_iConditionValue ? 1 : 0;

				
                // Success is reported before the event list is redrawn, so the list renders from
                // the tables just rebuilt.
                OnHttpRequestSuccess( EGHttpConfig.HTTP_MESSAGE_ID.GET_CUSTOM_EVENT );
                GUIEventList.instance.renderList(false);


            }
            else
            {
                string error_mgs = jsonObj.GetString("mgs");
                if (error_mgs == null)
                {
                    error_mgs = "--";
                }
                OnHttpRequestError( EGHttpConfig.HTTP_MESSAGE_ID.GET_CUSTOM_EVENT, error_code, error_mgs );
            }
        }
        else if( www.error == null || www.error.Length == 0 )
        {
            OnHttpRequestError(  EGHttpConfig.HTTP_MESSAGE_ID.GET_CUSTOM_EVENT, (int)EGHttpConfig.HTTP_ERROR_CODE.INVALID_SERVER_RESPONSE, decode_str );
        }
        else
        {
            OnHttpRequestFailed( EGHttpConfig.HTTP_MESSAGE_ID.GET_CUSTOM_EVENT, www.error );
        }
    }

    /// <summary>
    /// Callback for CLAIM_EVENT_REWARD. On success it refetches the event list and the user info;
    /// the two requests start back to back with no order between their replies.
    /// </summary>
    public IEnumerator WaitForClaimQuestReward( WWW www, EGHttpRequest.RequestInfo request  )
    {
        yield return www;
        request.state = EGHttpRequest.RequestState.DONE;

        OnHttpRequestDone( EGHttpConfig.HTTP_MESSAGE_ID.CLAIM_EVENT_REWARD );
        // check for errors
	
        string decode_str = m_aes.Decrypt( www.text );
		Debug.Log(decode_str);

        if (www.error == null && !decode_str.Contains( "Error was encountered" ) && decode_str.Contains("errorCode"))
        {
            JSONObject jsonObj = new JSONObject( decode_str );
            int error_code = jsonObj.GetInt("errorCode");
            if ( error_code == (int)EGHttpConfig.HTTP_ERROR_CODE.OK )
            {
                // claim success move to next claim
				
				
                OnHttpRequestSuccess( EGHttpConfig.HTTP_MESSAGE_ID.CLAIM_EVENT_REWARD );
                EGHttpRequestXedien.GetEventInfo(new EGHttpRequest.OnRequest(instance.WaitForGetEventInfo));
                EGHttpRequestXedien.GetUserInfoNoAction(new EGHttpRequest.OnRequest(instance.WaitForGetUserInfoNoAction));

            }
            else
            {
                string error_mgs = jsonObj.GetString("mgs");
                if (error_mgs == null)
                {
                    error_mgs = "--";
                }
                OnHttpRequestError( EGHttpConfig.HTTP_MESSAGE_ID.CLAIM_EVENT_REWARD, error_code, error_mgs );
            }
        }
        else if( www.error == null || www.error.Length == 0 )
        {
            OnHttpRequestError(  EGHttpConfig.HTTP_MESSAGE_ID.CLAIM_EVENT_REWARD, (int)EGHttpConfig.HTTP_ERROR_CODE.INVALID_SERVER_RESPONSE, decode_str );
        }
        else
        {
            OnHttpRequestFailed( EGHttpConfig.HTTP_MESSAGE_ID.CLAIM_EVENT_REWARD, www.error );
        }
    }

    public IEnumerator WaitForUpdateFacebookShare( WWW www, EGHttpRequest.RequestInfo requestInfo )
    {
        yield return www;
        requestInfo.state = EGHttpRequest.RequestState.DONE;

        OnHttpRequestDone( EGHttpConfig.HTTP_MESSAGE_ID.SHARE_FACEBOOK );
        // check for errors

        string decode_str = m_aes.Decrypt( www.text );
        if (www.error == null && !decode_str.Contains( "Error was encountered" ) && decode_str.Contains("errorCode"))
        {
            JSONObject jsonObj = new JSONObject( decode_str );
            int error_code = jsonObj.GetInt("errorCode");
            if ( error_code == (int)EGHttpConfig.HTTP_ERROR_CODE.OK )
            {
                // claim success move to next claim
				
                OnHttpRequestSuccess( EGHttpConfig.HTTP_MESSAGE_ID.SHARE_FACEBOOK );
            }
            else
            {
                OnHttpRequestError( EGHttpConfig.HTTP_MESSAGE_ID.SHARE_FACEBOOK, error_code, decode_str );
            }
        }
        else
        {
            OnHttpRequestFailed( EGHttpConfig.HTTP_MESSAGE_ID.SHARE_FACEBOOK, www.error );
        }
    }

    /// <summary>
    /// Callback for CLAIM_FACEBOOK_REWARD. Success sets the reward state to 2, starts a user-info
    /// refresh and redraws the event list; the error paths match WaitForUpdateFacebookShare.
    /// </summary>
    public IEnumerator WaitForClaimFacebookReward( WWW www, EGHttpRequest.RequestInfo requestInfo )
    {
        yield return www;
        requestInfo.state = EGHttpRequest.RequestState.DONE;

        OnHttpRequestDone( EGHttpConfig.HTTP_MESSAGE_ID.CLAIM_FACEBOOK_REWARD );
        // check for errors

        string decode_str = m_aes.Decrypt( www.text );
        if (www.error == null && !decode_str.Contains( "Error was encountered" ) && decode_str.Contains("errorCode"))
        {
            JSONObject jsonObj = new JSONObject( decode_str );
            int error_code = jsonObj.GetInt("errorCode");
            if ( error_code == (int)EGHttpConfig.HTTP_ERROR_CODE.OK )
            {
                // claim success move to next claim
				m_GamerInfo.m_iFacebookRewardState = 2;
                OnHttpRequestSuccess( EGHttpConfig.HTTP_MESSAGE_ID.CLAIM_FACEBOOK_REWARD );
                EGHttpRequestXedien.GetUserInfoNoAction(new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForGetUserInfoNoAction));


                GUIEventList.instance.renderList(false);
				
            }
            else
            {
                OnHttpRequestError( EGHttpConfig.HTTP_MESSAGE_ID.CLAIM_FACEBOOK_REWARD, error_code, decode_str );
            }
        }
        else
        {
            OnHttpRequestFailed( EGHttpConfig.HTTP_MESSAGE_ID.CLAIM_FACEBOOK_REWARD, www.error );
        }
    }


    /// <summary>
    /// Callback for USE_BOX. It follows WaitForOpenBox but reads no top-level gold or coin: "Gold"
    /// and "Coin" items are added through the setters instead, and other names merge into the
    /// inventory.
    /// </summary>
    public IEnumerator WaitForUseBox( WWW www, EGHttpRequest.RequestInfo request )
    {
        yield return www;
        request.state = EGHttpRequest.RequestState.DONE;

        OnHttpRequestDone( EGHttpConfig.HTTP_MESSAGE_ID.USE_BOX );
        // check for errors
        
        string decode_str = m_aes.Decrypt( www.text );
		Debug.Log (decode_str);
        if (www.error == null && !decode_str.Contains( "Error was encountered" ) && decode_str.Contains("errorCode"))
        {
            JSONObject jsonObj = new JSONObject( decode_str );
            
            int error_code = jsonObj.GetInt("errorCode");
            
            if ( error_code == (int)EGHttpConfig.HTTP_ERROR_CODE.OK )
            {
                JSONObject[] infoObj = jsonObj.GetJSONArray("items");
                
                if ( infoObj.Length == 1 )
                {
                    string[] itemName = new string[1];
                    int[] itemQuantity = new int[1];
                    itemName[0] = infoObj[0].GetString("item_name");
                    itemQuantity[0] = Convert.ToInt32(infoObj[0].GetString("quantity"));
                    
                    BangDKChinh.mo1ChestBoard.active = true;
                    BangDKChinh.mo1ChestBoard.GetComponent<BangMoRuong>().itemName = itemName;
                    BangDKChinh.mo1ChestBoard.GetComponent<BangMoRuong>().itemQuantity = itemQuantity;
					
					if (jsonObj.GetString("box").Equals("Golden_Chest"))
					{
						BangDKChinh.mo1ChestBoard.GetComponent<BangMoRuong>().m_bGoldChest = 1;
					}
					else if (jsonObj.GetString("box").Equals("Silver_Chest"))
					{
						BangDKChinh.mo1ChestBoard.GetComponent<BangMoRuong>().m_bGoldChest = 0;
					}
					else if (jsonObj.GetString("box").Equals("Silver_Tool_Chest"))
					{
						BangDKChinh.mo1ChestBoard.GetComponent<BangMoRuong>().m_bGoldChest = 2;
					}
					else if (jsonObj.GetString("box").Equals("Golden_Tool_Chest"))
					{
						BangDKChinh.mo1ChestBoard.GetComponent<BangMoRuong>().m_bGoldChest = 3;
					}
					else
					{
						// Here an unknown box name sets 4 instead of keeping the board's previous
						// value.
						BangDKChinh.mo1ChestBoard.GetComponent<BangMoRuong>().m_bGoldChest = 4;
					}
					
                    BangDKChinh.mo1ChestBoard.GetComponent<BangMoRuong>().OpenChest();
                }
                else
                {
                    string[] itemName = new string[10];
                    int[] itemQuantity = new int[10];
					
					for (int i=0; i<10; i++)
					{
						itemName[i] = infoObj[i].GetString("item_name");
                    	itemQuantity[i] = Convert.ToInt32(infoObj[i].GetString("quantity"));
					}
                    
					
                    BangDKChinh.mo10ChestBoard.active = true;
                    BangDKChinh.mo10ChestBoard.GetComponent<BangMoRuong>().itemName = itemName;
                    BangDKChinh.mo10ChestBoard.GetComponent<BangMoRuong>().itemQuantity = itemQuantity;
					BangDKChinh.mo10ChestBoard.GetComponent<BangMoRuong>().m_bGoldChest = 1;
                    BangDKChinh.mo10ChestBoard.GetComponent<BangMoRuong>().OpenChest();
                }
					foreach (JSONObject info in infoObj)
					{
						// A "Gold" item adds its quantity to the current total through SetGold:
						// 1000 gold plus an entry of 250 gives 1250. "Coin" works the same way
						// through SetCoin.
						if (info.GetString("item_name").Equals("Gold"))
						{
							SetGold(m_GamerInfo.m_iGold + Convert.ToInt32(info.GetString("quantity")));
						}
						else if (info.GetString("item_name").Equals("Coin"))
						{
							SetCoin(m_GamerInfo.m_iCoin + Convert.ToInt32(info.GetString("quantity")));
						}
						else
						{
	
							if (info.GetString("item_name").Contains("_A") || info.GetString("item_name").Contains("_B")|| info.GetString("item_name").Contains("_C")|| info.GetString("item_name").Contains("_S"))
							{
								if (!info.GetString("item_name").Contains("_A_") && !info.GetString("item_name").Contains("_B_")&& !info.GetString("item_name").Contains("_C_")&& !info.GetString("item_name").Contains("_S_") && !info.GetString("item_name").Contains("car_"))
								{
		                    
									if (info.GetString("item_name").Contains("_S"))
									{
										if (m_Inventory.ContainsKey(info.GetString("item_name")))
			                        	{
											if(m_Inventory.ContainsKey(info.GetString("item_name")+"_Part"))
											{
												m_Inventory[info.GetString("item_name")+"_Part"].m_iQuanlity += m_ShopInfo[info.GetString("item_name")].m_iBuyGold;
											}
											else
											{
												m_Inventory.Add(info.GetString("item_name")+"_Part", m_ShopInfo[info.GetString("item_name")+"_Part"]);
												m_Inventory[info.GetString("item_name")+"_Part"].m_iQuanlity = m_ShopInfo[info.GetString("item_name")].m_iBuyGold;
											}
			                        	}
			                        	else
			                        	{
			                            	m_Inventory.Add(info.GetString("item_name"), m_ShopInfo[info.GetString("item_name")]);
		                    				m_Inventory[info.GetString("item_name")].m_iQuanlity = Convert.ToInt32(info.GetString("quantity"));
			                        	}
									}
									else if(info.GetString("item_name").Contains("_A"))
									{
										if (m_Inventory.ContainsKey(info.GetString("item_name").Replace("_A","_S")) || m_Inventory.ContainsKey(info.GetString("item_name")) )
			                        	{
											if(m_Inventory.ContainsKey(info.GetString("item_name")+"_Part"))
											{
												m_Inventory[info.GetString("item_name")+"_Part"].m_iQuanlity += m_ShopInfo[info.GetString("item_name")].m_iBuyGold;
											}
											else
											{
												m_Inventory.Add(info.GetString("item_name")+"_Part", m_ShopInfo[info.GetString("item_name")+"_Part"]);
												m_Inventory[info.GetString("item_name")+"_Part"].m_iQuanlity = m_ShopInfo[info.GetString("item_name")].m_iBuyGold;
											}
			                        	}
			                        	else
			                        	{
			                            	m_Inventory.Add(info.GetString("item_name"), m_ShopInfo[info.GetString("item_name")]);
		                    				m_Inventory[info.GetString("item_name")].m_iQuanlity = Convert.ToInt32(info.GetString("quantity"));
			                        	}
									}
									else if (info.GetString("item_name").Contains("_B"))
									{
										if (m_Inventory.ContainsKey(info.GetString("item_name").Replace("_B","_S")) || m_Inventory.ContainsKey(info.GetString("item_name").Replace("_B","_A")) 
											|| m_Inventory.ContainsKey(info.GetString("item_name")) )
			                        	{
											if(m_Inventory.ContainsKey(info.GetString("item_name")+"_Part"))
											{
												m_Inventory[info.GetString("item_name")+"_Part"].m_iQuanlity += m_ShopInfo[info.GetString("item_name")].m_iBuyGold;
											}
											else
											{
												m_Inventory.Add(info.GetString("item_name")+"_Part", m_ShopInfo[info.GetString("item_name")+"_Part"]);
												m_Inventory[info.GetString("item_name")+"_Part"].m_iQuanlity = m_ShopInfo[info.GetString("item_name")].m_iBuyGold;
											}
			                        	}
			                        	else
			                        	{
			                            	m_Inventory.Add(info.GetString("item_name"), m_ShopInfo[info.GetString("item_name")]);
		                    				m_Inventory[info.GetString("item_name")].m_iQuanlity = Convert.ToInt32(info.GetString("quantity"));
			                        	}
									}
									else if (info.GetString("item_name").Contains("_C"))
									{
										if (m_Inventory.ContainsKey(info.GetString("item_name").Replace("_C","_S")) || m_Inventory.ContainsKey(info.GetString("item_name").Replace("_C","_A")) 
											|| m_Inventory.ContainsKey(info.GetString("item_name").Replace("_C","_B"))|| m_Inventory.ContainsKey(info.GetString("item_name")) )
			                        	{
											if(m_Inventory.ContainsKey(info.GetString("item_name")+"_Part"))
											{
												m_Inventory[info.GetString("item_name")+"_Part"].m_iQuanlity += m_ShopInfo[info.GetString("item_name")].m_iBuyGold;
											}
											else
											{
												m_Inventory.Add(info.GetString("item_name")+"_Part", m_ShopInfo[info.GetString("item_name")+"_Part"]);
												m_Inventory[info.GetString("item_name")+"_Part"].m_iQuanlity = m_ShopInfo[info.GetString("item_name")].m_iBuyGold;
											}
			                        	}
			                        	else
			                        	{
			                            	m_Inventory.Add(info.GetString("item_name"), m_ShopInfo[info.GetString("item_name")]);
		                    				m_Inventory[info.GetString("item_name")].m_iQuanlity = Convert.ToInt32(info.GetString("quantity"));
			                        	}
									}
		                    		continue;
								}
							}

						
							if (m_Inventory.ContainsKey(info.GetString("item_name")))
		                    {
		                        m_Inventory[info.GetString("item_name")].m_iQuanlity += Convert.ToInt32(info.GetString("quantity"));
		                    }
		                    else
		                    {
		                        m_Inventory.Add(info.GetString("item_name"), m_ShopInfo[info.GetString("item_name")]);
		                        m_Inventory[info.GetString("item_name")].m_iQuanlity = Convert.ToInt32(info.GetString("quantity"));
		                    }
						}
					} // end foreach
				// As in WaitForOpenBox, success comes first, then the refresh, the car and
				// currency syncs and the BUY_ITEM completion; "gold_label" and "coin_label" must
				// exist.
				OnHttpRequestSuccess( EGHttpConfig.HTTP_MESSAGE_ID.USE_BOX );
				EGHttpRequestXedien.GetUserInfoNoAction(new EGHttpRequest.OnRequest(instance.WaitForGetUserInfoNoAction));
				
				SyncAllCar();
				
				//Open Car
				nhaXeScreen.OnOpenHopGetCar();
				SyncThongTinTienBac();
				GameObject.Find("gold_label").GetComponent<UILabel>().text = m_GamerInfo.m_iGold.ToString();
				
				GameObject.Find("coin_label").GetComponent<UILabel>().text = m_GamerInfo.m_iCoin.ToString();
				m_XedienRequestType = XEDIEN_REQUEST_TYPE.BUY_ITEM;
				OnBuyItemSuccess();
				GameObject _nhaxe = GameObject.Find("NhaXeScreen");
				if (_nhaxe != null)
				{
					_nhaxe.GetComponent<NhaXeScreen>().CheckTune(ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.rideCar).carName);
				}
				_nhaxe = GameObject.Find("PartHave");
				if (_nhaxe != null)
				{
					_nhaxe.GetComponent<GeneralLabel>().OnEnable();
				}
            }
            else
            {
                string error_mgs = jsonObj.GetString("mgs");
                if (error_mgs == null)
                {
                    error_mgs = "--";
                }
                OnHttpRequestError( EGHttpConfig.HTTP_MESSAGE_ID.USE_BOX, error_code, error_mgs );
            }
        }
        else if( www.error == null || www.error.Length == 0 )
        {
            OnHttpRequestError(  EGHttpConfig.HTTP_MESSAGE_ID.USE_BOX, (int)EGHttpConfig.HTTP_ERROR_CODE.INVALID_SERVER_RESPONSE, decode_str );
        }
        else
        {
            OnHttpRequestFailed( EGHttpConfig.HTTP_MESSAGE_ID.USE_BOX, www.error );
        }
    }







    /// <summary>
    /// Callback for the player-class upgrade, reported under CLAIM_FACEBOOK_REWARD like its
    /// request. Success triggers only a user-info refresh, and errors pass the whole decoded text.
    /// </summary>
    public IEnumerator WaitForPlayerClassUpgrade( WWW www, EGHttpRequest.RequestInfo requestInfo )
    {
        yield return www;
        requestInfo.state = EGHttpRequest.RequestState.DONE;
        
        OnHttpRequestDone( EGHttpConfig.HTTP_MESSAGE_ID.CLAIM_FACEBOOK_REWARD );
        // check for errors
        
        string decode_str = m_aes.Decrypt( www.text );
        if (www.error == null && !decode_str.Contains( "Error was encountered" ) && decode_str.Contains("errorCode"))
        {
            JSONObject jsonObj = new JSONObject( decode_str );
            int error_code = jsonObj.GetInt("errorCode");
            if ( error_code == (int)EGHttpConfig.HTTP_ERROR_CODE.OK )
            {
                // claim success move to next claim
                
                OnHttpRequestSuccess( EGHttpConfig.HTTP_MESSAGE_ID.CLAIM_FACEBOOK_REWARD );
                EGHttpRequestXedien.GetUserInfoNoAction(new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForGetUserInfoNoAction));
            }
            else
            {
                OnHttpRequestError( EGHttpConfig.HTTP_MESSAGE_ID.CLAIM_FACEBOOK_REWARD, error_code, decode_str );
            }
        }
        else
        {
            OnHttpRequestFailed( EGHttpConfig.HTTP_MESSAGE_ID.CLAIM_FACEBOOK_REWARD, www.error );
        }
    }



    /// <summary>
    /// Callback for the class skill upgrade, handled exactly like WaitForPlayerClassUpgrade under
    /// the same message id.
    /// </summary>
    public IEnumerator WaitForPlayerClassSkillUpgrade( WWW www, EGHttpRequest.RequestInfo requestInfo )
    {
        yield return www;
        requestInfo.state = EGHttpRequest.RequestState.DONE;
        
        OnHttpRequestDone( EGHttpConfig.HTTP_MESSAGE_ID.CLAIM_FACEBOOK_REWARD );
        // check for errors
        
        string decode_str = m_aes.Decrypt( www.text );
        if (www.error == null && !decode_str.Contains( "Error was encountered" ) && decode_str.Contains("errorCode"))
        {
            JSONObject jsonObj = new JSONObject( decode_str );
            int error_code = jsonObj.GetInt("errorCode");
            if ( error_code == (int)EGHttpConfig.HTTP_ERROR_CODE.OK )
            {
                // claim success move to next claim
                
                OnHttpRequestSuccess( EGHttpConfig.HTTP_MESSAGE_ID.CLAIM_FACEBOOK_REWARD );
                EGHttpRequestXedien.GetUserInfoNoAction(new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForGetUserInfoNoAction));
            }
            else
            {
                OnHttpRequestError( EGHttpConfig.HTTP_MESSAGE_ID.CLAIM_FACEBOOK_REWARD, error_code, decode_str );
            }
        }
        else
        {
            OnHttpRequestFailed( EGHttpConfig.HTTP_MESSAGE_ID.CLAIM_FACEBOOK_REWARD, www.error );
        }
    }




	/// <summary>
	/// Adds one turn locally when the refill timer runs out, mirrors it into CBQuanLy and restarts
	/// the timer at 600 seconds; nothing is sent to the server here.
	/// </summary>
	public void ReFresh()
	{
		m_GamerInfo.m_iTurn ++;
		CBQuanLy.instance.tireCount = m_GamerInfo.m_iTurn;
		time = 600;
	}
}
