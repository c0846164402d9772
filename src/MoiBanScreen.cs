/*
 * Invite screen driven by a phase table. Update runs the current phase's handler each frame;
 * Create moves to Init and Init moves to Process, where it stays. Visible shows or hides the
 * ranking and car views and fills money info. On show it builds either the Facebook or the contact
 * invite list; on hide it removes both lists.
 */
using UnityEngine;
using EG;


public class MoiBanScreen : PhienTP
{
	[HideInInspector] public NhinXeScreen		viewPortCar;
	[HideInInspector] public NhinXepHang		viewPortRank;
	[HideInInspector] public ThongTinTienBac	moneyInfo;
	[HideInInspector] public BangLopXe 			tireBoard;
	[HideInInspector] public BangDKChinh 		mainMenu;

	/// <summary>
	/// Static, so the choice is shared by all instances and kept between visits; true selects the
	/// Facebook list.
	/// </summary>
	[HideInInspector] public static bool m_bFacebookFriendList = true;

	void Start()
	{
	}

	void Update()
	{
		phaseProc[(int)phase]();
	}

	public override void Create()
	{
		phase = LoaiPhine.Init;
	}
	public override void Init()
	{
		phase = LoaiPhine.Process;
	}
	public override void Process()
	{}
	public override void Clear()
	{}
	public override void Release()
	{}
	public override void Visible(bool flag)
	{
		base.Visible(flag);

		// The tire board is hidden both before and after the other setup, whatever flag is.
		NGUITools.SetActive(tireBoard.gameObject,		false);
		NGUITools.SetActive(viewPortRank.gameObject,	flag);
		NGUITools.SetActive(viewPortCar.gameObject,		flag);

		viewPortCar.Init(NhinXeScreen.CheDoNhin.Invite);
		moneyInfo.Init(flag);
		moneyInfo.myMoney	= CBQuanLy.instance.myMoney;
		moneyInfo.myTrophy	= CBQuanLy.instance.myTrophy;

		mainMenu.VisibleOptionButton(false);
		if (flag)
		{
			if(!m_bFacebookFriendList)
			{
				viewPortRank.rankManager.CreateInvite(string.Empty);
			}
			else
			{
				viewPortRank.rankManager.CreateInviteFacebook(string.Empty);
			}
			viewPortRank.VisibleLoadMark(false);
		}
		else
		{
			// Both lists are removed on hide, whichever one was built.
			viewPortRank.rankManager.RemoveMoiBanDVList();
			viewPortRank.rankManager.RemoveMoiBanFacebookDVList();
		}

		NGUITools.SetActive(tireBoard.gameObject, false);
	}
}
