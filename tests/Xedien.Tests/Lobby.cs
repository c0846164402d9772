using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The "Nhaxe" level as the scene holds it (only the objects the lobby code finds, binds or sends to), and a
/// logged-in session: a returning guest of this device logs in through LoginForm, the server's GET_USER_INFO
/// reply loads "Nhaxe", and the level is built when it loads.
/// </summary>
public static class Lobby
{
	/// <summary>
	/// Logs a returning guest in (setup may change the server's player first) and waits until the lobby
	/// has run Create and Init and its first replies have arrived. Returns the lobby controller.
	/// </summary>
	public static BangDKChinh Enter(GameServer server, Action<GameServer.Player> setup = null)
	{
		GameServer.Player p = server.AddPlayer(null, null, "Racer" + Guid.NewGuid().ToString("N").Substring(0, 6));
		lock (server.Lock)
		{
			p.DeviceId = "device-" + Guid.NewGuid().ToString("N");
			if (setup != null)
				setup(p);
		}
		// what the guest's first login left on the device
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "account"), p.DeviceId + "\n");

		Action<string> onLoad = level => { if (level == "Nhaxe") Build(); };
		EngineHost.LevelLoaded += onLoad;
		try
		{
			LoginForm form = new GameObject("LoginForm").AddComponent<LoginForm>();
			LoginScreen screen = new GameObject("LoginScreen").AddComponent<LoginScreen>();
			screen.loginForm = form.gameObject;
			form.SendMessage("OnGuestClick");
			Answer();
			Until(() => Main != null && Main.phase == PhienTP.LoaiPhine.Process);
			Settle();
		}
		finally
		{
			EngineHost.LevelLoaded -= onLoad;
		}
		return Main;
	}

	public static BangDKChinh Main { get { return (BangDKChinh)UnityEngine.Object.FindObjectOfType(typeof(BangDKChinh)); } }

	/// <summary>Clicks the object at path under root as a touch would, as soon as it takes clicks.</summary>
	public static void Click(Component root, string path)
	{
		GameObject go = root.transform.Find(path).gameObject;
		Frames(1);	// what was just shown has started
		Until(() => UICamera.Click(go));
	}

	/// <summary>Clicks go, which must take the click at once, then waits until no request is out.</summary>
	public static void Click(GameObject go)
	{
		Assert.True(UICamera.Click(go), go.name + " cannot be clicked");
		Settle();
	}

	/// <summary>Shows a lobby screen with its menu button ("GarageBtn"...) and waits until it has settled.</summary>
	public static T Open<T>(string menuButton) where T : Component
	{
		Click(Main, menuButton);
		Settle();
		return Get<T>();
	}

	/// <summary>A component of the level or its screens, active or not.</summary>
	public static T Get<T>() where T : Component
	{
		return Root.GetComponentsInChildren<T>(true).FirstOrDefault();
	}

	public static GameObject Root { get; private set; }

	// requests on their way (the engine stand-in's count of running WWWs)
	static int Pending { get { return (int)typeof(WWW).GetProperty("Pending", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); } }

	/// <summary>Frames until every request sent has been answered and handled (no request out for 5 frames).</summary>
	public static void Settle()
	{
		int quiet = 0;
		Until(() => (quiet = Pending == 0 && DangTai.currentDangTai == null ? quiet + 1 : 0) > 5);
	}

	/// <summary>
	/// The text of the dialog on screen (waited for); then its Ok/Yes/Done button (or Cancel/No/Exit) is clicked as soon as
	/// the dialog lets it, and frames run until that dialog has gone.
	/// </summary>
	public static string Answer(bool yes = true)
	{
		Until(() => BangQC.GetCurrentBangQC() != null, 5f);
		BangQC d = BangQC.GetCurrentBangQC();
		Until(() => d.phase == PhienTP.LoaiPhine.Process);	// its text is set
		string text = d.localPool.GetLabel("dialog_content").text;
		GameObject b = (yes ? new[] { "BtnOk", "BtnDone" } : new[] { "BtnCancel", "BtnExit" })
			.Select(n => d.transform.FindChild(n).gameObject).First(g => g.activeSelf);
		Until(() => UICamera.Click(b));
		Until(() => d == null || BangQC.GetCurrentBangQC() != d);
		return text;
	}

	/// <summary>The text of the dialog on screen, or null.</summary>
	public static string DialogText()
	{
		BangQC d = BangQC.GetCurrentBangQC();
		return d != null && d.phase == PhienTP.LoaiPhine.Process ? d.localPool.GetLabel("dialog_content").text : null;
	}

	public static void Until(Func<bool> done, float seconds = 30f)
	{
		Assert.True(EngineHost.RunUntil(done, seconds), "timed out; log:\n" + string.Join("\n", EngineHost.Log.TakeLast(30)));
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
			EngineHost.Frame();
	}

	// ------------------------------------------------------------------ the level

	/// <summary>
	/// Builds the level's objects under an inactive root, binds the fields as the scene holds them, then
	/// activates it (Awake and OnEnable run with the fields set, as in a loaded scene).
	/// </summary>
	public static BangDKChinh Build()
	{
		GameObject root = Root = new GameObject("Panel");
		root.SetActive(false);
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

		main.extraMenu = Go("ExtraMenu", root);
		main.extraBtnHelp = Check("HelpTab", main.extraMenu, m, "OnExtraHelp");
		main.extraBtnSetting = Check("SettingTab", main.extraMenu, m, "OnExtraSetting");
		main.extraBtnContact = Check("ContactTab", main.extraMenu, m, "OnExtraContact");
		main.extraScreens = Go("ExtraScreens", root);
		main.extraScreenHelp = Go("Help", main.extraScreens);
		main.extraScreenSetting = Go("Setting", main.extraScreens);
		main.extraScreenContact = Go("Contact", main.extraScreens);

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

		// the ranking viewport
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
		rank.friendTabBkg = Add<UISprite>("FriendTab", rank.rankTabGroup);
		rank.worldTabBkg = Add<UISprite>("WorldTab", rank.rankTabGroup);
		rank.contactTabGroup = Go("ContactTabs", r);
		rank.deviceTabBkg = Add<UISprite>("DeviceTab", rank.contactTabGroup);
		rank.facebookTabBkg = Add<UISprite>("FacebookTab", rank.contactTabGroup);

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

		Button("EventButton", root, m, "OnEventButtonClicked");
		Go("BkgNhanVat", root);
		Go("LeftopAnchorEvent", root);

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

	/// <summary>A new object under parent, as the level holds it (the race level builds with these too).</summary>
	public static GameObject Go(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	public static T Add<T>(string name, GameObject parent) where T : Component
	{
		return Go(name, parent).AddComponent<T>();
	}

	/// <summary>A button as NGUI's: collider, UIButton, and a UIButtonMessage sending fn to target (its own object if null).</summary>
	static UIButton Button(string name, GameObject parent, GameObject target, string fn)
	{
		GameObject go = Go(name, parent);
		go.AddComponent<BoxCollider>();
		UIButtonMessage msg = go.AddComponent<UIButtonMessage>();
		msg.target = target;
		msg.functionName = fn;
		return go.AddComponent<UIButton>();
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
}

/// <summary>Base of the lobby's tests: the server's player of a logged-in lobby; no script may have thrown.</summary>
public abstract class LobbyTest : GameTest
{
	protected static GameServer.Player Enter(Action<GameServer.Player> setup = null)
	{
		GameServer.Player p = null;
		Lobby.Enter(Server, x => { p = x; if (setup != null) setup(x); });
		return p;
	}

	public override void Dispose()
	{
		string[] thrown = EngineHost.Log.Where(l => l.StartsWith("Exception")).ToArray();
		base.Dispose();
		Assert.True(thrown.Length == 0, string.Join("\n", thrown));
	}
}
