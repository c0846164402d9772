// The start: plays the engine host for the game. Starts the stand-in server on a free loopback port (unless
// XEDIEN_SERVER_URL is set; the Graph calls go to the game server's address unless XEDIEN_GRAPH_URL is set),
// loads the first level ("Login", or the one named by the argument, e.g. "Database"), builds each level as it
// loads (Levels), runs frames and prints each level that loads, each dialog that opens, the name form, each link
// opened and vibration; it ends when the game quits. Settings: XEDIEN_FACEBOOK_USER, the Facebook stand-in user's id;
// XEDIEN_FACEBOOK_FRIENDS, its friends "id,name[,plays];..." (none by default).
// Typed lines:
//   <object> <method> [argument]   SendMessage, as a button would ("Dialog(Clone) OnOkClick")
//   <field> text <value>           types into a UIInput, then submits it (Return)
//   click <object> [n]             a touch on a button (UICamera.Click); "Parent/Child" or n (the nth of that
//                                  name, from 1) picks one of several; the name may hold spaces
//   show <object>                  the texts of the labels and inputs under it
//   key <KeyCode>                  presses a key for one frame ("key Escape" is the back key)
//   tap <x> <y>                    touches the screen at that point for one frame (steering in a race)
//   wait <seconds>                 runs that much game time at once (the in-process server's clock too)
//   level <name>                   loads that level, as the editor opens a scene
// With no input it plays the guest login and prints the player that the server gave.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;

static class Example
{
	static BangQC s_ShownDialog;
	static bool s_NameFormShown;
	static int s_URLsShown, s_VibrateShown;
	static GameServer s_Server;	// the in-process server, if any

	static int Main(string[] args)
	{
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("XEDIEN_SERVER_URL")))
			Environment.SetEnvironmentVariable("XEDIEN_SERVER_URL", (s_Server = GameServer.Start(0)).Url);
		if (Environment.GetEnvironmentVariable("XEDIEN_GRAPH_URL") == null)
			Environment.SetEnvironmentVariable("XEDIEN_GRAPH_URL", Environment.GetEnvironmentVariable("XEDIEN_SERVER_URL"));	// its Graph stand-in
		Console.WriteLine("Server: " + EGHttpConfig.m_URL);
		EG.DeviceContacts.myNumber = "0912345678";	// the device's own number and address book
		EG.DeviceContacts.contacts = new string[20, 2];
		for (int i = 0; i < 20; i++)
		{
			EG.DeviceContacts.contacts[i, 0] = "Bạn " + (i + 1);
			EG.DeviceContacts.contacts[i, 1] = "09120000" + (i + 1).ToString("00");
		}
		FacebookAndroid.standInUserId = Environment.GetEnvironmentVariable("XEDIEN_FACEBOOK_USER") ?? FacebookAndroid.standInUserId;
		foreach (string f in (Environment.GetEnvironmentVariable("XEDIEN_FACEBOOK_FRIENDS") ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] v = f.Split(',');
			Dictionary<string, object> friend = new Dictionary<string, object> { { "id", v[0].Trim() }, { "name", v.Length > 1 ? v[1].Trim() : v[0].Trim() } };
			if (v.Length > 2 && v[2].Trim() == "plays")
				friend["installed"] = true;
			Facebook.instance.friends.Add(friend);
		}
		EngineHost.LevelLoaded += name => Console.WriteLine("Level: " + name);
		EngineHost.LevelLoaded += Levels.Build;
		Application.LoadLevel(args.Length > 0 ? args[0] : "Login");
		Frame();

		// Lines are read on their own thread; frames go on meanwhile.
		ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
		bool closed = false, typed = false;
		new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Enqueue(l); closed = true; }) { IsBackground = true }.Start();
		while ((!closed || !lines.IsEmpty) && !EngineHost.QuitRequested)
		{
			string line;
			while (!EngineHost.QuitRequested && lines.TryDequeue(out line))
				typed |= Deliver(line);
			Frame();
			Thread.Sleep(30);
		}

		if (EngineHost.QuitRequested)
		{
			Console.WriteLine("Quit");
			return 0;
		}
		if (!typed && Application.loadedLevelName == "Login")
		{
			Deliver("click GuestBtn");
			Deliver("click BtnOk");
			Run(() => Application.loadedLevelName == "Nhaxe", 30f);
		}
		else
			Run(() => false, 3f);	// replies still on their way

		EGHttpResponse r = EGHttpResponse.instance;
		if (r.m_uid.Length == 0)
		{
			Console.WriteLine("No player: not logged in.");
			return Application.loadedLevelName == "Login" ? 1 : 0;
		}
		Console.WriteLine("Player: uid " + r.m_uid + ", name " + r.m_GamerInfo.m_Name + ", gold " + r.m_GamerInfo.m_iGold
			+ ", coin " + r.m_GamerInfo.m_iCoin + ", turns " + r.m_GamerInfo.m_iTurn + "; level " + Application.loadedLevelName);
		return 0;
	}

	// One frame, then what the player now sees.
	static void Frame()
	{
		EngineHost.Frame();
		Watch();
	}

	// Frames until done() or that much game time has passed (each frame waits a little for the replies on their way).
	static bool Run(Func<bool> done, float seconds)
	{
		return EngineHost.RunUntil(() => { Watch(); return done(); }, seconds);
	}

	// Prints a dialog that has opened (its text, arguments and buttons), the name form when it shows, the links
	// opened and the vibrations.
	static void Watch()
	{
		for (; s_URLsShown < EngineHost.OpenedURLs.Count; s_URLsShown++)
			Console.WriteLine("Open: " + EngineHost.OpenedURLs[s_URLsShown]);
		for (; s_VibrateShown < EngineHost.VibrateCount; s_VibrateShown++)
			Console.WriteLine("Vibrate");
		BangQC d = BangQC.GetCurrentBangQC();
		if (d != null && d != s_ShownDialog && d.phase == PhienTP.LoaiPhine.Process)
		{
			s_ShownDialog = d;
			Console.WriteLine("Dialog: " + d.localPool.GetLabel("dialog_content").text
				+ (d.list != null && d.list.Length > 0 ? " (" + string.Join(", ", d.list) + ")" : "")
				+ " [" + string.Join(" ", d.button.Where(b => b.gameObject.activeSelf).Select(b => b.name)) + "]");
		}
		LoginScreen login = (LoginScreen)UnityEngine.Object.FindObjectOfType(typeof(LoginScreen));
		bool nameForm = login != null && login.characterForm.activeInHierarchy;
		if (nameForm && !s_NameFormShown)
			Console.WriteLine("Name form: Name text <name>, then click NameOkBtn");
		s_NameFormShown = nameForm;
	}

	// The nth active object of that name (or path), as GameObject.Find finds the first.
	static GameObject Find(string name, int nth)
	{
		if (nth <= 1)
			return GameObject.Find(name);
		return UnityEngine.Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(go => go.name == name).Skip(nth - 1).FirstOrDefault();
	}

	// One typed line; false for a blank line.
	static bool Deliver(string line)
	{
		string[] w = line.Trim().Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return false;
		float n;
		switch (w[0])
		{
			case "key":
				KeyCode key;
				if (w.Length < 2 || !Enum.TryParse(w[1], out key))
					Console.WriteLine("Usage: key <KeyCode>");
				else
				{
					EngineHost.PressKey(key);
					Frame();
				}
				return true;
			case "tap":
				float x, y;
				if (w.Length < 3 || !float.TryParse(w[1], out x) || !float.TryParse(w[2], out y))
					Console.WriteLine("Usage: tap <x> <y>");
				else
				{
					EngineHost.SetMouse(new Vector3(x, y, 0), true);
					Frame();
					EngineHost.SetMouse(new Vector3(x, y, 0), false);
				}
				return true;
			case "wait":
				if (w.Length < 2 || !float.TryParse(w[1], out n))
					Console.WriteLine("Usage: wait <seconds>");
				else
				{
					EngineHost.RunUntil(() => EngineHost.PendingRequests == 0);	// replies to requests already sent come first
					if (s_Server != null)
						s_Server.AdvanceTime(TimeSpan.FromSeconds(n));
					Run(() => false, n);
				}
				return true;
			case "level":
				if (w.Length < 2)
					Console.WriteLine("Usage: level <name>");
				else
				{
					Application.LoadLevel(w[1]);
					Frame();
				}
				return true;
		}
		// click and show take the rest of the line as the name; a click's last number is n
		string name = w[0] == "click" || w[0] == "show" ? line.Trim().Substring(w[0].Length).Trim() : w[0];
		int nth, space = name.LastIndexOf(' ');
		if (w[0] == "click" && space > 0 && int.TryParse(name.Substring(space + 1), out nth))
			name = name.Substring(0, space);
		else
			nth = 1;
		Run(() => Find(name, nth) != null, 10f);	// e.g. a form a reply opens
		GameObject go = Find(name, nth);
		if (go == null)
			Console.WriteLine("No object " + name);
		else if (w[0] == "click")
		{
			if (Run(() => UICamera.Click(go), 5f))	// as soon as it takes clicks
				Frame();
			else
				Console.WriteLine(name + " takes no click now");
		}
		else if (w[0] == "show")
		{
			foreach (UILabel l in go.GetComponentsInChildren<UILabel>())
				Console.WriteLine("  " + l.name + ": " + l.text);
			foreach (UIInput i in go.GetComponentsInChildren<UIInput>())
				Console.WriteLine("  " + i.name + " (input): " + i.text);
			foreach (BangSoXepsan d in go.GetComponentsInChildren<BangSoXepsan>())	// sprite digits, "TxtFont3" shows 3
				Console.WriteLine("  " + d.name + ": " + string.Concat(d.GetComponentsInChildren<UISprite>()
					.Where(s => s != d.fixedLastCh && s.alpha > 0 && !string.IsNullOrEmpty(s.spriteName)).Select(s => s.spriteName.Substring(s.spriteName.Length - 1))));
			foreach (UISlider s in go.GetComponentsInChildren<UISlider>())
				Console.WriteLine("  " + s.name + " (gauge): " + s.sliderValue);
		}
		else if (w.Length < 2)
			Console.WriteLine("Usage: <object> <method> [argument]");
		else if (w[1] == "text" && go.GetComponent<UIInput>() != null)
		{
			go.GetComponent<UIInput>().text = w.Length > 2 ? w[2] : "";	// typing into a field, then Return
			UICamera.selectedObject = go;
			EngineHost.PressKey(KeyCode.Return);
			Frame();
		}
		else if (w.Length == 2)
			go.SendMessage(w[1]);
		else
			go.SendMessage(w[1], w[2]);
		return true;
	}
}
