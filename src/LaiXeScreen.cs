/*
 * Controls the driver screen as a PhienTP phase: Update runs the phaseProc entry for the current
 * phase, Create moves to Init and Init moves to Process. Visible shows or hides the car view,
 * money display and related panels, creating the driver list when shown and destroying it when
 * hidden. The list is a LaiXeDV prefab loaded from Resources, given this screen's menu, car view
 * and money references, and parented under the rank manager. The server callbacks close the
 * loading indicator and return the phase to Process.
 */
using UnityEngine;

public class LaiXeScreen : PhienTP {
    //==========================================================================================
    [HideInInspector] public ThongTinTienBac moneyInfo = null;                            //돈
    [HideInInspector] public NhinXeScreen viewPortCar = null;                             //차
    [HideInInspector] public NhinXepHang viewPortRank = null;                             //랭킹화면
    [HideInInspector] public BangDKChinh mainMenu = null;                                 //메인쳇
    [HideInInspector] public BangLopXe tireBoard = null;                                  //타이어정보창
    
    //==========================================================================================  	
    [HideInInspector] LaiXeDV driverUnit = null;
    
	//==========================================================================================  	
	protected override void Awake () {
		base.Awake();
	}
		
    //==========================================================================================
	// Use this for initialization
	void Start () {		
	}
	
	// Update is called once per frame
    //==========================================================================================
    void Update()
    {
        // The phase cast to int indexes phaseProc, so phaseProc needs an entry at every phase
        // index used.
        phaseProc[(int)phase]();
    }

    //==========================================================================================
    //상태창 컨트롤
    public override void Create() {
        phase = LoaiPhine.Init;
    }

    public override void Init() {
        phase = LoaiPhine.Process;
    }

    public override void Process() {
    }

    public override void Clear(){}
    public override void Release(){}   

    //==========================================================================================
    //드라이버 리스트 생산
    void CreateLaiXeDV()
    {
        // Only one list exists at a time, and repeated Visible(true) calls reuse it.
        if (driverUnit == null)
        {
            GameObject prefab = Instantiate(Resources.Load("UI/Prefabs/LaiXeDV")) as GameObject;
            prefab.name = "DriverList";
            driverUnit = prefab.GetComponent<LaiXeDV>();

            // LaiXeDV's Awake runs during Instantiate, before these are set; its Start runs later
            // and sees them.
            driverUnit.mainMenu = mainMenu;
            driverUnit.viewPortCar = viewPortCar;
            driverUnit.moneyInfo = moneyInfo;

            // After reparenting, zero local position and unit scale align the list with the rank
            // manager.
            prefab.transform.parent = viewPortRank.rankManager.gameObject.transform;
            prefab.transform.localPosition = new Vector3(0, 0, 0);
            prefab.transform.localScale = new Vector3(1, 1, 1);

            viewPortRank.rankManager.InitDriverList();
        }
    }
    
    void RemoveLaiXeDV()
    {
		if(driverUnit != null)
		{
			Object.Destroy(driverUnit.gameObject);
            driverUnit = null;
		}
    }
    
    //==========================================================================================
    //활성화	
    public override void Visible(bool flag) {
        base.Visible(flag);

        // The rank view stays active either way, while the car view follows flag.
        NGUITools.SetActive(viewPortRank.gameObject, true);
        NGUITools.SetActive(viewPortCar.gameObject, flag);

        viewPortCar.Init(NhinXeScreen.CheDoNhin.Driver);

        moneyInfo.Init(flag);
        moneyInfo.myMoney = CBQuanLy.instance.myMoney;
        moneyInfo.myTrophy = CBQuanLy.instance.myTrophy;

        mainMenu.VisibleOptionButton(false);

        NGUITools.SetActive(tireBoard.gameObject, false);

        viewPortRank.VisibleLoadMark(false);
        
        // Showing builds the list and hiding destroys it, so each show starts from a fresh
        // LaiXeDV.
        if(flag) CreateLaiXeDV();
        else RemoveLaiXeDV();
    }
    
    //==========================================================================================
    //서버에 통신했을때
    void GetDriverListCompleteServer()
    {
        Debug.Log("[DireverMain::GetDriverListCompleteServet]");
        
        DangTai.ReleaseObject();

        phase = LoaiPhine.Process;
    }

    void GetDriverListFailServer() 
    {
        DangTai.ReleaseObject();

        phase = LoaiPhine.Process;
    }

    //==========================================================================================
    void OnViewRecord() {
        Debug.Log("[LaiXeScreen::OnViewRecord]");
        DangTai.Create(string.Empty);
    }
}
