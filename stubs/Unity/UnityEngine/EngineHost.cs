// Stand-in host hook: what the Unity player does inside (runs frames, loads levels, keeps the log); not a Unity API.
//
//   EngineHost.Frame(deltaTime = 1/30)   one frame: Time advances (time += deltaTime * timeScale), keys pressed by the
//                                        host go down, Start for new behaviours, Update, coroutines (null, WaitForSeconds,
//                                        WWW, AsyncOperation, Coroutine), LateUpdate, WaitForEndOfFrame coroutines,
//                                        end-of-frame destroys, then a pending level load.
//   EngineHost.RunUntil(done, maxSeconds = 30, deltaTime = 1/30)
//                                        frames until done() or maxSeconds of unscaled frame time are spent; while a WWW
//                                        is on its way each frame also waits up to deltaTime of real time for it.
//                                        Returns done().
//   EngineHost.Reset()                   every object goes (DontDestroyOnLoad ones too; no messages run), loaded
//                                        Resources, PlayerPrefs in memory (not read from the file again), Time, Input,
//                                        loadedLevelName, OpenedURLs, QuitRequested, the log.
//   EngineHost.LevelLoaded               event (level name): a level has loaded (after Application.LoadLevel(Async)
//                                        destroyed the objects not kept by DontDestroyOnLoad); the host builds its objects.
//   EngineHost.Log                       recent log lines "Log: ...", "Warning: ...", "Error: ...", "Exception: ..."
//                                        (the last 5000); EchoLog (default true) also writes them to the console.
//   EngineHost.OpenedURLs, QuitRequested what Application.OpenURL / Quit asked for.
//   EngineHost.PersistentDataPath        sets Application.persistentDataPath (else $XEDIEN_DATA_PATH, else temp/xedien-data).
//   EngineHost.DeviceId                  SystemInfo.deviceUniqueIdentifier.  EngineHost.VibrateCount: Handheld.Vibrate calls.
//   EngineHost.PendingRequests           the WWW requests on their way.
//   Input: SetMouse(position, button0Down), PressKey(key) (GetKeyDown true during the next frame), SetTouches(touches).
//   Screen: Screen.SetResolution(width, height, true).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace UnityEngine
{
	public static class EngineHost
	{
		const int MaxLog = 5000;
		static readonly object s_LogLock = new object();

		public static readonly List<string> Log = new List<string>();
		public static bool EchoLog = true;
		public static readonly List<string> OpenedURLs = new List<string>();
		public static bool QuitRequested;
		public static event Action<string> LevelLoaded;

		public static string PersistentDataPath
		{
			get { return Application.persistentDataPath; }
			set { Application.s_DataPath = value; }
		}

		public static string DeviceId { get { return SystemInfo.s_DeviceId; } set { SystemInfo.s_DeviceId = value; } }
		public static int VibrateCount { get { return Handheld.s_VibrateCount; } }
		public static int PendingRequests { get { return WWW.Pending; } }

		public static void Frame(float deltaTime = 1f / 30f)
		{
			Time.s_FrameCount++;
			Time.s_DeltaTime = deltaTime * Time.timeScale;
			Time.s_Time += Time.s_DeltaTime;
			Time.s_RealTime += deltaTime;
			Input.s_KeysDown.Clear();
			Input.s_KeysDown.UnionWith(Input.s_KeysPending);
			Input.s_KeysPending.Clear();

			World.RunStarts();
			World.RunMessage("Update");
			World.ResumeCoroutines(false);
			World.RunMessage("LateUpdate");
			World.ResumeCoroutines(true);
			World.ProcessDestroys();
			World.ProcessLevelLoad();
			Input.s_KeysDown.Clear();
		}

		public static bool RunUntil(Func<bool> done, float maxSeconds = 30f, float deltaTime = 1f / 30f)
		{
			float spent = 0f;
			while (!done())
			{
				if (spent >= maxSeconds) return false;
				Frame(deltaTime);
				spent += deltaTime;
				if (WWW.Pending > 0)
				{
					Stopwatch sw = Stopwatch.StartNew();
					while (WWW.Pending > 0 && sw.Elapsed.TotalSeconds < deltaTime) Thread.Sleep(1);
				}
			}
			return true;
		}

		public static void Reset()
		{
			World.Clear();
			Resources.Clear();
			PlayerPrefs.Clear();
			Time.Reset();
			Input.Reset();
			Application.s_LoadedLevelName = "";
			OpenedURLs.Clear();
			QuitRequested = false;
			Handheld.s_VibrateCount = 0;
			lock (s_LogLock) Log.Clear();
		}

		// Input, as the device would give it
		public static void SetMouse(Vector3 position, bool button0Down)
		{
			Input.s_MousePosition = position;
			Input.s_MouseButtons[0] = button0Down;
		}
		public static void PressKey(KeyCode key) { Input.s_KeysPending.Add(key); }
		public static void SetTouches(params Touch[] touches) { Input.s_Touches = touches ?? new Touch[0]; }

		internal static void OnLevelLoaded(string name)
		{
			Action<string> handler = LevelLoaded;
			if (handler != null) handler(name);
		}

		internal static void Write(string kind, object message)
		{
			string line = kind + ": " + (message != null ? message.ToString() : "Null");
			lock (s_LogLock)
			{
				Log.Add(line);
				if (Log.Count > MaxLog) Log.RemoveRange(0, Log.Count - MaxLog);
			}
			if (EchoLog)
			{
				if (kind == "Log") Console.Out.WriteLine(line);
				else Console.Error.WriteLine(line);
			}
		}
	}
}
