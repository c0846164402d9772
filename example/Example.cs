// The start: plays the engine host for the game. Starts the stand-in server on a free loopback port
// (unless XEDIEN_SERVER_URL is set), puts the Login level's objects in place, runs frames and delivers
// each typed line "<object> <method> [argument]" as SendMessage, as a button would (a dialog is
// "Dialog(Clone)": "Dialog(Clone) OnOkClick"); "<field> text <value>" types into a UIInput. With no input it plays the guest login and prints
// the player that the server gave.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

static class Example
{
	static int Main()
	{
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("XEDIEN_SERVER_URL")))
		{
			string url = GameServer.Start(0).Url;
			Environment.SetEnvironmentVariable("XEDIEN_SERVER_URL", url);
			if (Environment.GetEnvironmentVariable("XEDIEN_GRAPH_URL") == null)
				Environment.SetEnvironmentVariable("XEDIEN_GRAPH_URL", url);	// its Graph stand-in, too
		}
		Console.WriteLine("Server: " + EGHttpConfig.m_URL);
		EG.DeviceContacts.myNumber = "0912345678";	// the device's own number and address book
		EG.DeviceContacts.contacts = new[,] { { "Nguyễn Văn An", "0912000001" }, { "Trần Thị Bình", "0912000002" }, { "Lê Minh Châu", "0912000003" } };
		EngineHost.LevelLoaded += name => { if (name == "Login") BuildLogin(); };
		BuildLogin();

		// Lines are read on their own thread; frames go on meanwhile.
		ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
		bool closed = false, typed = false;
		new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Enqueue(l); closed = true; }) { IsBackground = true }.Start();
		while (!closed || !lines.IsEmpty)
		{
			string line;
			while (lines.TryDequeue(out line))
				typed |= Deliver(line);
			EngineHost.Frame();
			Thread.Sleep(30);
		}

		if (!typed)
		{
			Deliver("LoginForm OnGuestClick");
			EngineHost.RunUntil(() => BangQC.GetCurrentBangQC() != null, 5f);
			Deliver("Dialog(Clone) OnOkClick");
			EngineHost.RunUntil(() => Application.loadedLevelName == "Nhaxe", 30f);
		}
		else
			EngineHost.RunUntil(() => false, 3f);	// replies still on their way

		EGHttpResponse r = EGHttpResponse.instance;
		if (r.m_uid.Length == 0)
		{
			Console.WriteLine("No player: not logged in.");
			return 1;
		}
		Console.WriteLine("Player: uid " + r.m_uid + ", name " + r.m_GamerInfo.m_Name + ", gold " + r.m_GamerInfo.m_iGold
			+ ", coin " + r.m_GamerInfo.m_iCoin + ", turns " + r.m_GamerInfo.m_iTurn + "; level " + Application.loadedLevelName);
		return 0;
	}

	// "<object> <method> [argument]" -> SendMessage; false for a blank line.
	static bool Deliver(string line)
	{
		string[] w = line.Trim().Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return false;
		EngineHost.RunUntil(() => GameObject.Find(w[0]) != null, 10f);	// e.g. a form a reply opens
		GameObject go = GameObject.Find(w[0]);
		if (go == null || w.Length < 2)
			Console.WriteLine(go == null ? "No object " + w[0] : "Usage: <object> <method> [argument]");
		else if (w[1] == "text" && go.GetComponent<UIInput>() != null)
			go.GetComponent<UIInput>().text = w.Length > 2 ? w[2] : "";	// typing into a field
		else if (w.Length == 2)
			go.SendMessage(w[1]);
		else
			go.SendMessage(w[1], w[2]);
		return true;
	}

	// The Login level: LoginScreen with its login form (LoginForm, RegisterForm on "Register") and the
	// name form (hidden until a new player names himself).
	static void BuildLogin()
	{
		LoginScreen screen = Make<LoginScreen>("LoginScreen", null);
		LoginForm form = Make<LoginForm>("LoginForm", screen.gameObject);
		form.m_accountInput = Make<UIInput>("Account", form.gameObject);
		form.m_passInput = Make<UIInput>("Pass", form.gameObject);
		RegisterForm register = Make<RegisterForm>("Register", form.gameObject);
		register.m_accountInput = Make<UIInput>("RegisterAccount", register.gameObject);
		register.m_passInput = Make<UIInput>("RegisterPass", register.gameObject);
		register.m_confirmPassInput = Make<UIInput>("RegisterConfirmPass", register.gameObject);
		register.m_loginForm = form;
		screen.loginForm = form.gameObject;
		screen.m_nameInput = Make<UIInput>("Name", screen.gameObject);
		screen.characterForm = screen.m_nameInput.gameObject;
		screen.characterForm.SetActive(false);
	}

	static T Make<T>(string name, GameObject parent) where T : Component
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}
}
