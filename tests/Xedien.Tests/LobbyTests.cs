using System;
using UnityEngine;
using Xunit;

public class LobbyTests : LobbyTest
{
	// Login loads "Nhaxe"; BangDKChinh builds the eight screens, wires them and shows the home ranking.
	[Fact]
	public void LobbyComesUpAfterLogin()
	{
		BangDKChinh main = Lobby.Enter(Server);

		Assert.Equal("Nhaxe", Application.loadedLevelName);
		Assert.Equal(CBQuanLy.Cuaso.XepHangGoc, main.currentMenu);
		Assert.NotNull(GameObject.Find("XepHangGoc"));
		Assert.NotNull(GameObject.Find("0000_XepHangDV"));	// the player's own row of the friend ranking
		Assert.DoesNotContain(EngineHost.Log, l => l.StartsWith("Error"));
	}

	// J8: the server's news, then the day's login reward, then each system mail, one dialog at a time.
	[Fact]
	public void LoginMessageRewardAndSystemMailsShowInTurn()
	{
		Enter(p =>
		{
			p.LoginMsg = "Giải đua cuối tuần";
			p.Day = Server.Now.Date.AddDays(-1);
			p.SystemMails.Add("Thư 1");
			p.SystemMails.Add("Thư 2");
		});

		Assert.Equal("Giải đua cuối tuần", Lobby.Answer());
		Assert.Equal(Lobby.Reads("LoginReward2", 100), Lobby.Answer());	// gold only
		Assert.Equal("Thư 1", Lobby.Answer());
		Assert.Equal("Thư 2", Lobby.Answer());
		Lobby.Frames(3);
		Assert.Null(Lobby.DialogText());
		Assert.Equal(2100, CBQuanLy.instance.myMoney);
		Assert.Equal("2100", Lobby.Main.moneyInfo.label[0].text);
	}
}
