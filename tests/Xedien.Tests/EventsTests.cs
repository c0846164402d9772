using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Lobby;	// Click

public class EventsTests : GameTest
{
	public override void Dispose()
	{
		FacebookAndroid.Reset();
		base.Dispose();
	}

	static EGHttpResponseXedien Response { get { return EGHttpResponseXedien.instance; } }

	static UIButton Claim(GUIEventItem row, int quest) { return row.questItems[quest].buttonClaim; }

	static string ClaimText(GUIEventItem row, int quest) { return Claim(row, quest).transform.Find("Label").GetComponent<UILabel>().text; }

	// frames for this many seconds of game time, each waiting for the requests on their way
	static void Run(float seconds)
	{
		EngineHost.RunUntil(() => false, seconds);
	}

	static GameServer.Player Enter(bool facebook, Action<GameServer.Player> setup = null)
	{
		GameServer.Player p = null;
		if (facebook)
			FacebookAndroid.login();
		EG.DeviceContacts.myNumber = "0912345678";
		Lobby.Enter(Server, x => { p = x; x.Day = Server.Now.Date; x.FacebookId = facebook ? FacebookAndroid.standInUserId : null; if (setup != null) setup(x); });
		return p;
	}

	// the phone check board, as its lobby button shows it
	static XacThucPhone Phone()
	{
		Click(GameObject.Find("PhoneBtn"));
		return Lobby.Get<XacThucPhone>();
	}

	// J25: the event button lists the fixed gifts and the server's events with their progress; each claim goes
	// to its own request; a claimed quest leaves the list, one not reached stays disabled.
	[Fact]
	public void EventListShowsGiftsAndQuestsAndClaimsThem()
	{
		GameServer.Player p = Enter(true, x => { x.PaymentRewardState = 1; x.Counters[1][0] = 3; });	// 3 races today
		long gold = p.Gold;
		int coin = p.Coin;
		Click(GameObject.Find("GarageBtn"));						// the money bar is on screen
		Click(GameObject.Find("EventButton"));
		GUIEventList list = GUIEventList.instance;
		Assert.Equal(new[] { "QUÀ TẶNG", "ĐUA XE MỖI NGÀY", "TAY ĐUA CỪ KHÔI" }, list.items.Select(i => i.titleLabel.text));

		Click(list.items[0].titleBackground.gameObject);
		Assert.True(list.items[0].isOpened);
		Assert.Equal(new[] { "firstbuy", "firstfb" }, list.items[0].questItems.Select(q => q.itemId));
		Assert.Equal("Nhận thưởng", ClaimText(list.items[0], 1));
		Click(Claim(list.items[0], 1).gameObject);					// CLAIM_FACEBOOK_REWARD
		Assert.True(p.FacebookRewardClaimed);
		Assert.Equal(p.Coin, CBQuanLy.instance.myTrophy);			// the coin a purchase checks, at once
		Assert.Equal("Đã nhận", ClaimText(list.items[0], 1));
		Assert.False(Claim(list.items[0], 1).isEnabled);
		Click(Claim(list.items[0], 0).gameObject);					// FIRST_PAYMENT
		Assert.Equal("Chúc mừng bạn đã nhận phần thưởng thành công!", Lobby.Answer());
		Assert.Equal(2, p.PaymentRewardState);
		Assert.True(Response.m_Inventory.ContainsKey("MonsterTruck2_C"));

		Click(list.items[1].titleBackground.gameObject);
		Assert.Equal("1", list.items[1].questItems.Single().itemId);
		Click(Claim(list.items[1], 0).gameObject);					// CLAIM_EVENT_REWARD
		Assert.Equal(new[] { "QUÀ TẶNG", "TAY ĐUA CỪ KHÔI" }, list.items.Select(i => i.titleLabel.text));
		Assert.Equal("Chưa đủ", ClaimText(list.items[1], 0));		// no race of 5000 yet
		Assert.False(Claim(list.items[1], 0).isEnabled);
		Assert.Equal(gold + 10000 + 500, p.Gold);
		Assert.Equal(p.Gold, Response.m_GamerInfo.m_iGold);
		Assert.Equal(coin + 200, p.Coin);							// "200 cúp"
		Assert.Equal(p.Coin, Response.m_GamerInfo.m_iCoin);

		Click(list.buttonClose.gameObject);
		Assert.False(list.gameObject.activeSelf);
		Assert.DoesNotContain(EngineHost.Log, l => l.StartsWith("Exception") || l.StartsWith("Error"));
	}

	// Claiming the last event: the rebuilt list is shorter, its kept index selects nothing and rows still open.
	[Fact]
	public void ClaimingTheLastEventKeepsTheBoardWorking()
	{
		Enter(false, x => x.Counters[0][2] = 5000);					// a race of 5000
		Click(GameObject.Find("EventButton"));
		GUIEventList list = GUIEventList.instance;
		Click(list.items[2].titleBackground.gameObject);
		Click(Claim(list.items[2], 0).gameObject);					// CLAIM_EVENT_REWARD
		Assert.Equal(2, list.items.Count);
		Assert.Equal(-1, list.selectedIndex);
		Click(list.items[1].titleBackground.gameObject);
		Assert.True(list.items[1].isOpened);
		Assert.DoesNotContain(EngineHost.Log, l => l.StartsWith("Exception"));
	}

	// The first-payment board: claimable after the first paid card, its reward comes with FIRST_PAYMENT; the
	// board and the lobby's reward button go, the car given is in the garage and the gold on the money bar.
	[Fact]
	public void FirstPaymentBoardGivesTheReward()
	{
		GameServer.Player p = Enter(false, x => x.PaymentRewardState = 1);
		Click(GameObject.Find("GarageBtn"));
		GameObject board = BangDKChinh.phanThuongBoard;
		Click(GameObject.Find("reward_btn"));
		FirstPaymentRewardBoard b = board.GetComponent<FirstPaymentRewardBoard>();
		Assert.True(b.rewardBtn.isEnabled && !b.payBtn.gameObject.activeSelf);

		Click(b.rewardBtn.gameObject);
		Assert.Equal("Chúc mừng bạn đã nhận phần thưởng thành công!", Lobby.Answer());
		Assert.False(board.activeSelf);
		Assert.Null(GameObject.Find("reward_btn"));
		Assert.Equal(1, p.Item("MonsterTruck2_C"));
		Assert.True(ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.LoaiXe.MonsterTruck2).haveCar);
		Assert.Equal(p.Gold.ToString(), GameObject.Find("gold_label").GetComponent<UILabel>().text);
	}

	// the coin shop from the first-payment board's pay button, a phone card typed in; the serial sent
	static string SendCard(GameServer.Player p)
	{
		Click(GameObject.Find("reward_btn"));
		Click(GameObject.Find("PayBtn"));
		MuaXuScreen shop = MuaXuScreen.getThis;
		Click(shop.transform.Find("Main/NapBangThe").gameObject);
		Click(shop.transform.Find("NapThe/Pay3").gameObject);		// viettel
		string serial = Guid.NewGuid().ToString("N").Substring(0, 12);
		shop.cardSerialInput.text = serial;
		shop.cardPincodeInput.text = "123456789";
		Click(shop.transform.Find("NapThe/NapBtn").gameObject);
		Assert.Equal(Lobby.Reads("PopupNapTheResultUnknown"), Lobby.Answer());
		Assert.Null(MuaXuScreen.getThis);
		return serial;
	}

	// J22: a phone card goes to PAYMENT; system mail is asked every 10 s, 5 times; the vendor (billing) has not
	// paid, so no coin comes.
	[Fact]
	public void CardTopUpAsksFiveTimesAndGetsNoCoinFromAnUnpaidCard()
	{
		GameServer.Player p = Enter(true);
		int coin = p.Coin, checks = p.SystemMailChecks;
		string serial = SendCard(p);
		GameServer.Card card = Server.Cards.Single(c => c.Serial == serial);
		Assert.True(card.Owner == p && card.Vendor == 3 && card.Pincode == "123456789" && !card.Paid);

		Run(25);
		Assert.Equal(checks + 2, p.SystemMailChecks);
		Run(40);
		Assert.Equal(checks + 5, p.SystemMailChecks);
		Assert.Equal(coin, p.Coin);
		Assert.Equal(coin, CBQuanLy.instance.myTrophy);
	}

	// A card paid while the shop is still asking: the next ask brings the system mail and the coin, and the
	// asking stops.
	[Fact]
	public void PaidCardComesAsSystemMailAndStopsTheAsking()
	{
		GameServer.Player p = Enter(true);
		int coin = p.Coin, checks = p.SystemMailChecks;
		string serial = SendCard(p);
		Assert.True(Server.PayCard(serial, 50));

		Lobby.Until(() => Lobby.DialogText() != null, 15);
		Assert.Equal("Nạp thẻ thành công: bạn nhận được 50 Cúp.", Lobby.Answer());
		Assert.Equal(coin + 50, CBQuanLy.instance.myTrophy);
		Assert.Equal((coin + 50).ToString(), Lobby.Get<ThongTinTienBac>().label[1].text);
		Run(60);
		Assert.Equal(checks + 1, p.SystemMailChecks);
	}

	// The coin shop's own checks: a Facebook session, payment on, then serial, PIN (5-16) and a vendor; each
	// refusal is a dialog and no card is sent.
	[Theory]
	[InlineData(false, false, "", "", "", "Not_connect_facebook_warning")]
	[InlineData(true, true, "", "", "", "Popup_PaymentLocked")]
	[InlineData(true, false, "1234", "123456789", "Pay1", "PopupNapTheSerialEmpty")]
	[InlineData(true, false, "1234567890", "12345678901234567", "Pay1", "PopupNapTheCodeEmpty")]
	[InlineData(true, false, "1234567890", "123456789", null, "PopupNapTheVendorEmpty")]
	public void CoinShopRefusesLocally(bool facebook, bool locked, string serial, string pin, string vendor, string key)
	{
		GameServer.Player p = Enter(facebook, x => x.PaymentLocked = locked);
		int cards = Server.Cards.Count;
		Click(GameObject.Find("GarageBtn"));
		Click(GameObject.Find("TrophyBtn"));
		MuaXuScreen shop = MuaXuScreen.getThis;
		if (shop != null)
		{
			Click(shop.transform.Find("Main/NapBangThe").gameObject);
			if (vendor != null)
				Click(shop.transform.Find("NapThe/" + vendor).gameObject);
			shop.cardSerialInput.text = serial;
			shop.cardPincodeInput.text = pin;
			Click(shop.transform.Find("NapThe/NapBtn").gameObject);
		}
		Lobby.Frames(10);
		Assert.Equal(Lobby.Reads(key), Lobby.DialogText());
		Assert.Equal(cards, Server.Cards.Count);
	}

	// J30: the device's own number goes to SEND_MY_PHONE_NUM; the code the SMS carried (kept by the server)
	// goes back, and the reward comes with the money refresh.
	[Fact]
	public void PhoneCheckSendsTheNumberThenTheCodeAndRewards()
	{
		GameServer.Player p = Enter(false);
		XacThucPhone phone = Phone();
		Click(GameObject.Find("VerifyBtn"));
		Assert.Equal(Response.m_ContactsHelper.GetDeviceNumber(), phone.PhoneInput.text);
		Click(GameObject.Find("SendBtn"));
		Assert.Equal(Lobby.Reads("PopupSendPhoneNumSuccess"), Lobby.Answer());
		Assert.Equal(phone.PhoneInput.text, p.Phone);
		Assert.True(phone.ConfirmObj.activeSelf && !phone.SendObj.activeSelf);

		long gold = p.Gold;
		phone.CodeInput.text = p.SmsCode;
		Click(GameObject.Find("ConfirmBtn"));
		Assert.Equal(Lobby.Reads("PopupSendConfirmPhoneNumCodeSuccess"), Lobby.Answer());
		Assert.True(p.PhoneConfirmed);
		Assert.Equal(gold + 1000, p.Gold);
		Assert.Equal(p.Gold.ToString(), Lobby.Get<ThongTinTienBac>().label[0].text);
		Assert.True(phone.SearchObj.activeSelf && !phone.ConfirmObj.activeSelf);
	}

	// The phone board's search sends SEARCH_BY_DISPLAY_NAME with the text typed; the ranking lists the players
	// whose display name holds it.
	[Fact]
	public void PhoneBoardSearchListsMatchingPlayers()
	{
		string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
		string[] names = { "Mai" + tag, tag + "Lan" };
		Server.AddPlayer(null, null, names[0]);
		Server.AddPlayer(null, null, names[1]);
		Enter(false);
		Phone().SearchInput.text = tag.Substring(2);
		Click(GameObject.Find("SearchBtn"));
		Assert.Equal(names, Lobby.Get<XepHangQuanLy>().GetComponentsInChildren<WorldDV>().Select(r => r.userName));
	}

	// The board's checks: a number of 9-15 digits (a leading '+' allowed), a code of 4-5 digits.
	[Theory]
	[InlineData("09123456", null, "PopupPhoneInputInvalid")]
	[InlineData("0912x45678", null, "PopupPhoneInputInvalid")]
	[InlineData(null, "123", "PopupConfirmCodeInputInvalid")]
	[InlineData(null, "12a4", "PopupConfirmCodeInputInvalid")]
	public void PhoneCheckRefusesBadInputLocally(string number, string code, string key)
	{
		GameServer.Player p = Enter(false);
		XacThucPhone phone = Phone();
		Click(GameObject.Find("VerifyBtn"));
		if (number != null)
			phone.PhoneInput.text = number;
		Click(GameObject.Find("SendBtn"));
		if (code != null)
		{
			Lobby.Answer();
			phone.CodeInput.text = code;
			Click(GameObject.Find("ConfirmBtn"));
		}
		Assert.Equal(Lobby.Reads(key), Lobby.DialogText());
		Assert.Equal(number == null, p.Phone != null);
		Assert.False(p.PhoneConfirmed);
	}
}
