// The levels as the engine's scene loading would put them in place (the scenes are not written): for each level
// the game loads ("Login", "Nhaxe", "Game", and "Database" for the admin tool) only the objects that its code
// finds by name, tag or type, binds or sends to, and the buttons that reach its handlers. The start builds a
// level when it loads (Levels.Build on EngineHost.LevelLoaded); the tests build theirs the same way.
using System;
using System.Linq;
using UnityEngine;

public static class Levels
{
	/// <summary>The root of the lobby ("Panel") and of the race ("Game") last built.</summary>
	public static GameObject LobbyRoot { get; private set; }
	public static GameObject RaceRoot { get; private set; }

	/// <summary>Builds the level that has just loaded.</summary>
	public static void Build(string level)
	{
		switch (level)
		{
			case "Login": BuildLogin(); break;
			case "Nhaxe": BuildLobby(); break;
			case "Game": BuildRace(); break;
			case "Database": BuildDatabase(); break;
		}
	}

	// ------------------------------------------------------------------ Login

	/// <summary>
	/// LoginScreen with its login form (LoginForm with its fields and buttons, RegisterForm on "Register") and the
	/// name form (hidden until a new player names himself).
	/// </summary>
	public static LoginScreen BuildLogin()
	{
		GameObject root = new GameObject("LoginScreen");
		root.SetActive(false);
		root.AddComponent<DichThuatQuanLy>();	// the level's localizer, as the lobby's
		LoginScreen screen = root.AddComponent<LoginScreen>();
		LoginForm form = Add<LoginForm>("LoginForm", root);
		GameObject f = form.gameObject;
		form.m_accountInput = Add<UIInput>("Account", f);
		form.m_passInput = Add<UIInput>("Pass", f);
		Button("LoginBtn", f, f, "OnLoginClick");
		Button("GuestBtn", f, f, "OnGuestClick");
		Button("FacebookBtn", f, f, "FacebookLogin");
		RegisterForm register = Add<RegisterForm>("Register", f);
		register.m_accountInput = Add<UIInput>("RegisterAccount", register.gameObject);
		register.m_passInput = Add<UIInput>("RegisterPass", register.gameObject);
		register.m_confirmPassInput = Add<UIInput>("RegisterConfirmPass", register.gameObject);
		Button("RegisterBtn", register.gameObject, register.gameObject, "OnRegisterClick");
		register.m_loginForm = form;
		screen.loginForm = f;
		screen.characterForm = Go("NameForm", root);
		screen.m_nameInput = Add<UIInput>("Name", screen.characterForm);
		Button("NameOkBtn", screen.characterForm, root, "OnCharacterOkClick");
		screen.characterForm.SetActive(false);
		root.SetActive(true);
		return screen;
	}

	// ------------------------------------------------------------------ Database (the admin tool)

	/// <summary>DatabaseScreen and one button for each of its handlers.</summary>
	public static DatabaseScreen BuildDatabase()
	{
		DatabaseScreen screen = new GameObject("DatabaseScreen").AddComponent<DatabaseScreen>();
		foreach (string fn in new[] { "OnClearBtnClick", "OnAddItemBtnClick", "OnLoginClick", "OnGetFriendListClick",
			"OnGetMailListClick", "OnSendTurnClick", "OnUseMailClick", "OnRegAccClick" })
			Button(fn.Substring(2, fn.Length - 7).Replace("Btn", "") + "Btn", screen.gameObject, screen.gameObject, fn);
		return screen;
	}

	// ------------------------------------------------------------------ Nhaxe (the lobby)

	/// <summary>
	/// Builds the lobby's objects under an inactive root, binds the fields as the scene holds them, then
	/// activates it (Awake and OnEnable run with the fields set, as in a loaded scene).
	/// </summary>
	public static BangDKChinh BuildLobby()
	{
		GameObject root = LobbyRoot = new GameObject("Panel");
		root.SetActive(false);
		root.AddComponent<DichThuatQuanLy>();	// the panel's localizer: its Start fixes the language (Vietnamese)
		Go("Popup", root).tag = "Popup";
		Go("Popup2", root).tag = "Popup2";

		BangDKChinh main = Add<BangDKChinh>("BangDKChinh", root);
		GameObject m = main.gameObject;
		foreach (string[] b in new[] { new[] { "ShopBtn", "OnStoreButton" }, new[] { "GarageBtn", "OnMyCarButton" }, new[] { "DriverBtn", "OnCharacter" },
			new[] { "MailBtn", "OnMailbox" }, new[] { "InviteBtn", "OnInvite" }, new[] { "SettingBtn", "openExtra" }, new[] { "HomeBtn", "OnHome" } })
			Button(b[0], m, m, b[1]);
		main.returnButton = Button("ReturnBtn", m, null, "OnQuayLaiBtn");
		main.returnButton.gameObject.AddComponent<QuayLaiBtn>().mainMenu = main;
		main.optionButton = Button("OptionBtn", m, m, "openExtra");
		main.optionSprite = Add<UISprite>("OptionSprite", main.optionButton.gameObject);
		main.glowSprite = Add<UISprite>("Glow", m);
		main.driverIcon = Add<UISprite>("DriverIcon", m);
		main.myCarRoomNewMark = Add<UISprite>("NewMark", m);
		main.newMailGroup = Go("NewMail", m);
		main.newMailLabel = Add<UILabel>("NewMailLabel", main.newMailGroup);

		// the extra panel: help (the help list), settings (the settings screen), contact (the two links)
		main.extraMenu = Go("ExtraMenu", root);
		main.extraBtnHelp = Check("HelpTab", main.extraMenu, m, "OnExtraHelp");
		main.extraBtnSetting = Check("SettingTab", main.extraMenu, m, "OnExtraSetting");
		main.extraBtnContact = Check("ContactTab", main.extraMenu, m, "OnExtraContact");
		main.extraScreens = Go("ExtraScreens", root);
		main.extraScreenHelp = Go("Help", main.extraScreens);
		ItemContainer(main.extraScreenHelp);
		main.extraScreenHelp.AddComponent<GUIHelpList>();
		GameObject setting = main.extraScreenSetting = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/Prefabs/TuyChinhScreen"));
		setting.name = "Setting";
		setting.transform.parent = main.extraScreens.transform;
		main.extraScreenContact = Go("Contact", main.extraScreens);
		Button("HomePageBtn", main.extraScreenContact, m, "OnLinkHomePage");
		Button("FacebookPageBtn", main.extraScreenContact, m, "OnLinkFacebook");

		// the tire board
		BangLopXe tire = Add<BangLopXe>("BangLopXe", root);
		tire.sprite = Enumerable.Range(0, 6).Select(i => Add<UISprite>("Tire" + i, tire.gameObject)).ToArray();
		tire.timeLabel = Add<UILabel>("TimeLabel", tire.gameObject);
		Button("BuyTurnBtn", tire.gameObject, tire.gameObject, "OnBuyTurn");

		// the car viewport ("KhungNhinXe" receives OnStartGameRequestComplete)
		NhinXeScreen car = Add<NhinXeScreen>("KhungNhinXe", root);
		car.gameObject.AddComponent<AudioSource>();
		car.viewPort = Add<UIViewport>("ViewPort", car.gameObject);
		car.viewPortPos = Enumerable.Range(0, 4).Select(i => Go("ViewPortPos" + i, car.gameObject).transform).ToArray();
		car.gameStartButton = Button("GameStartButton", car.gameObject, car.gameObject, "OnStart");
		car.lockSprite = Go("LockSprite", car.gameObject);
		car.viewPortCamera = Go("ViewPortCamera", car.gameObject);
		car.label = new[] { Add<UILabel>("TireCount", car.gameObject), Add<UILabel>("Label1", car.gameObject), Add<UILabel>("ToolBoxLabel", car.gameObject) };
		car.panel = Add<UIPanel>("CarPanel", car.gameObject);
		car.classText = Add<UISprite>("ClassText", car.gameObject);
		car.tireBoard = tire;
		car.mainMenu = main;

		// the ranking viewport, with the rank tabs and the contact tabs
		NhinXepHang rank = Add<NhinXepHang>("NhinXepHang", root);
		GameObject r = rank.gameObject;
		XepHangQuanLy list = Add<XepHangQuanLy>("XepHangQuanLy", r);
		list.gameObject.AddComponent<UIPanel>();
		list.gameObject.AddComponent<UIDraggablePanel>();
		list.collider = list.gameObject.AddComponent<BoxCollider>();
		list.viewPortCar = car;
		list.scrollBar = Add<UIScrollBar>("ScrollBar", r);
		list.scrollBar.foreground = Add<UISprite>("Foreground", list.scrollBar.gameObject);
		rank.rankManager = list;
		rank.loadingMark = Add<DangTai>("LoadingMark", r);
		rank.getAllTurnBtn = Button("GetAllTurnBtn", r, list.gameObject, "OnGetAllTurn");
		rank.facebookButton = Button("FacebookBtn", r, r, "OnFacebookButton");
		rank.getGemButton = Button("GetGemBtn", r, r, "OnGetGemButton");
		Add<UILabel>("Label", rank.getGemButton.gameObject);
		rank.rankLabel = Add<UILabel>("RankLabel", r);
		PhanThuongInvite invite = rank.inviteReward = Add<PhanThuongInvite>("InviteReward", r);
		invite.reward5_reward = Go("Reward5", invite.gameObject);
		invite.reward5_checked = Go("Checked5", invite.gameObject);
		invite.reward10_reward = Go("Reward10", invite.gameObject);
		invite.reward10_checked = Go("Checked10", invite.gameObject);
		invite.reward20_reward = Go("Reward20", invite.gameObject);
		invite.reward20_checked = Go("Checked20", invite.gameObject);
		invite.total_invite_label = Add<UILabel>("TotalInvite", invite.gameObject);
		rank.rankTabGroup = Go("RankTabs", r);
		rank.friendTabBkg = Button("FriendTab", rank.rankTabGroup, r, "OnViewFriendTab").gameObject.AddComponent<UISprite>();
		rank.worldTabBkg = Button("WorldTab", rank.rankTabGroup, r, "OnViewWorldTab").gameObject.AddComponent<UISprite>();
		rank.contactTabGroup = Go("ContactTabs", r);
		rank.deviceTabBkg = Button("DeviceTab", rank.contactTabGroup, r, "OnInviteSMSSearch").gameObject.AddComponent<UISprite>();
		rank.facebookTabBkg = Button("FacebookTab", rank.contactTabGroup, r, "OnInviteFacebookSearch").gameObject.AddComponent<UISprite>();

		// money bar
		ThongTinTienBac money = Add<ThongTinTienBac>("MoneyInfo", root);
		GameObject mo = money.gameObject;
		money.label = new[] { Add<UILabel>("gold_label", mo), Add<UILabel>("coin_label", mo) };
		money.sprite = new[] { Add<UISprite>("GoldSprite", mo), Add<UISprite>("CoinSprite", mo) };
		money.btnGold = Button("GoldBtn", mo, mo, "OnBuyGold");
		money.btnTrophy = Button("TrophyBtn", mo, mo, "OnBuyCoin");
		money.btnChest = Button("ChestBtn", mo, mo, "OnBuyChest");

		main.viewPortCar = car;
		main.viewPortRank = rank;
		main.moneyInfo = money;
		main.tireBoard = tire;

		// popup boards BangDKChinh.Start finds by name
		SellItemConfirmBoard sell = Add<SellItemConfirmBoard>("SellItemConfirm", root);
		sell.unitPrice = Add<UILabel>("UnitPrice", sell.gameObject);
		sell.totalPrice = Add<UILabel>("TotalPrice", sell.gameObject);
		sell.number = Add<UIInput>("Number", sell.gameObject);
		sell.number.eventReceiver = sell.gameObject;
		sell.number.functionName = "OnChange";
		sell.itemNameLabel = Add<UILabel>("ItemName", sell.gameObject);
		Button("SellBtn", sell.gameObject, sell.gameObject, "Sell");
		Button("CancelBtn", sell.gameObject, sell.gameObject, "Cancel");

		BangMoRuong mo1 = Opening("Mo1Chest", root, 1);
		BangMoRuong mo10 = Opening("Mo10Chest", root, 10);

		BangMuaRuong buy = Add<BangMuaRuong>("MuaChest", root);
		buy.chestList = Add<UIPanel>("ChestList", buy.gameObject);
		buy.left = Add<UISprite>("Left", buy.gameObject);
		buy.right = Add<UISprite>("Right", buy.gameObject);
		Button("ExitBtn", buy.gameObject, buy.gameObject, "OnExitButton");
		ChestDescription desc = buy.chestDescription = Add<ChestDescription>("ChestDescription", root);
		desc.description = Add<UILabel>("Description", desc.gameObject);
		desc.chest = Add<UISprite>("Chest", desc.gameObject);
		desc.chestCap = Add<UISprite>("ChestCap", desc.gameObject);
		desc.lapLanh = Add<UISprite>("LapLanh", desc.gameObject);
		desc.bangMuaRuong = buy.gameObject;
		Button("CloseBtn", desc.gameObject, desc.gameObject, "OnCloseButton");
		mo1.muaChest = mo10.muaChest = buy.gameObject;

		FirstPaymentRewardBoard first = Add<FirstPaymentRewardBoard>("FirstPaymentReward", root);
		first.rewardBtn = Button("RewardBtn", first.gameObject, first.gameObject, "ReceiveReward");
		first.payBtn = Button("PayBtn", first.gameObject, first.gameObject, "Pay");
		Button("CancelBtn", first.gameObject, first.gameObject, "Cancel");

		// the event board (GUIEventList: "ItemContainer", "ButtonClose"; Awake hides it) and its button
		GameObject events = Go("EventList", root);
		ItemContainer(events);
		Button("ButtonClose", events, null, null);
		events.AddComponent<GUIEventList>();
		Button("EventButton", root, m, "OnEventButtonClicked");
		Go("BkgNhanVat", root);
		// the first-payment button shows the first-payment board (BangDKChinh.Start hides it)
		Button("reward_btn", Go("LeftopAnchorEvent", root), null, null).gameObject.AddComponent<UIButtonActivate>().target = first.gameObject;

		// the phone check board, hidden until its button shows it: number, code and search panels
		XacThucPhone phone = Add<XacThucPhone>("XacThucPhone", root);
		GameObject p = phone.gameObject;
		phone.SendObj = Go("Send", p);
		phone.PhoneInput = Add<UIInput>("PhoneInput", phone.SendObj);
		Button("SendBtn", phone.SendObj, p, "OnSendPhoneNumber");
		phone.ConfirmObj = Go("Confirm", p);
		phone.CodeInput = Add<UIInput>("CodeInput", phone.ConfirmObj);
		Button("ConfirmBtn", phone.ConfirmObj, p, "OnSendConfirmCode");
		Button("ReInputBtn", phone.ConfirmObj, p, "OnReInputPhone");
		phone.SearchObj = Go("Search", p);
		phone.SearchInput = Add<UIInput>("SearchInput", phone.SearchObj);
		Button("VerifyBtn", phone.SearchObj, p, "OnReInputPhone");
		Button("SearchBtn", phone.SearchObj, p, "OnSearchFriend");
		GameObject phoneBtn = Button("PhoneBtn", root, null, null).gameObject;
		phoneBtn.AddComponent<UIButtonActivate>().target = p;
		UIButtonMessage visible = phoneBtn.AddComponent<UIButtonMessage>();
		visible.target = p;
		visible.functionName = "OnVisibile";

		p.SetActive(false);
		desc.gameObject.SetActive(false);
		root.SetActive(true);
		return main;
	}

	static BangMoRuong Opening(string name, GameObject parent, int slots)
	{
		BangMoRuong b = Add<BangMoRuong>(name, parent);
		GameObject g = b.gameObject;
		b.itemName = new string[0];
		b.itemQuantity = new int[0];
		b.chestTexture = Add<UITexture>("Chest", g);
		b.chestCapTexture = Add<UITexture>("ChestCap", g);
		b.splashTexture = Add<UITexture>("Splash", g);
		b.laplanhTexture = Add<UITexture>("LapLanh", g);
		b.itemTexture = Add<UITexture>("ItemTexture", g);
		b.chestSprite = Slots<UISprite>("ChestSprite", g, slots);
		b.itemLabel = Slots<UILabel>("ItemLabel", g, slots);
		b.itemIcon = Slots<UISprite>("ItemIcon", g, slots);
		b.itemBackground = Slots<UISprite>("ItemBackground", g, slots);
		b.lapLanhSprite = Slots<UISprite>("LapLanhSprite", g, slots);
		b.chestCapSprite = Slots<UISprite>("ChestCapSprite", g, slots);
		Texture2D[] art = Enumerable.Range(0, 5).Select(i => new Texture2D(4, 4)).ToArray();
		b.chestTextures = art;
		b.silverChestCapTextures = b.goldChestCapTextures = b.toolChestCapTextures = b.eventChestCapTextures = art;
		b.capPosition = new Vector3[4];
		Button("ExitBtn", g, g, "OnExitButton");
		return b;
	}

	static T[] Slots<T>(string name, GameObject parent, int n) where T : Component
	{
		return Enumerable.Range(0, n).Select(i => Add<T>(name + i, parent)).ToArray();
	}

	// a list's "ItemContainer": a draggable panel with its scroll bar
	static void ItemContainer(GameObject list)
	{
		Add<UIDraggablePanel>("ItemContainer", list).verticalScrollBar = Add<UIScrollBar>("ScrollBar", list);
	}

	static UICheckbox Check(string name, GameObject parent, GameObject receiver, string fn)
	{
		GameObject go = Go(name, parent);
		go.AddComponent<BoxCollider>();
		UICheckbox cb = go.AddComponent<UICheckbox>();
		cb.eventReceiver = receiver;
		cb.functionName = fn;
		cb.startsChecked = false;
		cb.radioButtonRoot = parent.transform;
		return cb;
	}

	// ------------------------------------------------------------------ Game (the race)

	/// <summary>
	/// The race: only the objects the race code finds by name or type, binds or sends to (NguoiChoi.Init, DemNguoc,
	/// CanhNen, DoQuanLy, XeDichQuanLy, the HUD, BangKetQua with its return buttons, the pause screen,
	/// HuongDanQuanLy). Built under an inactive root and then activated, so Awake runs with the children in place.
	/// </summary>
	public static void BuildRace()
	{
		XeCoSo.carList.Clear();		// a fresh process holds no cars from an earlier world
		GameObject root = RaceRoot = new GameObject("Game");
		root.SetActive(false);

		GameObject cam = Go("Main Camera", root);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<RungCam>();

		// the road, the items, the traffic
		CanhNen road = Add<CanhNen>("CanhNen", root);
		road.mapAttachedObject = Go("Map", root);
		road.mapThemeOrder = new[] { Theme("City"), Theme("Beach_sand") };
		road.tunnelMap = new[] { (GameObject)Resources.Load("Background/Tunnel01") };
		road.groundParticlePrefab = (GameObject)Resources.Load("Effect/BuiDuong");
		Add<DoQuanLy>("DoQuanLy", root);
		HienThiMetQuanLy meter = Add<HienThiMetQuanLy>("HienThiMet", root);
		meter.numbers = new GameObject[4];
		for (int i = 0; i < 4; i++)
			(meter.numbers[i] = Go("So" + i, meter.gameObject)).AddComponent<MeshRenderer>().sharedMaterial = new Material();

		GameObject ui = Go("UI Root", root);
		ui.AddComponent<UIRoot>();
		Go("Popup", ui).tag = "Popup";

		// the result board, before the countdown: BangKetQua.Start hides "Mo1Chest" on the first frame
		GameObject result = Go("Result", ui);
		BangKetQua board = result.AddComponent<BangKetQua>();
		result.AddComponent<AudioSource>();
		board.lbCombo = Add<UILabel>("Combo", result);
		board.lbCoin = Add<UILabel>("Coin", result);
		board.lbMoveLength = Add<UILabel>("MoveLength", result);
		board.lbTotalScore = Add<UILabel>("TotalScore", result);
		board.lbMyGold = Add<UILabel>("MyGold", result);
		board.lbDistanceScore = Add<UILabel>("DistanceScore", result);
		board.newRecordPrefab = (GameObject)Resources.Load("Effect/KyLucMoi");
		Button("ResultOkBtn", result, null, "OnResultOkClick");
		Button("ReplayBtn", result, result, "OnPressedGameStart").gameObject.AddComponent<UIImageButton>();
		Button("ShareFacebookBtn", result, result, "OnShareFacebookButton");
		result.AddComponent<QuayLaiBangDK>();
		Button("ReturnMyCarRoomBtn", result, result, "OnReturnMyCarRoom");
		Button("ReturnShopBtn", result, result, "OnReturnShop");
		Button("ReturnReadyBtn", result, result, "OnReturnReady");
		GameObject shot = board.screenShotBoard = Go("ScreenShotBoard", result);
		Add<UITexture>("Texture", shot);
		board.comment = Add<UIInput>("Comment", shot);
		board.comment.text = "Chia sẻ bình luận của bạn tại đây.";	// the input's placeholder
		Button("ShareFinishBtn", shot, result, "OnShareFacebookFinishButton");
		Button("ShareCancelBtn", shot, result, "OnShareFacebookCancelButton");
		shot.SetActive(false);
		Go("ResultCanhNen", ui);
		Add<BangMoRuong>("Mo1Chest", ui);

		XeDichQuanLy traffic = Add<XeDichQuanLy>("XeDichQuanLy", root);

		// the HUD (GiaodienQuanLy hides it when the result shows)
		GameObject hud = Go("HUD", ui);
		Add<GiaodienQuanLy>("GiaodienQuanLy", ui).anchorList = new[] { hud };
		traffic.chestIcon = Add<UISprite>("chestIcon", hud);
		traffic.chestLabel = Add<UILabel>("chestLabel", hud);
		Digits("metText", hud, 8);
		Digits("goldText", hud, 6);
		Digits("doithuScoreText", hud, 8);
		Digits("tocdoText", hud, 3);
		Digits("capdoDoiThuText", hud, 3);
		foreach (string n in new[] { "premiumOilIcon", "cambienIcon", "sucmanhIcon" })
			Add<UICheckbox>(n, hud);
		Button("PauseBtn", hud, null, "OnPauseClick");
		Button("nhayBtn", hud, null, "OnPressJumpBtn");
		Button("sangtraiBtn", hud, null, null);
		Button("sangphaiBtn", hud, null, null);
		GameObject camBtn = Button("ThayDoiGocNhin", hud, null, "OnPressCamera").gameObject;
		camBtn.AddComponent<ThayDoiGocNhin>().sprite = camBtn.AddComponent<UISprite>();
		Add<UISprite>("icon", Go("laydoIcon", hud));
		Add<UILabel>("tendoithuText", hud);
		Add<UISprite>("anhDoiThuMacDinh", hud);
		Add<UITexture>("anhDoiThu", hud);
		Add<HieuUngDacBiet>("HieuUngDacBiet", hud);
		ItemButton<OGiuaDungItemBtn>("OGiuaDungItemBtn", hud);
		ItemButton<DungTangtocBtn>("DungTangtocBtn", hud);

		GameObject fuel = Go("ThanhXangHUD", hud);
		fuel.AddComponent<AudioSource>();
		UISlider gauge = Add<UISlider>("gauge", fuel);
		gauge.foreground = Add<UISprite>("foreground", gauge.gameObject).transform;
		fuel.AddComponent<ThanhXangHUD>().gauge2 = gauge;

		DichDenHUD toOil = Add<DichDenHUD>("DichDenHUD", hud);
		toOil.carIcon = Add<UISprite>("carIcon", toOil.gameObject);
		toOil.carIconW = Add<UISprite>("carIconW", toOil.gameObject);
		toOil.endIconW = Add<UISprite>("endIconW", toOil.gameObject);
		toOil.sideUI = Add<UISprite>("sideUI", toOil.gameObject);

		GameObject checkpoint = Go("DiemLuuSo", hud);
		checkpoint.AddComponent<DiemLuuSo>().numeric = Digits("so", checkpoint, 6);
		GameObject arrow = Go("MuitenHoatdong", hud);
		for (int i = 0; i < 3; i++)
			Add<UISprite>("muiten" + i, arrow);
		arrow.AddComponent<MuitenHoatdong>();

		GameObject cutin = Go("BangHienXe", hud);
		cutin.AddComponent<Animation>();
		BangHienXe show = cutin.AddComponent<BangHienXe>();
		show.driverBangHienXe = Enumerable.Range(1, 7).Select(i => Add<UISprite>("Driver" + i, cutin)).ToArray();
		show.cutinEffect = new[] { Add<UISprite>("cutinEffect", cutin) };
		show.whiteEffect = Add<UISprite>("whiteEffect", cutin);

		Add<HienThiSoHud>("HienThiSoHud", ui).inGameNemericUnit = (GameObject)Resources.Load("Prefabs/HienThiSoHudDV");

		// the tutorial: one message per step, the steering help, the help button
		GameObject tutorial = Go("HuongDanQuanLy", ui);
		foreach (HuongDanQuanLy.eMessageType step in Enum.GetValues(typeof(HuongDanQuanLy.eMessageType)))
			Add<UILabel>(step.ToString(), tutorial).gameObject.SetActive(false);
		Add<UISprite>("TypeHelp", tutorial);
		GameObject help = Go("HuongDanBtn", tutorial);
		Add<UISprite>("sprite", help);
		help.AddComponent<HuongDanBtn>();
		tutorial.AddComponent<HuongDanQuanLy>();

		// the pause screen (the player's resume and quit buttons) and TamDungScreen's pause and continue buttons
		GameObject pause = Go("Pause", ui);
		Button("ResumeButton", pause, null, "OnResumeClick");
		Button("QuitButton", pause, null, "OnQuitClick");
		GameObject tamDung = Add<TamDungScreen>("TamDungScreen", hud).gameObject;
		Button("TamDungBtn", hud, tamDung, "OnPressedPauseButton");
		Button("ContinueBtn", pause, tamDung, "OnPressedContinuePlayButton");

		// the countdown 3-2-1-GO (sprites sorted by name; each plays its parent's sound)
		GameObject count = Go("DemNguoc", ui);
		for (int i = 1; i <= 4; i++)
		{
			GameObject step = Go("Dem" + i, count);
			step.AddComponent<AudioSource>();
			Add<UISprite>("dem" + i, step);
		}
		count.AddComponent<DemNguoc>();

		root.SetActive(true);
	}

	static CanhNen.MapThemeData Theme(string name)
	{
		CanhNen.MapThemeData t = new CanhNen.MapThemeData();
		t.themeName = name;
		t.loopCount = 1;
		return t;
	}

	static BangSoXepsan Digits(string name, GameObject parent, int n)
	{
		GameObject go = Go(name, parent);
		for (int i = 0; i < n; i++)
			Add<UISprite>(name + i, go);
		return go.AddComponent<BangSoXepsan>();
	}

	// the center item button and the turbo button: a sprite button sending OnPressed to its holder
	static T ItemButton<T>(string name, GameObject parent) where T : KichHoatDoBtn
	{
		GameObject go = Go(name, parent);
		GameObject button = Button("Button", go, go, "OnPressed").gameObject;
		button.AddComponent<UISprite>();
		button.GetComponent<UIButton>().tweenTarget = button;
		T item = go.AddComponent<T>();
		OGiuaDungItemBtn center = item as OGiuaDungItemBtn;
		if (center != null)
		{
			center.nosSprite = Add<UISprite>("nos", go);
			center.emergencySprite = Add<UISprite>("emergency", go);
			center.itemCommet = Add<UILabel>("comment", go);
		}
		return item;
	}

	// ------------------------------------------------------------------ objects

	static GameObject Go(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	static T Add<T>(string name, GameObject parent) where T : Component
	{
		return Go(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// A button as NGUI's: collider, UIButton, and a UIButtonMessage sending fn to target (its own
	/// object if null; NguoiChoi.Init retargets the race's own buttons at the player).
	/// </summary>
	static UIButton Button(string name, GameObject parent, GameObject target, string fn)
	{
		GameObject go = Go(name, parent);
		go.AddComponent<BoxCollider>();
		UIButtonMessage msg = go.AddComponent<UIButtonMessage>();
		msg.target = target;
		msg.functionName = fn;
		return go.AddComponent<UIButton>();
	}
}
