using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The shops: items (MuaDoScreen), drivers (LaiXeDV), turns (ShopTurn), gold (ShopGold), chests.</summary>
public class ShopTests : LobbyTest
{
	static int Held(string item)
	{
		EGHttpResponse.ItemInfo i;
		return EGHttpResponseXedien.instance.m_Inventory.TryGetValue(item, out i) ? i.m_iQuanlity : 0;
	}

	static string Text(GameObject root, string path) { return root.transform.Find(path).GetComponent<UILabel>().text; }

	// J18: the ToolBox is bought (BUY_ITEM) and grants one random bonus item for the next race, named under the car.
	[Fact]
	public void ToolBoxGrantsBonusItem()
	{
		GameServer.Player p = Enter();
		MuaDoScreen shop = Lobby.Open<MuaDoScreen>("ShopBtn");
		Lobby.Click(shop, "Items/CheckToolBox");
		Assert.Equal("500", Text(shop.gameObject, "cost_label"));
		Lobby.Click(shop, "BuyBtn");
		Lobby.Settle();

		Assert.Equal(1, p.Item("ToolBox"));
		Assert.Equal(1500, p.Gold);
		Assert.Equal(1500, CBQuanLy.instance.myMoney);
		Assert.Equal("1", Text(shop.gameObject, "ToolboxCount"));
		CBQuanLy.ItemInfo items = CBQuanLy.instance.itemInfo;
		Assert.Equal(1, Enumerable.Range(0, 4).Count(i => items.GetItemCount(CBQuanLy.MaVatPham.TB_PremiumOil + i) == 1));
		Assert.Equal(1f, Lobby.Main.viewPortCar.label[2].alpha);
	}

	// J18: at 9 owned the buy button is off; the ninth Booster turns it off.
	[Fact]
	public void NoMoreThanNineOfAnItem()
	{
		GameServer.Player p = Enter(x => { x.Items["PremiumOil"] = 9; x.Items["Booster"] = 8; });
		MuaDoScreen shop = Lobby.Open<MuaDoScreen>("ShopBtn");
		Assert.False(shop.buyButton.isEnabled);
		Lobby.Click(shop, "Items/CheckBooster");
		Lobby.Click(shop, "BuyBtn");
		Lobby.Settle();

		Assert.Equal(9, p.Item("Booster"));
		Assert.Equal("9", Text(shop.gameObject, "BoosterCount"));
		Assert.False(shop.buyButton.isEnabled);
	}

	// J19: a driver not owned is bought with trophies (BUY_ITEM) and chosen; an owned one is chosen at once. The
	// choice goes to the server (SET_CUSTOM_INFO) and to the player car, whose race applies its ability.
	[Fact]
	public void BuyAndChooseDriver()
	{
		GameServer.Player p = Enter();
		Lobby.Open<LaiXeScreen>("DriverBtn");
		LaiXeDV list = GameObject.Find("DriverList").GetComponent<LaiXeDV>();
		Lobby.Click(list, "Driver2");
		Assert.Equal(Lobby.Reads("BuyDriver_Dialog", Lobby.Reads("Driver2_name")), Lobby.Answer());
		Lobby.Settle();

		Assert.Equal(1, p.Item("Driver2"));
		Assert.Equal(10, p.Coin);
		Assert.Equal("PinkMiniVan;Driver2;C", p.CustomInfo);
		Assert.Equal(CBQuanLy.LoaiLaiXe.Driver2, NguoiChoi.instance.driverType);
		Assert.Equal(0f, list.driverCheck[1].alpha);

		Lobby.Click(list, "Driver1");
		Lobby.Settle();
		Assert.Equal("PinkMiniVan;Driver1;C", p.CustomInfo);
		Assert.Equal(CBQuanLy.LoaiLaiXe.Driver1, NguoiChoi.instance.driverType);
	}

	// J20: out of turns, the garage's start offers the turn shop ("TireEmtpy"); a pack costs trophies (BUY_ITEM
	// "TurnPack5") and the turns show on the start button.
	[Fact]
	public void BuyTurnsWhenOutOfTurns()
	{
		GameServer.Player p = Enter(x => x.Turn = 0);
		NhaXeScreen garage = Lobby.Open<NhaXeScreen>("GarageBtn");
		Lobby.Click(garage, "GameStartBtn");
		Assert.Equal(Lobby.Reads("TireEmtpy"), Lobby.Answer());
		GameObject shop = GameObject.Find("ShopTurn");
		Assert.Equal("5", Text(shop, "Turn1/Gold1Cost"));
		Lobby.Click(shop.transform, "Turn1");
		Assert.Equal(Lobby.Reads("Popup_BuyTurn", 5, 5), Lobby.Answer());
		Assert.Equal(Lobby.Reads("Popup_BuyTurnComplete", 5), Lobby.Answer());

		Assert.Equal(5, p.Turn);
		Assert.Equal(15, p.Coin);
		Assert.Equal(5, CBQuanLy.instance.tireCount);
		Assert.Equal("x5", Text(garage.gameObject, "GameStartBtn/GameStartTireCount"));
		Assert.Null(GameObject.Find("ShopTurn"));
	}

	// J21: gold for trophies (RECEIVE_GOLD): the day's fourth claim costs (3-1)*2 = 4 trophies and gives 500
	// gold; the price of the next one shows.
	[Fact]
	public void GoldForRisingTrophies()
	{
		GameServer.Player p = Enter(x => { x.Day = Server.Now.Date; x.ReceiveGoldCount = 3; });
		Lobby.Open<MuaDoScreen>("ShopBtn");
		Lobby.Click(Lobby.Main.moneyInfo, "GoldBtn");
		GameObject shop = GameObject.Find("ShopGold");
		Assert.Equal("4", Text(shop, "Gold1Btn/BuyGoldCost"));
		Lobby.Click(shop.transform, "Gold1Btn");
		Assert.Equal(Lobby.Reads("Popup_BuyGold", 4, 500), Lobby.Answer());
		Assert.Equal(Lobby.Reads("Popup_BuyGoldComplete", 500), Lobby.Answer());

		Assert.Equal(2500, p.Gold);
		Assert.Equal(16, p.Coin);
		Assert.Equal(4, p.ReceiveGoldCount);
		Assert.Equal(2500, CBQuanLy.instance.myMoney);
		Assert.Equal(16, CBQuanLy.instance.myTrophy);
		Assert.Equal("6", Text(shop, "Gold1Btn/BuyGoldCost"));
		Assert.Equal("Đã nhận 4 lượt", Text(shop, "ReceiveCount"));
	}

	// J23: the chest board's buy pays for a chest (BUY_ITEM), which goes to the inventory; its row's use opens it
	// (USE_BOX): the one-chest board shows what came out, the inventory follows on both sides, and the board's
	// close goes back to the inventory.
	[Fact]
	public void BoughtChestOpensFromInventory()
	{
		GameServer.Player p = Enter();
		MuaDoScreen shop = Lobby.Open<MuaDoScreen>("ShopBtn");
		Lobby.Click(shop, "ChestBtn");
		GUIChest golden = Lobby.Get<BangMuaRuong>().chests.First(c => c.data.m_Name == "Golden_Chest");
		Assert.Equal("10", golden.labelGold.text);
		Lobby.Click(golden, "ButtonOpen");
		Lobby.Settle();
		Assert.Equal(10, p.Coin);
		Assert.Equal(10, CBQuanLy.instance.myTrophy);
		Assert.Equal(1, Held("Golden_Chest"));

		NhaXeScreen garage = Lobby.Open<NhaXeScreen>("GarageBtn");
		Lobby.Click(garage.inventoryButton.gameObject);
		Lobby.Click(garage, "InventoryBoard/ItemList/Golden_Chest/UseBtn");
		Lobby.Settle();
		BangMoRuong board = BangDKChinh.mo1ChestBoard.GetComponent<BangMoRuong>();
		Assert.True(board.gameObject.activeSelf);
		Assert.Equal(new[] { "Turbo" }, board.itemName);
		Assert.Equal(1, board.m_bGoldChest);
		Assert.Equal(0, p.Item("Golden_Chest"));
		Assert.Equal(3, p.Item("Turbo"));
		Assert.Equal(3, Held("Turbo"));
		Lobby.Click(board, "ExitBtn");
		Assert.False(board.gameObject.activeSelf);
		Assert.True(garage.inventoryBoard.activeSelf);
		Lobby.Frames(1);
		Assert.Null(garage.inventoryBoard.transform.Find("ItemList/Golden_Chest"));
	}

	// J23: ten chests at once open on the ten-chest board, as gold chests.
	[Fact]
	public void ComboOpensTenChests()
	{
		GameServer.Player p = Enter(x => x.Items["Combo_Golden_Chest"] = 1);
		NhaXeScreen garage = Lobby.Open<NhaXeScreen>("GarageBtn");
		Lobby.Click(garage, "InventoryBtn");
		garage.inventoryBoard.transform.Find("ItemList").SendMessage("OnUseBox", "Combo_Golden_Chest");
		Lobby.Settle();

		BangMoRuong board = BangDKChinh.mo10ChestBoard.GetComponent<BangMoRuong>();
		Assert.True(board.gameObject.activeSelf);
		Assert.Equal(10, board.itemName.Length);
		Assert.Equal(1, board.m_bGoldChest);
		Assert.Equal(0, p.Item("Combo_Golden_Chest"));
		Assert.Equal(p.Item("Turbo"), Held("Turbo"));
	}

	// J23: a chest the player holds is used from the inventory (USE_BOX); a car whose class or a higher one is
	// owned comes as its parts (the drawn car's price in parts), on both sides.
	[Fact]
	public void HeldChestGivesPartsForOwnedCar()
	{
		GameServer.Player p = Enter(x => { x.Items["CyanMiniVan_A"] = 1; x.Items["Event_Car_Chest"] = 1; });
		NhaXeScreen garage = Lobby.Open<NhaXeScreen>("GarageBtn");
		Lobby.Click(garage, "InventoryBtn");
		garage.inventoryBoard.transform.Find("ItemList").SendMessage("OnUseBox", "Event_Car_Chest");
		Lobby.Settle();

		Assert.Equal(new[] { "CyanMiniVan_B" }, BangDKChinh.mo1ChestBoard.GetComponent<BangMoRuong>().itemName);
		Assert.Equal(0, p.Item("Event_Car_Chest"));
		Assert.Equal(0, p.Item("CyanMiniVan_B"));
		Assert.Equal(20, p.Item("CyanMiniVan_B_Part"));
		Assert.Equal(20, Held("CyanMiniVan_B_Part"));
		Assert.False(EGHttpResponseXedien.instance.m_Inventory.ContainsKey("CyanMiniVan_B"));
	}
}
