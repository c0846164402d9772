using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests : GameTest
{
	static NguoiChoi Player { get { return NguoiChoi.instance; } }

	// From the lobby's start button until the countdown has started the race; returns the server's player.
	static GameServer.Player StartRace(Action<GameServer.Player> setup = null)
	{
		GameServer.Player p = null;
		Lobby.Enter(Server, x => { p = x; if (setup != null) setup(x); });
		UICamera.Click(GameObject.Find("GameStartButton"));
		Until(() => Player.isGameStart);
		return p;
	}

	// A pooled object of the level, put on the road in the player's lane, ahead by dz.
	static T Ahead<T>(float dz, Func<T, bool> which = null) where T : XeCoSo
	{
		T o = Levels.RaceRoot.GetComponentsInChildren<T>(true).First(x => !x.gameObject.activeSelf && (which == null || which(x)));
		o.gameObject.SetActive(true);
		XeDich car = o as XeDich;
		if (car != null)
			car.Init(Player.currentLine, Player.transform.localPosition.z + dz);
		else
		{
			(o as DoCoSo).Init(Player.currentLine, 0);
			o.transform.localPosition = new Vector3(o.transform.localPosition.x, 0, Player.transform.localPosition.z + dz);
		}
		return o;
	}

	static bool Shown(string name) { return GameObject.Find(name) != null; }

	// The lobby's start button: START_GAME, "Game", countdown, steering, pause, the first fuel station (the next
	// stage), fuel out, FINISH_GAME with the coins, score and the shop item used; the result board with the reply's
	// gold; back in the lobby, the garage shows it. Driver2's ability (a magnet) collects the coins near the car.
	[Fact]
	public void RaceFromStartButtonToResultBoard()
	{
		GameServer.Player p = StartRace(x => { x.Items["PremiumOil"] = 1; x.Items["Driver2"] = 1; x.CustomInfo = "PinkMiniVan;Driver2;C"; });
		Assert.Equal(GameServer.MAX_TURN - 1, p.Turn);
		Assert.True(GameObject.Find("premiumOilIcon").GetComponent<UICheckbox>().isChecked);
		Assert.Equal(5f, Player.magnetLength);

		EngineHost.SetMouse(new Vector3(100, 200, 0), true);		// a touch on the left half: one lane left
		Frames(1);
		EngineHost.SetMouse(new Vector3(100, 200, 0), false);
		Until(() => Player.currentLine == -1, 2);
		Assert.Equal(-CanhNen.lineSpace, Player.transform.localPosition.x);

		UICamera.Click(GameObject.Find("PauseBtn"));
		float oil = Player.defOil;
		Frames(10);
		Assert.True(Shown("Pause") && Player.isPause);
		Assert.Equal(oil, Player.defOil);
		UICamera.Click(GameObject.Find("ResumeButton"));
		Frames(2);
		Assert.True(Player.defOil < oil && !Shown("Pause"));

		Until(() => Player.stage == 1, 90);		// the first fuel station reached on the first tank
		Player.defOil = 0f;
		Until(() => Shown("Result"), 30);
		Assert.Equal(0f, Player.defOil);
		Assert.True(Player.coin > 0);
		Assert.Equal(2000 + Player.coin, p.Gold);
		Assert.Equal(Player.totalScore, p.Highscore);
		Assert.Equal(0, p.Item("PremiumOil"));
		Assert.Equal(0, CBQuanLy.instance.itemInfo.GetItemCount(CBQuanLy.MaVatPham.PremiumOil));
		BangKetQua board = GameObject.Find("Result").GetComponent<BangKetQua>();
		Assert.Equal(p.Gold.ToString(), board.lbMyGold.text);
		Assert.Equal(Player.totalScore.ToString(), board.lbTotalScore.text);

		UICamera.Click(GameObject.Find("ResultOkBtn"));
		Until(() => Lobby.Main != null && Lobby.Main.phase == PhienTP.LoaiPhine.Process);
		UICamera.Click(GameObject.Find("GarageBtn"));
		Until(() => Lobby.Get<ThongTinTienBac>().label[0].text == p.Gold.ToString(), 5);
		Assert.DoesNotContain(EngineHost.Log, l => l.StartsWith("Exception") || l.StartsWith("Error"));
	}

	// Fuel burns by TinhtoanXe (10 per second over the mileage); once empty the car slows to a stop and the race
	// ends with FINISH_GAME.
	[Fact]
	public void FuelRunningOutEndsTheRace()
	{
		GameServer.Player p = StartRace();
		float oil = Player.defOil;
		Frames(30);
		Assert.Equal(oil - 10f / Player.addedData.correctedOilmileage, Player.defOil, 2);

		Player.defOil = 0.5f;
		Until(() => Player.defOil == 0f, 2);
		Assert.True(Player.speed > 0f && Player.isGameStart);
		Until(() => Shown("Result"), 10);
		Assert.Equal(0f, Player.speed);
		Assert.Equal(Player.totalScore, p.Highscore);
	}

	// The result board's replay starts the next race with a full tank and no START_GAME; each race's FINISH_GAME
	// charges only the items used in it (a premium oil each race, the turbo pressed in the first).
	[Fact]
	public void ReplayChargesOnlyItsOwnItems()
	{
		GameServer.Player p = StartRace(x => { x.Items["PremiumOil"] = 5; x.Items["Turbo"] = 3; });
		Lobby.Click(GameObject.Find("DungTangtocBtn").transform, "Button");
		Player.defOil = 0f;
		Until(() => Shown("Result"), 10);
		Assert.Equal(new[] { 4, 2 }, new[] { p.Item("PremiumOil"), p.Item("Turbo") });

		UICamera.Click(GameObject.Find("ReplayBtn"));
		Until(() => Player.isGameStart);
		Assert.Equal(XeCoSo.defaultOil, Player.defOil, 0);
		Player.defOil = 0f;
		Until(() => Shown("Result"), 10);
		Assert.Equal(new[] { 3, 2 }, new[] { p.Item("PremiumOil"), p.Item("Turbo") });
	}

	// The server's event car and gold rate: past 8000 points a traffic car carries the event chest; the result
	// board shows the gold-rate text and FINISH_GAME credits the coins doubled.
	[Fact]
	public void EventCarAndGoldRateFromTheServer()
	{
		Server.EventCar = "any";
		Server.GoldRate = 2;
		GameServer.Player p = StartRace();
		Player.totalPoint = 9000;
		Until(() => Levels.RaceRoot.GetComponentsInChildren<XeDich>().Any(x => x.m_bEventCar), 30);
		Player.coin = 7;
		Player.defOil = 0f;
		Until(() => Shown("Result"), 10);
		Assert.Equal(Lobby.Reads("GoldRateEvent", Player.coin, 2, 2 * Player.coin), GameObject.Find("Result").GetComponent<BangKetQua>().lbCoin.text);
		Assert.Equal(2000 + 2 * Player.coin, p.Gold);
	}

	// Hitting the event car takes its chest: FINISH_GAME carries it and the server puts the setting's chest into the
	// inventory, on both sides.
	[Fact]
	public void EventCarHitPutsItsChestInTheInventory()
	{
		Server.EventCar = "any";
		Server.EventChest = "Silver_Chest";
		GameServer.Player p = StartRace();
		Player.totalPoint = 9000;
		Until(() => Levels.RaceRoot.GetComponentsInChildren<XeDich>().Any(x => x.m_bEventCar), 30);
		Levels.RaceRoot.GetComponentsInChildren<XeDich>().First(x => x.m_bEventCar).Init(Player.currentLine, Player.transform.localPosition.z + 4);
		Until(() => XeDichQuanLy.eventCarHit, 3);
		Player.defOil = 0f;
		Until(() => Shown("Result"), 10);
		Assert.Equal(1, p.Item("Silver_Chest"));
		Assert.Equal(1, EGHttpResponse.instance.m_Inventory["Silver_Chest"].m_iQuanlity);
	}

	// The result board's return button goes back to the lobby, on the screen it names (the shop).
	[Fact]
	public void ResultBoardReturnsToTheShop()
	{
		StartRace();
		Player.defOil = 0f;
		Until(() => Shown("Result"), 10);
		UICamera.Click(GameObject.Find("ReturnShopBtn"));
		Until(() => Lobby.Main != null && Lobby.Main.phase == PhienTP.LoaiPhine.Process);
		Assert.True(Shown("MuaDoScreen"));
	}

	// J26 from the result board: the first share press signs in, the second captures the screen; the preview's
	// share posts the JPG with the comment through Facebook, then SHARE_FACEBOOK counts it on the server.
	[Fact]
	public void ShareResultOnFacebook()
	{
		GameServer.Player p = StartRace();
		Player.defOil = 0f;
		Until(() => Shown("Result"), 10);
		BangKetQua board = GameObject.Find("Result").GetComponent<BangKetQua>();
		Lobby.Click(board, "ShareFacebookBtn");
		Assert.True(FacebookAndroid.isSessionValid());
		Lobby.Click(board, "ShareFacebookBtn");
		Until(() => board.screenShotBoard.activeSelf);
		Assert.Same(BangKetQua.texture, board.screenShotBoard.transform.Find("Texture").GetComponent<UITexture>().mainTexture);
		board.comment.text = "My best run";
		Lobby.Click(board, "ScreenShotBoard/ShareFinishBtn");
		Assert.Equal(Lobby.Reads("Facebook_Share_Success"), Lobby.Answer());
		Lobby.Settle();

		Assert.Equal(new[] { "My best run" }, Facebook.instance.posts);
		Assert.False(board.screenShotBoard.activeSelf);
		Assert.Equal(1, p.Counters[1][11]);	// the day's "sharefacebook" counter
	}

	// A nitro picked up on the road: nitro state, its effect, and speed past the car's top speed.
	[Fact]
	public void ItemPickUpAppliesItsEffect()
	{
		StartRace();
		Ahead<DoNitro>(3);
		Until(() => Player.isUsedNitro, 2);
		Assert.True(Player.nitroDuration > 0f);
		Until(() => Player.speed > Player.baseData.correctedMaxSpeed, 3);
	}

	// A head-on crash into traffic: with a shield the shield goes and the car keeps its speed (the other car
	// blows up); without one the car loses speed and is stunned.
	[Fact]
	public void CrashWithTrafficCostsSpeedOrShield()
	{
		StartRace();
		Ahead<DoKhienChan>(3);
		Until(() => Player.bumperObject.activeSelf, 2);
		Ahead<XeDich>(4, x => x.enemyType == XeDich.LoaiXeDich.Slow);
		Until(() => !Player.bumperObject.activeSelf, 3);
		Assert.Equal(0f, Player.damageElapsedTime);

		float speed = Player.speed;
		Ahead<XeDich>(4, x => x.enemyType == XeDich.LoaiXeDich.Slow);
		Until(() => Player.damageElapsedTime > 0f, 3);
		Assert.True(Player.speed < speed);
	}

	// No turns left: the start button asks to buy turns and sends no START_GAME.
	[Fact]
	public void TurnCheckRefusesStartWithNoTurns()
	{
		GameServer.Player p = null;
		Lobby.Enter(Server, x => { p = x; x.Turn = 0; });
		UICamera.Click(GameObject.Find("GameStartButton"));
		Frames(30);
		Assert.Equal(Lobby.Reads("TireEmtpy"), Lobby.DialogText());
		Assert.Equal("Nhaxe", Application.loadedLevelName);
		Assert.Equal(0, p.Turn);
	}
}
