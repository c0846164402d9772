/*
 * Runs the database screen's buttons in order against the game server: register a second demo
 * account, log in as demo_player1, fetch friends, send a turn, read and use a mail, then clear and
 * rebuild the shop. Each step is a SendMessage followed by Until on the server or response state
 * it should change. The shop is copied first and put back in finally, because clearing and
 * rebuilding it would otherwise leave it changed for later tests.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class AdminTests : GameTest
{
	// J33: the admin screen's buttons against the stand-in server; the shop it clears is put back.
	[Fact]
	public void AdminScreenRegistersLogsInReadsMailAndRebuildsTheShop()
	{
		Dictionary<string, GameServer.ShopItem> shop;
		// MemberwiseClone is protected, so it is called through reflection to make a shallow copy
		// of each ShopItem, and the saved shop doesn't share objects with the one the screen
		// changes.
		MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance);
		lock (Server.Lock)
			shop = Server.Shop.ToDictionary(kv => kv.Key, kv => (GameServer.ShopItem)clone.Invoke(kv.Value, null));
		try
		{
			// Reused if an earlier test already created demo_player1.
			GameServer.Player demo = Server.FindPlayer("demo_player1") ?? Server.AddPlayer("demo_player1", "PASSWORD_PLACEHOLDER");
			GameServer.Player friend = Server.AddPlayer("admin_friend", "secret", "Bạn Admin");
			Server.MakeFriends(demo, friend);
			lock (Server.Lock)
				demo.Mailbox.Add(new GameServer.Mail { Mid = "7", Type = 1, Title = "Bạn Admin" });
			// turns is 3; using the mail adds one turn, so both the server and the response must
			// then show 4.
			int turns = demo.Turn = 3;
			DatabaseScreen screen = Levels.BuildDatabase();
			EGHttpResponseXedien response = EGHttpResponseXedien.instance;

			screen.SendMessage("OnRegAccClick");
			Until(() => Server.FindPlayer("demo_player2") != null);

			screen.SendMessage("OnLoginClick");
			Until(() => response.m_GamerInfo.m_uid == demo.Uid && DangTai.currentDangTai == null);
			screen.SendMessage("OnGetFriendListClick");
			Until(() => response.m_PlayGameFriend.ContainsKey("admin_friend"));
			screen.SendMessage("OnSendTurnClick");
			// A sent turn arrives as a mail of Type 1 in the friend's mailbox.
			Until(() => { lock (Server.Lock) return friend.Mailbox.Any(m => m.Type == 1); });
			screen.SendMessage("OnGetMailListClick");
			Until(() => response.m_Mailbox.ContainsKey("7"));
			screen.SendMessage("OnUseMailClick");
			// Using mail "7" empties the client's mailbox and adds the turn that mail carried.
			Until(() => response.m_Mailbox.Count == 0);
			Assert.Equal(turns + 1, demo.Turn);
			Assert.Equal(turns + 1, response.m_GamerInfo.m_iTurn);

			screen.SendMessage("OnClearBtnClick");
			Until(() => { lock (Server.Lock) return Server.Shop.Count == 0; });
			screen.SendMessage("OnAddItemBtnClick");
			// 29 priced cars' parts, and 27 tuning entries for each of the 31 cars
			Until(() => { lock (Server.Lock) return Server.Shop.Count == 29 + 31 * 27; });
			lock (Server.Lock)
			{
				Assert.Equal(15000, Server.Shop["BMW_A_Part"].Gold);
				Assert.Equal(120, Server.Shop["Gallardo_S_Part"].Coin);
				Assert.False(Server.Shop.ContainsKey("PinkMiniVan_C_Part"));
				Assert.Equal(100, Server.Shop["PinkMiniVan_C_acc_1"].Gold);
				Assert.Equal("tuning", Server.Shop["BMW_A_spd_9"].Kind);
				Assert.Equal(8670, Server.Shop["BMW_A_spd_9"].Gold);
			}
		}
		finally
		{
			lock (Server.Lock)
			{
				// The same dictionary is cleared and refilled with the saved copies rather than
				// replaced.
				Server.Shop.Clear();
				foreach (KeyValuePair<string, GameServer.ShopItem> kv in shop)
					Server.Shop[kv.Key] = kv.Value;
			}
		}
	}
}
