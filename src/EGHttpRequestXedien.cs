/*
 * Builds and sends this game's server requests on top of the shared HTTP request class. The
 * purchase helpers turn a game enum into a shop key, look it up in EGHttpResponseXedien's
 * m_ShopInfo, record a first-spend analytics event and pass the shop id to BuyItem with
 * WaitForBuyItem as the callback. Each purchase helper then sets m_XedienRequestType, so the
 * response object knows which kind of purchase the next reply belongs to. The remaining methods
 * write a JSON object with LitJson, mostly holding uid, access token and game id plus request
 * fields, and hand it to SendRequest with a message id and the caller's callback.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using LitJson;
public partial class EGHttpRequestXedien : EGHttpRequest
{
	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Calls the base class Update, because this method hides it and the base per-frame work would
	/// not otherwise run.
	/// </summary>
	void Update () {
		base.Update();
	}
	
    #region [ Track First Coin Use ]

    /// <summary>
    /// Sends the first_spent_money analytics event at most once per device, using the PlayerPrefs
    /// key IsSpentCoin as a marker. Spends of 5 or less are ignored and leave the marker unset. The
    /// coin amount itself is stored as the marker, so any nonzero value blocks later events. For
    /// example, a spend of 10 stores 10 and sends the event, and a later spend of 20 reads 10 and
    /// does nothing.
    /// </summary>
    public static void TrackFirstCoinUse(int coin, string item_name, int quantity)
    {
        if(coin > 5)
        {
            // A stored value of 0, or no key yet, means no qualifying spend has been recorded.
            int isSpentCoin = PlayerPrefs.GetInt("IsSpentCoin", 0);
            if(isSpentCoin == 0)
            {
                PlayerPrefs.SetInt("IsSpentCoin", coin);
                EasyAnalytics.Instance.sendEventWith("gameplay", "first_spent_money", item_name, quantity);
            }
        }
    }

    #endregion

    /// <summary>
    /// Gathers the ids of every turn-gift and item-gift mail in the mailbox and asks the server to
    /// use them all in one call, with WaitForUseMailList as the callback. With no matching mail, an
    /// empty array is still sent.
    /// </summary>
    public static void UseAllTurnMail()
    {
        ArrayList listMail = new ArrayList();
        foreach (EGHttpResponse.MailInfo item in EGHttpResponseXedien.instance.m_Mailbox.Values)
        {
            if (item.m_type == EGHttpResponse.MAIL_TYPE.MT_TURN_GIFT || item.m_type == EGHttpResponse.MAIL_TYPE.MT_ITEM_GIFT)
            {
                listMail.Add(item.m_mid);
            }
        }
        // ToArray with typeof(string) needs each collected m_mid to be a string, or the conversion
        // throws.
        string[] mail = listMail.ToArray(typeof(string)) as string[];

        EGHttpRequest.UseMail(EGHttpResponseXedien.instance.WaitForUseMailList, mail);
    }
	/// <summary>
	/// Buys one turn pack named by its server shop key. The pack's coin price goes to
	/// TrackFirstCoinUse before the buy request is sent.
	/// </summary>
	public static void RequestBuyTurnPack(string server_item_name)
    {
        if (EGHttpResponseXedien.instance.m_ShopInfo.ContainsKey(server_item_name))
        {
			int shopID = EGHttpResponseXedien.instance.m_ShopInfo[server_item_name].m_iShopId;

			TrackFirstCoinUse(EGHttpResponseXedien.instance.m_ShopInfo[server_item_name].m_iBuyCoin, server_item_name, 1);

            EGHttpRequest.BuyItem(EGHttpResponseXedien.instance.WaitForBuyItem, shopID, 1);
        }

        // The request type is set even when the key is not in m_ShopInfo and no buy request was
        // sent.
        EGHttpResponseXedien.instance.m_XedienRequestType = EGHttpResponseXedien.XEDIEN_REQUEST_TYPE.BUY_TURN;
    }
	
	/// <summary>
	/// Same flow as RequestBuyTurnPack, but marks the pending request as a gold purchase.
	/// </summary>
	public static void RequestBuyGoldPack(string server_item_name)
	{
		if(EGHttpResponseXedien.instance.m_ShopInfo.ContainsKey(server_item_name))
		{
			int shopID = EGHttpResponseXedien.instance.m_ShopInfo[server_item_name].m_iShopId;

			TrackFirstCoinUse(EGHttpResponseXedien.instance.m_ShopInfo[server_item_name].m_iBuyCoin, server_item_name, 1);

			EGHttpRequest.BuyItem(EGHttpResponseXedien.instance.WaitForBuyItem, shopID, 1);
		}

		// Set whether or not the shop key was found.
		EGHttpResponseXedien.instance.m_XedienRequestType = EGHttpResponseXedien.XEDIEN_REQUEST_TYPE.BUY_GOLD;
	}

    /// <summary>
    /// Buys one driver whose shop key is the enum value's name. The buy_driver analytics event goes
    /// out before the shop lookup, so it is sent even when the key is missing.
    /// </summary>
    public static void RequestBuyDriver(CBQuanLy.LoaiLaiXe driver)
    {
        EasyAnalytics.Instance.sendEventWith("gameplay", "buy_driver", driver.ToString(), 1);

        string driverName = driver.ToString();
        if (EGHttpResponseXedien.instance.m_ShopInfo.ContainsKey(driverName))
        {
            int shopID = EGHttpResponseXedien.instance.m_ShopInfo[driverName].m_iShopId;

			TrackFirstCoinUse(EGHttpResponseXedien.instance.m_ShopInfo[driverName].m_iBuyCoin, driverName, 1);

            EGHttpRequest.BuyItem(EGHttpResponseXedien.instance.WaitForBuyItem, shopID, 1);
        }

        EGHttpResponseXedien.instance.m_XedienRequestType = EGHttpResponseXedien.XEDIEN_REQUEST_TYPE.BUY_DRIVER;
    }

    /// <summary>
    /// Buys one item whose shop key is the enum value's name, following the same order as
    /// RequestBuyDriver: analytics, lookup, first-spend tracking, buy request, then the request
    /// type.
    /// </summary>
    public static void RequestBuyItem(CBQuanLy.LoaiVatPham itemName)
    {
        EasyAnalytics.Instance.sendEventWith("gameplay", "buy_item", itemName.ToString(), 1);

        string itemN = itemName.ToString();
        if (EGHttpResponseXedien.instance.m_ShopInfo.ContainsKey(itemN))
        {
            int shopID = EGHttpResponseXedien.instance.m_ShopInfo[itemN].m_iShopId;

			TrackFirstCoinUse(EGHttpResponseXedien.instance.m_ShopInfo[itemN].m_iBuyCoin, itemN, 1);

            EGHttpRequest.BuyItem(EGHttpResponseXedien.instance.WaitForBuyItem, shopID, 1);
        }
		
        EGHttpResponseXedien.instance.m_XedienRequestType = EGHttpResponseXedien.XEDIEN_REQUEST_TYPE.BUY_ITEM;
    }
	
	/// <summary>
	/// Asks the server to use one or more items, sent by their enum names. No request type is
	/// recorded here. With no arguments, an empty name array is still sent to UseItem.
	/// </summary>
	public static void RequestUseItem(params CBQuanLy.LoaiVatPham[] itemName)
	{
		string[] itemsName = new string[itemName.Length];
		for(int i=0; i<itemName.Length; ++i)
		{
			itemsName[i] = itemName[i].ToString();
		}
			
        EGHttpRequest.UseItem(EGHttpResponseXedien.instance.WaitForUseItem, itemsName);
	}
    /// <summary>
    /// Buys a car whose shop key joins the car enum name and the level enum name with an
    /// underscore. For example, car A with level B gives the key "A_B". The analytics event carries
    /// only the level name and a quantity of 0.
    /// </summary>
    public static void RequestBuyCar(CBQuanLy.LoaiXe carName, CBQuanLy.CapDoXe carType)
    {
        EasyAnalytics.Instance.sendEventWith("gameplay", "buy_car", carType.ToString(), 0);

        string carString = carName.ToString() + "_" + carType.ToString();
        if (EGHttpResponseXedien.instance.m_ShopInfo.ContainsKey(carString))
        {
            int shopID = EGHttpResponseXedien.instance.m_ShopInfo[carString].m_iShopId;

			TrackFirstCoinUse(EGHttpResponseXedien.instance.m_ShopInfo[carString].m_iBuyCoin, carString, 1);

            EGHttpRequest.BuyItem(EGHttpResponseXedien.instance.WaitForBuyItem, shopID, 1);
        }

        EGHttpResponseXedien.instance.m_XedienRequestType = EGHttpResponseXedien.XEDIEN_REQUEST_TYPE.BUY_CAR;
    }

    /// <summary>
    /// Buys one car upgrade step. The shop key is the car key from RequestBuyCar plus a stat tag
    /// and the target level. For example, car A, level B, modum 1 and level 3 give "A_B_spd_3".
    /// Unlike the buy helpers, it does not call TrackFirstCoinUse.
    /// </summary>
    public static void RequestUpgradeCar(CBQuanLy.LoaiXe carName, CBQuanLy.CapDoXe carType, int level, int modum)
    {
        string upgradeString = carName.ToString() + "_" + carType.ToString();



        // For a modum other than 0, 1 or 2 the tag stays empty, giving keys such as "A_B3".
        string propertyName = "";
        switch (modum)
        {
            case 0: { propertyName = "_acc_"; break; }
            case 1: { propertyName = "_spd_"; break; }
            case 2: { propertyName = "_oil_"; break; }
        }

        upgradeString = upgradeString + propertyName + level.ToString();

        EasyAnalytics.Instance.sendEventWith("gameplay", "upgrade_car",upgradeString, 0);

        if (EGHttpResponseXedien.instance.m_ShopInfo.ContainsKey(upgradeString))
        {
            int shopID = EGHttpResponseXedien.instance.m_ShopInfo[upgradeString].m_iShopId;
            EGHttpRequest.BuyItem(EGHttpResponseXedien.instance.WaitForBuyItem, shopID, 1);
        }

        EGHttpResponseXedien.instance.m_XedienRequestType = EGHttpResponseXedien.XEDIEN_REQUEST_TYPE.UPGRADE_CAR;
    }

	/// <summary>
	/// Logs in with a Facebook id and token. The deviceId argument is always replaced: the first
	/// line of the "account" file under persistentDataPath is used if the file exists, and
	/// otherwise an empty string. A null or empty device id is sent as "0", which covers an empty
	/// file, where ReadLine returns null. Unlike most methods here, game_id is written as a number,
	/// not a string.
	/// </summary>
	public static void LoginByFacebook(EGHttpRequest.OnRequest request, string deviceId, string facebook_user, string access_key)
	{
		string url = EGHttpConfig.m_URL;

		int http_message_id = (int)EGHttpConfig.HTTP_MESSAGE_ID.HTTP_UID_FACEBOOK_IOS; //HTTP_MESSAGE_ID
		string post_string;
		JsonWriter writer = new JsonWriter();
		
		writer.WriteObjectStart();
		writer.WritePropertyName("device_id");
		
		// The device id is read between WritePropertyName("device_id") and the value write, so the
		// JSON stays well formed only if nothing else is written in between.
		string path = Application.persistentDataPath + "/account";

        if (File.Exists(path))
        {
            StreamReader stream = File.OpenText(path);
            deviceId = stream.ReadLine();
            stream.Close();
        }
        else
        {
            deviceId = string.Empty;
        }

        if (deviceId != null && deviceId != string.Empty) writer.Write(deviceId);
        else writer.Write("0");

        writer.WritePropertyName("facebook_id");
        writer.Write(facebook_user);
        
        writer.WritePropertyName("token");
        writer.Write(access_key);

        writer.WritePropertyName("game_id");
        writer.Write(EGHttpConfig.m_iGameID);

        writer.WritePropertyName("partner_id");
        writer.Write(EGHttpResponse.instance.GetPartnerID());

        writer.WritePropertyName("refcode");
        writer.Write(EGHttpResponse.instance.m_RefCode);
        
        writer.WriteObjectEnd();

        // Stores the Facebook id on the local gamer info before the request is sent, so it is set
        // even if the login later fails.
        EGHttpResponse.instance.m_GamerInfo.m_JalmedexID = facebook_user;

        post_string = writer.ToString();

        Debug.Log("post_string sent for facebook_id:" + facebook_user);

		EGHttpRequest.instance.SendRequest((EGHttpConfig.HTTP_MESSAGE_ID)http_message_id, url, post_string, request);
	}

    #region Push Facebook Friend

    /// <summary>
    /// Sends the player's Facebook friend ids as a "contacts" array of objects, each holding a
    /// single "id" field. An empty array produces "contacts":[], and a null array throws in the
    /// foreach.
    /// </summary>
    public static void PushFacebookFriend(EGHttpRequest.OnRequest request, string[] contacts)
    {
        string url = EGHttpConfig.m_URL;

        int http_message_id = (int)EGHttpConfig.HTTP_MESSAGE_ID.HTTP_FACEBOOK_PUSH; //HTTP_MESSAGE_ID
        string post_string;
        JsonWriter writer = new JsonWriter();

        writer.WriteObjectStart();
        writer.WritePropertyName("uid");
        writer.Write(EGHttpResponseXedien.instance.m_uid);

        writer.WritePropertyName("token");
        writer.Write(EGHttpResponseXedien.instance.m_accessToken);
        
        writer.WritePropertyName("contacts");
        writer.WriteArrayStart();

        foreach (string id in contacts)
        {
            writer.WriteObjectStart();
            writer.WritePropertyName("id");
            writer.Write(id);
            writer.WriteObjectEnd();
        }

        writer.WriteArrayEnd();

        writer.WriteObjectEnd();

        post_string = writer.ToString();

        Debug.Log("Push friend contacts:" + contacts.Length);

        EGHttpRequest.instance.SendRequest((EGHttpConfig.HTTP_MESSAGE_ID)http_message_id, url, post_string, request);
    }

    #endregion

    /// <summary>
    /// Asks the server to open a box of the given type. The game id is sent as a string.
    /// </summary>
    public static void OpenBox(EGHttpRequest.OnRequest request, string boxType)
    {
        string url = EGHttpConfig.m_URL;

        int http_message_id = (int)EGHttpConfig.HTTP_MESSAGE_ID.HTTP_OPENBOX; //HTTP_MESSAGE_ID
        string post_string;
        JsonWriter writer = new JsonWriter();

        writer.WriteObjectStart();
        writer.WritePropertyName("uid");
        writer.Write(EGHttpResponseXedien.instance.m_uid);

        writer.WritePropertyName("token");
        writer.Write(EGHttpResponseXedien.instance.m_accessToken);

        writer.WritePropertyName("game_id");
        writer.Write(EGHttpConfig.m_iGameID.ToString());

        writer.WritePropertyName("box");
        writer.Write(boxType);

        writer.WriteObjectEnd();

        post_string = writer.ToString();

        EGHttpRequest.instance.SendRequest((EGHttpConfig.HTTP_MESSAGE_ID)http_message_id, url, post_string, request);
    }

    /// <summary>
    /// Builds the same payload as OpenBox but sends it under the USEBOX message id.
    /// </summary>
    public static void UseBox(EGHttpRequest.OnRequest request, string boxType)
    {
        string url = EGHttpConfig.m_URL;

        int http_message_id = (int)EGHttpConfig.HTTP_MESSAGE_ID.HTTP_USEBOX; //HTTP_MESSAGE_ID
        string post_string;
        JsonWriter writer = new JsonWriter();

        writer.WriteObjectStart();
        writer.WritePropertyName("uid");
        writer.Write(EGHttpResponseXedien.instance.m_uid);

        writer.WritePropertyName("token");
        writer.Write(EGHttpResponseXedien.instance.m_accessToken);

        writer.WritePropertyName("game_id");
        writer.Write(EGHttpConfig.m_iGameID.ToString());

        writer.WritePropertyName("box");
        writer.Write(boxType);

        writer.WriteObjectEnd();

        post_string = writer.ToString();

        EGHttpRequest.instance.SendRequest((EGHttpConfig.HTTP_MESSAGE_ID)http_message_id, url, post_string, request);
    }
	

    /// <summary>
    /// Asks the server to combine parts into a car. The part name sent is the car name with "_Part"
    /// appended, so "A" becomes "A_Part".
    /// </summary>
    public static void CombineCarParts(EGHttpRequest.OnRequest request, string carName)
    {
        string url = EGHttpConfig.m_URL;

        int http_message_id = (int)EGHttpConfig.HTTP_MESSAGE_ID.HTTP_COMBINE_CAR_PARTS; //HTTP_MESSAGE_ID
        string post_string;
        JsonWriter writer = new JsonWriter();

        writer.WriteObjectStart();
        writer.WritePropertyName("uid");
        writer.Write(EGHttpResponseXedien.instance.m_uid);

        writer.WritePropertyName("token");
        writer.Write(EGHttpResponseXedien.instance.m_accessToken);

        writer.WritePropertyName("game_id");
        writer.Write(EGHttpConfig.m_iGameID.ToString());

        writer.WritePropertyName("part_name");
        writer.Write(carName + "_Part");

        writer.WriteObjectEnd();

        post_string = writer.ToString();

        EGHttpRequest.instance.SendRequest((EGHttpConfig.HTTP_MESSAGE_ID)http_message_id, url, post_string, request);
    }

    /// <summary>
    /// Asks the server to raise a car to a given class, sending the car name and class as strings.
    /// </summary>
    public static void UpgradeCarClass(EGHttpRequest.OnRequest request, string carName, string carClass)
    {
        string url = EGHttpConfig.m_URL;

        int http_message_id = (int)EGHttpConfig.HTTP_MESSAGE_ID.HTTP_UPGRADE_CLASS; //HTTP_MESSAGE_ID
        string post_string;
        JsonWriter writer = new JsonWriter();

        writer.WriteObjectStart();
        writer.WritePropertyName("uid");
        writer.Write(EGHttpResponseXedien.instance.m_uid);

        writer.WritePropertyName("token");
        writer.Write(EGHttpResponseXedien.instance.m_accessToken);

        writer.WritePropertyName("game_id");
        writer.Write(EGHttpConfig.m_iGameID.ToString());

        writer.WritePropertyName("car_name");
        writer.Write(carName);

        writer.WritePropertyName("class");
        writer.Write(carClass);
        
        writer.WriteObjectEnd();

        post_string = writer.ToString();

        EGHttpRequest.instance.SendRequest((EGHttpConfig.HTTP_MESSAGE_ID)http_message_id, url, post_string, request);
    }

    /// <summary>
    /// Sends only the session fields (uid, token and game id as a string) under the receive-gold
    /// message id.
    /// </summary>
    public static void ReceiveGold(EGHttpRequest.OnRequest request)
    {
        string url = EGHttpConfig.m_URL;

        int http_message_id = (int)EGHttpConfig.HTTP_MESSAGE_ID.HTTP_RECEIVE_GOLD; //HTTP_MESSAGE_ID
        string post_string;
        JsonWriter writer = new JsonWriter();

        writer.WriteObjectStart();
        writer.WritePropertyName("uid");
        writer.Write(EGHttpResponseXedien.instance.m_uid);

        writer.WritePropertyName("token");
        writer.Write(EGHttpResponseXedien.instance.m_accessToken);

        writer.WritePropertyName("game_id");
        writer.Write(EGHttpConfig.m_iGameID.ToString());

        writer.WriteObjectEnd();

        post_string = writer.ToString();

        EGHttpRequest.instance.SendRequest((EGHttpConfig.HTTP_MESSAGE_ID)http_message_id, url, post_string, request);
    }

    /// <summary>
    /// Same session-only payload as ReceiveGold, under the special-pack message id.
    /// </summary>
    public static void ReceiveSpecialPack(EGHttpRequest.OnRequest request)
    {
        string url = EGHttpConfig.m_URL;

        int http_message_id = (int)EGHttpConfig.HTTP_MESSAGE_ID.HTTP_RECEIVE_SPECIAL_PACK; //HTTP_MESSAGE_ID
        string post_string;
        JsonWriter writer = new JsonWriter();

        writer.WriteObjectStart();
        writer.WritePropertyName("uid");
        writer.Write(EGHttpResponseXedien.instance.m_uid);

        writer.WritePropertyName("token");
        writer.Write(EGHttpResponseXedien.instance.m_accessToken);

        writer.WritePropertyName("game_id");
        writer.Write(EGHttpConfig.m_iGameID.ToString());

        writer.WriteObjectEnd();

        post_string = writer.ToString();

        EGHttpRequest.instance.SendRequest((EGHttpConfig.HTTP_MESSAGE_ID)http_message_id, url, post_string, request);
    }

    /// <summary>
    /// Sells a quantity of one owned item. The quantity goes out as a string, such as "3", and the
    /// item id goes under the key "gu_id".
    /// </summary>
    public static void SellItem(EGHttpRequest.OnRequest request, int quantity, string itemId)
    {
        string url = EGHttpConfig.m_URL;

        int http_message_id = (int)EGHttpConfig.HTTP_MESSAGE_ID.HTTP_SELL_ITEM; //HTTP_MESSAGE_ID
        string post_string;
        JsonWriter writer = new JsonWriter();

        writer.WriteObjectStart();
        writer.WritePropertyName("uid");
        writer.Write(EGHttpResponseXedien.instance.m_uid);

        writer.WritePropertyName("token");
        writer.Write(EGHttpResponseXedien.instance.m_accessToken);

        writer.WritePropertyName("game_id");
        writer.Write(EGHttpConfig.m_iGameID.ToString());

        writer.WritePropertyName("quantity");
        writer.Write(quantity.ToString());

        writer.WritePropertyName("gu_id");
        writer.Write(itemId);

        writer.WriteObjectEnd();

        post_string = writer.ToString();

        EGHttpRequest.instance.SendRequest((EGHttpConfig.HTTP_MESSAGE_ID)http_message_id, url, post_string, request);
    }

    /// <summary>
    /// Session-only payload under the first-payment message id.
    /// </summary>
    public static void FirstPayment(EGHttpRequest.OnRequest request)
    {
        string url = EGHttpConfig.m_URL;

        int http_message_id = (int)EGHttpConfig.HTTP_MESSAGE_ID.HTTP_FIRST_PAYMENT; //HTTP_MESSAGE_ID
        string post_string;
        JsonWriter writer = new JsonWriter();

        writer.WriteObjectStart();
        writer.WritePropertyName("uid");
        writer.Write(EGHttpResponseXedien.instance.m_uid);

        writer.WritePropertyName("token");
        writer.Write(EGHttpResponseXedien.instance.m_accessToken);

        writer.WritePropertyName("game_id");
        writer.Write(EGHttpConfig.m_iGameID.ToString());

        writer.WriteObjectEnd();

        post_string = writer.ToString();

        EGHttpRequest.instance.SendRequest((EGHttpConfig.HTTP_MESSAGE_ID)http_message_id, url, post_string, request);
    }
	
	/// <summary>
	/// Requests user info with uid, numeric game id and token, read from EGHttpResponse.instance
	/// and not from the Xedien subclass instance used elsewhere.
	/// </summary>
	public static void GetUserInfoNoAction(EGHttpRequest.OnRequest request)
	{
		string url = EGHttpConfig.m_URL;
		
		int http_message_id = (int)EGHttpConfig.HTTP_MESSAGE_ID.HTTP_UID_GET_USER_INFO_NO_ACTION; //HTTP_MESSAGE_ID
		string post_string;
		JsonWriter writer = new JsonWriter();
		
		writer.WriteObjectStart();
		writer.WritePropertyName("uid");
		writer.Write(EGHttpResponse.instance.m_uid);
		
		writer.WritePropertyName("game_id");
		writer.Write(EGHttpConfig.m_iGameID);
		
		writer.WritePropertyName("token");
		writer.Write(EGHttpResponse.instance.m_accessToken);
		
		writer.WriteObjectEnd();
		
		post_string = writer.ToString();
		
		EGHttpRequest.instance.SendRequest((EGHttpConfig.HTTP_MESSAGE_ID)http_message_id, url, post_string, request);
	}

    /// <summary>
    /// Same payload and field order as GetUserInfoNoAction, under the event-info message id.
    /// </summary>
    public static void GetEventInfo(EGHttpRequest.OnRequest request)
    {
        string url = EGHttpConfig.m_URL;

        int http_message_id = (int)EGHttpConfig.HTTP_MESSAGE_ID.HTTP_GET_EVENT_INFO; //HTTP_MESSAGE_ID
        string post_string;
        JsonWriter writer = new JsonWriter();

        writer.WriteObjectStart();
        writer.WritePropertyName("uid");
        writer.Write(EGHttpResponse.instance.m_uid);

        writer.WritePropertyName("game_id");
        writer.Write(EGHttpConfig.m_iGameID);

        writer.WritePropertyName("token");
        writer.Write(EGHttpResponse.instance.m_accessToken);

        writer.WriteObjectEnd();

        post_string = writer.ToString();

        EGHttpRequest.instance.SendRequest((EGHttpConfig.HTTP_MESSAGE_ID)http_message_id, url, post_string, request);
    }

    /// <summary>
    /// Claims a quest reward. The quest id is sent under the key "eid", alongside uid, numeric game
    /// id and token.
    /// </summary>
    public static void ClaimQuestReward(EGHttpRequest.OnRequest request, string questId)
    {
        string url = EGHttpConfig.m_URL;

        int http_message_id = (int)EGHttpConfig.HTTP_MESSAGE_ID.HTTP_CLAM_REWARD; //HTTP_MESSAGE_ID
        string post_string;
        JsonWriter writer = new JsonWriter();

        writer.WriteObjectStart();
        writer.WritePropertyName("uid");
        writer.Write(EGHttpResponse.instance.m_uid);

        writer.WritePropertyName("game_id");
        writer.Write(EGHttpConfig.m_iGameID);

        writer.WritePropertyName("token");
        writer.Write(EGHttpResponse.instance.m_accessToken);

        writer.WritePropertyName("eid");
        writer.Write(questId);

        writer.WriteObjectEnd();

        post_string = writer.ToString();

        EGHttpRequest.instance.SendRequest((EGHttpConfig.HTTP_MESSAGE_ID)http_message_id, url, post_string, request);
    }

    /// <summary>
    /// Session-only payload with a numeric game id, sent under the Facebook share-update message
    /// id.
    /// </summary>
    public static void FacebookShareUpdate(EGHttpRequest.OnRequest request)
    {
        string url = EGHttpConfig.m_URL;

        int http_message_id = (int)EGHttpConfig.HTTP_MESSAGE_ID.HTTP_FACEBOOK_SHARE_UPDATE; //HTTP_MESSAGE_ID
        string post_string;
        JsonWriter writer = new JsonWriter();

        writer.WriteObjectStart();

        writer.WritePropertyName("game_id");
        writer.Write(EGHttpConfig.m_iGameID);

        writer.WritePropertyName("token");
        writer.Write(EGHttpResponseXedien.instance.m_accessToken);

        writer.WritePropertyName("uid");
        writer.Write(EGHttpResponseXedien.instance.m_uid);

        writer.WriteObjectEnd();

        post_string = writer.ToString();

        EGHttpRequest.instance.SendRequest((EGHttpConfig.HTTP_MESSAGE_ID)http_message_id, url, post_string, request);
    }

    /// <summary>
    /// Same payload as FacebookShareUpdate, under the reward-claim message id.
    /// </summary>
    public static void FacebookRewardClaim(EGHttpRequest.OnRequest request)
    {
        string url = EGHttpConfig.m_URL;

        int http_message_id = (int)EGHttpConfig.HTTP_MESSAGE_ID.HTTP_REWARD_CLAIM; //HTTP_MESSAGE_ID
        string post_string;
        JsonWriter writer = new JsonWriter();

        writer.WriteObjectStart();

        writer.WritePropertyName("game_id");
        writer.Write(EGHttpConfig.m_iGameID);

        writer.WritePropertyName("token");
        writer.Write(EGHttpResponseXedien.instance.m_accessToken);

        writer.WritePropertyName("uid");
        writer.Write(EGHttpResponseXedien.instance.m_uid);

        writer.WriteObjectEnd();

        post_string = writer.ToString();

        EGHttpRequest.instance.SendRequest((EGHttpConfig.HTTP_MESSAGE_ID)http_message_id, url, post_string, request);
    }

    /// <summary>
    /// Sends the same payload under the same reward-claim message id as FacebookRewardClaim.
    /// </summary>
    public static void PlayerClassUpgrade(EGHttpRequest.OnRequest request)
    {
        string url = EGHttpConfig.m_URL;
        
        int http_message_id = (int)EGHttpConfig.HTTP_MESSAGE_ID.HTTP_REWARD_CLAIM; //HTTP_MESSAGE_ID
        string post_string;
        JsonWriter writer = new JsonWriter();
        
        writer.WriteObjectStart();
        
        writer.WritePropertyName("game_id");
        writer.Write(EGHttpConfig.m_iGameID);
        
        writer.WritePropertyName("token");
        writer.Write(EGHttpResponseXedien.instance.m_accessToken);
        
        writer.WritePropertyName("uid");
        writer.Write(EGHttpResponseXedien.instance.m_uid);
        
        writer.WriteObjectEnd();
        
        post_string = writer.ToString();
        
        EGHttpRequest.instance.SendRequest((EGHttpConfig.HTTP_MESSAGE_ID)http_message_id, url, post_string, request);
    }

    /// <summary>
    /// Adds a numeric "skill_id" to the session fields and sends them under the reward-claim
    /// message id.
    /// </summary>
    public static void PlayerClassSkillUpgrade(EGHttpRequest.OnRequest request, int skillID)
    {
        string url = EGHttpConfig.m_URL;
        
        int http_message_id = (int)EGHttpConfig.HTTP_MESSAGE_ID.HTTP_REWARD_CLAIM; //HTTP_MESSAGE_ID
        string post_string;
        JsonWriter writer = new JsonWriter();
        
        writer.WriteObjectStart();
        
        writer.WritePropertyName("game_id");
        writer.Write(EGHttpConfig.m_iGameID);
        
        writer.WritePropertyName("token");
        writer.Write(EGHttpResponseXedien.instance.m_accessToken);
        
        writer.WritePropertyName("uid");
        writer.Write(EGHttpResponseXedien.instance.m_uid);
        
        writer.WritePropertyName("skill_id");
        writer.Write(skillID);
        
        writer.WriteObjectEnd();
        
        post_string = writer.ToString();
        
        EGHttpRequest.instance.SendRequest((EGHttpConfig.HTTP_MESSAGE_ID)http_message_id, url, post_string, request);
    }
	
}
