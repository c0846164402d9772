/*
 * Runs the popup for topping up the premium currency, with a landing panel, a card-entry panel, a
 * store-choice panel and an in-app store panel. Create refuses when the server has payment
 * disabled. Otherwise it instantiates the prefab, tracks it statically, shows only the landing
 * panel and sets the SMS button and countdown from the special-pack state. On the card path, the
 * vendor toggles set m_CardVendor and OnNapBtn validates the inputs and sends a payment request,
 * then closes. Which entry button opened the card panel sets specialPack, and that flag is sent
 * with the request as "1" or "0".
 */
using System;
using UnityEngine;

public class MuaXuScreen : MonoBehaviour
{
	static private MuaXuScreen currentMuaXuScreen = null;
	
	private long reciveAccountSeq;
	
	public GameObject main;
	public GameObject napthe;
	public GameObject chonStore;
	public GameObject iapStore;
	
	public UIInput cardSerialInput;
	public UIInput cardPincodeInput;
	
	public UILabel paymentRate1;
	public UILabel paymentRate2;
	public UILabel specialPackNote;
	
	public bool specialPack;
	
	private EGHttpConfig.JALMEDEX_CARD_VENDOR m_CardVendor;
	
	static public MuaXuScreen getThis
	{
		get { return currentMuaXuScreen; }
	}
	
	void Awake()
	{
	}
	
	void Start()
	{
	}
	
	static public MuaXuScreen Create()
	{
		if(!EGHttpResponse.instance.m_bPaymentEnable)
		{
		    // Only a notice is shown, and the method returns null without closing an existing
		    // screen, so callers must allow for null.
		    BangQC.Create(BangQC.LoaiBang.Done, null, null, null, "Popup_PaymentLocked");
			return null;
		}
		
		ReleaseObject();
		
		GameObject temp = (GameObject)Instantiate(Resources.Load("UI/Prefabs/ShopXu"));
		GameObject obj = GameObject.FindGameObjectWithTag("Popup");
		
		if (obj != null)
		{
			temp.transform.parent = obj.transform;
			temp.transform.localPosition = new Vector3(0, 0, -5);
			temp.transform.localRotation = Quaternion.identity;
			temp.transform.localScale = Vector3.one;
		}
		
		MuaXuScreen script = temp.GetComponent<MuaXuScreen>();
		
		currentMuaXuScreen = script;
		
		NGUITools.SetActive(script.main, true);
		NGUITools.SetActive(script.napthe, false);
		NGUITools.SetActive(script.iapStore, false);
		NGUITools.SetActive(script.chonStore, false);
		
		UIButton smsButton = script.main.transform.FindChild("NapBangSMS").GetComponent<UIButton>();
		UILabel countDownLabel = script.transform.FindChild("SpecialPackCountDown").GetComponent<UILabel>();
		// While a special pack is active, the NapBangSMS button is disabled and the label shows
		// the remaining days, wrapped in NGUI colour markup.
		if (EGHttpResponseXedien.instance.m_bSpecialPackEnable)
		{
			smsButton.isEnabled = false;
			countDownLabel.text = "Còn [ffff00]" + EGHttpResponseXedien.instance.m_iSpecialPackTime.ToString() + "[-] ngày";
		}
		else
		{
			smsButton.isEnabled = true;
			countDownLabel.text = string.Empty;
		}
		
		// The note stays hidden until the SMS entry shows it.
		script.specialPackNote.alpha = 0;
		
		return script;
	}
	
	
	static public void ReleaseObject()
	{
		if (currentMuaXuScreen == null)
			return;
		
		Destroy(currentMuaXuScreen.gameObject);
		currentMuaXuScreen = null;
	}
	
	void OnExit()
	{
		ReleaseObject();
	}
	
	void OnBuyOk()
	{
	}
	
	public void OnPay1Select(bool isChecked)
	{
		// Ignoring unchecked calls means only a checked toggle changes the vendor.
		if (!isChecked)
			return;
		m_CardVendor = EGHttpConfig.JALMEDEX_CARD_VENDOR.vms;
	}
	
	public void OnPay2Select(bool isChecked)
	{
		if (!isChecked)
			return;
		m_CardVendor = EGHttpConfig.JALMEDEX_CARD_VENDOR.vnp;
	}
	
	public void OnPay3Select(bool isChecked)
	{
		if (!isChecked)
			return;
		m_CardVendor = EGHttpConfig.JALMEDEX_CARD_VENDOR.viettel;
	}
	
	public void OnPay4Select(bool isChecked)
	{
		if (!isChecked)
			return;
		m_CardVendor = EGHttpConfig.JALMEDEX_CARD_VENDOR.fptgate;
	}
	
	public void OnPay5Select(bool isChecked)
	{
		if (!isChecked)
			return;
		m_CardVendor = EGHttpConfig.JALMEDEX_CARD_VENDOR.oncash;
	}
	
	public void OnNapBtn()
	{
		string serial = cardSerialInput.text;
		string pincode = cardPincodeInput.text;
		
		// Serial and pincode must each be 5 to 16 characters, inclusive. The checks run in the
		// order serial, pincode, vendor, so only the first failure is reported.
		if (serial.Length < 5 || serial.Length > 16)
		{
			BangQC.Create(BangQC.LoaiBang.Done, gameObject, null, null, "PopupNapTheSerialEmpty");
			return;
		}
		
		if (pincode.Length < 5 || pincode.Length > 16)
		{
			BangQC.Create(BangQC.LoaiBang.Done, gameObject, null, null, "PopupNapTheCodeEmpty");
			return;
		}
		
		// The enum's zero value counts as no vendor chosen, and the field starts at that value.
		if (m_CardVendor == default(EGHttpConfig.JALMEDEX_CARD_VENDOR))
		{
			BangQC.Create(BangQC.LoaiBang.Done, gameObject, null, null, "PopupNapTheVendorEmpty");
			return;
		}
		
		Debug.Log("Nap the -- serial:" + serial + ", vendor:" + m_CardVendor.ToString());
		
		// The last argument flags a special-pack payment.
		if (!specialPack)
			EGHttpRequest.Payment(EGHttpResponseXedien.instance.WaitForPayment, serial, pincode, m_CardVendor, "0");
		else
			EGHttpRequest.Payment(EGHttpResponseXedien.instance.WaitForPayment, serial, pincode, m_CardVendor, "1");
		
		// The screen closes right after sending, and the result arrives through WaitForPayment.
		ReleaseObject();
	}
	
	public void OnMainNapBangSMS()
	{
		NGUITools.SetActive(main, false);
		NGUITools.SetActive(napthe, true);
		// The SMS entry marks the payment as a special pack and shows the note. The card entry
		// below clears both.
		specialPack = true;
		specialPackNote.alpha = 1;
		// The server rate is scaled by 100 and by 1000 for the two localized templates: a rate of
		// 1.5 gives 150 and 1500.
		paymentRate1.text = string.Format(Localization.instance.Get("PaymentRate1"), 100f * EGHttpResponse.instance.m_fPaymentRate);
		paymentRate2.text = string.Format(Localization.instance.Get("PaymentRate2"), 1000f * EGHttpResponse.instance.m_fPaymentRate);
	}
	
	public void OnMainNapBangThe()
	{
		NGUITools.SetActive(main, false);
		NGUITools.SetActive(napthe, true);
		specialPack = false;
		specialPackNote.alpha = 0;
		paymentRate1.text = string.Format(Localization.instance.Get("PaymentRate1"), 100f * EGHttpResponse.instance.m_fPaymentRate);
		paymentRate2.text = string.Format(Localization.instance.Get("PaymentRate2"), 1000f * EGHttpResponse.instance.m_fPaymentRate);
	}
	
	void OnInAppStoreBtn()
	{
		// This works on the tracked instance rather than on this component.
		NGUITools.SetActive(currentMuaXuScreen.main, false);
		NGUITools.SetActive(currentMuaXuScreen.napthe, false);
		NGUITools.SetActive(currentMuaXuScreen.iapStore, true);
		NGUITools.SetActive(currentMuaXuScreen.chonStore, false);
		
		UIButton specialButton = currentMuaXuScreen.iapStore.transform.FindChild("Special").GetComponent<UIButton>();
		// The Special button can be used only while no special pack is active.
		specialButton.isEnabled = !EGHttpResponseXedien.instance.m_bSpecialPackEnable;
	}
	
	void OnGameCardBtn()
	{
		// Returns to the landing panel and repeats Create's SMS and countdown setup, so they
		// reflect the current special-pack state.
		NGUITools.SetActive(currentMuaXuScreen.main, true);
		NGUITools.SetActive(currentMuaXuScreen.napthe, false);
		NGUITools.SetActive(currentMuaXuScreen.iapStore, false);
		NGUITools.SetActive(currentMuaXuScreen.chonStore, false);
		
		UIButton smsButton = currentMuaXuScreen.main.transform.FindChild("NapBangSMS").GetComponent<UIButton>();
		UILabel countDownLabel = currentMuaXuScreen.transform.FindChild("SpecialPackCountDown").GetComponent<UILabel>();
		if (EGHttpResponseXedien.instance.m_bSpecialPackEnable)
		{
			smsButton.isEnabled = false;
			countDownLabel.text = "Còn [ffff00]" + EGHttpResponseXedien.instance.m_iSpecialPackTime.ToString() + "[-] ngày";
		}
		else
		{
			smsButton.isEnabled = true;
			countDownLabel.text = string.Empty;
		}
	}
	
	void OnInAppPurchaseButton(int id)
	{
	}
	
	void OnCup1Button()
	{
		// Cup buttons pass ids 1 to 5, and the special button passes 0.
		OnInAppPurchaseButton(1);
	}
	
	void OnCup2Button()
	{
		OnInAppPurchaseButton(2);
	}
	
	void OnCup3Button()
	{
		OnInAppPurchaseButton(3);
	}
	
	void OnCup4Button()
	{
		OnInAppPurchaseButton(4);
	}
	
	void OnCup5Button()
	{
		OnInAppPurchaseButton(5);
	}
	
	void OnCupSpecialButton()
	{
		OnInAppPurchaseButton(0);
	}
	
	void OnValidateButton()
	{
		// Receipts are stored as '|'-separated records of comma-separated fields. The first field
		// is compared with the current player's ID.
		string receiptText = PlayerPrefs.GetString("IAPReceipt");
		Debug.Log(receiptText);
		if (receiptText != null && receiptText != string.Empty)
		{
			string[] receipts = receiptText.Split('|');
			if (receipts.Length > 0)
			{
				for (int i = 0; i < receipts.Length; ++i)
				{
					string[] fields = receipts[i].Split(',');
					if (fields[0].Equals(EGHttpResponseXedien.instance.m_GamerInfo.m_JalmedexID))
					{
					}
				}
			}
		}
	}
}
