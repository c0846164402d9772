using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SettingsTests : GameTest
{
	static EGHttpResponseXedien Response { get { return EGHttpResponseXedien.instance; } }

	static void Click(string name) { Lobby.Click(GameObject.Find(name)); }

	static GameServer.Player Enter(Action<GameServer.Player> setup = null)
	{
		GameServer.Player p = null;
		Lobby.Enter(Server, x => { p = x; if (setup != null) setup(x); });
		return p;
	}

	// From the lobby's start button a race, and, once the car is faster than the traffic, a slow car
	// put ahead in the player's lane: a head-on crash.
	static void HeadOnCrash()
	{
		Click("GameStartButton");
		Lobby.Until(() => NguoiChoi.instance != null && NguoiChoi.instance.isGameStart);
		NguoiChoi me = NguoiChoi.instance;
		Lobby.Until(() => me.speed > 100f, 10);				// faster than the traffic
		XeDich car = Levels.RaceRoot.GetComponentsInChildren<XeDich>(true).First(x => !x.gameObject.activeSelf && x.enemyType == XeDich.LoaiXeDich.Slow);
		car.gameObject.SetActive(true);
		car.Init(me.currentLine, me.transform.localPosition.z + 4);
		Lobby.Until(() => me.damageElapsedTime > 0f, 3);
	}

	// J28: the option button opens the extra panel on help; the setting tab shows the settings screen with the
	// player's name; sound and vibration flip their flag (PlayerPrefs), the volume and the icon; the contact tab
	// opens the home and Facebook pages. In the race that follows a head-on crash does not vibrate.
	[Fact]
	public void SettingsFlipSoundAndVibrationAndContactOpensPages()
	{
		Enter();
		BangDKChinh main = Lobby.Main;
		Click("OptionBtn");
		Assert.True(main.extraScreenHelp.activeSelf);
		Click("SettingTab");
		TuyChinhScreen setting = main.extraScreenSetting.GetComponent<TuyChinhScreen>();
		Assert.True(setting.gameObject.activeInHierarchy && !main.extraScreenHelp.activeSelf);
		Assert.Equal(Response.m_GamerInfo.m_Name, setting.userID_Label.text);
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal("thietlap_10", setting.soundSprite.spriteName);

		Click("SoundBtn");
		Click("VibBtn");
		Assert.Equal(0, PlayerPrefs.GetInt("isSound", 1));
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("thietlap_13", setting.soundSprite.spriteName);
		Assert.Equal(0, PlayerPrefs.GetInt("isVibrate", 1));
		Assert.Equal("thietlap_13", setting.vibSprite.spriteName);

		Click("ContactTab");
		Assert.False(setting.gameObject.activeSelf);
		Click("HomePageBtn");
		Click("FacebookPageBtn");
		Assert.Equal(new[] { "http://racing-home.example", "http://www.facebook.com/example-racing-page" }, EngineHost.OpenedURLs);
		Click("HomeBtn");

		HeadOnCrash();
		Assert.Equal(0, EngineHost.VibrateCount);
	}

	// With vibration on (the first setting) a head-on crash vibrates the device.
	[Fact]
	public void HeadOnCrashVibrates()
	{
		Enter();
		HeadOnCrash();
		Assert.Equal(1, EngineHost.VibrateCount);
	}

	// J29: the extra panel opens on the help list, three fixed entries, the first one open with its video link;
	// a title opens its entry (closing the other), its link opens the video. The garage counts its hints.
	[Fact]
	public void HelpListOpensEntriesAndTheirVideos()
	{
		Enter();
		Click("OptionBtn");
		GUIHelpList help = Lobby.Main.extraScreenHelp.GetComponent<GUIHelpList>();
		Assert.Equal(new[] { "HƯỚNG DẪN CƠ BẢN", "HƯỚNG DẪN NHÂN VẬT", "HƯỚNG DẪN VẬT PHẨM" }, help.items.Select(i => i.titleLabel.text));
		Assert.True(help.items[0].isOpened);
		Assert.True(help.items[0].goLink.activeSelf);

		Lobby.Click(help.items[2].titleBackground.gameObject);
		Assert.True(help.items[2].isOpened && !help.items[0].isOpened);
		Assert.False(help.items[0].goLink.activeSelf);
		Lobby.Click(help.items[2].goLink);
		Assert.Equal(new[] { "http://www.youtube.com/watch?v=wvbapAfjJC0" }, EngineHost.OpenedURLs);
	}

	// The garage's hints: the premium tab's note at most 3 times, the swipe note at most 4 times (counts kept in
	// PlayerPrefs), the arrows' first-move mark until the first move.
	[Fact]
	public void GarageHintsAreCountedInPlayerPrefs()
	{
		Enter();
		Click("GarageBtn");
		NhaXeScreen garage = Lobby.Main.myCarRoom;
		GameObject premium = garage.m_premiumMent;
		GameObject swipe = garage.m_LeftTouchMent;
		for (int i = 1; i <= 5; i++)
		{
			Lobby.Click(garage.transform.Find("Tabs/TabPremium").gameObject);
			Assert.Equal(i <= 3, premium.activeSelf);
			Lobby.Click(garage.transform.Find("RightArrow").gameObject);
			Assert.Equal(i <= 4, swipe.activeSelf);
			Lobby.Click(garage.transform.Find("Tabs/TabHave").gameObject);
		}
		Assert.Equal(3, PlayerPrefs.GetInt("premiumMentCount"));
		Assert.Equal(4, PlayerPrefs.GetInt("TouchHelpCount"));
		Assert.Equal(1, PlayerPrefs.GetInt("IsFirstArrow"));
	}

	// J31: the driver list's texts: each label and its localizer found by its child's name (DichThuatQuanLy), the
	// keys localized from the language file, the language fixed to Vietnamese.
	[Fact]
	public void LocalizationFindsLabelsByNameInVietnamese()
	{
		Enter();
		Click("DriverBtn");
		DichThuatQuanLy local = GameObject.Find("DriverList").GetComponent<DichThuatQuanLy>();
		Assert.Equal("Vietnamese", Localization.instance.currentLanguage);
		Assert.Same(GameObject.Find("Driver2_desc").GetComponent<UILabel>(), local.GetLabel("Driver2_desc"));
		Assert.Equal(Lobby.Reads("Driver2_desc"), local.GetLabel("Driver2_desc").text);
		Assert.Equal("DriverUsed", local.GetLocalize("Driver1_cost").key);		// the driver in use
		Assert.Equal(Lobby.Reads("DriverUsed"), local.GetLabel("Driver1_cost").text);
	}

	// J32: below the maximum one turn comes back each 600 s. The login reply says how far the running 600 s are;
	// the client counts on (EGHttpResponseXedien.Update) and the tire board shows the turns and the time left;
	// the server, asked later, counts the same; at the maximum the count stops.
	[Fact]
	public void TurnsComeBackOneEachTenMinutes()
	{
		GameServer.Player p = Enter(x => { x.Turn = 4; x.TurnTime = Server.Now.AddSeconds(-300); });
		BangLopXe tires = Lobby.Get<BangLopXe>();
		Assert.Equal(4, Response.m_GamerInfo.m_iTurn);
		Assert.StartsWith("4:5", tires.timeLabel.text);

		EngineHost.RunUntil(() => false, 301);
		Assert.Equal(5, Response.m_GamerInfo.m_iTurn);
		Assert.Equal(5, CBQuanLy.instance.tireCount);
		Assert.StartsWith("9:5", tires.timeLabel.text);
		Server.AdvanceTime(TimeSpan.FromSeconds(301));
		Click("EventButton");									// any request: the server counts its turns
		Assert.Equal(5, p.Turn);

		EngineHost.RunUntil(() => false, 1200);
		Assert.Equal(6, Response.m_GamerInfo.m_iTurn);
		Assert.Equal(6, CBQuanLy.instance.tireCount);
		Assert.Equal("", tires.timeLabel.text);
	}
}
