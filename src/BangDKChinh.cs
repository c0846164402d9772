/*
 * Runs a menu hub that loads one prefab per CBQuanLy.Cuaso screen, instantiates each under this
 * object's parent, and keeps the instances inactive in a table keyed by name so it can switch
 * between them. Create builds the screens and the mail badge, then moves to the Init phase. Init
 * wires the shared viewports, money info and tire board into each screen, reopens the saved menu,
 * and chains the login message, the login reward and a system mail request. Screen changes go
 * through VisibleMenu, which updates currentMenu and refreshes the return button, rank viewport
 * widgets and glow. openExtra and closeExtra show and hide a separate help, setting and contact
 * panel.
 */
using System;
using System.Collections;
using UnityEngine;
using Prime31;


public class BangDKChinh : PhienTP
{
    public GameObject mainMenu;
    public GameObject extraMenu;
    public GameObject extraScreens;
    private static Int32 playCount = 0;
    public UIButton[] menuButton;
    public UIButton returnButton;
    public UIButton optionButton;
    public UISprite optionSprite;
    public UISprite glowSprite;
    public UICheckbox[] checkBox;
    public UISprite driverIcon;
    public UISprite myCarRoomNewMark;
    public GameObject newMailGroup;
    public UILabel newMailLabel;
    public NhinXeScreen viewPortCar;
    public NhinXepHang viewPortRank;
    public ThongTinTienBac moneyInfo;
    public BangLopXe tireBoard;
    public GameObject viewPort;
	
    [HideInInspector]
    public NhaXeScreen myCarRoom;

    /// <summary>
    /// Starts on XepHangGoc. Every write goes through the currentMenu setter, so
    /// CBQuanLy.instance.selectMenu always holds the last chosen screen, and Init uses it to reopen
    /// that screen.
    /// </summary>
    private CBQuanLy.Cuaso _currentMenu = CBQuanLy.Cuaso.XepHangGoc;
    public CBQuanLy.Cuaso currentMenu
    {
        get
        {
            return this._currentMenu;
        }
        set
        {
            this._currentMenu = value;
            CBQuanLy.instance.selectMenu = this._currentMenu;
        }
    }
    /// <summary>
    /// Prefab table keyed by the int value of a CBQuanLy.Cuaso; it is filled and read only inside
    /// Create.
    /// </summary>
    private Hashtable hashPrefab = new Hashtable();
    /// <summary>
    /// Instance table keyed by the instantiated object's name, which is the prefab's name. Lookups
    /// use Cuaso.ToString(), so a prefab must be named exactly like its enum member to be found. A
    /// missing key yields null rather than throwing.
    /// </summary>
    private Hashtable hashGameObject = new Hashtable();

    public UILabel VersusLabel;
    public UISprite versusIconBG;

    /// <summary>
    /// Static so other scripts can reach these popups. Start finds them by name and hides them.
    /// </summary>
    public static GameObject mo1ChestBoard;
    public static GameObject mo10ChestBoard;
    public static GameObject muaChestBoard;
    public static GameObject banDoBoard;
    public static GameObject phanThuongBoard;
    
    /// <summary>
    /// Copies the current money and trophy counts from CBQuanLy.instance into the shared money
    /// display that every screen also references.
    /// </summary>
    public void OnRefreshMoneyInfo()
    {
        this.moneyInfo.myMoney = CBQuanLy.instance.myMoney;
        this.moneyInfo.myTrophy = CBQuanLy.instance.myTrophy;
    }

    /// <summary>
    /// Moves the glow sprite onto the bottom button of the current screen. For example, NhaXeScreen
    /// maps to "GarageBtn", so the glow takes that button's local position. XepHangGoc and any
    /// unlisted screen hide the glow by setting alpha 0. If no button has the mapped name, the glow
    /// turns visible but stays where it was.
    /// </summary>
    public void UpdateGlow()
    {
        string newMenu = string.Empty;

        if( this.currentMenu == CBQuanLy.Cuaso.MuaDoScreen )
        {
            newMenu = "ShopBtn";
        }
        else if( this.currentMenu == CBQuanLy.Cuaso.NhaXeScreen )
        {
            newMenu = "GarageBtn";
        }
        else if( this.currentMenu == CBQuanLy.Cuaso.LaiXeScreen )
        {
            newMenu = "DriverBtn";
        }
        else if( this.currentMenu == CBQuanLy.Cuaso.QuaTangScreen )
        {
            newMenu = "MailBtn";
        }
        else if( this.currentMenu == CBQuanLy.Cuaso.MoiBanScreen )
        {
            newMenu = "InviteBtn";
        }
        else if( this.currentMenu == CBQuanLy.Cuaso.TuyChinhScreen )
        {
            newMenu = "SettingBtn";
        }
        else
        {
            this.glowSprite.alpha = 0f;
            return;
        }

        this.glowSprite.alpha = 1f;

        for( Int32 i = 0; i < this.menuButton.Length; i++ )
        {
            if( this.menuButton[i].gameObject.name == newMenu )
            {
                this.glowSprite.transform.localPosition = this.menuButton[i].gameObject.transform.localPosition;
                return;
            }
        }
    }
    
    /// <summary>
    /// Runs during the inherited Create phase. It must finish before Init, because every Setting
    /// method and VisibleMenu read hashGameObject, which is filled here.
    /// </summary>
    public override void Create()
    {
        ItemDV.itemName = new System.Collections.Generic.List<string>();
        Input.multiTouchEnabled = false;

        // Overwrites any menuButton set in the inspector with every UIButton under this object.
        // EnableMenuButtons and UpdateGlow then work on that full list.
        this.menuButton = GetComponentsInChildren<UIButton>();

        // PREFAB POPULATE.
        this.hashPrefab[(Int32)CBQuanLy.Cuaso.XepHangGoc] = (GameObject)Resources.Load( "UI/Prefabs/XepHangGoc" );
        
        this.hashPrefab[(Int32)CBQuanLy.Cuaso.MuaDoScreen] = (GameObject)Resources.Load( "UI/Prefabs/MuaDoScreen" );
        this.hashPrefab[(Int32)CBQuanLy.Cuaso.NhaXeScreen] = (GameObject)Resources.Load( "UI/Prefabs/NhaXeScreen" );
        this.hashPrefab[(Int32)CBQuanLy.Cuaso.LaiXeScreen] = (GameObject)Resources.Load( "UI/Prefabs/LaiXeScreen" );
		this.hashPrefab[(Int32)CBQuanLy.Cuaso.QuaTangScreen] = (GameObject)Resources.Load( "UI/Prefabs/QuaTangScreen" );
		this.hashPrefab[(Int32)CBQuanLy.Cuaso.MoiBanScreen] = (GameObject)Resources.Load( "UI/Prefabs/MoiBanScreen" );
        this.hashPrefab[(Int32)CBQuanLy.Cuaso.TuyChinhScreen] = (GameObject)Resources.Load( "UI/Prefabs/TuyChinhScreen" );
        // The MAX_CUA_SO slot loads the VersusMain prefab. Its instance is therefore stored under
        // the key "VersusMain", not under the enum name.
        this.hashPrefab[(Int32)CBQuanLy.Cuaso.MAX_CUA_SO] = (GameObject)Resources.Load( "UI/Prefabs/VersusMain" );

        // Each prefab is cloned under this object's parent at unit scale and zero offset, renamed
        // to drop Unity's "(Clone)" suffix so the name lookups match, and left inactive until a
        // menu switch turns it on.
        foreach( DictionaryEntry elem in this.hashPrefab )
        {
            GameObject originalPrefab = (GameObject)elem.Value;

            GameObject instantPrefab = (GameObject)GameObject.Instantiate( originalPrefab );
            Transform instantPrefabTransform = instantPrefab.transform;

            instantPrefabTransform.parent = transform.parent;
            instantPrefabTransform.localScale = Vector3.one;
            instantPrefabTransform.localPosition = Vector3.zero;

            instantPrefab.name = originalPrefab.name;

            this.hashGameObject[instantPrefab.name] = instantPrefab;

            NGUITools.SetActive( instantPrefab, false );
        }
        
        Debug.Log( "BangDKChinh Create" );
        AudioListener.volume = CBQuanLy.instance.isSound;

        // A flag of 1 means the garage new-item mark has already been seen, so the mark is hidden.
        // OnMyCarButton sets this flag.
        if(CBQuanLy.instance.isNewMyCarRoom == 1)
        {
            myCarRoomNewMark.alpha = 0;
        }

        // The mail badge shows the mailbox count, for example "3" for three messages. The whole
        // badge is hidden when the count is 0.
        Int32 mailCount = EGHttpResponseXedien.instance.m_Mailbox.Count;

        if( mailCount > 0 )
        {
            NGUITools.SetActive( this.newMailGroup, true );
            this.newMailLabel.text = mailCount.ToString();
        }
        else
        {
            NGUITools.SetActive( this.newMailGroup, false );
        }
        
        // Moving to Init makes the next Update call run Init through the inherited phase table.
        phase = PhienTP.LoaiPhine.Init;
    }

    /// <summary>
    /// Runs once from Update after Create. Each Setting call briefly activates its screen and
    /// leaves it inactive, so only the screen restored below ends up active.
    /// </summary>
    public override void Init()
    {
        CBQuanLy.instance.mode = CBQuanLy.CheDo.NgoaiGame;
        CBQuanLy.instance.playMode = CBQuanLy.KieuChoi.BinhThuong;

        SettingXepHangGoc();
        SettingNhaXeScreen();
        SettingShop();
        SettingDriver();
		SettingQuaTangScreen();	//Mailbox
        SettingInvite();
        SettingOption();

        if (CBQuanLy.instance.isNewMyCarRoom == 1)
        {
            myCarRoomNewMark.alpha = 0;
        }

        // MAX_CUA_SO acts as "no saved choice", so currentMenu keeps its XepHangGoc default.
        // Otherwise the setter writes the same value back into selectMenu.
        if (CBQuanLy.instance.selectMenu != CBQuanLy.Cuaso.MAX_CUA_SO)
        {
            currentMenu = CBQuanLy.instance.selectMenu;
        }
        // Only this screen is activated and told Visible. If its name has no entry in the table,
        // the lookup returns null and the if skips it.
        GameObject currentMenuObj = (GameObject)this.hashGameObject[this.currentMenu.ToString()];
        if (currentMenuObj)
        {
            NGUITools.SetActiveSelf(currentMenuObj, true);
            currentMenuObj.SendMessage("Visible", true);
        }

        SetChangeDriverIcon(CBQuanLy.instance.GetSelectDriver());

        // After this, Update calls the empty Process each frame, so all later work comes from
        // button messages.
        phase = PhienTP.LoaiPhine.Process;

        SetGetAllTurnButton();

        UpdateGlow();
		
        // CLOSE MENU.
        NGUITools.SetActive( extraMenu, false );
        NGUITools.SetActive( extraScreens, false );
        
        // Runs last, after the menu and extra panel are set up, because the dialogs it may open
        // sit on top of that state.
        ShowLoginMessage();
    }

    /// <summary>
    /// A waiting login message is shown in a News dialog whose callbacks both point to
    /// OnShowLoginMessageOk. The message is cleared so it appears only once. With no message, the
    /// chain continues at once, so the reward and mail steps run in either case.
    /// </summary>
    private void ShowLoginMessage()
    {
        // LOGIN MESSAGE.
        if( EGHttpResponse.instance.m_loginMsg.Length > 0 )
        {
            BangQC.Create( BangQC.LoaiBang.News, this.gameObject, "OnShowLoginMessageOk", "OnShowLoginMessageOk", EGHttpResponse.instance.m_loginMsg );
            EGHttpResponse.instance.m_loginMsg = string.Empty;
        }
        else
        {
            OnShowLoginMessageOk();
        }
    }

    private void OnShowLoginMessageOk()
    {
        // The reward dialog is built before the mail request is sent, so it is not delayed by the
        // network call.
        ShowLoginReward();

        EGHttpRequest.GetSystemMailList( EGHttpResponseXedien.instance.WaitForGetSystemMailList );
    }

    /// <summary>
    /// Picks the text by which gifts are positive. Both positive uses LoginReward1 with gold first,
    /// then coin. Only gold uses LoginReward2, and only coin uses LoginReward3. For example, gold 5
    /// and coin 0 formats LoginReward2 with 5. The counters are then set to 0 so the same reward is
    /// not shown again.
    /// </summary>
    private void ShowLoginReward()
    {
        if (EGHttpResponse.instance.m_iLoginGiftCoin >0 || EGHttpResponse.instance.m_iLoginGiftGold >0)
        {
            string msg = string.Empty;

            if (EGHttpResponse.instance.m_iLoginGiftCoin > 0 && EGHttpResponse.instance.m_iLoginGiftGold > 0)
            {
                msg = Localization.instance.Get("LoginReward1");
                msg = string.Format(msg, EGHttpResponse.instance.m_iLoginGiftGold, EGHttpResponse.instance.m_iLoginGiftCoin);
            }
            else if (EGHttpResponse.instance.m_iLoginGiftGold > 0)
            {
                msg = Localization.instance.Get("LoginReward2");
                msg = string.Format(msg, EGHttpResponse.instance.m_iLoginGiftGold);
            }
            else if (EGHttpResponse.instance.m_iLoginGiftCoin > 0)
            {
                msg = Localization.instance.Get("LoginReward3");
                msg = string.Format(msg, EGHttpResponse.instance.m_iLoginGiftCoin);
            }

			BangQC.Create (BangQC.LoaiBang.Done, this.gameObject, "OnShowLoginRewardOK", null, msg);
			
			EGHttpResponse.instance.m_iLoginGiftCoin = 0;
			EGHttpResponse.instance.m_iLoginGiftGold = 0;
        }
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

    /// <summary>
    /// Enabling and showing are set together so the option button is never clickable while its
    /// sprite is hidden, or the reverse.
    /// </summary>
    public void VisibleOptionButton(Boolean flag)
    {
        this.optionButton.isEnabled = flag;
        this.optionSprite.enabled = flag;
    }

    /// <summary>
    /// The return button is disabled only on XepHangGoc, the home screen. All other screens enable
    /// it. This must run after currentMenu changes.
    /// </summary>
    public void SetQuayLaiBtn()
    {
        if (this.currentMenu == CBQuanLy.Cuaso.XepHangGoc)
        {
            returnButton.isEnabled = false;
        }
        else
        {
            returnButton.isEnabled = true;
        }
    }

    /// <summary>
    /// Builds the sprite name from the driver enum value. Index 0 gives "PTDriverPc" with no
    /// suffix, and index 3 gives "PTDriverPc3". Nothing happens if no icon is assigned.
    /// </summary>
    public void SetChangeDriverIcon( CBQuanLy.LoaiLaiXe charNo )
    {
        if( this.driverIcon != null )
        {
            String basicSpriteName = "PTDriverPc";
            String indexSpriteName = String.Empty;

            Int32 driverIndex = (Int32)charNo;

            if( driverIndex != 0 )
            {
            indexSpriteName = driverIndex.ToString();
            }

            String spriteName = basicSpriteName + indexSpriteName;
            this.driverIcon.spriteName = spriteName;
        }
    }

    /// <summary>
    /// GameObject.Find only returns active objects, so these popups must be active in the scene
    /// when Start runs. They are stored in the static fields and then hidden.
    /// </summary>
    private void Start()
    {
        banDoBoard = GameObject.Find("SellItemConfirm").gameObject;

		// Chest Mo 1
        mo1ChestBoard = GameObject.Find("Mo1Chest").gameObject;
        mo10ChestBoard = GameObject.Find("Mo10Chest").gameObject;
        muaChestBoard = GameObject.Find("MuaChest").gameObject; // Nut Mua
        phanThuongBoard = GameObject.Find("FirstPaymentReward").gameObject; // Phan thuong hon du
        phanThuongBoard.active = false;
        banDoBoard.active = false;
		mo1ChestBoard.active = false;
        mo10ChestBoard.active = false;
        muaChestBoard.SetActiveRecursively( false );
    }

    /// <summary>
    /// Each frame runs the inherited handler for the current phase (Create, then Init, then the
    /// empty Process). It also restarts the menu background music whenever it has stopped.
    /// </summary>
    private void Update()
    {
        phaseProc[(int)phase]();

        if( NguoiChoi.instance != null && NguoiChoi.instance.menuBGMSound != null && !NguoiChoi.instance.menuBGMSound.isPlaying )
        {
            NguoiChoi.instance.menuBGMSound.Play();
        }
    }

    /// <summary>
    /// Affects every UIButton collected in Create, including non-menu buttons found under this
    /// object.
    /// </summary>
    public void EnableMenuButtons( Boolean flag )
    {
        foreach( UIButton btn in this.menuButton )
        {
            btn.isEnabled = flag;
        }
    }

    /// <summary>
    /// Each Setting method gives its screen the same shared viewports, money info and tire board,
    /// plus a back reference to this menu. A missing component logs an error and pauses the editor
    /// before the field assignments are reached.
    /// </summary>
    private void SettingXepHangGoc()
    {
        GameObject xepHangGocObj = (GameObject)this.hashGameObject[CBQuanLy.Cuaso.XepHangGoc.ToString()];
        NGUITools.SetActiveSelf(xepHangGocObj, true);
        XepHangGoc xepHangGoc = xepHangGocObj.GetComponent<XepHangGoc>();

        if (xepHangGoc == null)
        {
            Debug.LogError("[BangDKChinh::Init] Not Find XepHangGoc Component!");
            Debug.Break();
        }

        xepHangGoc.viewPortCar = this.viewPortCar;
        xepHangGoc.viewPortRank = this.viewPortRank;
        xepHangGoc.moneyInfo = this.moneyInfo;
        xepHangGoc.tireBoard = this.tireBoard;

        xepHangGoc.mainMenu = this;
        NGUITools.SetActiveSelf(xepHangGocObj, false);
    }

    private void SettingNhaXeScreen()
    {
        GameObject nhaXeScreenObj = (GameObject)this.hashGameObject[CBQuanLy.Cuaso.NhaXeScreen.ToString()];
        NGUITools.SetActiveSelf(nhaXeScreenObj, true);
        NhaXeScreen nhaXeScreen = nhaXeScreenObj.GetComponent<NhaXeScreen>();

		// The garage screen is registered with the response singleton, and stored in myCarRoom, so
		// other code can reach it.
		EGHttpResponseXedien.instance.nhaXeScreen = nhaXeScreen;
        if (nhaXeScreen == null)
        {
            Debug.LogError("[BangDKChinh::SettingNhaXeScreen] Not Find NhaXeScreen");
            Debug.Break();
        }

        nhaXeScreen.viewPortCar = this.viewPortCar;
        nhaXeScreen.viewPortRank = this.viewPortRank;
        nhaXeScreen.moneyInfo = this.moneyInfo;
        nhaXeScreen.tireBoard = this.tireBoard;

        nhaXeScreen.mainMenu = this;

        this.myCarRoom = nhaXeScreen;

        NGUITools.SetActiveSelf(nhaXeScreenObj, false);
    }

    private void SettingShop()
    {
        GameObject shopObj = (GameObject)this.hashGameObject[CBQuanLy.Cuaso.MuaDoScreen.ToString()];
        NGUITools.SetActiveSelf(shopObj, true);
        MuaDoScreen shop = shopObj.GetComponent<MuaDoScreen>();

        if (shop == null)
        {
            Debug.LogError("[BangDKChinh::SettingMuaDoScreen] Not Find MuaDoScreen");
            Debug.Break();
        }

        shop.viewPortCar = this.viewPortCar;
        shop.moneyInfo = this.moneyInfo;
        shop.mainMenu = this;
        shop.tireBoard = this.tireBoard;

        NGUITools.SetActiveSelf(shopObj, false);
    }

    private void SettingDriver()
    {
        GameObject driverObj = (GameObject)this.hashGameObject[CBQuanLy.Cuaso.LaiXeScreen.ToString()];
        NGUITools.SetActiveSelf(driverObj, true);
        LaiXeScreen driver = driverObj.GetComponent<LaiXeScreen>();

        if (driver == null)
        {
            Debug.LogError("[BangDKChinh::SettingDriver] Not Find LaiXeScreen");
            Debug.Break();
        }

        driver.viewPortCar = this.viewPortCar;
        driver.viewPortRank = this.viewPortRank;
        driver.moneyInfo = this.moneyInfo;
        driver.mainMenu = this;
        driver.tireBoard = this.tireBoard;

        NGUITools.SetActiveSelf(driverObj, false);
    }
    private void SettingQuaTangScreen()
	{
        GameObject quaTangObj = (GameObject)this.hashGameObject[CBQuanLy.Cuaso.QuaTangScreen.ToString()];
        NGUITools.SetActiveSelf(quaTangObj, true);
        QuaTangScreen quaTang = quaTangObj.GetComponent<QuaTangScreen>();

		if (quaTang == null)
        {
            Debug.LogError("[BangDKChinh::SettingQuaTangScreen] Not Find QuaTangScreen");
            Debug.Break();
        }

		quaTang.viewPortCar = this.viewPortCar;
		quaTang.viewPortRank = this.viewPortRank;
		quaTang.moneyInfo = this.moneyInfo;
		quaTang.tireBoard = this.tireBoard;

		quaTang.mainMenu = this;
		
		// The rank manager gets the gift screen as its gift component, linking the rank viewport
		// to the mailbox screen.
		this.viewPortRank.rankManager.giftComponent = quaTang;

        NGUITools.SetActiveSelf(quaTangObj, false);
    }

    private void SettingInvite()
    {
        GameObject inviteObj = (GameObject)this.hashGameObject[CBQuanLy.Cuaso.MoiBanScreen.ToString()];
        NGUITools.SetActiveSelf(inviteObj, true);
        MoiBanScreen invite = inviteObj.GetComponent<MoiBanScreen>();

        if (invite == null)
        {
            Debug.LogError("[BangDKChinh::SettingInvite] Not Find MoiBanScreen");
            Debug.Break();
        }


        invite.viewPortCar = this.viewPortCar;
        invite.viewPortRank = this.viewPortRank;
        invite.moneyInfo = this.moneyInfo;
        invite.tireBoard = this.tireBoard;

        invite.mainMenu = this;

        NGUITools.SetActiveSelf(inviteObj, false);
    }

    private void SettingOption()
    {
        GameObject optionObj = (GameObject)this.hashGameObject[CBQuanLy.Cuaso.TuyChinhScreen.ToString()];
        NGUITools.SetActiveSelf(optionObj, true);
        TuyChinhScreen option = optionObj.GetComponent<TuyChinhScreen>();

        if (option == null)
        {
            Debug.LogError("[BangDKChinh::SettingOption] Not find Option");
            Debug.Break();
        }

        option.viewPortCar = this.viewPortCar;
        option.viewPortRank = this.viewPortRank;
        option.moneyInfo = this.moneyInfo;
        option.tireBoard = this.tireBoard;

        option.mainMenu = this;

        NGUITools.SetActiveSelf(optionObj, false);
    }

    /// <summary>
    /// Each On* button handler does nothing when its screen is already current. Otherwise it
    /// switches from the current screen through VisibleMenu. The store also hides the rank
    /// viewport, which the other switches do not do.
    /// </summary>
    private void OnStoreButton()
    {
        if (this.currentMenu == CBQuanLy.Cuaso.MuaDoScreen)
        {
            return;
        }

        VisibleMenu(this.currentMenu, CBQuanLy.Cuaso.MuaDoScreen);
        NGUITools.SetActive(this.viewPortRank.gameObject, false);
    }

    public void OnMyCarButton()
    {
        // The garage new mark is cleared only the first time, when a new item is flagged and the
        // mark has not been seen. Setting the flag to 1 keeps Create and Init from showing the
        // mark again.
        if (CBQuanLy.instance.newMark && CBQuanLy.instance.isNewMyCarRoom == 0)
        {
            CBQuanLy.instance.isNewMyCarRoom = 1;
            myCarRoomNewMark.alpha = 0;
        }
        if (this.currentMenu == CBQuanLy.Cuaso.NhaXeScreen)
        {
            return;
        }

        VisibleMenu(this.currentMenu, CBQuanLy.Cuaso.NhaXeScreen);
    }

    private void OnCharacter()
    {
        if (this.currentMenu == CBQuanLy.Cuaso.LaiXeScreen)
        {
            return;
        }

        VisibleMenu(this.currentMenu, CBQuanLy.Cuaso.LaiXeScreen);
    }

    // MAILBOX.
    private void OnMailbox()
    {
        if( this.currentMenu == CBQuanLy.Cuaso.QuaTangScreen )
        {
            return;
        }

        VisibleMenu( this.currentMenu, CBQuanLy.Cuaso.QuaTangScreen );
    }

    private void OnInvite()
    {
        if (this.currentMenu == CBQuanLy.Cuaso.MoiBanScreen)
        {
            return;
        }

        VisibleMenu(this.currentMenu, CBQuanLy.Cuaso.MoiBanScreen);
    }

    /// <summary>
    /// Hides the extra panel and turns the event anchor and money display back on. VisibleMenu
    /// calls this on every switch, so picking a main screen always closes the extra panel.
    /// </summary>
    public void closeExtra()
    {
        NGUITools.SetActive (extraMenu, false);
        NGUITools.SetActive (extraScreens, false);
        if (GameObject.Find("LeftopAnchorEvent") != null)
            GameObject.Find("LeftopAnchorEvent").SetActiveRecursively(true);
        if (moneyInfo != null)
            NGUITools.SetActive(moneyInfo.gameObject, true);
    }

    /// <summary>
    /// Opens the extra panel with the help tab. currentMenu is set to TuyChinhScreen without
    /// activating that screen's object, so the glow and rank widgets reflect the settings state.
    /// The previous screen is told Visible false, and the money display and several named scene
    /// objects are hidden.
    /// </summary>
    public void openExtra()
    {
        Debug.Log("OPEN EXTRA 1");
        NGUITools.SetActive (extraMenu, true);
        NGUITools.SetActive (extraScreens, true);

        Debug.Log("OPEN EXTRA 2");
        // The old screen is read before currentMenu is overwritten on the next lines; after that,
        // the lookup would return the settings screen.
        GameObject currentMenuObj = (GameObject)this.hashGameObject[this.currentMenu.ToString()];
        viewPortRank.rankManager.RemoveAllUnitList();
        currentMenu = CBQuanLy.Cuaso.TuyChinhScreen;
        currentMenuObj.SendMessage( "Visible", false, SendMessageOptions.DontRequireReceiver );
        SetQuayLaiBtn();
        SetGetAllTurnButton();
        UpdateGlow();
        Debug.Log("OPEN EXTRA 3");
        //close all extra screens
        for( Int32 i = 0; i < extraScreens.transform.GetChildCount(); i++ )
        {
            NGUITools.SetActive( extraScreens.transform.GetChild(i).gameObject, false );
        }
        Debug.Log("OPEN EXTRA 4");
        // Checking the help box alone may not fire OnExtraHelp, so it is also called directly to
        // make sure the help screen is shown.
        extraBtnHelp.isChecked = true;
        OnExtraHelp(true);
        Debug.Log("OPEN EXTRA 5");

        if (moneyInfo != null)
            NGUITools.SetActive(moneyInfo.gameObject, false);
        if (GameObject.Find("EventButton") != null)
            NGUITools.SetActive(GameObject.Find("EventButton"), false);
        if (GameObject.Find("BkgNhanVat") != null)
            NGUITools.SetActive(GameObject.Find("BkgNhanVat"), false);
        if (GameObject.Find("GameStartButton") != null)
            NGUITools.SetActive(GameObject.Find("GameStartButton"), false);
            
        isExtraInited = true;
    }

    public void OnLinkHomePage()
    {
        Application.OpenURL("http://racing-home.example");
		
    }
    public void OnLinkFacebook()
    {
        Application.OpenURL("http://www.facebook.com/example-racing-page");
    }

    /// <summary>
    /// Each extra-tab handler ignores uncheck events, which fire when another tab is selected. It
    /// then deactivates every child of extraScreens and activates only its own screen, so exactly
    /// one tab's screen is shown.
    /// </summary>
    private void OnExtraHelp( Boolean isChecked )
    {
        if( !isChecked ) return;

        Debug.Log("ON EXTRA HELP "  + isChecked);

        //close all extra screens
        for( Int32 i = 0; i < extraScreens.transform.GetChildCount(); i++ )
        {
            NGUITools.SetActive( extraScreens.transform.GetChild(i).gameObject, false );
        }
        NGUITools.SetActive( extraScreenHelp, true );
    }

    private void OnExtraSetting( Boolean isChecked )
    {
        if( !isChecked ) return;

        Debug.Log("ON EXTRA SETTING "  + isChecked);

        //close all extra screens
        for( Int32 i = 0; i < extraScreens.transform.GetChildCount(); i++ )
        {
            NGUITools.SetActive( extraScreens.transform.GetChild(i).gameObject, false );
        }
        NGUITools.SetActive( extraScreenSetting, true );
        // Unlike the help and contact tabs, the settings screen also gets Visible(true) directly
        // so it can refresh its contents.
        extraScreenSetting.GetComponent<TuyChinhScreen>().Visible( true );
    }

    private void OnExtraContact( Boolean isChecked )
    {
        if( !isChecked ) return;

        Debug.Log("ON EXTRA CONTACT "  + isChecked);

        //close all extra screens
        for( Int32 i = 0; i < extraScreens.transform.GetChildCount(); i++ )
        {
            NGUITools.SetActive( extraScreens.transform.GetChild(i).gameObject, false );
        }
        NGUITools.SetActive( extraScreenContact, true );
    }

    public UICheckbox extraBtnHelp;
    public UICheckbox extraBtnSetting;
    public UICheckbox extraBtnContact;
    public GameObject extraScreenHelp;
    public GameObject extraScreenSetting;
    public GameObject extraScreenContact;
    public Boolean isExtraInited = false;

    /// <summary>
    /// Going home resets the rank list type to Friend before switching, so the home screen opens on
    /// friends whatever list was shown before.
    /// </summary>
    public void OnHome()
    {
        //khi nhan ve trang do choi (click o phia duoi luc dang xem My car, gia tri duoc tro lai trung voi viewPortRank.rankManager.loaiRank = XepHangQuanLy.LoaiRank.Friend
        if (currentMenu == CBQuanLy.Cuaso.XepHangGoc)
        {
            return;
        }
        else
        {
            viewPortRank.rankManager.loaiRank = XepHangQuanLy.LoaiRank.Friend;

            VisibleMenu(this.currentMenu, CBQuanLy.Cuaso.XepHangGoc);
            // This runs after VisibleMenu, whose closeExtra activates the money display. The
            // object named MoneyInfo is therefore found while active and ends this call hidden.
            if (GameObject.Find("MoneyInfo") != null)
                GameObject.Find("MoneyInfo").SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Single-target switch. It reports the view to analytics and activates the given screen
    /// without hiding the current one or checking whether it is already current, then refreshes the
    /// same UI state as the two-argument form.
    /// </summary>
    public void VisibleMenu(CBQuanLy.Cuaso onMenu)
    {
        EasyAnalytics.Instance.sendView( onMenu.ToString() );

        GameObject onMenuObj = (GameObject)this.hashGameObject[onMenu.ToString()];

        if (onMenuObj == null)
        {
            Debug.LogError("[BangDKChinh::VisibleMenu] Not Find offMenu GameObject : " + onMenu.ToString());
            Debug.Break();
        }

        viewPortRank.rankManager.RemoveAllUnitList();
        NGUITools.SetActiveSelf(onMenuObj, true);
        onMenuObj.SendMessage("Visible", true, SendMessageOptions.DontRequireReceiver);
        currentMenu = onMenu;
        SetQuayLaiBtn();
        SetGetAllTurnButton();
        UpdateGlow();
        closeExtra();
    }

    /// <summary>
    /// Sets the rank viewport widgets for currentMenu, so it must run after currentMenu changes.
    /// QuaTangScreen shows the get-all button, MoiBanScreen shows the invite reward and contact
    /// tabs, and XepHangGoc shows the rank tabs, the Facebook button and the special pack button.
    /// </summary>
    private void SetGetAllTurnButton()
    {
        if (this.currentMenu == CBQuanLy.Cuaso.QuaTangScreen)
        {
            this.viewPortRank.VisibleGetAllTurnBtn(true);
        }
        else
        {
            this.viewPortRank.VisibleGetAllTurnBtn(false);
        }

        if (currentMenu == CBQuanLy.Cuaso.MoiBanScreen)
        {
            this.viewPortRank.VisibleInviteReward(true);
            NGUITools.SetActive(viewPortRank.contactTabGroup, true);
        }
        else
        {
            this.viewPortRank.VisibleInviteReward(false);
            NGUITools.SetActive(viewPortRank.contactTabGroup, false);
        }

        // SPECIAL PACK.
        if( this.currentMenu == CBQuanLy.Cuaso.XepHangGoc )
        {
            NGUITools.SetActive(viewPortRank.rankTabGroup, true);
            NGUITools.SetActive(viewPortRank.contactTabGroup, false);
            viewPortRank.RefreshRankTabUI();

            // The Facebook login button is shown only when there is no access token, null or
            // empty.
            if( Facebook.instance.accessToken == null || Facebook.instance.accessToken == String.Empty )
            {
                NGUITools.SetActive( this.viewPortRank.facebookButton.gameObject, true );
            }
            else
            {
                NGUITools.SetActive( this.viewPortRank.facebookButton.gameObject, false );
            }

            // An enabled pack that has not been received shows a clickable claim label. An enabled
            // pack that was already received disables the button and shows the remaining time, for
            // example "7 ngày" when m_iSpecialPackTime is 7. Without the pack, the button is
            // hidden.
            if( EGHttpResponseXedien.instance.m_bSpecialPackEnable && !EGHttpResponseXedien.instance.m_bReceiveSpecialPack )
            {
                NGUITools.SetActive( this.viewPortRank.getGemButton.gameObject, true );
                this.viewPortRank.getGemButton.transform.FindChild( "Label" ).GetComponent<UILabel>().alpha = 1.0f;
                this.viewPortRank.getGemButton.transform.FindChild( "Label" ).GetComponent<UILabel>().text = "Nhận cúp";
            }
            else if( EGHttpResponseXedien.instance.m_bSpecialPackEnable )
            {
                NGUITools.SetActive( this.viewPortRank.getGemButton.gameObject, true );
                this.viewPortRank.getGemButton.isEnabled = false;
                this.viewPortRank.getGemButton.transform.FindChild( "Label" ).GetComponent<UILabel>().alpha = 1.0f;
                this.viewPortRank.getGemButton.transform.FindChild( "Label" ).GetComponent<UILabel>().text = EGHttpResponseXedien.instance.m_iSpecialPackTime.ToString() + " ngày";
            }
            else
            {
                NGUITools.SetActive( this.viewPortRank.getGemButton.gameObject, false );
            }
        }
        else
        {
        	NGUITools.SetActive(viewPortRank.rankTabGroup, false);
            NGUITools.SetActive( this.viewPortRank.facebookButton.gameObject, false );
            NGUITools.SetActive( this.viewPortRank.getGemButton.gameObject, false );
        }
    }

    /// <summary>
    /// The lookups and error logs run before the same-screen check, so a request to stay on the
    /// current screen still reports a missing object, then returns without changes.
    /// </summary>
    public void VisibleMenu(CBQuanLy.Cuaso offMenu, CBQuanLy.Cuaso onMenu)
    {
        GameObject offMenuObj = (GameObject)this.hashGameObject[offMenu.ToString()];
        GameObject onMenuObj = (GameObject)this.hashGameObject[onMenu.ToString()];

        if (offMenuObj == null)
        {
            Debug.LogError("[BangDKChinh::VisibleMenu] Not Find offMenu GameObject : " + offMenu.ToString());
            Debug.Break();
        }

        if (onMenuObj == null)
        {
            Debug.LogError("[BangDKChinh::VisibleMenu] Not Find offMenu GameObject : " + onMenu.ToString());
            Debug.Break();
        }

        if (offMenu == onMenu)
        {
            return;
        }

        this.viewPortRank.rankManager.RemoveAllUnitList();
        // currentMenu is updated before the refresh calls below because SetQuayLaiBtn,
        // SetGetAllTurnButton and UpdateGlow all read it.
        currentMenu = onMenu;

        //이전메뉴 끄고 이후메뉴 활성화~~
        offMenuObj.SendMessage("Visible", false, SendMessageOptions.DontRequireReceiver);
        // The old screen is only sent Visible false here, not deactivated, so hiding it is left to
        // that screen's own handler.
        NGUITools.SetActiveSelf(onMenuObj, true);
        onMenuObj.SendMessage("Visible", true, SendMessageOptions.DontRequireReceiver);

        this.SetQuayLaiBtn();

        this.SetGetAllTurnButton();

        UpdateGlow();

        closeExtra();
    }

    /// <summary>
    /// Uses the enum's int value as an index into checkBox. XepHangGoc is skipped, so it needs no
    /// checkbox. optionCanBeNone is allowed first so a radio-style box can be unchecked from code.
    /// </summary>
    private void SetChecked(CBQuanLy.Cuaso off, CBQuanLy.Cuaso on)
    {
        if (off != CBQuanLy.Cuaso.XepHangGoc)
        {
            this.checkBox[(Int32)off].optionCanBeNone = true;
            this.checkBox[(Int32)off].isChecked = false;
        }

        if (on != CBQuanLy.Cuaso.XepHangGoc)
        {
            this.checkBox[(Int32)on].optionCanBeNone = true;
            this.checkBox[(Int32)on].isChecked = true;
        }
    }

    /// <summary>
    /// Sets optionCanBeNone back to false on every checkbox so the user cannot leave a group with
    /// nothing selected. The flag argument is ignored.
    /// </summary>
    private void OnChangeCheckBoxState( Boolean flag )
    {
        foreach (UICheckbox element in this.checkBox)
        {
            element.optionCanBeNone = false;
        }
    }
    
    /// <summary>
    /// Completion callback for a Facebook share. A non-null error shows the "Facebook_Fail" dialog.
    /// On success, it reports the share to the server and shows the "Facebook_Share_Success"
    /// dialog.
    /// </summary>
    public void shareFacebookCompletionHandle(string error, object result)
    {
        if (error != null)
        {
            Debug.Log("FBERR &&&");
            Debug.LogError(error);

            BangQC.Create( BangQC.LoaiBang.Done, this.gameObject, String.Empty, String.Empty, "Facebook_Fail" );
        }
        else
        {
            Prime31.Utils.logObject(result);

            EGHttpRequestXedien.FacebookShareUpdate( EGHttpResponseXedien.instance.WaitForUpdateFacebookShare );

            BangQC.Create(BangQC.LoaiBang.Done, gameObject, String.Empty, String.Empty, "Facebook_Share_Success");
        }
    }


    /// <summary>
    /// Activates the event list singleton's object and all its children.
    /// </summary>
    void OnEventButtonClicked()
    {
        GUIEventList.instance.gameObject.SetActiveRecursively(true);
    }
}
