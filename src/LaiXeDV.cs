/*
 * Drives the driver-selection list: it localizes each driver's name, description and cost label,
 * and lets the player select an owned driver or buy one with trophies. SetDriverState redraws
 * every row from CBQuanLy.instance.driver and the server shop prices, and runs at Start and after
 * each selection or completed purchase. Each choice handler stores a driver type in choiceDriver,
 * then OnBuyDriver branches to selection, a purchase confirmation dialog, or a not-enough-coins
 * dialog. A purchase goes through a server request, and OnBuyDriverComplete or BuyDriverFailServer
 * then close the loading indicator.
 */
using UnityEngine;
using System;

public class LaiXeDV : MonoBehaviour {
    public BangDKChinh mainMenu = null;                                                             //주메뉴
    public ThongTinTienBac moneyInfo = null;                                                        //돈
    public NhinXeScreen viewPortCar = null;                                                       //바퀴 돌리는 창
    public GameObject[] drivers = null;                                                             //드라이버 리스트
    public UISprite[] driverCheck = null;                                                           //선택을 표시

    public CBQuanLy.LoaiLaiXe choiceDriver;                                                          //선택된 driver의 타입 번호
	
    [HideInInspector] public DichThuatQuanLy local = null;                                          //다국어

    /// <summary>
    /// Price read from the shop data when a purchase is offered; reset to 0 after a completed
    /// purchase.
    /// </summary>
    int payDriver = 0;                                                                              //산 드라이버의 가격
	
    //==========================================================================================
	void Awake () {
		// Init runs only when local was not already assigned; a pre-set local is used as is.
		if(local == null)
		{
            local = GetComponent<DichThuatQuanLy>();
            local.Init();
		}
	}
	
	// Use this for initialization
	void Start () {
        // Text keys are set up before SetDriverState writes cost labels through the same local
        // component.
        InitDriverText();                                                                           //드라이버 가격 다국어
        SetDriverState();                                                                           //드라이버 정보 세팅
	}

    //==========================================================================================
    void InitDriverText()
    {
        // A type named Driver1, for example, gets the keys "Driver1_name" and "Driver1_desc", each
        // localized under its own key.
        for (int i = 0; i < (int)CBQuanLy.LoaiLaiXe.MAX_LOAI_LAI_XE; ++i )
        {
            CBQuanLy.LoaiLaiXe type = (CBQuanLy.LoaiLaiXe)i;
            string sName = type.ToString() + "_name";
            string sDesc = type.ToString() + "_desc";

            local.SetLocalize(sName, sName);
            local.SetLocalize(sDesc, sDesc);
        }
    }

	// Update is called once per frame
    //==========================================================================================
    void Update()
    {
    
    }

    //==========================================================================================
    public void SetDriverState()
    {
        // For each type, index i pairs driverCheck[i] and CBQuanLy.instance.driver[i] with the
        // shop entry keyed by the type name.
        for (int i = 0; i < (int)CBQuanLy.LoaiLaiXe.MAX_LOAI_LAI_XE; i++)
        {
            CBQuanLy.LoaiLaiXe type = (CBQuanLy.LoaiLaiXe)i;
            string sKey = type.ToString() + "_cost";

            // If there are fewer check sprites than driver types, the loop stops there and later
            // rows are not refreshed.
            if (driverCheck.Length <= i) { Debug.LogError("Not Ready DriverCheckUI"); Debug.DebugBreak(); break; }

            // The check sprite shows (alpha 1) for drivers not owned and is hidden (alpha 0) for
            // owned ones.
            driverCheck[i].alpha = 1.0f;
            if (CBQuanLy.instance.driver[i].haveDriver == false)
            {
                // Without a shop entry the cost label keeps its previous text.
                if (EGHttpResponseXedien.instance.m_ShopInfo.ContainsKey(type.ToString()))
                {
                    int price = EGHttpResponseXedien.instance.m_ShopInfo[type.ToString()].m_iBuyCoin;
                    local.GetLabel(sKey).text = price.ToString();
                }
            }
            else
            {   
                driverCheck[i].alpha = 0.0f;
                // Owned drivers show DriverUsed if selected, otherwise DriverUse, in place of a
                // price.
                if (CBQuanLy.instance.driver[i].isSelect)
                {
                    local.SetLocalize(sKey, "DriverUsed");
                }
                else
                {                    
                    local.SetLocalize(sKey, "DriverUse");
                }
            }            
        }
    }

    //==========================================================================================
    void OnChoiceDriver_0() {
        // Each handler maps one fixed slot to its driver type and sends it down the same
        // buy-or-select path.
        choiceDriver = CBQuanLy.LoaiLaiXe.Driver1;
        OnBuyDriver();
    }
    
    void OnChoiceDriver_1() {
        choiceDriver = CBQuanLy.LoaiLaiXe.Driver2;
        OnBuyDriver();
    }

    void OnChoiceDriver_2() {
        choiceDriver = CBQuanLy.LoaiLaiXe.Driver3;
        OnBuyDriver();
    }

     void OnChoiceDriver_3() {
        choiceDriver = CBQuanLy.LoaiLaiXe.Driver4;
        OnBuyDriver();
    }

     void OnChoiceDriver_4() {
        choiceDriver = CBQuanLy.LoaiLaiXe.Driver5;
        OnBuyDriver();
    }

     void OnChoiceDriver_5() {
        choiceDriver = CBQuanLy.LoaiLaiXe.Driver6;
        OnBuyDriver();
    }

     void OnChoiceDriver_6() {
        choiceDriver = CBQuanLy.LoaiLaiXe.Driver7;
        OnBuyDriver();
    }

    //==========================================================================================
    void OnBuyDriver()
    {
        //가진 데라면 선택을 한 돈으로 사는 거라면
        if(CBQuanLy.instance.driver[(int)choiceDriver].haveDriver)
        {
            // For an owned driver, the stored characterNo replaces the choice, and
            // OnSelectDriverComplete then indexes by that value.
            choiceDriver = CBQuanLy.instance.driver[(int)choiceDriver].characterNo;

            OnSelectDriverComplete();
        }
        else
        {
            //데이터 베이스에 가격을 알수 없으니 서버에 가격을 물어본다
            // A driver missing from the server shop data has no price (SetDriverState shows none) and
            // cannot be bought.
            if (!EGHttpResponseXedien.instance.m_ShopInfo.ContainsKey(choiceDriver.ToString()))
            {
                return;
            }
            payDriver = EGHttpResponseXedien.instance.m_ShopInfo[choiceDriver.ToString()].m_iBuyCoin;

            // Prices are compared against trophies, not money: with a price of 3000, 5000 trophies
            // opens the confirm dialog, while 2000 trophies opens the coin dialog.
            if (CBQuanLy.instance.myTrophy >= payDriver)
            {
                string keyValue = choiceDriver.ToString() + "_name";
                UILabel name = local.GetLabel(keyValue);
                
                // The dialog targets OnBuyOk by name on this object and fills in the driver's
                // localized name.
                BangQC.Create(BangQC.LoaiBang.OkCancel, this.gameObject, "OnBuyOk", null, "BuyDriver_Dialog", new object[] { name.text });
            }
            else
            {   
                // The dialog targets OnBuyCoin by name on this object.
                BangQC.Create(BangQC.LoaiBang.YesNo, this.gameObject, "OnBuyCoin", string.Empty, "CoinEmtpy", new object[] { });
            }
        }
    }

    //==========================================================================================
    void OnBuyCoin()
    {
        bool facebookConnect = false;
        // A non-null, non-empty Facebook access token counts as connected; only then does the coin
        // shop open, otherwise a warning dialog targets FacebookConnect.
        if(FacebookAndroid.getAccessToken() != null && FacebookAndroid.getAccessToken().Equals(string.Empty) == false)
        {
            facebookConnect = true;
        }

        if(facebookConnect)
        {
            MuaXuScreen.Create();
        }
        else
        {
            BangQC.Create(BangQC.LoaiBang.OkCancel, this.gameObject, "FacebookConnect", string.Empty, "Not_connect_facebook_warning", new object[] { });
        }            
    }

    void FacebookConnect()
    {
        // Returns to the home screen first, then tells the first NhinXepHang found to start its
        // Facebook button flow.
        BangDKChinh main = (BangDKChinh)FindObjectOfType(typeof(BangDKChinh));
        main.OnHome();

        Debug.Log("Facebook connect &&&");
        NhinXepHang scene = (NhinXepHang)FindObjectOfType(typeof(NhinXepHang));
        scene.OnFacebookButton();
    }

    //==========================================================================================
    //드라이버를 선택할때
    void OnSelectDriverComplete()
    {
		// Marks the entry as selected and passes the type to CBQuanLy before redrawing, so
		// SetDriverState sees the new state; then plays that slot's audio.
		CBQuanLy.instance.driver[ (int)choiceDriver ].characterNo = choiceDriver;
		CBQuanLy.instance.driver[ (int)choiceDriver ].isSelect = true;
		CBQuanLy.instance.SelectDriver ( choiceDriver );
		
        SetDriverState();
        drivers[(int)choiceDriver].audio.Play();
    }

    //==========================================================================================
    //드라이버를 구입했을때
    void OnBuyOk()
    {   
        // The loading indicator stays up until OnBuyDriverComplete or BuyDriverFailServer releases
        // it.
        DangTai.Create(string.Empty);
        EGHttpRequestXedien.RequestBuyDriver(choiceDriver);
    }

    void OnBuyDriverComplete()
    {
        DangTai.ReleaseObject();

        // A bought driver is selected right away, then the trophy display is refreshed from
        // CBQuanLy.
        CBQuanLy.instance.SelectDriver( choiceDriver );
        SetDriverState();  

        moneyInfo.myTrophy = CBQuanLy.instance.myTrophy;
        payDriver = 0;
    }

    void BuyDriverFailServer()
    {
        Debug.Log("[DireverMain::BuyDriverFailServer]");
        // On failure only the loading indicator closes; choiceDriver and payDriver keep their
        // values.
        DangTai.ReleaseObject();
    }

    void OnViewTrophy() 
    {
    }
}
