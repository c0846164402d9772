/*
 * Drives one row of a ranking list. Set copies a RankData record into the row, and its property
 * setters push rank, name, car and score into NGUI labels and sprites before the setup chosen by
 * LoaiDV runs. It then looks up the player's entry in
 * EGHttpResponseXedien.instance.m_PlayGameFriend by friendListKey, keeps it in friendInfo, and
 * shows the picture, downloading it in a coroutine when no texture is cached. RefreshSendTurnUI
 * turns that entry's seconds value into a countdown and enables the gift button only when the wait
 * is over. The send handlers disable the button before requesting a send.
 */
using UnityEngine;
using System.Collections;
using System;
public class XepHangDV : MonoBehaviour
{
	
	/// <summary>
	/// Chooses which setup branch Set runs, and is taken from Set's type argument.
	/// </summary>
	public LoaiDV unitType;
	public int index{
		get{ return _index;}
		set{ _index = value;}
	}
	
	#region UNITS
	
	private int _index;
	#endregion
	#region HIDEINSPECTOR

	/// <summary>
	/// The record that the data properties read and write. Set assigns it before any setter runs,
	/// because the name, score and car setters dereference it.
	/// </summary>
	[HideInInspector]
	public CBQuanLy.RankData rankData;
	[HideInInspector]
	public CBQuanLy.VersusData versusData;
	#endregion
	
	#region PROPERTIES	
	private bool _presentMode;
	private bool _isMe;
	public BangDKChinh mainMenu{
		get{ return _mainMenu;}
		set{ _mainMenu = value;}
	}
	public bool presentMode{
		get{ return _presentMode;}
		set{ _presentMode = value;}
	}
	public bool isMe{
		get{ return _isMe;}
		set{ _isMe = value;}
	}
	/// <summary>
	/// Writing the car also redraws its sprite, and SetCarIcon may replace NONE with a default, so
	/// reading it back can differ from the value written.
	/// </summary>
	public CBQuanLy.LoaiXe carNo{
		get{ return rankData.carNo;}
		set{ rankData.carNo = value; SetCarIcon();}
	}
	public bool canPresent{
		get{ return rankData.canPresent;}
		set{ rankData.canPresent = value;}
	}
	
	private long _accountSeq;
	private int _rankNum;
	private string _userName;
	public int rankNum
	{
		get{ return _rankNum;}
		// Only ranks 1 to 3 show a cup. Any other value, including 0 or a negative number, hides
		// the cup with alpha 0 and leaves the last sprite name in place.
		set{
			_rankNum = value;
			
			rankLabel.text	= _rankNum.ToString ();
			if (_rankNum == 1)
			{
				cupSprite.spriteName = "Xep_hang_22";
				cupSprite.alpha = 1.0f;
			} else if (_rankNum == 2)
			{
				cupSprite.spriteName = "Xep_hang_07";
				cupSprite.alpha = 1.0f;
			} else if (_rankNum == 3)
			{
				cupSprite.spriteName = "Xep_hang_05";
				cupSprite.alpha = 1.0f;
			} else
			{
				cupSprite.alpha = 0f;
			}
		}
	}
	
	public int score
	{
		get { return rankData.score;}
		set
		{
			rankData.score = value;
			
			// A score of 0 is shown as dashes rather than as a number.
			if (rankData.score == 0)
			{
				scoreLabel.text	= "---";
				if (rankData.isDormancy)
				{
				}
			}
			else
			{
				scoreLabel.text	= rankData.score.ToString();
			}
		}
	}
	#region PROPERTIES	VERSUS
	public int versusScore	{
		get { return (int)versusData.versusScore;}
		set 
		{
			if (versusData.versusScore == 0)
			{
			} 
		}
	}
	#endregion
	
	public string userName
	{
		get { return rankData.nickname;}
		set
		{
			rankData.nickname = value;
			// The nickname must be non-null here, because ToString is called on it.
			nameLabel.text	= rankData.nickname.ToString();
		}
	}
	
	public string userId
	{
		get { return rankData.userId;}
		set { rankData.userId = value;}
	}
	public bool boastReject
	{
		get { return rankData.boastReject;}
		set { rankData.boastReject = value;}
	}
	
	#endregion
	
	/// <summary>
	/// Builds the sprite name from the car and its class joined by an underscore, so PinkMiniVan
	/// with a class named X gives "PinkMiniVan_X". MakePixelPerfect then sizes the sprite to that
	/// image.
	/// </summary>
	public void SetCarIcon(){
		
		// A record with no car falls back to PinkMiniVan, and the fallback is stored back into
		// rankData rather than only drawn.
		if (rankData.carNo == CBQuanLy.LoaiXe.NONE) 
		{
			rankData.carNo = CBQuanLy.LoaiXe.PinkMiniVan;
		}
		carSprite.spriteName =  rankData.carNo.ToString() + "_" + rankData.carClass.ToString();
		carSprite.MakePixelPerfect();
	}
	
	#region SET QUATANG
	public void SetQuaTangScreen(){
		
		NGUITools.SetActive(giftButton.gameObject, true);
		if (isMe)
		{
		}
	}
	#endregion
	
	public void SetGrade()
	{
	}
	
	/// <summary>
	/// Shows the gift button. The player's own row then gets the gift-screen setup, while other
	/// rows get the cooldown check that decides whether the button is enabled.
	/// </summary>
	public void SetPresent(){
		
		NGUITools.SetActive(giftButton.gameObject, true);
		
		if (isMe)
		{
			SetQuaTangScreen();
		}
		else
		{
			RefreshSendTurnUI();
		}
	}
	#region BOAST
	public void SetBoastReject(bool boastFlag)
	{
	}
	
	public void EnableCurrentBoast()
	{
		// The button is enabled only when both the current-boast reject flag and the message block
		// are clear.
		if (rankData.currentBoastReject || rankData.messagageBlock)
		{
			giftButton.isEnabled = false;
		}
		else
		{
			giftButton.isEnabled = true;
		}
	}
	#endregion


	#region LIFE CYCLE
	void Awake()
	{
	}
	void Start ()
	{
		
	}
	public void RefreshSendTurnUI()
	{
		// On the player's own row the label is cleared and the button disabled, so this method
		// never enables sending to oneself. If the friend key is missing further down, neither the
		// label nor the button is touched.
		if (isMe == true)
		{
			sendTurnLabel.text = string.Empty;
			giftButton.isEnabled = false;
			return;
		}
		if (rankData != null )
		{
			if (EGHttpResponseXedien.instance.m_PlayGameFriend.ContainsKey(rankData.friendListKey)) {
				// The server reports seconds since the last gift, so this is the wait left on the
				// 24-hour cooldown; 3600 since gives 82800, shown as 23h:0'.
				int sec = 3600 * 24 - EGHttpResponseXedien.instance.m_PlayGameFriend[rankData.friendListKey].GetSendTurnSecLeft();
				if (sec > 0)
				{
					// Integer division drops leftover seconds: 5430 seconds left gives 90 minutes,
					// that is 1 hour and 30 minutes, shown as 1h:30'.
					int min = sec / 60;
					int hour = min / 60;
					int newMin = min - (hour * 60);
					sendTurnLabel.text = string.Format("{0}h:{1}'", hour, newMin);
					giftButton.isEnabled = false;
				}
				else
				{
					// Once the wait reaches zero or less, the localized ready text replaces the
					// countdown and the button is enabled.
					sendTurnLabel.text = Localization.instance.Get ("XepHangDVTangLuot"); 
							giftButton.isEnabled = true;
				}
			}
		}
	}
	
	/// <summary>
	/// On success, stores the texture in the cache that matches the row, either the friend entry or
	/// the player's own info, so RefreshFriendPicture reuses it instead of downloading again.
	/// </summary>
	private IEnumerator DangTaiProfileImage (string url)
	{
		WWW www = new WWW (url);
		yield return www;
		// A failed download is shown blank but not cached, so a later refresh tries again.
		if (www.error != null) {
			friendPicture.mainTexture = www.texture;
			yield break;
		}
		if (isMe == false) {
			friendInfo.m_avatarTexture = www.texture;
			friendPicture.mainTexture = www.texture;
		} else {
			EGHttpResponseXedien.instance.m_GamerInfo.m_avatarTexture = www.texture;
			friendPicture.mainTexture = www.texture;
		}

	}
	/// <summary>
	/// Relies on friendInfo having been set by the lookup in Set, so it must run after that lookup.
	/// </summary>
	public void RefreshFriendPicture()
	{
		if (isMe == true) {
			// The player's own picture is downloaded only when nothing is cached and m_JalmedexID
			// is not "0". Otherwise the cached texture, possibly null, is assigned.
			if (EGHttpResponseXedien.instance.m_GamerInfo.m_avatarTexture == null && !EGHttpResponseXedien.instance.m_GamerInfo.m_JalmedexID.Equals ("0")) {
				StartCoroutine (DangTaiProfileImage (EGHttpConfig.GraphURL("http://graph.facebook.com/" + 
													EGHttpResponseXedien.instance.m_GamerInfo.m_avatarURL + 
													"/picture")));
			} else {
				friendPicture.mainTexture = EGHttpResponseXedien.instance.m_GamerInfo.m_avatarTexture;
			}
		} else {
			// A player missing from m_PlayGameFriend has no picture to show.
			if (friendInfo == null) {
				friendPicture.mainTexture = null;
			} else if (friendInfo.m_avatarTexture == null) {
				StartCoroutine (DangTaiProfileImage (EGHttpConfig.GraphURL("http://graph.facebook.com/" + friendInfo.m_avatarURL + "/picture")));
			} else {
				friendPicture.mainTexture = friendInfo.m_avatarTexture;
			}
		}
	}
	/// <summary>
	/// rankData is assigned first because the property setters below read and write through it, and
	/// each setter also updates its own widget.
	/// </summary>
	public void Set(CBQuanLy.RankData data,  int idx, int rank,  LoaiDV type)
	{
		
		unitType = type;
		rankData = data;
		_index = idx;
		
		_accountSeq = data.accountSeq;

		
		isMe = data.isMe;
		
		rankNum		= rank;
		rankData.rank = rank;
		userName	= data.nickname;
		userId		= data.userId;
		carNo		= data.carNo;
		score		= data.score;


		// Marks the picture as not loaded so a reused row does not keep the flag from its previous
		// record.
		isLoadedUserPicture = false;
		
		if (data.isMe == true)
		{
			bkgSprite.color = new Color(0.37f, 0.75f, 1f);
		}
		
		// The cooldown UI is refreshed before the type-specific setup; a Present row refreshes it
		// again.
		RefreshSendTurnUI();
		// Rank rows show the gift button through SetQuaTangScreen without the cooldown check that
		// Present rows get through SetPresent.
		switch (unitType)
		{
		case LoaiDV.Rank:
			
			SetQuaTangScreen();
			SetVersus();

			SetGrade();
			break;
			
		case LoaiDV.Present:
			SetVersus();

			SetPresent();
			SetGrade();
			break;
			
		}
			
		// TryGetValue leaves friendInfo null when the key is missing.
		if (EGHttpResponseXedien.instance.m_PlayGameFriend.TryGetValue(rankData.friendListKey, out friendInfo))
		{
			string customOptions = friendInfo.m_CustomInfo;
			char[] delimiterChars = { ';' };
			
			string[] words = customOptions.Split(delimiterChars);
			
			// The custom info is split on ';' and needs at least two fields. The first is parsed
			// as a car and the second as a driver model, ignoring case, and Enum.Parse throws if a
			// field names no member.
			if (words.Length >= 2) {
				CBQuanLy.LoaiXe carNo = (CBQuanLy.LoaiXe)System.Enum.Parse(typeof(CBQuanLy.LoaiXe), words[0], true);
				CBQuanLy.LoaiLaiXe modelNo = (CBQuanLy.LoaiLaiXe)System.Enum.Parse(typeof(CBQuanLy.LoaiLaiXe), words[1], true);
			}
		}

		RefreshFriendPicture();
	}
	
	/// <summary>
	/// Only resets the picture flag; labels and sprites keep what they showed.
	/// </summary>
	public void SetEmpty()
	{
		isLoadedUserPicture = false;
	}
	
	#endregion
	#region 선물 보내기
	void SendQuaTangScreenOk()
	{
		// The button is disabled before sending so further taps cannot issue another request while
		// this one is pending. WaitForSendTurn receives the reply.
		giftButton.isEnabled = false;
		EGHttpRequest.SendTurn (new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForSendTurn),userId,rankData.friendListKey);
	}

	#region EVENT HANDLER

	void SendQuaTangScreenFailServer()
	{
		// A server failure is logged and followed by DangTai.ReleaseObject; the gift button stays
		// as it was.
		Debug.Log("SendQuaTangScreenFailServer");
		DangTai.ReleaseObject ();
	}
	void QuaTangScreenAbleFailServer()
	{
		Debug.Log("[QuaTangScreenAbleFailServer]");
		DangTai.ReleaseObject ();
	}
	#endregion
	#endregion
	
	#region VERSUS
	public void SetVersus()
	{

	}
	#endregion
	
	#region 선물 쪼르기

	/// <summary>
	/// Returns true when no date is stored under "PP_" plus the user id, or when at least one whole
	/// day separates now from that date. TimeSpan.Days truncates, so 23 hours later gives 0 and
	/// false, while 25 hours gives 1 and true.
	/// </summary>
	bool CheckPleasePresentDate()
	{
		// 이전에 요청한 날짜 가져오기
		string fileName = "PP_" + rankData.userId;
		string lastTransferDay = PlayerPrefs.GetString(fileName, "Empty");
		
		// 기록에 없으면
		if (lastTransferDay == "Empty")
		{
			return true;
		}
		
		// A stored string that is not a date makes Convert.ToDateTime throw a FormatException.
		System.DateTime lastRequestdate = Convert.ToDateTime(lastTransferDay);
		if ((System.DateTime.Now - lastRequestdate).Days != 0)
		{
			return true;
		}
		
		return false;
	}
	
	#endregion
	
	#region BOAST
	#region ON/OFF CALLBACK
	void OnSendGiftOk()
	{
		giftButton.isEnabled = false;
		// Sends the same request as SendQuaTangScreenOk, with the button disabled first.
		EGHttpRequest.SendTurn (new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForSendTurn),userId,rankData.friendListKey);
	}
	#endregion
	#endregion
	Material defMaterial;

	[HideInInspector]
	public bool isLoadedUserPicture;


	
	[HideInInspector]
	public XepHangQuanLy rankManager;

	
	public UISprite		cupSprite;
	public UISprite		carSprite;
	public UITexture	friendPicture;

	public UILabel		nameLabel;
	public UILabel		scoreLabel;
	public UILabel		rankLabel;
	public UILabel		sendTurnLabel;
	
	public UIButton		giftButton;
	
	public UISprite		bkgSprite;

	/// <summary>
	/// The friend entry found by Set. The download coroutine writes its texture into it.
	/// </summary>
	private EGHttpResponse.FriendInfo friendInfo;
	private BangDKChinh _mainMenu;


	public enum LoaiAnh
	{
		CanhNen,		
		Trophy,
		QuaTangScreen,
		CarIcon,
		VersusIcon
		
	}

	public enum LoaiDV
	{
		Rank,
		Present
	
	}
}
