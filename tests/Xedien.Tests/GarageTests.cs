using System;
using UnityEngine;
using Xunit;

/// <summary>The garage (NhaXeScreen): choose, tune, class up and unlock cars; inventory and sale; sharing.</summary>
public class GarageTests : LobbyTest
{
	// The car's tuning items up to these levels.
	static void Tuned(GameServer.Player p, string car, int acc, int spd, int oil)
	{
		for (int i = 1; i <= 9; i++)
		{
			if (i <= acc) p.Items[car + "_acc_" + i] = 1;
			if (i <= spd) p.Items[car + "_spd_" + i] = 1;
			if (i <= oil) p.Items[car + "_oil_" + i] = 1;
		}
	}

	static ThongTinXe Car(CBQuanLy.LoaiXe car) { return ThongTinXeQuanLy.instance.GetThongTinXe(car); }

	static int Held(string item)
	{
		EGHttpResponse.ItemInfo i;
		return EGHttpResponseXedien.instance.m_Inventory.TryGetValue(item, out i) ? i.m_iQuanlity : 0;
	}

	// J14: the right arrow brings in the next owned car, which becomes the ride car; the garage's start button
	// races it, and the race start tells the server (SET_CUSTOM_INFO).
	[Fact]
	public void ChosenCarIsRaced()
	{
		GameServer.Player p = Enter();
		NhaXeScreen garage = Lobby.Open<NhaXeScreen>("GarageBtn");
		Lobby.Click(garage, "RightArrow");
		Until(() => CBQuanLy.instance.rideCar == CBQuanLy.LoaiXe.BH);
		Lobby.Click(garage, "GameStartBtn");
		Until(() => NguoiChoi.instance.isGameStart);
		Lobby.Settle();

		Assert.Equal(CBQuanLy.LoaiXe.BH, NguoiChoi.instance.carName);
		Assert.Equal("BH;Driver1;B", p.CustomInfo);
	}

	// J15: a tuning step buys "<car>_<class>_acc_<n>"; the levels are rebuilt from the inventory. The ninth
	// level of the last stat closes the board and turns the button into class-up.
	[Fact]
	public void TuningToLevelNineEndsInClassUp()
	{
		GameServer.Player p = Enter(x => Tuned(x, "PinkMiniVan_C", 8, 9, 9));
		NhaXeScreen garage = Lobby.Open<NhaXeScreen>("GarageBtn");
		Lobby.Click(garage, "UpgradeBtn");
		Lobby.Click(garage, "UpgradeBoard/TuneAccelBtn");
		Lobby.Settle();

		Assert.Equal(9, Car(CBQuanLy.LoaiXe.PinkMiniVan).accel);
		Assert.Equal(1, p.Item("PinkMiniVan_C_acc_9"));
		Assert.Equal(2000 - 760, p.Gold);
		Assert.Equal(p.Gold, CBQuanLy.instance.myMoney);
		Assert.Equal(NhaXeScreen.HamNut.LenDoi, garage.funcButton);
		Assert.False(garage.tuneAccelButton.isEnabled);
	}

	// J15: without the gold for the step, "GoldEmpty" offers the gold shop and nothing is bought.
	[Fact]
	public void TuningWithoutGoldOffersGoldShop()
	{
		GameServer.Player p = Enter(x => x.Gold = 50);
		NhaXeScreen garage = Lobby.Open<NhaXeScreen>("GarageBtn");
		Lobby.Click(garage, "UpgradeBtn");
		Lobby.Click(garage, "UpgradeBoard/TuneSpeedBtn");

		Assert.Equal(Lobby.Reads("GoldEmpty"), Lobby.Answer());
		Assert.NotNull(MuaVangScreen.getThis);
		Assert.Equal(50, p.Gold);
		Assert.Equal(0, p.Item("PinkMiniVan_C_spd_1"));
	}

	// J16: all three stats at 9 and the four B parts: UPGRADE_CAR makes the car class B; client and server
	// both take the parts.
	[Fact]
	public void ClassUpSpendsTheParts()
	{
		string[] parts = { "car_body_B", "car_engine_B", "car_tire_B", "car_chassis_B" };
		GameServer.Player p = Enter(x => { Tuned(x, "PinkMiniVan_C", 9, 9, 9); foreach (string k in parts) x.Items[k] = 1; });
		NhaXeScreen garage = Lobby.Open<NhaXeScreen>("GarageBtn");
		Lobby.Click(garage, "UpgradeBtn");
		Assert.Equal(Lobby.Reads("UpClass_Dialog"), Lobby.Answer());
		Lobby.Settle();

		Assert.Equal(CBQuanLy.CapDoXe.B, Car(CBQuanLy.LoaiXe.PinkMiniVan).classType);
		Assert.Equal(CBQuanLy.CapDoXe.B, NguoiChoi.instance.classType);
		Assert.Equal(new Color(0f, 234f / 255f, 1f), garage.sprite[0].color);	// the class-B colour on 0-1
		Assert.Equal(1, p.Item("PinkMiniVan_B"));
		foreach (string k in parts)
		{
			Assert.Equal(0, p.Item(k));
			Assert.Equal(0, Held(k));
		}
		Lobby.Click(garage.inventoryButton.gameObject);	// the parts used up have no row
		Assert.Null(garage.inventoryBoard.transform.Find("ItemList").Find("car_body_B"));
	}

	// J16: a missing part opens "ComponentEmpty", whose yes leads to the shop.
	[Fact]
	public void ClassUpWithoutPartsLeadsToShop()
	{
		GameServer.Player p = Enter(x => { Tuned(x, "PinkMiniVan_C", 9, 9, 9); x.Items["car_body_B"] = 1; });
		NhaXeScreen garage = Lobby.Open<NhaXeScreen>("GarageBtn");
		Lobby.Click(garage, "UpgradeBtn");
		Assert.Equal(Lobby.Reads("ComponentEmpty"), Lobby.Answer());

		Assert.Equal(CBQuanLy.Cuaso.MuaDoScreen, Lobby.Main.currentMenu);
		Assert.Equal(0, p.Item("PinkMiniVan_B"));
	}

	// J17: on the not-owned tab, enough parts unlock the car (UNLOCK_CAR); it becomes owned and ridden.
	[Fact]
	public void PartsUnlockTheCar()
	{
		GameServer.Player p = Enter(x => x.Items["CyanMiniVan_B_Part"] = 20);
		NhaXeScreen garage = Lobby.Open<NhaXeScreen>("GarageBtn");
		Lobby.Click(garage, "Tabs/TabNotHave");
		Assert.Equal(CBQuanLy.LoaiXe.CyanMiniVan, CBQuanLy.instance.carName);
		Lobby.Click(garage, "BuyBtn");
		Assert.Equal(Lobby.Reads("BuyCar_Dialog", Lobby.Reads("CarName_CyanMiniVan")), Lobby.Answer());
		Lobby.Settle();

		Assert.Equal(1, p.Item("CyanMiniVan_B"));
		Assert.Equal(0, p.Item("CyanMiniVan_B_Part"));
		Assert.True(Car(CBQuanLy.LoaiXe.CyanMiniVan).haveCar);
		Assert.Equal(CBQuanLy.LoaiXe.CyanMiniVan, CBQuanLy.instance.rideCar);
	}

	// J17: too few parts: "PartEmpty", and nothing is sent.
	[Fact]
	public void TooFewPartsOpenPartEmpty()
	{
		GameServer.Player p = Enter(x => x.Items["CyanMiniVan_B_Part"] = 19);
		NhaXeScreen garage = Lobby.Open<NhaXeScreen>("GarageBtn");
		Lobby.Click(garage, "Tabs/TabNotHave");
		Lobby.Click(garage, "BuyBtn");
		Assert.Equal(Lobby.Reads("PartEmpty"), Lobby.Answer(false));
		Lobby.Settle();

		Assert.Equal(19, p.Item("CyanMiniVan_B_Part"));
		Assert.False(Car(CBQuanLy.LoaiXe.CyanMiniVan).haveCar);
	}

	// J24: the inventory lays a row per held item; a row's sell opens the quantity board (the number submitted is clamped to the count held);
	// its sell and the dialog's OK send SELL_ITEM, and WaitForSellItem sets the count and the gold and lays the rows
	// again. The rest sold, the row goes, and the lobby entered again has no stale sale on its board.
	[Fact]
	public void SellFromInventory()
	{
		GameServer.Player p = Enter(x => x.Items["PremiumOil"] = 5);
		NhaXeScreen garage = Lobby.Open<NhaXeScreen>("GarageBtn");
		Lobby.Click(garage.inventoryButton.gameObject);
		Lobby.Click(garage, "InventoryBoard/ItemList/PremiumOil/SellBtn");
		SellItemConfirmBoard board = Lobby.Get<SellItemConfirmBoard>();
		Lobby.Type(board.number, "9");
		Assert.Equal("5", board.number.text);
		Lobby.Type(board.number, "3");
		Assert.Equal("= 300", board.totalPrice.text);
		Lobby.Click(board, "SellBtn");
		Lobby.Answer();
		Lobby.Settle();

		Assert.Equal(2, p.Item("PremiumOil"));
		Assert.Equal(2300, p.Gold);
		Transform list = garage.inventoryBoard.transform.Find("ItemList");
		Assert.Equal("2", list.Find("PremiumOil").GetComponent<ItemDV>().countLabel.text);
		Assert.Equal("2300", GameObject.Find("gold_label").GetComponent<UILabel>().text);

		Lobby.Click(garage, "InventoryBoard/ItemList/PremiumOil/SellBtn");
		Lobby.Type(board.number, "2");
		Lobby.Click(board, "SellBtn");
		Lobby.Answer();
		Lobby.Settle();
		Assert.Equal(0, p.Item("PremiumOil"));
		Assert.Null(list.Find("PremiumOil"));
		Enter();
	}

	// J26: the garage's share: the first press signs in, the second captures the screen; the preview's share
	// posts the JPG through Facebook, then SHARE_FACEBOOK counts it on the server.
	[Fact]
	public void ShareGarageOnFacebook()
	{
		GameServer.Player p = Enter();
		NhaXeScreen garage = Lobby.Open<NhaXeScreen>("GarageBtn");
		Lobby.Click(garage, "ShareFacebookBtn");
		Assert.True(FacebookAndroid.isSessionValid());
		Lobby.Click(garage, "ShareFacebookBtn");
		Until(() => garage.screenShotBoard.activeSelf);
		Assert.Contains("publish_actions", FacebookAndroid.publishPermissions);
		Lobby.Click(garage, "ScreenShotBoard/ShareFinishBtn");
		Assert.Equal(Lobby.Reads("Facebook_Share_Success"), Lobby.Answer());
		Lobby.Settle();

		Assert.Equal(new[] { "" }, Facebook.instance.posts);	// the comment left as its placeholder: no caption
		Assert.False(garage.screenShotBoard.activeSelf);
		Assert.Equal(1, p.Counters[1][11]);	// the day's "sharefacebook" counter
	}
}
