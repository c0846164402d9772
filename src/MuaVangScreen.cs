/*
 * Shows a popup that hands out a gold amount, priced by how many times gold has already been
 * received. Create expects a money-info object, instantiates the prefab, tracks it statically, and
 * sets the price label, cup icon and buy button from the receive count. Every pack button runs the
 * same check. That check recomputes the price and opens a confirm dialog pointing at OnBuyOk, or
 * at OnBuyCoin when the balance is short. OnBuyGoldComplete copies the new balances into the
 * money-info object and reports the amount, leaving the popup open.
 */
using UnityEngine;

public class MuaVangScreen : MonoBehaviour
{
	static private MuaVangScreen currentGoldShop = null;
		
	private string goldPackName;
	private int getGold;
	
	public int costCoin;

	private ThongTinTienBac _moneyInfo;
	public ThongTinTienBac moneyInfo
	{
		get { return _moneyInfo; }
		set { _moneyInfo = value; }
	}

	static public MuaVangScreen getThis
	{
		get { return currentGoldShop; }
	}
	
	// Use this for initialization
	void Start()
	{
		
		
	}

	static public MuaVangScreen Create(ThongTinTienBac info)
	{
        // A null info is logged and pauses the editor, but creation still carries on.
        if (info == null)
        {
            Debug.LogError("[MuaVangScreen::Create] ThongTinTienBac is NULL!!!");
            Debug.Break();
        }

		ReleaseObject();
		
		GameObject temp = (GameObject)Instantiate(Resources.Load("UI/Prefabs/ShopGold"));
        temp.name = "ShopGold";
		GameObject obj = GameObject.FindGameObjectWithTag("Popup");
		
		if (obj != null)
		{
			temp.transform.parent = obj.transform;
			temp.transform.localPosition = new Vector3(0, 0, -5);
			temp.transform.localRotation = Quaternion.identity;
			temp.transform.localScale = Vector3.one;
		}
		
		MuaVangScreen script = temp.GetComponent<MuaVangScreen>();
		
		currentGoldShop = script;
        script.moneyInfo = info;
		
		// These are scene-wide lookups by name. They need this popup's objects to be active and no
		// other objects to share those names.
		UILabel price1Txt = GameObject.Find("BuyGoldCost").GetComponent<UILabel>();
		GameObject.Find("ReceiveCount").GetComponent<UILabel>().text = "Đã nhận " + EGHttpResponseXedien.instance.m_iReceiveGoldCount.ToString() + " lượt";
		// Counts 2 to 11 cost (count-1)*2, so a count of 4 costs 6. A count of 1 or less is free
		// and hides the cup. A count of 12 or more shows no price and disables the button.
		if(EGHttpResponseXedien.instance.m_iReceiveGoldCount > 1 && EGHttpResponseXedien.instance.m_iReceiveGoldCount < 12)
        {
			price1Txt.text = ((EGHttpResponseXedien.instance.m_iReceiveGoldCount-1)*2).ToString();
			GameObject.Find("CupSprite").GetComponent<UISprite>().alpha = 1;
			GameObject.Find("Gold1Btn").GetComponent<UIButton>().isEnabled = true;
        } 
		else if ( EGHttpResponseXedien.instance.m_iReceiveGoldCount <= 1){
			price1Txt.text = "Miễn phí";
			GameObject.Find("CupSprite").GetComponent<UISprite>().alpha = 0;
			GameObject.Find("Gold1Btn").GetComponent<UIButton>().isEnabled = true;
		}
		else{
			price1Txt.text = "---";
			GameObject.Find("CupSprite").GetComponent<UISprite>().alpha = 1;
			GameObject.Find("Gold1Btn").GetComponent<UIButton>().isEnabled = false;
		}
		return script;
	}
	
	
	static public void ReleaseObject()
	{
		if (currentGoldShop == null)
			return;
		
		// Hidden at once: Destroy waits for the frame's end, and Create's lookups by name must not
		// find this popup meanwhile.
		NGUITools.SetActive(currentGoldShop.gameObject, false);
		Destroy(currentGoldShop.gameObject);
		currentGoldShop = null;
	}
	
    void OnCancelClick()
    {
        ReleaseObject();
    }
	
	bool CheckTrophy(long cost)
	{
		return CBQuanLy.instance.myTrophy >= cost;
	}
	
	void CheckAndCreatePopup()
	{
        // This matches the label's formula. Max keeps the price at 0 for counts 0 and 1, so the
        // free case always passes the balance check: a count of 0 gives Max(0,-1)*2 = 0.
        costCoin = Mathf.Max(0,EGHttpResponseXedien.instance.m_iReceiveGoldCount-1)*2;

		// The amount is fixed at 500, whichever pack button was pressed.
		getGold = 500;
		
		if (!CheckTrophy(costCoin))
		{
			BangQC.Create(BangQC.LoaiBang.YesNo, gameObject, "OnBuyCoin", string.Empty,"CoinEmtpy");
		}
		else
		{	
		    BangQC.Create(BangQC.LoaiBang.YesNo, gameObject, "OnBuyOk", string.Empty,"Popup_BuyGold", costCoin, getGold);
		}
	}
	
	void OnBuyGoldPack1()
	{
		goldPackName = "GoldPack1";
		CheckAndCreatePopup();
	}
	
	void OnBuyGoldPack2()
	{
		goldPackName = "GoldPack2";
		CheckAndCreatePopup();
	}
	
	void OnBuyGoldPack3()
	{
		goldPackName = "GoldPack3";
		CheckAndCreatePopup();
	}
	
	void OnBuyGoldPack4()
	{
		goldPackName = "GoldPack4";
		CheckAndCreatePopup();
	}
	
	void OnBuyGoldPack5()
	{
		goldPackName = "GoldPack5";
		CheckAndCreatePopup();
	}
	void OnBuyGoldPack6()
	{
		goldPackName = "GoldPack6";
		CheckAndCreatePopup();
	}
	
	void OnBuyOk()
	{
		// The server's answer is passed to WaitForReceiveGold on the response singleton.
		EGHttpRequestXedien.ReceiveGold(EGHttpResponseXedien.instance.WaitForReceiveGold);
	}
	
    void OnBuyCoin()
	{
		bool isFackBookConnect = false;
		if (FacebookAndroid.getAccessToken()!=null 
		    && !FacebookAndroid.getAccessToken().Equals (""))
			isFackBookConnect = true;
		
		if (isFackBookConnect){
			MuaXuScreen.Create();
			ReleaseObject();
		}
		else{						
			BangQC.Create(BangQC.LoaiBang.OkCancel ,gameObject, "FacebookConnect", string.Empty,"Not_connect_facebook_warning");	
		}		
	}

	void FacebookConnect(){
		BangDKChinh bangDk = (BangDKChinh)FindObjectOfType(typeof(BangDKChinh));
		bangDk.OnHome();
		Debug.Log("Facebook connect &&&");
		NhinXepHang nhinXepHang = (NhinXepHang)FindObjectOfType(typeof(NhinXepHang));
		nhinXepHang.OnFacebookButton();
		gameObject.SetActiveRecursively(false);
	}

	void OnBuyGoldComplete()
	{
        // The balances are copied so that the money display supplied to Create shows the values
        // after the purchase.
        moneyInfo.myMoney = CBQuanLy.instance.myMoney;
        moneyInfo.myTrophy = CBQuanLy.instance.myTrophy;

		// getGold is read for the message before it is reset below.
		BangQC.Create(BangQC.LoaiBang.Done, null, string.Empty, string.Empty,"Popup_BuyGoldComplete",getGold.ToString());		
		goldPackName = string.Empty;
		costCoin = 0;
		getGold = 0;
	}
}
