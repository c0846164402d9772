/*
 * Runs the Login level's account flows end to end and checks each result against the game server's
 * player record and the shared response singleton. Each test fills or triggers the real forms
 * through input text and SendMessage, then waits with Until for a loaded level, a dialog key or a
 * log line. m_levels records every level loaded through the LevelLoaded event, so a test can also
 * assert that no level loaded. Player data is changed under Server.Lock, the lock the server holds
 * while answering.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The account jobs of the Login level: guest and account login, register, display name, version
/// check, logout, session end and quit, through the real screens and the stand-in server.
/// </summary>
public class AccountTests : GameTest
{
	LoginScreen m_screen;
	LoginForm m_form;
	RegisterForm m_register;
	/// <summary>
	/// Names of the levels loaded since the last Clear; tests wait for "Nhaxe" or "Login" to
	/// appear, or assert the list is empty.
	/// </summary>
	readonly List<string> m_levels = new List<string>();

	public AccountTests()
	{
		Assert.NotNull(Server);	// the server's static starts (and sets XEDIEN_SERVER_URL) before EGHttpConfig is read
		// Dispose removes this handler with -= m_levels.Add, which works because delegates to the
		// same method on the same target compare equal.
		EngineHost.LevelLoaded += m_levels.Add;
		BuildLogin();
	}

	public override void Dispose()
	{
		EngineHost.LevelLoaded -= m_levels.Add;
		FacebookAndroid.Reset();	// LoginScreen's handler stays subscribed after a reset
		base.Dispose();
	}

	static EGHttpResponseXedien Response { get { return EGHttpResponseXedien.instance; } }
	static string AccountFile { get { return Path.Combine(Application.persistentDataPath, "account"); } }

	// The Login level, as the start builds it.
	void BuildLogin()
	{
		// Called again after EngineHost.Reset, so all three fields are replaced together and point
		// at the new screen.
		m_screen = Levels.BuildLogin();
		m_form = m_screen.loginForm.GetComponent<LoginForm>();
		m_register = m_form.GetComponentInChildren<RegisterForm>();
	}

	// Waits for the dialog (with this key) and presses its first button: Ok, Yes or Done.
	static void Press(string key = null)
	{
		// Until keeps polling, and the wait ends only when a dialog matching key exists and the
		// click succeeds; a null key accepts any dialog, and inactive buttons are skipped.
		Until(() => Dialog() != null && (key == null || Dialog().key == key)
			&& UICamera.Click(Dialog().button.First(b => b.gameObject.activeSelf).gameObject));
	}

	GameServer.Player GuestLogin()
	{
		// The guest button opens a dialog that Press confirms, and "Nhaxe" loading marks the
		// finished login; the player is then found by the uid the response stored.
		m_form.SendMessage("OnGuestClick");
		Press();
		Until(() => m_levels.Contains("Nhaxe"));
		return Server.FindPlayer(Response.m_uid);
	}

	void AccountLogin(string account, string pass)
	{
		m_form.m_accountInput.text = account;
		m_form.m_passInput.text = pass;
		m_form.SendMessage("OnLoginClick");
	}

	/// <summary>
	/// Eight hex digits of a new Guid, giving a 13-character name such as racer3f9a0c12, so
	/// accounts made by different tests don't collide.
	/// </summary>
	static string NewName() { return "racer" + Guid.NewGuid().ToString("N").Substring(0, 8); }

	[Fact]
	public void GuestLoginLoadsThePlayerAndTheSameOneComesBackOnThisDevice()
	{
		GameServer.Player p = GuestLogin();

		Assert.Equal(p.Token, Response.m_accessToken);
		Assert.Equal(p.DeviceId, File.ReadAllLines(AccountFile)[0]);
		Assert.Equal(p.Gold, CBQuanLy.instance.myMoney);
		Assert.Equal(p.Coin, CBQuanLy.instance.myTrophy);
		Assert.Equal(p.Turn, CBQuanLy.instance.tireCount);
		Assert.True(Response.m_Inventory.ContainsKey("PinkMiniVan_C"));
		Assert.Equal(Server.Shop.Count, Response.m_ShopInfo.Count);

		// The game starts again on this device; the server kept a car and driver for the player.
		lock (Server.Lock)
		{
			p.Items["Camaro_C"] = 1;
			p.Items["Driver3"] = 1;
			// This saved car and driver are what the second login must restore, as the last two
			// asserts check.
			p.CustomInfo = "Camaro;Driver3;C";
		}
		// Clearing the engine, the CBQuanLy singleton and the level list means the second
		// GuestLogin sees only what it loads itself.
		EngineHost.Reset();
		CBQuanLy.instance = null;
		m_levels.Clear();
		BuildLogin();

		// Same, not Equal: the server must return the existing Player object rather than a new
		// guest.
		Assert.Same(p, GuestLogin());
		Assert.Equal(CBQuanLy.LoaiXe.Camaro, CBQuanLy.instance.rideCar);
		Assert.Equal(CBQuanLy.LoaiLaiXe.Driver3, NguoiChoi.instance.driverType);
	}

	// The guest login's LOGIN_FACEBOOK gets no answer: the network dialog shows and the loading overlay goes.
	[Fact]
	public void GuestLoginWithNoAnswerReleasesTheOverlay()
	{
		m_form.SendMessage("OnGuestClick");
		System.Threading.Monitor.Enter(Server.Lock);		// the server answers nothing meanwhile
		try
		{
			Press();
			// 32 frames of 1f each pass while the server is blocked, so the login request gets no
			// answer.
			for (int i = 0; i < 32; i++)
				EngineHost.Frame(1f);
		}
		finally
		{
			// Released in finally, so a failing Press can't leave the server locked for later
			// tests.
			System.Threading.Monitor.Exit(Server.Lock);
		}
		// A condition that is never true just runs frames for 2f, letting the late answer and the
		// dialog settle.
		EngineHost.RunUntil(() => false, 2f);

		Assert.Equal("Popup_NetworkFailed", Dialog().key);
		Assert.Null(DangTai.currentDangTai);
		Assert.Empty(m_levels);
	}

	[Fact]
	public void AccountLoginSendsTheFormFieldsAndLoadsNhaxe()
	{
		// A display name is given, so the login goes straight to Nhaxe instead of the name form.
		GameServer.Player p = Server.AddPlayer(NewName(), "secret", "Tay đua " + NewName());

		AccountLogin(p.Account, "secret");
		Until(() => m_levels.Contains("Nhaxe"));

		Assert.Equal(p.Uid, Response.m_uid);
		Assert.Equal(p.DisplayName, Response.m_GamerInfo.m_Name);
		Assert.Equal(p.Gold, CBQuanLy.instance.myMoney);
	}

	[Fact]
	public void WrongPasswordReachesTheErrorDialogAndNoLevelLoads()
	{
		GameServer.Player p = Server.AddPlayer(NewName(), "secret", NewName());

		AccountLogin(p.Account, "wrong");
		// The wait ends on the log line; the 30 extra frames give the error dialog time to open.
		Until(() => EngineHost.Log.Any(l => l.Contains("LOGIN error 2")));
		Frames(30);

		Assert.Equal("Popup_RequestError", Dialog().key);
		Assert.Empty(m_levels);
		// An empty uid shows that no session was kept.
		Assert.Equal("", Response.m_uid);
	}

	[Fact]
	public void RegisterCreatesTheAccountAndLogsInWithIt()
	{
		string account = NewName();
		m_register.m_accountInput.text = account;
		m_register.m_passInput.text = "secret";
		m_register.m_confirmPassInput.text = "secret";

		m_register.SendMessage("OnRegisterClick");
		Until(() => m_screen.characterForm.activeSelf);	// a new account has no display name yet

		GameServer.Player p = Server.FindPlayer(account);
		Assert.Equal("secret", p.Password);
		Assert.Equal(p.Uid, Response.m_uid);
		Assert.Equal(account, m_form.account);
	}

	[Fact]
	public void RegisterRefusesATakenAccountName()
	{
		GameServer.Player taken = Server.AddPlayer(NewName(), "secret", NewName());
		m_register.m_accountInput.text = taken.Account;
		m_register.m_passInput.text = "other1";
		m_register.m_confirmPassInput.text = "other1";
		// Counted before the click, so the assert shows that no player was added.
		int players = Server.Players.Count;

		m_register.SendMessage("OnRegisterClick");
		Until(() => EngineHost.Log.Any(l => l.Contains("REGISTER_JALMEDEX_ACCOUNT error")));
		Frames(10);

		Assert.Equal("Popup_RequestError", Dialog().key);
		Assert.Equal(players, Server.Players.Count);
		Assert.Equal("secret", taken.Password);
		Assert.Equal("", Response.m_uid);
	}

	[Fact]
	public void EmptyDisplayNameOpensTheNameFormAndTheNameIsSet()
	{
		// No display name is given, so the login stops at the character form and no level loads.
		GameServer.Player p = Server.AddPlayer(NewName(), "secret");
		AccountLogin(p.Account, "secret");
		Until(() => m_screen.characterForm.activeSelf);
		Assert.False(m_screen.loginForm.activeSelf);
		Assert.Empty(m_levels);

		string name = NewName();
		m_screen.m_nameInput.text = name;
		m_screen.SendMessage("OnCharacterOkClick");
		Until(() => m_levels.Contains("Nhaxe"));

		Assert.Equal(name, p.DisplayName);
		Assert.Equal(name, Response.m_GamerInfo.m_Name);
	}

	[Fact]
	public void AnOlderClientGetsTheUpdateDialog()
	{
		// Lower than the server's version, so the login shows Popup_NewVer; pressing it opens the
		// download link once and requests quit.
		Response.m_XeDienVersion = new int[] { 1, 1, 1 };	// the server is at 1.1.2
		GameServer.Player p = Server.AddPlayer(NewName(), "secret", NewName());

		AccountLogin(p.Account, "secret");
		Press("Popup_NewVer");
		Until(() => EngineHost.QuitRequested);

		Assert.Equal(new[] { Response.m_GameDownloadLink }, EngineHost.OpenedURLs);
		Assert.Empty(m_levels);
	}

	[Fact]
	public void LogoutRemovesTheAccountFileAndLoadsLogin()
	{
		GuestLogin();
		// The three clicks open the options, the settings tab and the logout button in that order.
		Lobby.Settle();
		foreach (string button in new[] { "OptionBtn", "SettingTab", "LogoutBtn" })
			Lobby.Click(GameObject.Find(button));
		Press("Popup_Logout");
		Until(() => m_levels.Contains("Login"));

		Assert.False(File.Exists(AccountFile));
		Assert.Equal("", Response.m_uid);
	}

	[Fact]
	public void ExpiredTokenOrAnotherLoginEndsOnLogin()
	{
		GameServer.Player p = Server.AddPlayer(NewName(), "secret", NewName());
		AccountLogin(p.Account, "secret");
		Until(() => m_levels.Contains("Nhaxe"));
		string token = Response.m_accessToken;

		Response.m_accessToken = "expired";		// errorCode 0
		EGHttpRequest.GetUserInfo(Response.WaitForGetUserInfo);
		Press("Popup_ExpiredToken");
		Until(() => m_levels.Contains("Login"));

		m_levels.Clear();
		// The valid token is restored, so the second failure comes only from the token change on
		// the server.
		Response.m_accessToken = token;
		lock (Server.Lock)						// errorCode 100: the account logged in elsewhere
		{
			p.OldTokens.Add(p.Token);
			p.Token = "another-device";
		}
		EGHttpRequest.GetUserInfo(Response.WaitForGetUserInfo);
		Press("Popup_AnotherLogin");
		Until(() => m_levels.Contains("Login"));
	}

	[Fact]
	public void EscapeOpensTheQuitDialogAndOkQuits()
	{
		// One frame passes before Escape is pressed.
		Frames(1);
		EngineHost.PressKey(KeyCode.Escape);

		Press("Popup_quit");
		Until(() => EngineHost.QuitRequested);
	}
}
