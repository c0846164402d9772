using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine is one world per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: one stand-in game server in-process on a free loopback port (XEDIEN_SERVER_URL is set
/// before EGHttpConfig is first read), and a fresh engine world, data folder and session for each test.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected static readonly GameServer Server = StartServer();

	// Runs before any test touches the game, so no request goes to the address written in EGHttpConfig.
	static GameTest() { }

	static GameServer StartServer()
	{
		GameServer server = GameServer.Start(0);
		Environment.SetEnvironmentVariable("XEDIEN_SERVER_URL", server.Url);
		Environment.SetEnvironmentVariable("XEDIEN_GRAPH_URL", server.Url);
		EngineHost.LevelLoaded += Levels.Build;	// each level is built when it loads, as the start builds it
		return server;
	}

	protected GameTest()
	{
		EngineHost.Reset();
		FacebookAndroid.Reset();
		EngineHost.EchoLog = false;
		EngineHost.PersistentDataPath = Directory.CreateTempSubdirectory("xedien-test").FullName;
		EngineHost.DeviceId = Guid.NewGuid().ToString("N");
		CBQuanLy.instance = null;
		ThongTinXeQuanLy.instance = null;
		EG.DeviceContacts.myNumber = null;	// a device that tells no number and has no contacts, unless the test gives them
		EG.DeviceContacts.contacts = new string[0, 2];
		Server.EventCar = "";
		Server.GoldRate = 1;
		Server.EventChest = "Event_Car_Chest";
		Server.News = "";
		Server.Gift = null;
	}

	public virtual void Dispose()
	{
		EngineHost.Reset();
	}

	protected static void Until(Func<bool> done, float seconds = 30f)
	{
		Assert.True(EngineHost.RunUntil(done, seconds), "timed out; log:\n" + string.Join("\n", EngineHost.Log.TakeLast(30)));
	}

	protected static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
			EngineHost.Frame();
	}

	/// <summary>The dialog on screen (BangQC), or null.</summary>
	protected static BangQC Dialog()
	{
		BangQC b = BangQC.GetCurrentBangQC();
		return b != null ? b : null;
	}
}
