using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Framework side of the server replies: the session and player state that the screens read, the
/// reply handlers (WaitFor*) that fill it, and the hooks that EGHttpResponseXedien overrides.
/// Reply keys and types are listed per message id above each handler.
/// </summary>
public class EGHttpResponse : MonoBehaviour
{
	public enum MAIL_TYPE
	{
		MT_MSG = 0,
		MT_TURN_GIFT = 1,
		MT_ITEM_GIFT = 2
	};

	/// <summary>
	/// One shop or inventory entry, keyed by m_Name (the server item name).
	/// </summary>
	public class ItemInfo
	{
		public string m_Name = string.Empty;
		public int m_iQuanlity = 0;
		public string m_sGUID = string.Empty;
		public int m_iShopId = 0;
		public int m_iBuyGold = 0;
		public int m_iBuyCoin = 0;
		public int m_iSellGold = 0;
		public string m_sDisplayName = string.Empty;
		public string m_sDescription = string.Empty;
		public string m_sImageLink = string.Empty;
	}

	public class GamerInfo
	{
		public string m_uid = string.Empty;
		public string m_Name = string.Empty;
		// "0" is a player without a Facebook account (guest or game account).
		public string m_JalmedexID = "0";
		public string m_avatarURL = "0";
		public Texture2D m_avatarTexture;
		public long m_iGold = 0;
		public int m_iCoin = 0;
		public int m_iTurn = 0;
		// Seconds since the last regenerated turn (a turn comes every 600 s).
		public int m_iTurnReceiveSecLeft = 0;
		public long m_iHighscore = 0;
		public int m_iHighScoreResetHoursLeft = 0;
		public int m_iTotalInviteCount = 0;
		// 0 not paid yet, 1 claimable, 2 claimed.
		public int m_iPaymentRewardState = 0;
		public int m_iFacebookRewardState = 0;
		public int m_iMyContactCount = 0;
		// "car;driver;class"
		public string m_CustomInfo = string.Empty;
	}

	public class MailInfo
	{
		public string m_mid = string.Empty;
		public MAIL_TYPE m_type = MAIL_TYPE.MT_MSG;
		public string m_title = string.Empty;
		public string m_content = string.Empty;
	}

	public class FriendInfo
	{
		public string m_uid = string.Empty;
		public string m_displayName = string.Empty;
		public string m_jalmedexAccount = string.Empty;
		public string m_avatarURL = string.Empty;
		public string m_CustomInfo = string.Empty;
		public long m_iScore = 0;
		public Texture2D m_avatarTexture;
		// Seconds since the player last sent this friend a turn, as the server told it, and when.
		public int m_iSendTurnSec = 3600 * 24;
		public DateTime m_SendTurnTime = DateTime.Now;

		/// <summary>
		/// Seconds since the last turn sent to this friend, counted on from the server value; the
		/// gift is free again once it reaches 24 h.
		/// </summary>
		public int GetSendTurnSecLeft()
		{
			return m_iSendTurnSec + (int)(DateTime.Now - m_SendTurnTime).TotalSeconds;
		}
	}

	public class WorldPlayerInfo
	{
		public bool m_bIsMe = false;
		// -1 shows no rank.
		public int m_iWorldRank = -1;
		public string m_uid = string.Empty;
		public string m_displayName = string.Empty;
		public string m_jalmedexAccount = string.Empty;
		public string m_CustomInfo = string.Empty;
		public long m_iScore = 0;
	}

	public class ContactInfo
	{
		public string m_Name = string.Empty;
		// A phone number, or a Facebook id in the Facebook list.
		public string m_Phone = string.Empty;
		public bool m_CanSendInvite = true;
	}

	public class EventInfo
	{
		public string m_sDisplayName = string.Empty;
		public string m_sTime = string.Empty;
		public string m_sStory = string.Empty;
		public List<EventQuest> m_QuestList = new List<EventQuest>();
	}

	public class EventQuest
	{
		public string m_sQuestId = string.Empty;
		public string m_sCondition = string.Empty;
		public string m_sReward = string.Empty;
		public List<string> m_ConditionList = new List<string>();
		// 0 not reached, 1 claimable, 2 claimed, 3 hidden.
		public int m_iReceiveStatus = 0;
	}

	public class QuestCondition
	{
		public string m_sConditionId = string.Empty;
		public string m_sConditionName = string.Empty;
		public int m_iConditionValue = 0;
	}

	/// <summary>
	/// The phone's own number is a device service (EG.DeviceContacts); null when the device tells none.
	/// </summary>
	public class ContactsHelper
	{
		public string GetDeviceNumber()
		{
			return EG.DeviceContacts.myNumber;
		}
	}

	protected static EGHttpResponse mInst;

	/// <summary>
	/// The live component is always the game's EGHttpResponseXedien, whichever of the two
	/// properties is read first.
	/// </summary>
	public static EGHttpResponse instance
	{
		get { return EGHttpResponseXedien.instance; }
	}

	// Request cipher: requests are encrypted with it and replies decrypted.
	public EGFrameworkCtypto.AESHelper m_aes = new EGFrameworkCtypto.AESHelper();
	public ContactsHelper m_ContactsHelper = new ContactsHelper();

	// Session.
	public string m_uid = string.Empty;
	public string m_accessToken = string.Empty;
	public string m_RefCode = string.Empty;
	public string m_GameVersion = string.Empty;
	public string m_loginMsg = string.Empty;

	public string DEVICE_ID
	{
		get { return SystemInfo.deviceUniqueIdentifier; }
	}
	// The game is built for Android only.
	public string DEVICE_OS = "android";
	// Install-source data; this build has none.
	public string MEDIA_DATA = string.Empty;
	public string facebook_id
	{
		get { return m_GamerInfo.m_JalmedexID; }
	}

	// Config from the login and user info replies.
	public bool m_bPaymentEnable = true;
	public float m_fPaymentRate = 0.1f;
	public float m_fGoldRate = 1f;
	public int m_iLoginGiftGold = 0;
	public int m_iLoginGiftCoin = 0;
	public bool m_bSpecialPackEnable = false;
	public int m_iSpecialPackTime = 0;
	public bool m_bReceiveSpecialPack = false;
	public int m_iReceiveGoldCount = 0;
	// "" no event car this race, "any", or a traffic car index.
	public static string m_EventCarName = string.Empty;
	// Seconds to the next regenerated turn.
	public float time = 600;

	public GamerInfo m_GamerInfo = new GamerInfo();
	public Dictionary<string, ItemInfo> m_ShopInfo = new Dictionary<string, ItemInfo>();
	public Dictionary<string, ItemInfo> m_Inventory = new Dictionary<string, ItemInfo>();
	public Dictionary<string, MailInfo> m_Mailbox = new Dictionary<string, MailInfo>();
	public List<MailInfo> m_SystemMails = new List<MailInfo>();
	public Dictionary<string, FriendInfo> m_PlayGameFriend = new Dictionary<string, FriendInfo>();
	public List<WorldPlayerInfo> m_WorldPlayerList = new List<WorldPlayerInfo>();
	public List<WorldPlayerInfo> m_SearchFriendList = new List<WorldPlayerInfo>();
	public List<ContactInfo> m_FacebookContactList = new List<ContactInfo>();
	public List<ContactInfo> m_DeviceContactsList = new List<ContactInfo>();
	public List<EventInfo> m_EventInfo = new List<EventInfo>();
	public Dictionary<string, QuestCondition> m_QuestCondition = new Dictionary<string, QuestCondition>();
	public Dictionary<string, QuestCondition> m_QuestStatus = new Dictionary<string, QuestCondition>();

	protected void Update()
	{
	}

	public virtual void SetGold(long new_gold)
	{
		m_GamerInfo.m_iGold = new_gold;
	}

	public virtual void SetCoin(int new_coin)
	{
		m_GamerInfo.m_iCoin = new_coin;
	}

	public virtual void SetTurn(int new_turn)
	{
		m_GamerInfo.m_iTurn = new_turn;
	}

	public virtual void SetHighscore(long new_highscore)
	{
		m_GamerInfo.m_iHighscore = new_highscore;
	}

	// Hooks. The dialogs, the overlay and the return to Login are the game's (EGHttpResponseXedien);
	// the framework only logs.
	public virtual void OnHttpRequestStart(EGHttpConfig.HTTP_MESSAGE_ID message)
	{
	}

	public virtual void OnHttpRequestDone(EGHttpConfig.HTTP_MESSAGE_ID message)
	{
	}

	public virtual void OnHttpRequestSuccess(EGHttpConfig.HTTP_MESSAGE_ID message)
	{
	}

	public virtual void OnHttpRequestError(EGHttpConfig.HTTP_MESSAGE_ID message, int error_code, string data_str)
	{
		Debug.LogWarning("HTTP " + message + " error " + error_code + ": " + data_str);
	}

	public virtual void OnHttpRequestFailed(EGHttpConfig.HTTP_MESSAGE_ID message, string error_str)
	{
		Debug.LogWarning("HTTP " + message + " failed: " + error_str);
	}

	/// <summary>
	/// Distribution partner sent with the login; this build has none.
	/// </summary>
	public string GetPartnerID()
	{
		return "0";
	}

	/// <summary>
	/// Ends the session on this device: the saved guest login goes, so the next guest login is a new
	/// player, and every session value is dropped, so the next login starts clean.
	/// </summary>
	public void Logout()
	{
		string fileName = Application.persistentDataPath + "/account";
		if (File.Exists(fileName))
		{
			File.Delete(fileName);
		}
		PlayerPrefs.SetInt("login", 0);

		m_uid = string.Empty;
		m_accessToken = string.Empty;
		m_loginMsg = string.Empty;
		m_iLoginGiftGold = 0;
		m_iLoginGiftCoin = 0;
		m_EventCarName = string.Empty;
		m_GamerInfo = new GamerInfo();
		m_Inventory.Clear();
		m_Mailbox.Clear();
		m_SystemMails.Clear();
		m_PlayGameFriend.Clear();
		m_WorldPlayerList.Clear();
		m_SearchFriendList.Clear();
		m_FacebookContactList.Clear();
		m_DeviceContactsList.Clear();
		m_EventInfo.Clear();
		time = 600;

		// The game's own session holders rebuild empty on their next use.
		CBQuanLy.instance = null;
		ThongTinXeQuanLy.instance = null;
	}

	/// <summary>
	/// The phone's address book is a device service (EG.DeviceContacts), read again at each login.
	/// </summary>
	public void CreateContactsList()
	{
		string[,] book = EG.DeviceContacts.contacts;

		m_DeviceContactsList.Clear();
		for (int i = 0; i < book.GetLength(0); ++i)
		{
			ContactInfo ct = new ContactInfo();
			ct.m_Name = book[i, 0];
			ct.m_Phone = book[i, 1];
			m_DeviceContactsList.Add(ct);
		}
	}

	#region reply reading

	/// <summary>
	/// The reply convention of every handler: marks the request done, decrypts, and returns the
	/// reply when its errorCode is 1. Otherwise it reports the error (code 1000 for a body that is
	/// not a reply) or the transport failure and returns null.
	/// </summary>
	protected JSONObject ReadReply(WWW www, EGHttpRequest.RequestInfo request, EGHttpConfig.HTTP_MESSAGE_ID message)
	{
		request.state = EGHttpRequest.RequestState.DONE;
		OnHttpRequestDone(message);

		string decode_str = m_aes.Decrypt(www.text);
		Debug.Log(message + " " + decode_str);
		if (www.error == null && !decode_str.Contains("Error was encountered") && decode_str.Contains("errorCode"))
		{
			JSONObject jsonObj = new JSONObject(decode_str);
			int error_code = jsonObj.GetInt("errorCode");
			if (error_code == (int)EGHttpConfig.HTTP_ERROR_CODE.OK)
			{
				return jsonObj;
			}
			string error_mgs = jsonObj.GetString("mgs");
			if (error_mgs == null)
			{
				error_mgs = "--";
			}
			OnHttpRequestError(message, error_code, error_mgs);
		}
		else if (www.error == null || www.error.Length == 0)
		{
			OnHttpRequestError(message, (int)EGHttpConfig.HTTP_ERROR_CODE.INVALID_SERVER_RESPONSE, decode_str);
		}
		else
		{
			OnHttpRequestFailed(message, www.error);
		}
		return null;
	}

	/// <summary>
	/// The body of every handler: waits for the reply and, when ReadReply returns it, lets read take
	/// its keys (null: errorCode only) before the success hook.
	/// </summary>
	IEnumerator WaitForReply(WWW www, EGHttpRequest.RequestInfo request, EGHttpConfig.HTTP_MESSAGE_ID message, Action<JSONObject> read)
	{
		yield return www;
		JSONObject jsonObj = ReadReply(www, request, message);
		if (jsonObj != null)
		{
			if (read != null)
			{
				read(jsonObj);
			}
			OnHttpRequestSuccess(message);
		}
	}

	// Numbers come as strings ("1200"), as the written handlers read them; a JSON number is read too.
	protected static int ReadInt(JSONObject obj, string key)
	{
		string s = obj.GetString(key);
		if (s != null && s.Length > 0)
		{
			return Convert.ToInt32(s);
		}
		return obj.GetInt(key);
	}

	protected static string ReadString(JSONObject obj, string key)
	{
		string s = obj.GetString(key);
		return s == null ? string.Empty : s;
	}

	/// <summary>
	/// "Gold", "Coin", "Turn": the new totals, each applied only when present.
	/// </summary>
	protected void ReadMoney(JSONObject jsonObj)
	{
		string gold = jsonObj.GetString("Gold");
		string coin = jsonObj.GetString("Coin");
		string turn = jsonObj.GetString("Turn");
		if (gold != null)
		{
			SetGold(Convert.ToInt64(gold));
		}
		if (coin != null)
		{
			SetCoin(Convert.ToInt32(coin));
		}
		if (turn != null)
		{
			SetTurn(Convert.ToInt32(turn));
		}
	}

	/// <summary>
	/// "Items": the new count of each listed item. A count above 0 sets it (a new item takes its
	/// shop data), 0 or less removes the item; items not listed stay as they are.
	/// </summary>
	protected void ReadItems(JSONObject jsonObj)
	{
		JSONObject[] itemArray = jsonObj.GetJSONArray("Items");
		if (itemArray == null)
		{
			return;
		}
		foreach (JSONObject item in itemArray)
		{
			string name = item.GetString("item_name");
			if (name == null)
			{
				continue;
			}
			int quantity = ReadInt(item, "quantity");
			if (quantity <= 0)
			{
				m_Inventory.Remove(name);
				continue;
			}
			ItemInfo info;
			if (!m_Inventory.TryGetValue(name, out info))
			{
				info = NewInventoryItem(name);
				m_Inventory.Add(name, info);
			}
			info.m_iQuanlity = quantity;
			info.m_sGUID = ReadString(item, "GU_ID");
		}
	}

	// An inventory entry of its own, carrying the shop data of the same name when the shop has it.
	ItemInfo NewInventoryItem(string name)
	{
		ItemInfo info = new ItemInfo();
		info.m_Name = name;
		ItemInfo shop;
		if (m_ShopInfo.TryGetValue(name, out shop))
		{
			info.m_iShopId = shop.m_iShopId;
			info.m_iBuyGold = shop.m_iBuyGold;
			info.m_iBuyCoin = shop.m_iBuyCoin;
			info.m_iSellGold = shop.m_iSellGold;
			info.m_sDisplayName = shop.m_sDisplayName;
			info.m_sDescription = shop.m_sDescription;
			info.m_sImageLink = shop.m_sImageLink;
		}
		return info;
	}

	/// <summary>
	/// "Shop": the whole catalogue, replacing the held one.
	/// </summary>
	void ReadShop(JSONObject[] shopArray)
	{
		m_ShopInfo.Clear();
		foreach (JSONObject entry in shopArray)
		{
			ItemInfo info = new ItemInfo();
			info.m_Name = entry.GetString("item_name");
			if (info.m_Name == null)
			{
				continue;
			}
			info.m_iShopId = ReadInt(entry, "shop_id");
			info.m_sDisplayName = entry.GetString("display_name");
			if (info.m_sDisplayName == null)
			{
				info.m_sDisplayName = info.m_Name;
			}
			info.m_sDescription = ReadString(entry, "description");
			info.m_sImageLink = ReadString(entry, "image_link");
			info.m_iBuyGold = ReadInt(entry, "buy_gold");
			info.m_iBuyCoin = ReadInt(entry, "buy_coin");
			info.m_iSellGold = ReadInt(entry, "sell_gold");
			m_ShopInfo[info.m_Name] = info;
		}
	}

	// Login keys shared by LOGIN and LOGIN_FACEBOOK.
	void ReadLogin(JSONObject jsonObj)
	{
		m_accessToken = jsonObj.GetString("token");
		m_uid = jsonObj.GetString("uid");
		m_GamerInfo.m_Name = ReadString(jsonObj, "display_name");
		m_GameVersion = ReadString(jsonObj, "version");

		m_fPaymentRate = (float)jsonObj.GetDouble("payment_rate");
		if (m_fPaymentRate <= 0)
		{
			m_fPaymentRate = 0.1f;
		}
		m_bPaymentEnable = jsonObj.GetInt("payment_enable") != 1;

		// As the Facebook login does: 1 (claimed on the server) becomes 2, and 0 becomes 1 when the
		// Facebook SDK holds a session.
		m_GamerInfo.m_iFacebookRewardState = ReadInt(jsonObj, "receive_facebook");
		if (m_GamerInfo.m_iFacebookRewardState == 0)
		{
			string fbToken = FacebookAndroid.getAccessToken();
			if (fbToken != null && fbToken.Length > 0)
			{
				m_GamerInfo.m_iFacebookRewardState = 1;
			}
		}
		else if (m_GamerInfo.m_iFacebookRewardState == 1)
		{
			m_GamerInfo.m_iFacebookRewardState = 2;
		}

		m_GamerInfo.m_iMyContactCount = ReadInt(jsonObj, "total_contacts");
		m_GamerInfo.m_avatarURL = m_GamerInfo.m_JalmedexID;

		JSONObject gift_obj = jsonObj.GetJSONObject("gift");
		if (gift_obj != null)
		{
			m_iLoginGiftGold = ReadInt(gift_obj, "gold");
			m_iLoginGiftCoin = ReadInt(gift_obj, "coin");
		}
	}

	#endregion

	#region account

	/// <summary>
	/// LOGIN (0), account login: the keys of LOGIN_FACEBOOK (token, uid, display_name, version,
	/// payment_enable, payment_rate, receive_facebook, total_contacts, optional gift {gold, coin}).
	/// User info is requested before the success hook, as the Facebook login does.
	/// </summary>
	public IEnumerator WaitForLogin(WWW www, EGHttpRequest.RequestInfo request)
	{
		return WaitForReply(www, request, EGHttpConfig.HTTP_MESSAGE_ID.LOGIN, jsonObj =>
		{
			ReadLogin(jsonObj);
			EGHttpRequest.GetUserInfo(new EGHttpRequest.OnRequest(EGHttpResponse.instance.WaitForGetUserInfo));
		});
	}

	/// <summary>
	/// GET_USER_INFO (2): the whole player. uid, display_name, custom_info, Gold/Coin/Turn,
	/// highscore, turn_receive_sec_left, highscore_reset_hours_left, total_invite,
	/// payment_reward_state, receive_gold_count, special_pack_enable, special_pack_time,
	/// receive_special_pack (str-int), gold_rate (number), login_msg, event_car (string),
	/// Shop[] and Items[] (replace the held shop and inventory).
	/// </summary>
	public IEnumerator WaitForGetUserInfo(WWW www, EGHttpRequest.RequestInfo request)
	{
		return WaitForReply(www, request, EGHttpConfig.HTTP_MESSAGE_ID.GET_USER_INFO, jsonObj =>
		{
			string uid = jsonObj.GetString("uid");
			m_GamerInfo.m_uid = uid != null ? uid : m_uid;
			string name = jsonObj.GetString("display_name");
			if (name != null)
			{
				m_GamerInfo.m_Name = name;
			}
			m_GamerInfo.m_CustomInfo = ReadString(jsonObj, "custom_info");

			// The shop first, so that new inventory entries take its data.
			JSONObject[] shopArray = jsonObj.GetJSONArray("Shop");
			if (shopArray != null)
			{
				ReadShop(shopArray);
			}
			m_Inventory.Clear();
			ReadItems(jsonObj);

			ReadMoney(jsonObj);
			SetHighscore(ReadInt(jsonObj, "highscore"));

			m_GamerInfo.m_iTurnReceiveSecLeft = ReadInt(jsonObj, "turn_receive_sec_left");
			time = Math.Max(600 - m_GamerInfo.m_iTurnReceiveSecLeft, 0);
			m_GamerInfo.m_iHighScoreResetHoursLeft = ReadInt(jsonObj, "highscore_reset_hours_left");
			m_GamerInfo.m_iTotalInviteCount = ReadInt(jsonObj, "total_invite");
			m_GamerInfo.m_iPaymentRewardState = ReadInt(jsonObj, "payment_reward_state");
			m_iReceiveGoldCount = ReadInt(jsonObj, "receive_gold_count");
			m_bSpecialPackEnable = ReadInt(jsonObj, "special_pack_enable") == 1;
			m_iSpecialPackTime = ReadInt(jsonObj, "special_pack_time");
			m_bReceiveSpecialPack = ReadInt(jsonObj, "receive_special_pack") == 1;

			double gold_rate = jsonObj.GetDouble("gold_rate");
			m_fGoldRate = gold_rate > 0 ? (float)gold_rate : 1f;
			m_loginMsg = ReadString(jsonObj, "login_msg");
			m_EventCarName = ReadString(jsonObj, "event_car");
		});
	}

	/// <summary>
	/// REGISTER_JALMEDEX_ACCOUNT (14): errorCode only.
	/// </summary>
	public IEnumerator WaitForRegisterJalmedexAccount(WWW www, EGHttpRequest.RequestInfo request)
	{
		return WaitForReply(www, request, EGHttpConfig.HTTP_MESSAGE_ID.REGISTER_JALMEDEX_ACCOUNT, null);
	}

	/// <summary>
	/// SET_DISPLAY_NAME (22): display_name, the stored name.
	/// </summary>
	public IEnumerator WaitForSetDisplayName(WWW www, EGHttpRequest.RequestInfo request)
	{
		return WaitForReply(www, request, EGHttpConfig.HTTP_MESSAGE_ID.SET_DISPLAY_NAME, jsonObj =>
		{
			string name = jsonObj.GetString("display_name");
			if (name != null)
			{
				m_GamerInfo.m_Name = name;
			}
		});
	}

	/// <summary>
	/// SET_CUSTOM_INFO (15): custom_info (optional), the stored "car;driver;class"; without it the
	/// value sent is kept.
	/// </summary>
	public IEnumerator WaitForSetCustomInfo(WWW www, EGHttpRequest.RequestInfo request)
	{
		return WaitForReply(www, request, EGHttpConfig.HTTP_MESSAGE_ID.SET_CUSTOM_INFO, jsonObj =>
		{
			string info = jsonObj.GetString("custom_info");
			if (info == null)
			{
				info = EGHttpRequest.s_CustomInfo;
			}
			if (info != null)
			{
				m_GamerInfo.m_CustomInfo = info;
			}
		});
	}

	/// <summary>
	/// SEND_MY_PHONE_NUM (19): errorCode only.
	/// </summary>
	public IEnumerator WaitForSendMyPhoneNum(WWW www, EGHttpRequest.RequestInfo request)
	{
		return WaitForReply(www, request, EGHttpConfig.HTTP_MESSAGE_ID.SEND_MY_PHONE_NUM, null);
	}

	/// <summary>
	/// SEND_CONFIRM_PHONE_NUM_CODE (20): the reward as Items[] and Gold/Coin/Turn.
	/// </summary>
	public IEnumerator WaitForSendConfirmPhoneNumCode(WWW www, EGHttpRequest.RequestInfo request)
	{
		return WaitForReply(www, request, EGHttpConfig.HTTP_MESSAGE_ID.SEND_CONFIRM_PHONE_NUM_CODE, jsonObj =>
		{
			ReadItems(jsonObj);
			ReadMoney(jsonObj);
		});
	}

	#endregion

	#region shop and race

	/// <summary>
	/// BUY_ITEM (7): Items[] (at least the bought item) and Gold/Coin/Turn after paying.
	/// </summary>
	public IEnumerator WaitForBuyItem(WWW www, EGHttpRequest.RequestInfo request)
	{
		return WaitForReply(www, request, EGHttpConfig.HTTP_MESSAGE_ID.BUY_ITEM, jsonObj =>
		{
			ReadItems(jsonObj);
			ReadMoney(jsonObj);
		});
	}

	/// <summary>
	/// USE_ITEM (9): Items[], the counts left.
	/// </summary>
	public IEnumerator WaitForUseItem(WWW www, EGHttpRequest.RequestInfo request)
	{
		return WaitForReply(www, request, EGHttpConfig.HTTP_MESSAGE_ID.USE_ITEM, ReadItems);
	}

	/// <summary>
	/// START_GAME (8): Turn left, event_car and gold_rate for this race.
	/// </summary>
	public IEnumerator WaitForStartGame(WWW www, EGHttpRequest.RequestInfo request)
	{
		return WaitForReply(www, request, EGHttpConfig.HTTP_MESSAGE_ID.START_GAME, jsonObj =>
		{
			ReadMoney(jsonObj);
			m_EventCarName = ReadString(jsonObj, "event_car");
			double gold_rate = jsonObj.GetDouble("gold_rate");
			m_fGoldRate = gold_rate > 0 ? (float)gold_rate : 1f;
		});
	}

	/// <summary>
	/// FINISH_GAME (6): Items[] after the race's item uses, Gold/Coin/Turn, highscore (optional).
	/// </summary>
	public IEnumerator WaitForFinishGame(WWW www, EGHttpRequest.RequestInfo request)
	{
		return WaitForReply(www, request, EGHttpConfig.HTTP_MESSAGE_ID.FINISH_GAME, jsonObj =>
		{
			EGHttpRequest.s_DelayUseItems.Clear();
			ReadItems(jsonObj);
			ReadMoney(jsonObj);
			string highscore = jsonObj.GetString("highscore");
			if (highscore != null)
			{
				SetHighscore(Convert.ToInt64(highscore));
			}
		});
	}

	/// <summary>
	/// PAYMENT (5): errorCode only; the credit comes later as system mail.
	/// </summary>
	public IEnumerator WaitForPayment(WWW www, EGHttpRequest.RequestInfo request)
	{
		return WaitForReply(www, request, EGHttpConfig.HTTP_MESSAGE_ID.PAYMENT, null);
	}

	/// <summary>
	/// ADD_ITEM_TO_SHOP (1000), admin screen: errorCode only.
	/// </summary>
	public IEnumerator WaitForAddItemToShop(WWW www, EGHttpRequest.RequestInfo request)
	{
		return WaitForReply(www, request, EGHttpConfig.HTTP_MESSAGE_ID.ADD_ITEM_TO_SHOP, null);
	}

	/// <summary>
	/// CLEAR_SHOP_LIST (1001), admin screen: errorCode only.
	/// </summary>
	public IEnumerator WaitForClearShop(WWW www, EGHttpRequest.RequestInfo request)
	{
		return WaitForReply(www, request, EGHttpConfig.HTTP_MESSAGE_ID.CLEAR_SHOP_LIST, null);
	}

	#endregion

	#region friends and mail

	/// <summary>
	/// GET_FRIEND_LIST (10): friends[] {uid, display_name, jalmedex_account, avatar_url, score,
	/// custom_info, send_turn_sec}, keyed by jalmedex_account (uid when absent).
	/// </summary>
	public IEnumerator WaitForGetFriendList(WWW www, EGHttpRequest.RequestInfo request)
	{
		return WaitForReply(www, request, EGHttpConfig.HTTP_MESSAGE_ID.GET_FRIEND_LIST, jsonObj =>
		{
			m_PlayGameFriend.Clear();
			JSONObject[] friends = jsonObj.GetJSONArray("friends");
			if (friends != null)
			{
				foreach (JSONObject f in friends)
				{
					FriendInfo info = new FriendInfo();
					info.m_uid = ReadString(f, "uid");
					info.m_displayName = ReadString(f, "display_name");
					info.m_jalmedexAccount = f.GetString("jalmedex_account");
					if (info.m_jalmedexAccount == null)
					{
						info.m_jalmedexAccount = info.m_uid;
					}
					info.m_avatarURL = ReadString(f, "avatar_url");
					info.m_iScore = ReadInt(f, "score");
					info.m_CustomInfo = ReadString(f, "custom_info");
					info.m_iSendTurnSec = ReadInt(f, "send_turn_sec");
					info.m_SendTurnTime = DateTime.Now;
					m_PlayGameFriend[info.m_jalmedexAccount] = info;
				}
			}
		});
	}

	/// <summary>
	/// SEND_TURN (11): jalmedex_account of the friend, send_turn_sec (optional, 0) restarts its
	/// 24 h wait.
	/// </summary>
	public IEnumerator WaitForSendTurn(WWW www, EGHttpRequest.RequestInfo request)
	{
		return WaitForReply(www, request, EGHttpConfig.HTTP_MESSAGE_ID.SEND_TURN, jsonObj =>
		{
			string key = jsonObj.GetString("jalmedex_account");
			FriendInfo info;
			if (key != null && m_PlayGameFriend.TryGetValue(key, out info))
			{
				info.m_iSendTurnSec = ReadInt(jsonObj, "send_turn_sec");
				info.m_SendTurnTime = DateTime.Now;
			}
		});
	}

	/// <summary>
	/// GET_WORLD_SCORE (17): players[] {uid, display_name, jalmedex_account, score, rank,
	/// custom_info, is_me}.
	/// </summary>
	public IEnumerator WaitGetWorldScore(WWW www, EGHttpRequest.RequestInfo request)
	{
		return WaitForPlayers(www, request, EGHttpConfig.HTTP_MESSAGE_ID.GET_WORLD_SCORE, m_WorldPlayerList);
	}

	/// <summary>
	/// SEARCH_BY_DISPLAY_NAME (23): players[] as GET_WORLD_SCORE, those whose display name holds the text sent.
	/// </summary>
	public IEnumerator WaitForSearchByDisplayName(WWW www, EGHttpRequest.RequestInfo request)
	{
		return WaitForPlayers(www, request, EGHttpConfig.HTTP_MESSAGE_ID.SEARCH_BY_DISPLAY_NAME, m_SearchFriendList);
	}

	// players[] replacing list.
	IEnumerator WaitForPlayers(WWW www, EGHttpRequest.RequestInfo request, EGHttpConfig.HTTP_MESSAGE_ID message, List<WorldPlayerInfo> list)
	{
		return WaitForReply(www, request, message, jsonObj =>
		{
			list.Clear();
			JSONObject[] players = jsonObj.GetJSONArray("players");
			if (players != null)
			{
				foreach (JSONObject p in players)
				{
					WorldPlayerInfo info = new WorldPlayerInfo();
					info.m_uid = ReadString(p, "uid");
					info.m_displayName = ReadString(p, "display_name");
					info.m_jalmedexAccount = ReadString(p, "jalmedex_account");
					info.m_iScore = ReadInt(p, "score");
					info.m_iWorldRank = ReadInt(p, "rank");
					info.m_CustomInfo = ReadString(p, "custom_info");
					info.m_bIsMe = ReadInt(p, "is_me") == 1;
					list.Add(info);
				}
			}
		});
	}

	/// <summary>
	/// SEND_PLAY_GAME_INVITE (16): total_invite, and the reward as Items[] and Gold/Coin/Turn.
	/// </summary>
	public IEnumerator WaitSendPlayGameInvite(WWW www, EGHttpRequest.RequestInfo request)
	{
		return WaitForReply(www, request, EGHttpConfig.HTTP_MESSAGE_ID.SEND_PLAY_GAME_INVITE, jsonObj =>
		{
			string total = jsonObj.GetString("total_invite");
			if (total != null)
			{
				m_GamerInfo.m_iTotalInviteCount = Convert.ToInt32(total);
			}
			ReadItems(jsonObj);
			ReadMoney(jsonObj);
		});
	}

	/// <summary>
	/// INVITE_FRIEND (24): errorCode only.
	/// </summary>
	public IEnumerator WaitForInviteFriend(WWW www, EGHttpRequest.RequestInfo request)
	{
		return WaitForReply(www, request, EGHttpConfig.HTTP_MESSAGE_ID.INVITE_FRIEND, null);
	}

	/// <summary>
	/// GET_MAIL_LIST (12): mails[] {mid, type (0 message, 1 turn gift, 2 item gift), title,
	/// content}, replacing the mailbox.
	/// </summary>
	public IEnumerator WaitForGetMailList(WWW www, EGHttpRequest.RequestInfo request)
	{
		return WaitForReply(www, request, EGHttpConfig.HTTP_MESSAGE_ID.GET_MAIL_LIST, jsonObj =>
		{
			m_Mailbox.Clear();
			JSONObject[] mails = jsonObj.GetJSONArray("mails");
			if (mails != null)
			{
				foreach (JSONObject m in mails)
				{
					MailInfo mail = new MailInfo();
					mail.m_mid = ReadString(m, "mid");
					mail.m_type = (MAIL_TYPE)ReadInt(m, "type");
					mail.m_title = ReadString(m, "title");
					mail.m_content = ReadString(m, "content");
					m_Mailbox[mail.m_mid] = mail;
				}
			}
		});
	}

	/// <summary>
	/// USE_MAIL (13): used[] {mid} leave the mailbox; the gifts as Items[] and Gold/Coin/Turn.
	/// </summary>
	public IEnumerator WaitForUseMailList(WWW www, EGHttpRequest.RequestInfo request)
	{
		return WaitForReply(www, request, EGHttpConfig.HTTP_MESSAGE_ID.USE_MAIL, jsonObj =>
		{
			JSONObject[] used = jsonObj.GetJSONArray("used");
			if (used != null)
			{
				foreach (JSONObject m in used)
				{
					m_Mailbox.Remove(ReadString(m, "mid"));
				}
			}
			ReadItems(jsonObj);
			ReadMoney(jsonObj);
		});
	}

	/// <summary>
	/// GET_SYSTEM_MAIL_LIST (18): mails[] {content} queued to be shown once each, and Items[] and
	/// Gold/Coin/Turn (a payment credit).
	/// </summary>
	public IEnumerator WaitForGetSystemMailList(WWW www, EGHttpRequest.RequestInfo request)
	{
		return WaitForReply(www, request, EGHttpConfig.HTTP_MESSAGE_ID.GET_SYSTEM_MAIL_LIST, jsonObj =>
		{
			JSONObject[] mails = jsonObj.GetJSONArray("mails");
			if (mails != null)
			{
				foreach (JSONObject m in mails)
				{
					MailInfo mail = new MailInfo();
					mail.m_mid = ReadString(m, "mid");
					mail.m_content = ReadString(m, "content");
					m_SystemMails.Add(mail);
				}
			}
			ReadItems(jsonObj);
			ReadMoney(jsonObj);
		});
	}

	#endregion
}
