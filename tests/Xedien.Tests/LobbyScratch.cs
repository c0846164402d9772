using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyScratch : GameTest
{
	[Fact]
	public void Explore()
	{
		try {
		Lobby.Enter(Server, p => { p.LoginMsg = "News"; p.Day = Server.Now.Date.AddDays(-1); p.SystemMails.Add("Thư 1"); p.SystemMails.Add("Thư 2"); });
		EngineHost.Log.Add("A: " + Lobby.Answer());
		EngineHost.Log.Add("B: " + Lobby.Answer());
		Lobby.Settle(); EngineHost.Log.Add("settled");
		for (int i = 0; i < 10; i++) { EngineHost.Log.Add("dialog: " + Lobby.DialogText() + " " + EGHttpResponseXedien.instance.m_SystemMails.Count); Lobby.Frames(1); }
		} finally {
		System.IO.File.WriteAllLines("/tmp/lobby-log.txt", EngineHost.Log);
		}
	}
}
