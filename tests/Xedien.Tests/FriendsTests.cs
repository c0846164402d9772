using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Friends, rankings, mail, invites and Facebook login, from the lobby's buttons (and the Login level's
/// Facebook button) through the real screens, the stand-in server, its Graph stand-in and the Facebook stand-in.
/// </summary>
public class FriendsTests : GameTest
{
	public FriendsTests()
	{
		FacebookAndroid.Reset();
		EG.SMSHelper.sent.Clear();
		MoiBanScreen.m_bFacebookFriendList = true;
		Environment.SetEnvironmentVariable("XEDIEN_GRAPH_URL", Server.Url);
		// the Facebook stand-in user belongs to no player left by another test
		lock (Server.Lock)
			foreach (GameServer.Player x in Server.Players.Where(x => x.FacebookId == FacebookAndroid.standInUserId))
				x.FacebookId = null;
	}

	public override void Dispose()
	{
		FacebookAndroid.Reset();
		Environment.SetEnvironmentVariable("XEDIEN_GRAPH_URL", Server.Url);
		base.Dispose();
	}

	static string Tag() { return Guid.NewGuid().ToString("N").Substring(0, 6); }

	static GameServer.Player Player(string name, long highscore = 0)
	{
		GameServer.Player p = Server.AddPlayer(null, null, name + Tag());
		p.Highscore = highscore;
		return p;
	}

	// The rows of the ranking viewport's list, top first.
	static T[] Rows<T>() where T : Component { return Lobby.Get<XepHangQuanLy>().GetComponentsInChildren<T>(); }

	static void Click(Component c, string child = null)
	{
		Assert.True(UICamera.Click(child == null ? c.gameObject : c.transform.FindChild(child).gameObject), "not clickable: " + c.name + "/" + child);
	}

	static int Reloads(Action act)
	{
		int loads = 0;
		Action<string> count = level => { if (level == "Nhaxe") loads++; };
		EngineHost.LevelLoaded += count;
		try { act(); }
		finally { EngineHost.LevelLoaded -= count; }
		return loads;
	}

	// J2 (Login level): the Facebook button opens the stand-in's session, the Graph "me" names its user,
	// LOGIN_FACEBOOK logs that player in and GET_USER_INFO loads the lobby.
	[Fact]
	public void FacebookLoginFromLoginLevelLoadsLobby()
	{
		GameServer.Player p = Player("Fb");
		p.FacebookId = FacebookAndroid.standInUserId;
		UICamera.Click(Levels.BuildLogin().transform.Find("LoginForm/FacebookBtn").gameObject);
		Until(() => Application.loadedLevelName == "Nhaxe");

		Assert.Equal(p.Uid, EGHttpResponse.instance.m_uid);
		Assert.Equal(p.DisplayName, EGHttpResponse.instance.m_GamerInfo.m_Name);
	}

	// J2 (lobby): the guest connects Facebook; the same account takes the Facebook id and the lobby reloads.
	[Fact]
	public void FacebookButtonInLobbyConnectsTheGuestAndReloads()
	{
		GameServer.Player me = null;
		BangDKChinh main = Lobby.Enter(Server, p => me = p);

		int loads = Reloads(() =>
		{
			Click(main.viewPortRank.facebookButton);
			Until(() => main == null && Lobby.Main != null);	// the lobby reloaded
		});

		Assert.Equal(1, loads);
		Assert.Equal(FacebookAndroid.standInUserId, me.FacebookId);
		Assert.Equal(me.Uid, EGHttpResponse.instance.m_uid);
		Assert.Equal(FacebookAndroid.standInUserId, EGHttpResponse.instance.m_GamerInfo.m_JalmedexID);
	}

	// A Graph reply with "error" ends the check: no game login, the loading mark stays up.
	[Fact]
	public void GraphErrorStopsFacebookLogin()
	{
		GameServer.Player me = null;
		BangDKChinh main = Lobby.Enter(Server, p => me = p);
		Environment.SetEnvironmentVariable("XEDIEN_GRAPH_URL", Server.Url + "other-app/");	// a Graph that does not know the token

		int loads = Reloads(() =>
		{
			Click(main.viewPortRank.facebookButton);
			Lobby.Settle();
		});

		Assert.Equal(0, loads);
		Assert.Null(me.FacebookId);
		Assert.True(main.viewPortRank.loadingMark.gameObject.activeSelf);
	}

	// J9: the home ranking asks GET_FRIEND_LIST on its first frame and again after an hour; rows are
	// sorted by score with the player among his friends.
	[Fact]
	public void FriendRankingSortsThePlayerAmongFriendsAndRefreshesHourly()
	{
		GameServer.Player me = null, top = Player("Top", 500), low = Player("Low", 100);
		Lobby.Enter(Server, p => { me = p; p.Highscore = 300; Server.MakeFriends(p, top); Server.MakeFriends(p, low); });

		Assert.Equal(new[] { top.DisplayName, me.DisplayName, low.DisplayName }, Rows<XepHangDV>().Select(r => r.nameLabel.text));
		Assert.Equal(new[] { "1", "2", "3" }, Rows<XepHangDV>().Select(r => r.rankLabel.text));
		Assert.True(Rows<XepHangDV>()[1].isMe);

		GameServer.Player late = Player("Late", 900);
		Server.MakeFriends(me, late);
		EngineHost.Frame(3601f);
		Lobby.Settle();

		Assert.Equal(new[] { late.DisplayName, top.DisplayName, me.DisplayName, low.DisplayName }, Rows<XepHangDV>().Select(r => r.nameLabel.text));
	}

	// J9: a ranking longer than its 20 rows reuses them as it scrolls; a fling past the end or back near the top
	// in one frame still fills the rows, and please mode scrolls down and back up.
	[Fact]
	public void LongRankingRefillsItsRowsWhenFlung()
	{
		Lobby.Enter(Server, p => { for (int i = 0; i < 30; i++) Server.MakeFriends(p, Player("F", 100 + i)); });
		XepHangQuanLy list = Lobby.Get<XepHangQuanLy>();
		Func<int, int[]> flingTo = row =>
		{
			list.transform.localPosition = new Vector3(0, 235f + row * 95, 0);
			EngineHost.Frame();
			return Rows<XepHangDV>().Select(r => int.Parse(r.rankLabel.text)).OrderBy(n => n).ToArray();
		};
		flingTo(10);
		Assert.Equal(Enumerable.Range(12, 20), flingTo(25));
		Assert.Equal(Enumerable.Range(1, 20), flingTo(2));

		list.isPleaseMode = true;
		flingTo(10);
		flingTo(5);
		Assert.DoesNotContain(EngineHost.Log, l => l.StartsWith("Exception"));
	}

	// J9: the world tab lists GET_WORLD_SCORE; a world player's invite button makes him a friend.
	[Fact]
	public void WorldTabListsPlayersAndInvitesOneAsFriend()
	{
		GameServer.Player me = null, star = Player("Star", 1000000000);
		BangDKChinh main = Lobby.Enter(Server, p => me = p);

		main.viewPortRank.SendMessage("OnViewWorldTab");
		Lobby.Settle();
		WorldDV[] rows = Rows<WorldDV>();
		Assert.Empty(Rows<XepHangDV>());
		Assert.Contains(rows, r => r.isMe && r.userName == me.DisplayName);

		Click(rows.First(r => r.userName == star.DisplayName), "InviteBtn");
		Assert.Equal(Lobby.Reads("Popup_ConfirmInviteFriend", star.DisplayName), Lobby.Answer());
		Lobby.Settle();

		Assert.Equal(Lobby.Reads("Popup_InviteFriendSuccess"), Lobby.Answer());
		Assert.Contains(star.Uid, me.Friends);
	}

	// J10: a friend's gift button sends SEND_TURN; the row then shows the 24-hour wait and the turn is in the
	// friend's mailbox.
	[Fact]
	public void GiftButtonSendsATurnToTheFriendsMailbox()
	{
		GameServer.Player me = null, friend = Player("Friend");
		Lobby.Enter(Server, p => { me = p; Server.MakeFriends(p, friend); });
		XepHangDV row = Rows<XepHangDV>().Single(r => !r.isMe);
		Assert.Equal(Lobby.Reads("XepHangDVTangLuot"), row.sendTurnLabel.text);
		Assert.False(Rows<XepHangDV>().Single(r => r.isMe).giftButton.isEnabled);

		Click(row, "GiftBtn");
		Lobby.Settle();

		Assert.Matches(@"^(24h:0|23h:59)'$", row.sendTurnLabel.text);
		Assert.False(row.giftButton.isEnabled);
		Assert.Single(friend.Mailbox, m => m.Type == 1 && m.Title == me.DisplayName);
	}

	// J11: the mailbox lists GET_MAIL_LIST; one gift is claimed, then every turn and item gift at once;
	// turns, gold and items follow USE_MAIL's reply and "NewMailCount" the list.
	[Fact]
	public void MailboxClaimsOneGiftThenAllGifts()
	{
		GameServer.Player me = null;
		BangDKChinh main = Lobby.Enter(Server, p =>
		{
			me = p;
			p.Turn = 3;
			p.Mailbox.Add(new GameServer.Mail { Mid = "t1", Type = 1, Title = "Bạn" });
			p.Mailbox.Add(new GameServer.Mail { Mid = "i1", Type = 2, Title = "Quà", Content = "PremiumOil", Item = "PremiumOil", Quantity = 2 });
			p.Mailbox.Add(new GameServer.Mail { Mid = "g1", Type = 2, Title = "Quà", Content = "Gold", Item = "Gold", Quantity = 500 });
			p.Mailbox.Add(new GameServer.Mail { Mid = "m1", Type = 0, Title = "Admin", Content = "Chào" });
		});

		Click(main, "MailBtn");
		Lobby.Settle();
		QuaTangDV[] rows = Rows<QuaTangDV>();
		Assert.Equal(new[] { Lobby.Reads("Mail_sendturn", "Bạn"), Lobby.Reads("Mail_gift", "Quà", Lobby.Reads("PremiumOil")),
			Lobby.Reads("Mail_gift", "Quà", Lobby.Reads("Mail_gift_gold")), Lobby.Reads("Mail_msg", "Admin", "Chào") }, rows.Select(r => r.m_Content.text));

		Click(rows[0], "GetBtn");
		Lobby.Settle();
		Assert.Equal(4, CBQuanLy.instance.tireCount);
		Assert.Equal(3, Rows<QuaTangDV>().Length);
		Assert.Equal("3", GameObject.Find("NewMailCount").GetComponent<UILabel>().text);

		Click(main.viewPortRank.getAllTurnBtn);
		Lobby.Settle();
		Assert.Equal(new[] { Lobby.Reads("Mail_msg", "Admin", "Chào") }, Rows<QuaTangDV>().Select(r => r.m_Content.text));
		Assert.Equal(2500, me.Gold);
		Assert.Equal(me.Gold, CBQuanLy.instance.myMoney);
		Assert.Equal(2, EGHttpResponse.instance.m_Inventory["PremiumOil"].m_iQuanlity);
		Assert.Equal("1", GameObject.Find("NewMailCount").GetComponent<UILabel>().text);
		Assert.Equal(new[] { "m1" }, me.Mailbox.Select(m => m.Mid));
	}

	// A car gift's row names the car its code begins with: CyanMiniVan_A is not MiniVan.
	[Fact]
	public void CarGiftRowNamesItsCar()
	{
		BangDKChinh main = Lobby.Enter(Server, p => p.Mailbox.Add(new GameServer.Mail { Mid = "c1", Type = 2, Title = "Quà", Content = "CyanMiniVan_A", Item = "CyanMiniVan_A", Quantity = 1 }));
		Click(main, "MailBtn");
		Lobby.Settle();
		Assert.Equal(Lobby.Reads("Mail_gift", "Quà", Lobby.Reads("CarName_CyanMiniVan")), Rows<QuaTangDV>().Single().m_Content.text);
	}

	// The server's gift setting: a new player's mailbox holds the gift; its row's GetBtn claims it (USE_MAIL) and the
	// gold follows the reply.
	[Fact]
	public void GiftSettingMailsANewPlayerGoldToClaim()
	{
		Server.Gift = "Gold*500";
		GameServer.Player me = null;
		BangDKChinh main = Lobby.Enter(Server, p => me = p);
		Click(main, "MailBtn");
		Lobby.Settle();
		QuaTangDV row = Rows<QuaTangDV>().Single();
		Assert.Equal("Gold", row.data.m_content);

		Click(row, "GetBtn");
		Lobby.Settle();
		Assert.Empty(me.Mailbox);
		Assert.Equal(2500, me.Gold);
		Assert.Equal(me.Gold, CBQuanLy.instance.myMoney);
	}

	// J12 (SMS): a device contact's invite sends the SMS; once the device reports it sent, SEND_PLAY_GAME_INVITE
	// counts it; the fifth invite checks the 5 reward and shows its popup.
	[Fact]
	public void SmsInviteCountsAndRewardsTheFifthInvite()
	{
		GameServer.Player me = null;
		EG.DeviceContacts.contacts = new[,] { { "An", "0912000001" } };
		BangDKChinh main = Lobby.Enter(Server, p => { me = p; for (int i = 0; i < 4; i++) p.Invited.Add("090000000" + i); });
		Click(main, "InviteBtn");
		main.viewPortRank.SendMessage("OnInviteSMSSearch");	// the device tab
		Lobby.Frames(2);

		Click(Rows<MoiBanDV>()[0], "InviteBtn");
		Assert.Equal(Lobby.Reads("PopupSendInviteSMS", "0912000001", "An"), Lobby.Answer());
		Lobby.Settle();

		Assert.Equal("0912000001", EG.SMSHelper.sent.Single().phone);
		Assert.Equal(Lobby.Reads("InviteReward5"), Lobby.Answer());
		Assert.Contains("0912000001", me.Invited);
		Assert.Equal(5, EGHttpResponse.instance.m_GamerInfo.m_iTotalInviteCount);
		Assert.True(main.viewPortRank.inviteReward.reward5_checked.activeSelf);
		Assert.False(main.viewPortRank.inviteReward.reward10_checked.activeSelf);
		Assert.Equal(3000, CBQuanLy.instance.myMoney);
	}

	// J34 + J12 (Facebook): with a Facebook session the lobby's friend-list refresh also gets the Facebook
	// friends: the one who plays is pushed (PUSH_FACEBOOK_FRIEND) and becomes a friend; the other is invited
	// through the "apprequests" dialog, and SEND_PLAY_GAME_INVITE counts it.
	[Fact]
	public void FacebookFriendsArePushedAndInvited()
	{
		string tag = Tag();
		GameServer.Player me = null, player = Player("FbPlayer");
		player.FacebookId = "3" + tag;
		FacebookAndroid.login();
		Facebook.instance.friends.Add(new Dictionary<string, object> { { "id", "2" + tag }, { "name", "Bạn Facebook" } });
		Facebook.instance.friends.Add(new Dictionary<string, object> { { "id", player.FacebookId }, { "name", "Người chơi" }, { "installed", true } });
		BangDKChinh main = Lobby.Enter(Server, p => me = p);

		Assert.Contains(player.Uid, me.Friends);
		Click(main, "InviteBtn");
		MoiBanFacebookDV[] rows = Rows<MoiBanFacebookDV>();
		Assert.Equal(new[] { "Bạn Facebook", "Người chơi" }, rows.Select(r => r.userId));
		Assert.False(rows[1].inviteButton.isEnabled);

		Click(rows[0], "InviteBtn");
		Assert.Equal(Lobby.Reads("Facebook_Invite_Confirm", "Bạn Facebook"), Lobby.Answer());
		Assert.Equal(Lobby.Reads("Facebook_Invite_Success"), Lobby.Answer());
		Lobby.Settle();

		Assert.Equal("apprequests", FacebookAndroid.dialogs.Single().Key);
		Assert.Contains("2" + tag, me.Invited);
		Assert.Equal(1, EGHttpResponse.instance.m_GamerInfo.m_iTotalInviteCount);
		Assert.False(rows[0].inviteButton.isEnabled);
	}

	// J13: the special pack's button takes today's trophies once; taken, the handler sends nothing more.
	[Fact]
	public void SpecialPackIsTakenOncePerDay()
	{
		GameServer.Player me = null;
		BangDKChinh main = Lobby.Enter(Server, p => { me = p; p.SpecialPack = true; p.SpecialPackEnd = Server.Now.Date.AddDays(30); });
		UIButton gem = main.viewPortRank.getGemButton;
		Assert.Equal("Nhận cúp", gem.transform.FindChild("Label").GetComponent<UILabel>().text);

		Click(gem);
		Lobby.Settle();

		Assert.Equal("Bạn đã nhận được 80 Cúp cho ngày hôm nay!", Lobby.Answer());
		Assert.Equal(100, me.Coin);
		Assert.Equal(me.Coin, EGHttpResponse.instance.m_GamerInfo.m_iCoin);
		Assert.False(gem.isEnabled);
		main.viewPortRank.SendMessage("OnGetGemButton");
		Assert.Null(DangTai.currentDangTai);
	}
}
