using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// A logged-in session in the lobby: a returning guest of this device logs in through the Login level's form,
/// the server's GET_USER_INFO reply loads "Nhaxe", and the start's Levels builds it when it loads.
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

		Levels.BuildLogin().loginForm.SendMessage("OnGuestClick");
		Answer();
		Until(() => Main != null && Main.phase == PhienTP.LoaiPhine.Process);
		Settle();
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
		return Levels.LobbyRoot.GetComponentsInChildren<T>(true).FirstOrDefault();
	}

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

	/// <summary>What the player reads for a text key: the language file's text with the values put in.</summary>
	public static string Reads(string key, params object[] values)
	{
		return string.Format(Localization.instance.Get(key), values);
	}

	/// <summary>The text of the dialog on screen, or null.</summary>
	public static string DialogText()
	{
		BangQC d = BangQC.GetCurrentBangQC();
		return d != null && d.phase == PhienTP.LoaiPhine.Process ? d.localPool.GetLabel("dialog_content").text : null;
	}

	/// <summary>Types text into the field and submits it (Return), as the player does.</summary>
	public static void Type(UIInput field, string text)
	{
		field.text = text;
		UICamera.selectedObject = field.gameObject;
		EngineHost.PressKey(KeyCode.Return);
		Frames(1);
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
