using System;
using System.Linq;
using UnityEngine;
using static Lobby;	// Go, Add

/// <summary>A test whose races build the "Game" level when it loads.</summary>
public abstract class RaceLevelTest : GameTest
{
	readonly Action<string> m_OnLoad = RaceLevel.BuildOnLoad();

	public override void Dispose()
	{
		EngineHost.LevelLoaded -= m_OnLoad;
		base.Dispose();
	}
}

/// <summary>
/// The "Game" level as the scene holds it: only the objects the race code finds by name or type, binds or
/// sends to (NguoiChoi.Init, DemNguoc, CanhNen, DoQuanLy, XeDichQuanLy, the HUD, BangKetQua, HuongDanQuanLy).
/// Built under an inactive root and then activated, so Awake runs with the children in place.
/// </summary>
public static class RaceLevel
{
	public static GameObject Root { get; private set; }

	/// <summary>Builds the level whenever "Game" loads; returns the handler to remove.</summary>
	public static Action<string> BuildOnLoad()
	{
		Action<string> onLoad = level => { if (level == "Game") Build(); };
		EngineHost.LevelLoaded += onLoad;
		return onLoad;
	}

	public static void Build()
	{
		XeCoSo.carList.Clear();		// a fresh process holds no cars from an earlier world
		GameObject root = Root = new GameObject("Game");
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
		board.lbCombo = Label("Combo", result);
		board.lbCoin = Label("Coin", result);
		board.lbMoveLength = Label("MoveLength", result);
		board.lbTotalScore = Label("TotalScore", result);
		board.lbMyGold = Label("MyGold", result);
		board.lbDistanceScore = Label("DistanceScore", result);
		board.newRecordPrefab = (GameObject)Resources.Load("Effect/KyLucMoi");
		Button("ResultOkBtn", result, "OnResultOkClick");
		Button("ReplayBtn", result, "OnPressedGameStart", result).AddComponent<UIImageButton>();
		Button("ShareFacebookBtn", result, "OnShareFacebookButton", result);
		GameObject shot = board.screenShotBoard = Go("ScreenShotBoard", result);
		Add<UITexture>("Texture", shot);
		board.comment = Add<UIInput>("Comment", shot);
		board.comment.text = "Chia sẻ bình luận của bạn tại đây.";	// the input's placeholder
		Button("ShareFinishBtn", shot, "OnShareFacebookFinishButton", result);
		Button("ShareCancelBtn", shot, "OnShareFacebookCancelButton", result);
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
		Button("PauseBtn", hud, "OnPauseClick");
		Button("nhayBtn", hud, "OnPressJumpBtn");
		Button("sangtraiBtn", hud, null);
		Button("sangphaiBtn", hud, null);
		GameObject camBtn = Button("ThayDoiGocNhin", hud, "OnPressCamera");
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

		GameObject pause = Go("Pause", ui);
		Button("ResumeButton", pause, "OnResumeClick");
		Button("QuitButton", pause, "OnQuitClick");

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
		GameObject button = Button("Button", go, "OnPressed", go);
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

	/// <summary>
	/// A button as NGUI's: collider, UIButton, UIButtonMessage sending fn to target (NguoiChoi.Init retargets
	/// the race's own buttons at the player).
	/// </summary>
	static GameObject Button(string name, GameObject parent, string fn, GameObject target = null)
	{
		GameObject go = Go(name, parent);
		go.AddComponent<BoxCollider>();
		UIButtonMessage msg = go.AddComponent<UIButtonMessage>();
		msg.functionName = fn;
		msg.target = target;
		go.AddComponent<UIButton>();
		return go;
	}

	static UILabel Label(string name, GameObject parent) { return Add<UILabel>(name, parent); }
}
