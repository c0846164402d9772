/*
 * Runs the ranking screen as a phase-driven screen. Each Update calls the current phase handler,
 * then requests the friend list when a refresh is flagged, and flags a new one once more than an
 * hour of game time has passed since the last request. Visible shows or hides the sub-views
 * together, puts the money panel in the opposite state, and, when the screen is shown on the
 * ranking menu, writes the time left until scores reset. The success handlers rebuild the list
 * only when the rank manager is still set to that kind of ranking, and the failure handlers just
 * hide the loading mark.
 */
using UnityEngine;

public class XepHangGoc : PhienTP
{
	#region UNITS
	public BangLopXe		tireBoard;
	
	public NhinXepHang		viewPortRank;
	public NhinXeScreen		viewPortCar;
	
	public ThongTinTienBac	moneyInfo;
	public BangDKChinh		mainMenu;
    #endregion
    /// <summary>
    /// Starts true so the first Update requests the friend list. Visible rebuilds from data already
    /// received only while this is false.
    /// </summary>
    public bool m_bNeedRefreshFriendList = true;

	#region NATIVE FUNCTION

	// UNITY FUNC
	void Start()
	{
		
	}
	
	public float m_fLastTimeRefreshFriendList;
	void Update()
	{
		// Runs the handler stored at the position equal to the phase's numeric value, before any
		// refresh logic.
		phaseProc[(int)phase]();
		if (m_bNeedRefreshFriendList == true) {
			RefreshFriendList();
			// Returns right after a request, so the hour check starts on the next frame.
			return;
		}
		
		float currRankRefreshTime = Time.time;
		float diff = currRankRefreshTime - m_fLastTimeRefreshFriendList;
		// Time.time counts seconds since the game started, so 3600 is one hour; 3601 seconds after
		// the last request flags a refresh.
		if (diff > 3600) {
			m_bNeedRefreshFriendList = true;
		}
		

	}
	void RefreshFriendList()
	{
		// The flag is cleared and the time recorded first, so Update does not send another request
		// on the following frames.
		m_bNeedRefreshFriendList = false;
		m_fLastTimeRefreshFriendList = Time.time;

		viewPortRank.loadingMark.Visible(true);
		EGHttpRequest.GetFriendList (new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForGetFriendList));
		// The Facebook friends too, once a session: contacts to invite, and the ones who play are pushed as friends.
		if (FacebookAndroid.isSessionValid() && EGHttpResponseXedien.instance.m_FacebookContactList.Count == 0)
			Facebook.instance.getFriends(EGHttpResponseXedien.instance.facebookCompletionHandler);
		
	}
	
	#endregion
	
	#region PHASE
	public override void Create()
	{
		// Create moves to Init and Init moves to Process; Process, Clear and Release do nothing.
		phase = LoaiPhine.Init;
	}
	
	public override void Init()
	{
		phase = LoaiPhine.Process;
	}
	
	public override void Process()
	{
		
	}

	public override void Clear()
	{
	}
	
	public override void Release()
	{
	}
	
	public override void Visible(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
		//tirebaord
		NGUITools.SetActive(tireBoard.gameObject, flag);
		// The tire board and car view are initialized on every call, when hiding as well as when
		// showing.
		tireBoard.Init();
		
		//rank
		NGUITools.SetActive(viewPortRank.gameObject, flag);
		
		//car
		NGUITools.SetActive(viewPortCar.gameObject, flag);
		viewPortCar.Init(NhinXeScreen.CheDoNhin.Lobby);
		
		//money
		NGUITools.SetActive(moneyInfo.gameObject, !flag);
		
		mainMenu.VisibleOptionButton(true);
		
		if (CBQuanLy.instance.tireCount < CBQuanLy.instance.maxHaveTire)
		{
		}
		
		if (flag == true)
		{
			if (mainMenu.currentMenu == CBQuanLy.Cuaso.LaiXeScreen)
			{
				viewPortRank.loadingMark.Visible(false);
			}
			
			if (mainMenu.currentMenu != CBQuanLy.Cuaso.QuaTangScreen)
			{
				viewPortRank.VisibleGetAllTurnBtn(false);
			}
			
			if (mainMenu.currentMenu != CBQuanLy.Cuaso.MoiBanScreen)
			{
				viewPortRank.VisibleInviteReward(false);
			}
			
			
			#region 현재 랭킹 수집일 표시
			if (mainMenu.currentMenu == CBQuanLy.Cuaso.XepHangGoc)
			{
				// With no refresh pending, the list is rebuilt from data already received instead
				// of waiting for a new response.
				if (m_bNeedRefreshFriendList == false) {
					OnGetFriendListSuccess();
				}
				
				int hour = EGHttpResponseXedien.instance.m_GamerInfo.m_iHighScoreResetHoursLeft;
				// Hours become whole days by integer division, so 50 hours shows 2 through
				// RankLabel, while 23 hours stays in hours through RankLabel2.
				int day = hour / 24;
				if (day >= 1)
				{
					string strTemplate = Localization.instance.Get ("RankLabel");
					viewPortRank.rankLabel.text = string.Format(strTemplate, day);
				}
				else
				{
					string strTemplate = Localization.instance.Get ("RankLabel2");
					viewPortRank.rankLabel.text = string.Format(strTemplate, hour);
				}
			}
			else
			{
				viewPortRank.rankLabel.text = string.Empty;
			}
			#endregion

			
			viewPortRank.Init ();
		}
		else
		{
			viewPortRank.loadingMark.Visible(false);
			viewPortRank.rankLabel.text = string.Empty;
		}
	}
	#endregion

    #region EVENT HANDLER
    void OnGetFriendListSuccess()
	{
		// Rebuilds only while the manager is set to the friend ranking, so this reply does not
		// replace a world list on screen.
		if (viewPortRank.rankManager.loaiRank == XepHangQuanLy.LoaiRank.Friend)
		{
			viewPortRank.VisibleLoadMark(false);
			viewPortRank.rankManager.RemoveAllUnitList();
			viewPortRank.rankManager.CreateRank();
		}
	}
	
	void OnGetWorldScoreSuccess()
	{
		if (viewPortRank.rankManager.loaiRank == XepHangQuanLy.LoaiRank.World)
		{
			viewPortRank.VisibleLoadMark(false);
			viewPortRank.rankManager.RemoveAllUnitList();
			viewPortRank.rankManager.CreateWorldRank(false);
			
		}
	}
	
	void OnGetSearchFriendResult()
	{
		// Rebuilds the world list in search mode whatever the current ranking type, and leaves the
		// loading mark as it is.
		viewPortRank.rankManager.RemoveAllUnitList();
		viewPortRank.rankManager.CreateWorldRank(true);
	}
	
	void OnGetWorldScoreFailed()
	{
		// A failure only hides the loading mark and leaves the current list in place.
		viewPortRank.VisibleLoadMark(false);
	}
	
	void OnSendTurnSuccess()
	{
		viewPortRank.rankManager.RefreshRankunitUI();		
	}
	
	void OnGetFriendListFailed()
	{
		viewPortRank.VisibleLoadMark(false);
	}
	
	void FailedGetRank()
	{
		
		viewPortRank.VisibleLoadMark(false);
	}
	#endregion
}
