/*
 * Builds and runs a popup that sells packs of turns for in-game currency. Create closes any
 * tracked popup, instantiates the prefab, fills six price labels from the shop data and records
 * the new instance in a static field, which ReleaseObject destroys and clears. A pack button
 * stores a pack size, and CheckAndCreatePopup looks up that pack's price and opens a confirm
 * dialog naming either OnBuyOk or OnBuyCoin. OnBuyOk sends the purchase request keyed by that
 * size. OnBuyTurnComplete reports the count, clears the selection and closes the popup.
 */
using UnityEngine;

public class MuaLopScreen : MonoBehaviour
{
	private static MuaLopScreen currentMuaLopScreen;
	/// <summary>
	/// Pack size set by the last pack button, from 5 to 200. It also forms the shop key: 30 gives
	/// "TurnPack30". Zero means no pack is chosen.
	/// </summary>
	int getTire = 0;
	int costCoin = 0;
	private GameObject _sender;
	public GameObject sender
	{
		get { return _sender; }
		set { _sender = value; }
	}
	
	// Use this for initialization
	void Start()
	{
		
		
	}
	
	public static MuaLopScreen Create(GameObject sender)
	{
		
		// Closing the tracked popup first keeps at most one tracked instance.
		ReleaseObject();
		
		GameObject temp = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/Prefabs/ShopTurn"));
		temp.name = "ShopTurn";
		GameObject obj = GameObject.FindGameObjectWithTag("Popup");
		
		// With no Popup-tagged object, the popup stays at the scene root with the prefab's own
		// transform.
		if (obj != null)
		{
			temp.transform.parent = obj.transform;
			temp.transform.localPosition = new Vector3(0, 0, -5);
			temp.transform.localRotation = Quaternion.identity;
			temp.transform.localScale = Vector3.one;
		}
		
		MuaLopScreen script = temp.GetComponent<MuaLopScreen>();
		// Tracked before the labels are filled, so that a pack key missing from m_ShopInfo (the
		// lookup throws) leaves a popup that its cancel button can still close.
		currentMuaLopScreen = script;
		
		script.transform.FindChild("Turn1").FindChild("Gold1Cost").GetComponent<UILabel>().text = EGHttpResponseXedien.instance.m_ShopInfo["TurnPack5"].m_iBuyCoin.ToString();
		script.transform.FindChild("Turn2").FindChild("Gold2Cost").GetComponent<UILabel>().text = EGHttpResponseXedien.instance.m_ShopInfo["TurnPack12"].m_iBuyCoin.ToString();
		script.transform.FindChild("Turn3").FindChild("Gold3Cost").GetComponent<UILabel>().text = EGHttpResponseXedien.instance.m_ShopInfo["TurnPack30"].m_iBuyCoin.ToString();
		script.transform.FindChild("Turn4").FindChild("Gold4Cost").GetComponent<UILabel>().text = EGHttpResponseXedien.instance.m_ShopInfo["TurnPack50"].m_iBuyCoin.ToString();
		script.transform.FindChild("Turn5").FindChild("Gold5Cost").GetComponent<UILabel>().text = EGHttpResponseXedien.instance.m_ShopInfo["TurnPack90"].m_iBuyCoin.ToString();
		script.transform.FindChild("Turn6").FindChild("Gold6Cost").GetComponent<UILabel>().text = EGHttpResponseXedien.instance.m_ShopInfo["TurnPack200"].m_iBuyCoin.ToString();
		
		
		script.sender = sender;
		
		return script;
	}
	
	
	public static void ReleaseObject()
	{
		if (currentMuaLopScreen == null)
			return;
		
		UnityEngine.Object.Destroy(currentMuaLopScreen.gameObject);
		currentMuaLopScreen = null;
	}
	
	
	
	void OnCancelClick()
	{
		
		ReleaseObject();
	}
	
	
	void OnBuyCoin()
	{
		bool isFackBookConnect = false;
		if (FacebookAndroid.getAccessToken()!=null 
		    && !FacebookAndroid.getAccessToken().Equals (""))
			isFackBookConnect = true;
		
		if (isFackBookConnect){
			MuaXuScreen.Create();
			// MuaXuScreen.Create returns null when payment is disabled, but this popup closes
			// either way.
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
		// The popup is only deactivated here. It stays tracked, so the next Create or
		// ReleaseObject still destroys it.
		gameObject.SetActiveRecursively(false);
	}
	void OnBuyOk()
	{
		string sPackName = "TurnPack"+getTire;
		EGHttpRequestXedien.RequestBuyTurnPack(sPackName);
	}
	
	void CheckAndCreatePopup()
	{
		string sPackName = "TurnPack"+getTire;
		// A size with no shop entry returns here with no dialog, and costCoin keeps the value from
		// the previous choice.
		if (EGHttpResponseXedien.instance.m_ShopInfo.ContainsKey(sPackName))
			costCoin = EGHttpResponseXedien.instance.m_ShopInfo[sPackName].m_iBuyCoin;
		else
			return;
		
		// The comparison is inclusive, so a balance equal to the price is enough: with a price of
		// 40, a balance of 40 passes.
		if(!CheckTrophy(costCoin))
		{
			// The dialog gets a method name of this class and the tracked popup as its target.
			// This branch offers buying more currency instead of the pack.
			BangQC.Create(BangQC.LoaiBang.YesNo, currentMuaLopScreen.gameObject, "OnBuyCoin", string.Empty,"CoinEmtpy");
		}
		else
		{
			BangQC.Create(BangQC.LoaiBang.YesNo, currentMuaLopScreen.gameObject, "OnBuyOk", string.Empty,"Popup_BuyTurn", costCoin, getTire);
		}
	}
	
	void OnBuyTurnPack1()
	{
		getTire = 5;
		CheckAndCreatePopup();
	}
	
	void OnBuyTurnPack2()
	{
		getTire = 12;
		CheckAndCreatePopup();
	}
	
	void OnBuyTurnPack3()
	{
		getTire = 30;
		CheckAndCreatePopup();
	}
	
	void OnBuyTurnPack4()
	{
		getTire = 50;
		CheckAndCreatePopup();
	}
	
	void OnBuyTurnPack5()
	{
		getTire = 90;
		CheckAndCreatePopup();
	}
	
	void OnBuyTurnPack6()
	{
		getTire = 200;
		CheckAndCreatePopup();
	}
	
	bool CheckTrophy(long cost)
	{
		return CBQuanLy.instance.myTrophy >= cost;
	}
	
	
	void OnBuyTurnComplete()
	{
		// getTire is read for the message before it is reset below.
		BangQC.Create(BangQC.LoaiBang.Done, null, string.Empty, string.Empty,"Popup_BuyTurnComplete",getTire.ToString());		
		getTire = 0;
		costCoin = 0;
		ReleaseObject();
	}
	
}
