/*
 * Runs the mail and gift screen on the PhienTP phase machine: Update calls the current phase each
 * frame, Create moves to Init, and Init moves to Process, which does nothing. Showing the screen
 * also shows the shared rank and car viewports, requests the mail list, turns on the loading mark
 * and parks the phase in Connecting, whose base method does nothing. The server reply handlers
 * then hide the loading mark and rebuild the mail rows through
 * viewPortRank.rankManager.CreateMail.
 */
using UnityEngine;
using P31RestKit;

public class QuaTangScreen : PhienTP
{

	[HideInInspector]
    public NhinXeScreen viewPortCar;
	[HideInInspector]
	public NhinXepHang viewPortRank;	

	[HideInInspector]
    public ThongTinTienBac moneyInfo;
	[HideInInspector]
    public BangLopXe tireBoard;

    public UIButton allOkButton;
	[HideInInspector]
	public BangDKChinh mainMenu;
	
    int presentCount;
    int iPresentCount;

	void Start()
	{

	}

	void Update()
	{
		// Every phase has a method here because the inherited Awake fills the whole table before
		// the first Update.
		phaseProc[(int)phase]();
	}
	
	//Create
	public override void Create() 
	{
		phase = PhienTP.LoaiPhine.Init;
	}
	
	//Init
	public override void Init()
	{
		phase = PhienTP.LoaiPhine.Process;
	}
	
	//Process
	public override void Process() 
	{
	}

	//Clear
	public override void  Clear()
	{
	}

	//Release
	public override void Release()
	{
	}

	public override void Visible( bool flag )
	{
		base.Visible(flag);
		NGUITools.SetActive(viewPortRank.gameObject, flag);
		NGUITools.SetActive(viewPortCar.gameObject, flag);
		viewPortCar.Init(NhinXeScreen.CheDoNhin.QuaTangScreen);
		moneyInfo.Init(flag);
		mainMenu.VisibleOptionButton(false);
		if( flag == true )
		{
			EGHttpRequest.GetMailList(new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForGetMailList));
            viewPortRank.VisibleLoadMark(true);
			phase = PhienTP.LoaiPhine.Connecting;	
		}
        
		moneyInfo.Init(flag);
		moneyInfo.myMoney = CBQuanLy.instance.myMoney;
		moneyInfo.myTrophy = CBQuanLy.instance.myTrophy;
        NGUITools.SetActive(tireBoard.gameObject,false);
	}
	
	public void OnGetMailListComplete()
	{
		viewPortRank.VisibleLoadMark(false);
        viewPortRank.rankManager.CreateMail();
	}

    public void OnUseMailComplete()
    {
        viewPortRank.rankManager.CreateMail();
        viewPortCar.tireCount = CBQuanLy.instance.tireCount;
        mainMenu.myCarRoom.SetMoneyUI();

        // The label is looked up by the object name NewMailCount on every call and set to the
        // mailbox size, so the scene must hold an object of that name with a UILabel.
        GameObject.Find("NewMailCount").GetComponent<UILabel>().text = EGHttpResponseXedien.instance.m_Mailbox.Count.ToString();
    }

	public void QuaTangScreenListCompleteServer()
	{
	}

	public void QuaTangScreenListFail()
	{
		Debug.Log("[QuaTangScreenListFail]");
		viewPortRank.VisibleLoadMark(false);
	}	
		
	
	public void RecvAllQuaTangScreenFailServer()
	{
		Debug.Log("[QuaTangScreen::RecvAllQuaTangScreenFailServer]");
		viewPortRank.VisibleLoadMark(false);
	}
	
	public void RecvQuaTangScreenCompleteServer()
	{
		Debug.Log("[RecvQuaTangScreenCompleteServer]");
		DangTai.ReleaseObject();
        // Each successful receipt adds one tire locally and mirrors the new count to the car
        // viewport.
        ++CBQuanLy.instance.tireCount;
        viewPortCar.tireCount = CBQuanLy.instance.tireCount;
		viewPortRank.VisibleLoadMark(false);
	}

    public void RecvFailServer()
    {
        Debug.Log("[RecvFailServer]");
        DangTai.ReleaseObject();

		viewPortRank.VisibleLoadMark(false);
    }
}
