/*
 * Static settings for the game's HTTP client: server addresses, timeout and game id, plus enums
 * for error codes, message ids and card vendors. The three addresses read the same environment
 * variable and fall back to the same written address. URLRequestForMessage attaches a message id
 * to an address. GraphURL swaps the host part of an address when a second variable is set.
 */
using UnityEngine;

public class EGHttpConfig : MonoBehaviour {

	public static readonly string m_URL = System.Environment.GetEnvironmentVariable("XEDIEN_SERVER_URL") ?? "http://203.0.113.10/XeService12/index.php";
	public static readonly string m_sURL = System.Environment.GetEnvironmentVariable("XEDIEN_SERVER_URL") ?? "http://203.0.113.10/XeService12/index.php";
	public static readonly string m_PaymentURL = System.Environment.GetEnvironmentVariable("XEDIEN_SERVER_URL") ?? "http://203.0.113.10/XeService12/index.php";	
	public static readonly int m_iGameID = 1 ;
	public static readonly string m_JalmeDex_GameID = "xxxx" ;
	public static readonly float m_fHttpTimeOut = 30f ;
	// The message id travels in the query string as a number: <url>?id=<id>.
	public static string URLRequestForMessage(HTTP_MESSAGE_ID message, string url = null)
	{
		// For example, GET_USER_INFO on the default address ends in ?id=2.
		return (url ?? m_URL) + "?id=" + (int)message;
	}
	// Graph API addresses go to XEDIEN_GRAPH_URL when it is set (a stand-in), else to the written address.
	public static string GraphURL(string url)
	{
		string graph = System.Environment.GetEnvironmentVariable("XEDIEN_GRAPH_URL");
		// Keeps what follows the first .com/ and prefixes the variable's value. For an address
		// without .com/, IndexOf gives -1, so Substring(4) drops only the first four characters.
		return graph == null ? url : graph + url.Substring(url.IndexOf(".com/") + 5);
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public enum HTTP_ERROR_CODE
	{
		LOGIN_CANT_CONNECT_TO_PUBLISHER = -1,
		LOGIN_INVALID_ACC_OR_PASS = 2,
		EXPIRED_TOKEN = 0,
		OK = 1, 
		ANOTHER_LOGIN = 100,
		INVALID_SERVER_RESPONSE = 1000
	} ;
	
	/// <summary>
	/// The HTTP_ names are aliases carrying the same numbers as the plain names, and the number is
	/// what URLRequestForMessage sends.
	/// </summary>
	public enum HTTP_MESSAGE_ID
	{
		LOGIN = 0,
		GET_USER_INFO = 2 ,
		GET_EVENT_INFO = 3 ,
		GET_SHOP_INFO = 4 ,
		PAYMENT =5 ,
		FINISH_GAME = 6,
		BUY_ITEM = 7 ,
		START_GAME = 8 ,
		USE_ITEM = 9 ,
        GET_FRIEND_LIST = 10 ,
		SEND_TURN =11, 
		GET_MAIL_LIST =12 ,
		USE_MAIL = 13 ,
		REGISTER_JALMEDEX_ACCOUNT =14, 
		SET_CUSTOM_INFO = 15 ,
		SEND_PLAY_GAME_INVITE=16 ,
		GET_WORLD_SCORE =17 , 
		GET_SYSTEM_MAIL_LIST =18 , 		
		SEND_MY_PHONE_NUM = 19 ,
		SEND_CONFIRM_PHONE_NUM_CODE = 20 ,
		SEND_MY_CONTACT_LIST = 21 ,
		SET_DISPLAY_NAME = 22 ,
		SEARCH_BY_DISPLAY_NAME = 23 , 
		INVITE_FRIEND = 24 ,
		LOGIN_FACEBOOK=1 ,
		PUSH_FACEBOOK_FRIEND = 27 ,

        UNLOCK_CAR = 33 ,
        UPGRADE_CAR = 32 ,
        RECEIVE_GOLD = 29 ,
        RECEIVE_SPECIAL_PACK = 30 ,
        OPEN_BOX = 31 ,
		SELL_ITEM = 34,
		FIRST_PAYMENT = 35 ,
		GET_CUSTOM_EVENT = 38 , 
		CLAIM_EVENT_REWARD = 39 ,
		CLAIM_FACEBOOK_REWARD = 40 ,
		USE_BOX = 41 ,
		SHARE_FACEBOOK = 109 ,
		ADD_ITEM_TO_SHOP = 1000 , 
		CLEAR_SHOP_LIST = 1001 , 
		IAP_VALIDATE = 2500 ,
		GET_USER_INFO_NO_ACTION =36 ,
		GET_VERSION = 25 ,
		HTTP_UID_FACEBOOK_IOS = LOGIN_FACEBOOK, HTTP_FACEBOOK_PUSH = PUSH_FACEBOOK_FRIEND, HTTP_OPENBOX = OPEN_BOX, HTTP_USEBOX = USE_BOX,
		HTTP_COMBINE_CAR_PARTS = UNLOCK_CAR, HTTP_UPGRADE_CLASS = UPGRADE_CAR, HTTP_RECEIVE_GOLD = RECEIVE_GOLD, HTTP_RECEIVE_SPECIAL_PACK = RECEIVE_SPECIAL_PACK,
		HTTP_SELL_ITEM = SELL_ITEM, HTTP_FIRST_PAYMENT = FIRST_PAYMENT, HTTP_UID_GET_USER_INFO_NO_ACTION = GET_USER_INFO_NO_ACTION, HTTP_GET_EVENT_INFO = GET_CUSTOM_EVENT,
		HTTP_CLAM_REWARD = CLAIM_EVENT_REWARD, HTTP_FACEBOOK_SHARE_UPDATE = SHARE_FACEBOOK, HTTP_REWARD_CLAIM = CLAIM_FACEBOOK_REWARD,
	} ;

	public enum JALMEDEX_CARD_VENDOR{
		none 		= 0x00 ,
		vms 		= 0x01 ,
		vnp 		= 0x02 ,
		viettel 	= 0x03 ,
		oncash 		= 0x04 ,
		fptgate 	= 0x05 
	};
	
	
}
