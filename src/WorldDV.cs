/*
 * Shows one row of a world ranking. Set copies a server player record into the rank, name and
 * score labels. It decodes the semicolon-separated custom info into a car class and car model for
 * the car icon. It also keeps the record, so OnInviteFriend can ask for confirmation and
 * OnInviteFriendOk can send the invite for that player's uid.
 */
using UnityEngine;
using System;

public class WorldDV : MonoBehaviour 
{
	public enum LoaiDV{
		Rank,
		Present
	}
	
	public enum LoaiAnh
	{
		CanhNen ,
		Trophy ,
		QuaTangScreen,
		CarIcon ,
		VersusIcon 
	}
	
	private EGHttpResponse.WorldPlayerInfo m_Info = null;
	public XepHangDV.LoaiDV unitType;
	int _index;
	[HideInInspector]
	public CBQuanLy.RankData rankData;
	[HideInInspector]
	public CBQuanLy.VersusData versusData;
	bool _presentMode;
	bool _isMe = false;
	public int index
	{
		get { return _index;}
		set { _index = value;}
	}
	
	BangDKChinh _mainMenu;
	public BangDKChinh mainMenu
	{
		get { return _mainMenu;}
		set { _mainMenu = value;}	
	}
	
	public bool presentMode
	{
		get { return _presentMode;}
		set { _presentMode = value;}
	}
	
	public bool isMe
	{
		get{ return _isMe;}
		set{ 
			_isMe = value;
		}
	}
	
	public UISprite carSprite;
	public UILabel nameLabel;
	public UILabel scoreLabel;
	public UILabel rankLabel;
	public UISprite bkgSprite;

	#region variable
	long _accountSeq;
	int _rankNum;
	string _userName;
	EGHttpResponse.FriendInfo friendInfo;
	
	[HideInInspector]
	public XepHangQuanLy rankManager;
	
	[HideInInspector]
	Material defMaterial;
	#endregion
	#region carType
	public CBQuanLy.CapDoXe carClass;
	public CBQuanLy.LoaiXe carNo{
		set{ SetCarIcon(value);}
	}
	#endregion
	#region public
	public bool canPresent{
		get{ return rankData.canPresent;}
		set{ rankData.canPresent = value;}
	}		
	
	public int rankNum{
		get{ return _rankNum;}
		// A rank of -1 blanks the label; any other value is inserted into the localized WorldRank
		// format string.
		set{ 
			_rankNum = value;
			if(value == -1)
				rankLabel.text = string.Empty;
			else
				rankLabel.text = string.Format(Localization.instance.Get("WorldRank"), _rankNum);
		}
	}
	
	public int score{
		set{ 
			// A zero score is shown as three dashes instead of 0.
			if(value == 0)	scoreLabel.text = "---";
			else scoreLabel.text = value.ToString();
		}
	}
	
	public string userName
	{
		get{ return nameLabel.text;}
		set{ nameLabel.text = value;}
	}
	#endregion
	
	#region function
	public void	SetCarIcon(CBQuanLy.LoaiXe loaixe)
	{
		// NONE falls back to PinkMiniVan. The sprite name joins the car and carClass with an
		// underscore, so carClass must already be set, and MakePixelPerfect then sizes the sprite
		// to it.
		if( loaixe == CBQuanLy.LoaiXe.NONE )
			loaixe = CBQuanLy.LoaiXe.PinkMiniVan;
		
		carSprite.spriteName = loaixe.ToString()+"_"+carClass.ToString();
		carSprite.MakePixelPerfect();
	}
	
	void Awake()
	{
	}
	
	// Use this for initialization
	void Start (){}
		
	public void OnInviteFriend()
	{
		if(m_Info != null)
		{
			// The OkCancel popup is told to call OnInviteFriendOk on this object when confirmed,
			// and the display name is passed along for its message.
			BangQC.Create(BangQC.LoaiBang.OkCancel, gameObject, "OnInviteFriendOk", null, "Popup_ConfirmInviteFriend", m_Info.m_displayName);
		}
	}
	
	public void OnInviteFriendOk()
	{
		if(m_Info != null)
		{
			EGHttpRequest.InviteFriend(new EGHttpRequest.OnRequest(EGHttpResponse.instance.WaitForInviteFriend), m_Info.m_uid);
		}
	}
	#endregion
	
	#region set
	public void Set(EGHttpResponse.WorldPlayerInfo info)
	{
		isMe = info.m_bIsMe;
		rankNum = info.m_iWorldRank;
		userName = info.m_displayName;
		score = (int)info.m_iScore;
		
		
		// Custom info is read by position: field 0 is the car, field 1 is parsed as a LoaiLaiXe
		// and field 2 is the car class. For example, "X;Y;Z" parses Z as the class, while a
		// two-field string leaves carClass unchanged.
		string[] extInfo = info.m_CustomInfo.Split(';');
		
		if(info.m_bIsMe)
		{
			bkgSprite.color = new Color(0.37f, 0.75f, 1.0f);
		}
		
		// The class is parsed before the car because assigning carNo builds the sprite name from
		// carClass. A class that fails to parse falls back to S.
		if(extInfo.Length >= 3)
		{
			try
			{
				carClass = (CBQuanLy.CapDoXe)CBQuanLy.CapDoXe.Parse(typeof(CBQuanLy.CapDoXe), extInfo[2], true);
			}
			catch(Exception)
			{
				carClass = CBQuanLy.CapDoXe.S;
			}		
			
		}
		
		m_Info = info;
		if(extInfo.Length >= 2)
		{
			try
			{
				
				// Parsing ignores case. If either field fails to parse, the icon falls back to
				// PinkMiniVan with the current carClass.
				CBQuanLy.LoaiXe car = (CBQuanLy.LoaiXe)CBQuanLy.LoaiXe.Parse(typeof(CBQuanLy.LoaiXe), extInfo[0], true);
				CBQuanLy.LoaiLaiXe driver = (CBQuanLy.LoaiLaiXe)CBQuanLy.LoaiLaiXe.Parse(typeof(CBQuanLy.LoaiLaiXe), extInfo[1], true);
				
				carNo = car;
			}
			catch(Exception)
			{
				carNo = CBQuanLy.LoaiXe.PinkMiniVan;
			}
			
		}
		
		bool isFriend = false;
		foreach(CBQuanLy.RankData r in CBQuanLy.instance.rankDataList)
		{
			if(info.m_jalmedexAccount.CompareTo(r.friendListKey) == 0)
			{
				isFriend = true;
			}
		}
		if(!isFriend && isMe)
		{
		}
	}

	#endregion
}
