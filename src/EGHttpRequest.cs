using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// The request side of the framework. Every request posts one form field "value" holding the
/// record encrypted with EGHttpResponse.instance.m_aes, to EGHttpConfig.URLRequestForMessage
/// (the message id goes in the query string). The reply is handled by the OnRequest coroutine.
/// </summary>
public class EGHttpRequest : MonoBehaviour
{
	public delegate IEnumerator OnRequest(WWW www, RequestInfo request);

	public enum RequestState
	{
		PENDING,
		DONE,
		FAILED		// timed out; a reply arriving later is ignored
	}

	/// <summary>
	/// One request in flight. Its reply coroutine runs on EGHttpRequest.instance.
	/// </summary>
	public class RequestInfo
	{
		public OnRequest request_callback;
		public EGHttpConfig.HTTP_MESSAGE_ID http_message;
		public RequestState state;
		public float m_fStartTime = Time.realtimeSinceStartup;
		public bool m_bStarted;		// OnHttpRequestStart was called
		public Coroutine m_Coroutine;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// The start hook runs before the reply coroutine takes its first step.
			if (!m_bStarted)
			{
				m_bStarted = true;
				EGHttpResponse.instance.OnHttpRequestStart(http_message);
			}
			m_Coroutine = EGHttpRequest.instance.StartCoroutine(Run(routine));
			return m_Coroutine;
		}

		// Steps the reply coroutine until the request is failed by the timeout.
		IEnumerator Run(IEnumerator routine)
		{
			while (state != RequestState.FAILED && routine.MoveNext())
				yield return routine.Current;
		}
	}

	protected static List<RequestInfo> s_PendingRequest = new List<RequestInfo>();

	// Item names used in the race (UseItemDelayToFinish), sent with FinishGame. Cleared when the
	// next race starts (StartGame) and once FINISH_GAME has succeeded (the result board's replay
	// sends no START_GAME), so a retried FinishGame sends them again.
	public static List<string> s_DelayUseItems = new List<string>();

	// The value of the last SetCustomInfo request; its reply handler stores it in
	// m_GamerInfo.m_CustomInfo.
	public static string s_CustomInfo;

	static EGHttpRequest mInst;

	/// <summary>
	/// The live component is an EGHttpRequestXedien on a GameObject kept across levels.
	/// </summary>
	public static EGHttpRequest instance
	{
		get
		{
			if (mInst == null)
			{
				GameObject go = new GameObject("__EGHttpRequestXedien");
				DontDestroyOnLoad(go);
				mInst = go.AddComponent<EGHttpRequestXedien>();
				// Requests of a component that is gone can no longer finish.
				s_PendingRequest.Clear();
			}
			return mInst;
		}
	}

	/// <summary>
	/// Calls the start hook for new requests, drops finished ones and fails the ones still
	/// pending after EGHttpConfig.m_fHttpTimeOut seconds.
	/// </summary>
	protected virtual void Update()
	{
		foreach (RequestInfo request in s_PendingRequest.ToArray())
		{
			if (!request.m_bStarted)
			{
				request.m_bStarted = true;
				EGHttpResponse.instance.OnHttpRequestStart(request.http_message);
			}
			if (request.state == RequestState.PENDING && Time.realtimeSinceStartup - request.m_fStartTime > EGHttpConfig.m_fHttpTimeOut)
			{
				request.state = RequestState.FAILED;
				EGHttpResponse.instance.OnHttpRequestDone(request.http_message);
				EGHttpResponse.instance.OnHttpRequestFailed(request.http_message, "timeout");
			}
		}
		s_PendingRequest.RemoveAll(r => r.state != RequestState.PENDING);
	}

	public void SendRequest(EGHttpConfig.HTTP_MESSAGE_ID message, string url, string post_string, OnRequest request)
	{
		WWWForm form = new WWWForm();
		form.AddField("value", EGHttpResponse.instance.m_aes.Encrypt(post_string));
		WWW www = new WWW(EGHttpConfig.URLRequestForMessage(message, url), form);

		RequestInfo info = new RequestInfo();
		info.request_callback = request;
		info.http_message = message;
		info.state = RequestState.PENDING;
		s_PendingRequest.Add(info);
		info.StartCoroutine(request(www, info));
	}

	// Starts a body with the session keys every message carries: uid, token, game_id.
	static JsonWriter SessionWriter()
	{
		JsonWriter writer = new JsonWriter();
		writer.WriteObjectStart();
		writer.WritePropertyName("uid");
		writer.Write(EGHttpResponse.instance.m_uid);
		writer.WritePropertyName("token");
		writer.Write(EGHttpResponse.instance.m_accessToken);
		writer.WritePropertyName("game_id");
		writer.Write(EGHttpConfig.m_iGameID);
		return writer;
	}

	static void Send(EGHttpConfig.HTTP_MESSAGE_ID message, JsonWriter writer, OnRequest request)
	{
		writer.WriteObjectEnd();
		instance.SendRequest(message, EGHttpConfig.m_URL, writer.ToString(), request);
	}

	// A session body with one string key.
	static void Send(EGHttpConfig.HTTP_MESSAGE_ID message, string name, string value, OnRequest request)
	{
		JsonWriter writer = SessionWriter();
		writer.WritePropertyName(name);
		writer.Write(value);
		Send(message, writer, request);
	}

	static void WriteStrings(JsonWriter writer, string name, IEnumerable<string> values)
	{
		writer.WritePropertyName(name);
		writer.WriteArrayStart();
		if (values != null)
			foreach (string value in values)
				writer.Write(value);
		writer.WriteArrayEnd();
	}

	public static void LoginByJalmeDex(OnRequest request, string account, string password)
	{
		JsonWriter writer = new JsonWriter();
		writer.WriteObjectStart();
		writer.WritePropertyName("account");
		writer.Write(account);
		writer.WritePropertyName("password");
		writer.Write(password);
		writer.WritePropertyName("game_id");
		writer.Write(EGHttpConfig.m_iGameID);
		writer.WritePropertyName("partner_id");
		writer.Write(EGHttpResponse.instance.GetPartnerID());
		writer.WritePropertyName("refcode");
		writer.Write(EGHttpResponse.instance.m_RefCode);
		Send(EGHttpConfig.HTTP_MESSAGE_ID.LOGIN, writer, request);
	}

	public static void RegisterJalmeDexAccount(OnRequest request, string account, string password, string email, string phone)
	{
		JsonWriter writer = new JsonWriter();
		writer.WriteObjectStart();
		writer.WritePropertyName("account");
		writer.Write(account);
		writer.WritePropertyName("password");
		writer.Write(password);
		writer.WritePropertyName("email");
		writer.Write(email);
		writer.WritePropertyName("phone");
		writer.Write(phone);
		writer.WritePropertyName("game_id");
		writer.Write(EGHttpConfig.m_iGameID);
		Send(EGHttpConfig.HTTP_MESSAGE_ID.REGISTER_JALMEDEX_ACCOUNT, writer, request);
	}

	public static void GetUserInfo(OnRequest request)
	{
		Send(EGHttpConfig.HTTP_MESSAGE_ID.GET_USER_INFO, SessionWriter(), request);
	}

	public static void SetDisplayName(OnRequest request, string name)
	{
		Send(EGHttpConfig.HTTP_MESSAGE_ID.SET_DISPLAY_NAME, "display_name", name, request);
	}

	// type is "0" for a normal card charge and "1" for the special pack.
	public static void Payment(OnRequest request, string serial, string pincode, EGHttpConfig.JALMEDEX_CARD_VENDOR vendor, string type)
	{
		JsonWriter writer = SessionWriter();
		writer.WritePropertyName("serial");
		writer.Write(serial);
		writer.WritePropertyName("pincode");
		writer.Write(pincode);
		writer.WritePropertyName("vendor");
		writer.Write((int)vendor);
		writer.WritePropertyName("type");
		writer.Write(type);
		writer.WriteObjectEnd();
		instance.SendRequest(EGHttpConfig.HTTP_MESSAGE_ID.PAYMENT, EGHttpConfig.m_PaymentURL, writer.ToString(), request);
	}

	public static void StartGame(OnRequest request)
	{
		s_DelayUseItems.Clear();
		Send(EGHttpConfig.HTTP_MESSAGE_ID.START_GAME, SessionWriter(), request);
	}

	// Queues an item used in the race; FinishGame reports it.
	public static void UseItemDelayToFinish(string itemName)
	{
		s_DelayUseItems.Add(itemName);
	}

	public static void FinishGame(OnRequest request, int coin, int score)
	{
		JsonWriter writer = SessionWriter();
		writer.WritePropertyName("coin");
		writer.Write(coin);
		writer.WritePropertyName("score");
		writer.Write(score);
		writer.WritePropertyName("chest");	// the event car's chest taken in the race
		writer.Write(XeDichQuanLy.eventCarHit);
		WriteStrings(writer, "items", s_DelayUseItems);
		Send(EGHttpConfig.HTTP_MESSAGE_ID.FINISH_GAME, writer, request);
	}

	public static void BuyItem(OnRequest request, int shop_id, int quantity)
	{
		JsonWriter writer = SessionWriter();
		writer.WritePropertyName("shop_id");
		writer.Write(shop_id);
		writer.WritePropertyName("quantity");
		writer.Write(quantity);
		Send(EGHttpConfig.HTTP_MESSAGE_ID.BUY_ITEM, writer, request);
	}

	public static void UseItem(OnRequest request, string[] items)
	{
		JsonWriter writer = SessionWriter();
		WriteStrings(writer, "items", items);
		Send(EGHttpConfig.HTTP_MESSAGE_ID.USE_ITEM, writer, request);
	}

	public static void GetFriendList(OnRequest request)
	{
		Send(EGHttpConfig.HTTP_MESSAGE_ID.GET_FRIEND_LIST, SessionWriter(), request);
	}

	// account is the friend's key in m_PlayGameFriend.
	public static void SendTurn(OnRequest request, string uid, string account)
	{
		JsonWriter writer = SessionWriter();
		writer.WritePropertyName("friend_uid");
		writer.Write(uid);
		writer.WritePropertyName("friend_account");
		writer.Write(account);
		Send(EGHttpConfig.HTTP_MESSAGE_ID.SEND_TURN, writer, request);
	}

	public static void GetMailList(OnRequest request)
	{
		Send(EGHttpConfig.HTTP_MESSAGE_ID.GET_MAIL_LIST, SessionWriter(), request);
	}

	public static void UseMail(OnRequest request, string[] mids)
	{
		JsonWriter writer = SessionWriter();
		WriteStrings(writer, "mids", mids);
		Send(EGHttpConfig.HTTP_MESSAGE_ID.USE_MAIL, writer, request);
	}

	public static void SetCustomInfo(OnRequest request, string info)
	{
		s_CustomInfo = info;
		Send(EGHttpConfig.HTTP_MESSAGE_ID.SET_CUSTOM_INFO, "custom_info", info, request);
	}

	// type "0": target is a phone number; type "1": a Facebook id.
	public static void SendPlayGameInvite(OnRequest request, string target, string type)
	{
		JsonWriter writer = SessionWriter();
		writer.WritePropertyName("target");
		writer.Write(target);
		writer.WritePropertyName("type");
		writer.Write(type);
		Send(EGHttpConfig.HTTP_MESSAGE_ID.SEND_PLAY_GAME_INVITE, writer, request);
	}

	public static void GetWorldScore(OnRequest request, int type)
	{
		JsonWriter writer = SessionWriter();
		writer.WritePropertyName("type");
		writer.Write(type);
		Send(EGHttpConfig.HTTP_MESSAGE_ID.GET_WORLD_SCORE, writer, request);
	}

	public static void GetSystemMailList(OnRequest request)
	{
		Send(EGHttpConfig.HTTP_MESSAGE_ID.GET_SYSTEM_MAIL_LIST, SessionWriter(), request);
	}

	public static void SendMyPhoneNum(OnRequest request, string phone)
	{
		Send(EGHttpConfig.HTTP_MESSAGE_ID.SEND_MY_PHONE_NUM, "phone", phone, request);
	}

	public static void SendConfirmPhoneNumCode(OnRequest request, string code)
	{
		Send(EGHttpConfig.HTTP_MESSAGE_ID.SEND_CONFIRM_PHONE_NUM_CODE, "code", code, request);
	}

	public static void SearchByDisplayName(OnRequest request, string name)
	{
		Send(EGHttpConfig.HTTP_MESSAGE_ID.SEARCH_BY_DISPLAY_NAME, "display_name", name, request);
	}

	public static void InviteFriend(OnRequest request, string uid)
	{
		Send(EGHttpConfig.HTTP_MESSAGE_ID.INVITE_FRIEND, "friend_uid", uid, request);
	}

	public static void AddItemToShop(OnRequest request, string name, int gold, int coin)
	{
		JsonWriter writer = SessionWriter();
		writer.WritePropertyName("item_name");
		writer.Write(name);
		writer.WritePropertyName("gold");
		writer.Write(gold);
		writer.WritePropertyName("coin");
		writer.Write(coin);
		Send(EGHttpConfig.HTTP_MESSAGE_ID.ADD_ITEM_TO_SHOP, writer, request);
	}

	public static void ClearShopList(OnRequest request)
	{
		Send(EGHttpConfig.HTTP_MESSAGE_ID.CLEAR_SHOP_LIST, SessionWriter(), request);
	}
}
