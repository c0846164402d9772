/*
 * Item shop screen. Each checkbox handler sets itemType and then selectItem, whose setter fills
 * the icon, name, description and price from the server shop table and re-checks the buy button.
 * On show, Visible resets the selection to PremiumOil and finds the item the toolbox last granted.
 * It then either refreshes counts or shows a loading indicator if the item list needs syncing.
 * OnBuyItem sends Gold and Xu to their own screens; for other items it checks money and sends a
 * buy request. OnBuyItemComplete grants a random toolbox item and refreshes the counts and button.
 */
using UnityEngine;
using System;

public class MuaDoScreen : PhienTP
{
	public DichThuatQuanLy	local;

    public NhinXeScreen viewPortCar;
    public ThongTinTienBac moneyInfo;
    public BangDKChinh mainMenu;
	public BangLopXe	tireBoard;

	public UISprite[]		sprite;
    public UICheckbox[] checkBox;
    public UIButton buyButton;
    public UISprite buyButtonSprite;
    public bool bToolBoxBuy;
	
	public enum GiaMuaDo
	{
		/// <summary>
		/// Leading zeros do not make C# literals octal, so PremiumOil is 900 and Turbo is 300.
		/// </summary>
		PremiumOil = 0900,
		Booster = 0800,
		Turbo = 0300,
		ToolBox = 0600,
		DauTrau = 1000,
		LastOil = 1500,
		FrontSensor = 0700,
	};

	public enum LoaiAnh
	{
		SelectItem,
	};
	
	/// <summary>
	/// Each count property writes both its label and the shared item info, while the getter reads
	/// only the item info, so the label changes only through the setter.
	/// </summary>
	public int premiumOil
	{
		set
		{
			int	tVal = value;
			local.SetLabel("OilCount", tVal.ToString());
			CBQuanLy.instance.itemInfo.SetItemCount(CBQuanLy.MaVatPham.PremiumOil, tVal);
		}
		get
		{
			return	CBQuanLy.instance.itemInfo.GetItemCount(CBQuanLy.MaVatPham.PremiumOil);
		}
	}

	public int booster
	{
		set
		{
			int	tVal = value;
			local.SetLabel("BoosterCount", tVal.ToString());
			CBQuanLy.instance.itemInfo.SetItemCount(CBQuanLy.MaVatPham.Booster, tVal);
		}
		get
		{
			return	CBQuanLy.instance.itemInfo.GetItemCount(CBQuanLy.MaVatPham.Booster);
		}
	}

	public int turbo
	{
		set
		{
			int	tVal = value;
			local.SetLabel("TurboCount", tVal.ToString());
			CBQuanLy.instance.itemInfo.SetItemCount(CBQuanLy.MaVatPham.Turbo, tVal);
		}
		get
		{
			return	CBQuanLy.instance.itemInfo.GetItemCount(CBQuanLy.MaVatPham.Turbo);
		}
	}

	public int toolbox
	{
		set
		{
			// The toolbox count is held to 0 or 1: a value of 3 becomes 1, and -2 becomes 0.
			int	tVal = Mathf.Clamp(value, 0, 1);
			local.SetLabel("ToolboxCount", tVal.ToString());
			CBQuanLy.instance.itemInfo.SetItemCount(CBQuanLy.MaVatPham.ToolBox, tVal);
		}
		get
		{
			return	CBQuanLy.instance.itemInfo.GetItemCount(CBQuanLy.MaVatPham.ToolBox);
		}
	}
	
	public int dauTrau
	{
		set
		{
			int	tVal = value;
			local.SetLabel("DauTrauCount", tVal.ToString());
			CBQuanLy.instance.itemInfo.SetItemCount(CBQuanLy.MaVatPham.DauTrau, tVal);
		}
		get
		{
			return	CBQuanLy.instance.itemInfo.GetItemCount(CBQuanLy.MaVatPham.DauTrau);
		}
	}
	
	public int lastOil
	{
		set
		{
			int	tVal = value;
			local.SetLabel("LastOilCount", tVal.ToString());
			CBQuanLy.instance.itemInfo.SetItemCount(CBQuanLy.MaVatPham.LastOil, tVal);
		}
		get
		{
			return	CBQuanLy.instance.itemInfo.GetItemCount(CBQuanLy.MaVatPham.LastOil);
		}
	}
	
	public int frontSensor
	{
		set
		{
			int	tVal = value;
			local.SetLabel("FrontSensorCount", tVal.ToString());
			CBQuanLy.instance.itemInfo.SetItemCount(CBQuanLy.MaVatPham.FrontSensor, tVal);
		}
		get
		{
			return	CBQuanLy.instance.itemInfo.GetItemCount(CBQuanLy.MaVatPham.FrontSensor);
		}
	}
	
	
	public string itemName
	{
		set
		{
			local.SetLocalize("item_label", value);
		}
	}

	public string itemComment
	{
		set
		{
			local.SetLocalize("item_desc", value);
		}
	}

	int _itemCost;
	public int itemCost
	{
		set
		{
			 _itemCost	= value;
			// -1 marks an item not sold for gold and is shown as "---"; the Gold and Xu entries
			// use it.
			if (_itemCost == -1)
			{
				local.SetLabel("cost_label", "---");
			}
			else
			{
				local.SetLabel("cost_label", _itemCost.ToString());
			}
		}
		get { return _itemCost; }
	}

    public CBQuanLy.LoaiVatPham itemType = CBQuanLy.LoaiVatPham.PremiumOil;
	/// <summary>
	/// MAX_MA_VAT_PHAM means no toolbox grant has been recorded.
	/// </summary>
	CBQuanLy.MaVatPham		getToolBoxItemNo = CBQuanLy.MaVatPham.MAX_MA_VAT_PHAM;	// 툴박스로 받은 아이템 번호

	public CBQuanLy.LoaiVatPham	selectItem
	{
		set
		{
			// The icon is shown first; only the MAX_LOAI_VAT_PHAM case hides it again.
			NGUITools.SetActiveSelf(sprite[0].gameObject, true);

			switch(value)
			{
			case CBQuanLy.LoaiVatPham.PremiumOil:
				sprite[0].spriteName = "Cua_hang_21";
				itemName = "PremiumOil";
				itemComment = "PremiumOil_Desc";
				// The price comes from the server's shop table, keyed by the item's name.
				itemCost = EGHttpResponseXedien.instance.m_ShopInfo["PremiumOil"].m_iBuyGold;
				break;
				
			case CBQuanLy.LoaiVatPham.Booster:
				sprite[0].spriteName = "Cua_hang_23";
				itemName = "Booster";
				itemComment = "Booster_desc";
				itemCost = EGHttpResponseXedien.instance.m_ShopInfo["Booster"].m_iBuyGold;
				break;
				
			case CBQuanLy.LoaiVatPham.FrontSensor:
				sprite[0].spriteName = "Cua_hang_48";
				itemName = "FrontSensor";
				itemComment = "FrontSensor_desc";
				itemCost = EGHttpResponseXedien.instance.m_ShopInfo["FrontSensor"].m_iBuyGold;
				break;
				
			case CBQuanLy.LoaiVatPham.ToolBox:
				sprite[0].spriteName = "Cua_hang_32";
				itemName = "ToolBox";
				itemComment = "ToolBox_desc";
				itemCost = EGHttpResponseXedien.instance.m_ShopInfo["ToolBox"].m_iBuyGold;
				break;
				
			case CBQuanLy.LoaiVatPham.DauTrau:
				sprite[0].spriteName = "Cua_hang_33";
				itemName = "DauTrau";
				itemComment = "DauTrau_desc";
				itemCost = EGHttpResponseXedien.instance.m_ShopInfo["DauTrau"].m_iBuyGold;
				break;
				
			case CBQuanLy.LoaiVatPham.LastOil:
				sprite[0].spriteName = "Cua_hang_34";
				itemName = "LastOil";
				itemComment = "LastOil_desc";
				itemCost = EGHttpResponseXedien.instance.m_ShopInfo["LastOil"].m_iBuyGold;
				break;
				
			case CBQuanLy.LoaiVatPham.Turbo:
				sprite[0].spriteName = "Cua_hang_25";
				itemName = "Turbo";
				itemComment = "Turbo_desc";
				itemCost = EGHttpResponseXedien.instance.m_ShopInfo["Turbo"].m_iBuyGold;
				break;
				
			case CBQuanLy.LoaiVatPham.Gold:
				sprite[0].spriteName = "Cua_hang_49";
				itemName = "BuyGold";
				itemComment = "BuyGold_desc";
				itemCost = -1;
				break;				
				
			case CBQuanLy.LoaiVatPham.Xu:
				sprite[0].spriteName = "Cua_hang_50";
				itemName = "BuyCoin";
				itemComment = "BuyCoin_desc";
				itemCost = -1;
				break;
				
			// MAX_LOAI_VAT_PHAM empties the panel: hidden icon, EmptyKey text and cost 0.
			case CBQuanLy.LoaiVatPham.MAX_LOAI_VAT_PHAM:
				NGUITools.SetActiveSelf(sprite[0].gameObject, false);
				itemName = "EmptyKey";
				itemComment = "EmptyKey";
				itemCost = 0;
				break;
			}
			
			Debug.Log("[selectItem : " + itemType);
			// Checks itemType rather than the value given, so callers set itemType first, as every
			// handler here does.
			CheckBuy(itemType, itemCost);
		}
	}

	protected override void Awake()
	{
		base.Awake();
	}

	void Start()
	{
	}

	void Update()
	{
		// Runs the handler for the current phase each frame; Create and Init advance the phase to
		// Process.
		phaseProc[(int)phase]();
	}
	
	public override void Create()
	{
		phase = LoaiPhine.Init;
	}
	public override void Init()
	{
		phase = LoaiPhine.Process;
	}
	public override void Process()
	{
	}

    public override void Visible(bool flag)
    {
		NGUITools.SetActive(gameObject, flag);

		// The localization helper is taken from this GameObject and initialised the first time the
		// screen is shown without one assigned.
		if (local == null)
		{
			local = GetComponent<DichThuatQuanLy>();
			local.Init();
		}

		// 보드판 제거
		NGUITools.SetActive(tireBoard.gameObject, false);

		viewPortCar.Init(NhinXeScreen.CheDoNhin.Shop);
		moneyInfo.Init(flag);
		mainMenu.VisibleOptionButton(false);

		if (flag)
		{
			itemType	= CBQuanLy.LoaiVatPham.PremiumOil;
			// The setter refreshes the panel and buy button from itemType, which is set on the
			// line just above.
			selectItem	= CBQuanLy.LoaiVatPham.PremiumOil;

			foreach(UICheckbox tCheckBox in checkBox)
			{
				tCheckBox.isChecked = false;
			}
			// The first checkbox is checked to match the PremiumOil selection, so checkBox[0] is
			// expected to be that option.
			checkBox[0].isChecked = true;

			CBQuanLy.ItemInfo	tInfo = CBQuanLy.instance.itemInfo;

			// Scans the six codes starting at TB_PremiumOil and keeps the last one owned, which is the item
			// the toolbox gave earlier.
			for (int rItemIndex = 0; tInfo != null && rItemIndex < 6; rItemIndex++)
			{
				if (tInfo.GetItemCount(CBQuanLy.MaVatPham.TB_PremiumOil + rItemIndex) >= 1)
				{
					// getToolBoxItemNo is not cleared before the scan, so if no code is owned it
					// keeps its earlier value.
					getToolBoxItemNo = CBQuanLy.MaVatPham.TB_PremiumOil + rItemIndex;
				}
			}

			Debug.Log("////////////////////////////////getToolBoxItemNo : " + getToolBoxItemNo);
			
			moneyInfo.myMoney	= CBQuanLy.instance.myMoney;
			moneyInfo.myTrophy	= CBQuanLy.instance.myTrophy;
			
			// If the item list is missing or flagged for sync, the flag is cleared and a loading
			// indicator shown; the count labels are not filled on this path.
			if (CBQuanLy.instance.itemInfo == null ||
				CBQuanLy.instance.isSyncItemList == true)
			{
				CBQuanLy.instance.isSyncItemList = false;
				
				DangTai.Create(string.Empty);
			}
			else
			{
				InitItemCount();
			}
		}
    }

	void InitItemCount()
	{
		// Each count is read and written back through its property so its label updates; because
		// the toolbox setter clamps, a stored toolbox count of 2 is rewritten as 1.
		CBQuanLy.ItemInfo	tInfo = CBQuanLy.instance.itemInfo;

		if (tInfo != null)
		{
			premiumOil			= tInfo.GetItemCount(CBQuanLy.MaVatPham.PremiumOil);
			booster				= tInfo.GetItemCount(CBQuanLy.MaVatPham.Booster);
			turbo				= tInfo.GetItemCount(CBQuanLy.MaVatPham.Turbo);
			toolbox				= tInfo.GetItemCount(CBQuanLy.MaVatPham.ToolBox);
			
			dauTrau				= tInfo.GetItemCount(CBQuanLy.MaVatPham.DauTrau);
			lastOil				= tInfo.GetItemCount(CBQuanLy.MaVatPham.LastOil);
			frontSensor			= tInfo.GetItemCount(CBQuanLy.MaVatPham.FrontSensor);
		}
	}

	void GetItemListFailServer()
	{
		// Releases the loading indicator shown by Visible.
		DangTai.ReleaseObject();
	}

	void OnChangeCheckBoxState(bool flag)
	{
		foreach(var tCheckBox in checkBox)
		{
			// Every checkbox gets optionCanBeNone false whatever flag is, so the group keeps one
			// option checked.
			tCheckBox.optionCanBeNone = false;
		}
	}

	void OnPremiumOil(bool isCheck)
	{
		// Each change also fires for the box being turned off; only the box turned on acts.
		if (isCheck == false)
		{
			return;
		}
		
		itemType	= CBQuanLy.LoaiVatPham.PremiumOil;
		selectItem	= itemType;
	}
	
	void OnBooster(bool isCheck)
	{
		if (isCheck == false)
		{
			return;
		}
		
		itemType	= CBQuanLy.LoaiVatPham.Booster;
		selectItem	= itemType;
	}

	void OnTurbo(bool isCheck)
	{
		if (isCheck == false)
		{
			return;
		}
		
		itemType	= CBQuanLy.LoaiVatPham.Turbo;
		selectItem	= itemType;
	}

	void OnToolBox(bool isCheck)
	{
		if (isCheck == false)
		{
			return;
		}
		
		itemType	= CBQuanLy.LoaiVatPham.ToolBox;
		selectItem	= itemType;
	}

	void OnDauTrau(bool isCheck)
	{
		if (isCheck == false)
		{
			return;
		}
		
		itemType	= CBQuanLy.LoaiVatPham.DauTrau;
		selectItem	= itemType;
	}	
	
	void OnLastOil(bool isCheck)
	{
		if (isCheck == false)
		{
			return;
		}
		
		itemType	= CBQuanLy.LoaiVatPham.LastOil;
		selectItem	= itemType;
	}
	
	void OnFrontSensor(bool isCheck)
	{
		if (isCheck == false)
		{
			return;
		}
		
		itemType	= CBQuanLy.LoaiVatPham.FrontSensor;
		selectItem	= itemType;
	}

	void OnCoin()
	{
		bool	isConnectFacebook = false;

		// The player counts as connected when the Facebook access token is present and non-empty.
		if (FacebookAndroid.getAccessToken() != null &&
			FacebookAndroid.getAccessToken().Equals(String.Empty) == false)
		{
			isConnectFacebook = true;
		}

		if (isConnectFacebook)
		{
			itemType	= CBQuanLy.LoaiVatPham.Xu;
			selectItem	= itemType;
			
			MuaXuScreen.Create();
		}
		else
		{
			// If not connected, an OK/Cancel warning names FacebookConnect as its OK handler.
			BangQC.Create(BangQC.LoaiBang.OkCancel, gameObject, "FacebookConnect", string.Empty, "Not_connect_facebook_warning");
		}
	}

	void OnGold(bool isCheck)
	{
		if (isCheck == false)
		{
			return;
		}
		
		itemType	= CBQuanLy.LoaiVatPham.Gold;
		selectItem	= itemType;
		
		// 구입하는 창으로 전환
		MuaVangScreen.Create(moneyInfo);
	}

	/// <summary>
	/// Returns to the home menu via the main menu, calls the ranking view's Facebook button handler
	/// and deactivates this shop.
	/// </summary>
	void FacebookConnect()
	{
		((BangDKChinh) FindObjectOfType(typeof(BangDKChinh))).OnHome();

		Debug.Log ("Facebook connect &&&");
		((NhinXepHang) FindObjectOfType(typeof(NhinXepHang))).OnFacebookButton();
		gameObject.SetActiveRecursively(false);
	}

	void OnBuyChest()
	{
		// Opens the chest purchase board held as a static on BangDKChinh.
		BangDKChinh.muaChestBoard.SetActiveRecursively(true);
	}
	
	void OnBuyItem()
	{
		// Gold and Xu are bought through their own screens, so no money check or buy request is
		// made for them.
		if (itemType == CBQuanLy.LoaiVatPham.Gold)
		{
			MuaVangScreen.Create(moneyInfo);
			
			return;
		}
		else if (itemType == CBQuanLy.LoaiVatPham.Xu)
		{
			MuaXuScreen.Create();
			
			return;
		}
		
		// If money is short, a Yes/No popup names OnBuyGold, which opens the gold purchase screen.
		if (CheckGold(itemType, itemCost) == false)
		{
			BangQC.Create(BangQC.LoaiBang.YesNo, gameObject, "OnBuyGold", String.Empty, "GoldEmpty");
			return;
		}
		
		// OnBuyItemComplete or BuyItemFailServer releases this indicator.
		DangTai.Create(String.Empty);

		EGHttpRequestXedien.RequestBuyItem(itemType);
	}
	
	void OnBuyGold()
	{
		MuaVangScreen.Create(moneyInfo);
	}
	
	/// <summary>
	/// Records a toolbox grant. The toolbox count is set to 1, the previously granted item is
	/// returned by zeroing its count, the new item's count goes up by one, and its localized name
	/// is shown on the car view's third label. If the same code is granted twice in a row, its
	/// count goes from 1 to 0 and back to 1.
	/// </summary>
	void SetToolBoxItem(int toolboxItemNo)
	{
		CBQuanLy.instance.itemInfo.SetItemCount(CBQuanLy.MaVatPham.ToolBox, 1);

		// 툴박스 아이템을 받으면 이전에 받은 아이템 반납하기
		if (getToolBoxItemNo != CBQuanLy.MaVatPham.MAX_MA_VAT_PHAM)
		{
			CBQuanLy.instance.itemInfo.SetItemCount(getToolBoxItemNo, 0);
		}

		int itemCount	= CBQuanLy.instance.itemInfo.GetItemCount((CBQuanLy.MaVatPham)toolboxItemNo) + 1;
		
		CBQuanLy.instance.itemInfo.SetItemCount((CBQuanLy.MaVatPham)toolboxItemNo, itemCount);
		
		// The localization key is the enum member's name.
		string	changeItemString = Localization.instance.Get(((CBQuanLy.MaVatPham)toolboxItemNo).ToString());

		viewPortCar.label[2].alpha	= 1.0f;
		viewPortCar.label[2].text = changeItemString;
		
		// Remembered so the next grant can return this item.
		getToolBoxItemNo = (CBQuanLy.MaVatPham)toolboxItemNo;
	}

	void OnBuyItemComplete()
	{
		DangTai.ReleaseObject();
		
		if (itemType == CBQuanLy.LoaiVatPham.ToolBox)
		{
			// Random.Range with int bounds leaves out the top one, so only TB_PremiumOil through
			// TB_DoubleGold can be given, while the scan in Visible checks six codes.
			int	toolboxItemNo = (int)CBQuanLy.MaVatPham.TB_PremiumOil + UnityEngine.Random.Range(0, 4);
			
			SetToolBoxItem(toolboxItemNo);
		}
		else
		{
			// This cast relies on LoaiVatPham and MaVatPham giving the same number to the same
			// item.
			int	itemNo = (int)itemType;

			if (CBQuanLy.instance.itemInfo.GetItemCount(CBQuanLy.MaVatPham.ToolBox) == 0)
			{
				// The grant label is hidden once no toolbox is owned.
				viewPortCar.label[2].alpha	= 0.0f;
			}

			string changeItemString = Localization.instance.Get(((CBQuanLy.MaVatPham)itemNo).ToString());
		}

		// Money, counts and the buy button are refreshed after either branch, from the shared data
		// updated above.
		moneyInfo.myMoney = CBQuanLy.instance.myMoney;
		InitItemCount();
		CheckBuy(itemType, itemCost);
	}
	
	void BuyItemFailServer()
	{
		Debug.Log("[MuaDoScreen::BuyItemFailServer]");
		// Releases the indicator from OnBuyItem without changing counts or money.
		DangTai.ReleaseObject();
	}
	
	bool CheckGold(CBQuanLy.LoaiVatPham type, Int64 cost)
	{
		// Compares only money against cost, and type is not read; a cost of -1 or 0 always passes.
		return	CBQuanLy.instance.myMoney >= cost;
	}
	
	bool CheckBuy(CBQuanLy.LoaiVatPham type, Int64 cost)
	{
		// Uses the same shared enum numbering; a missing item list counts as 0, so the button
		// stays enabled.
		var tCount = CBQuanLy.instance.itemInfo == null ? 0 : CBQuanLy.instance.itemInfo.GetItemCount((CBQuanLy.MaVatPham)type);
		
		// A count of 9 or more disables buying: with 8 boosters the button stays enabled, and with
		// 9 it is disabled.
		if (tCount >= 9)
		{
			buyButton.isEnabled = false;
			return false;
		}
		else
		{
			buyButton.isEnabled = true;
		}
		
		return true;
	}

}
