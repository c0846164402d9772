/*
 * Builds and sends the game's server requests for Facebook login and friend sync, item selling,
 * car unlocking and upgrading, gold and reward claims, box use and player-class upgrades. Each
 * public entry point starts a matching builder coroutine on EGHttpRequest.instance. The builder
 * waits one frame, builds a pipe-separated plaintext key from EGHttpResponse.instance state and
 * its arguments (the gold claim receives the key ready-made), encrypts it with m_aes and posts it
 * as the form field "value" to the URL EGHttpConfig gives for the message id. It then records a
 * PENDING RequestInfo in s_PendingRequest and starts the caller's OnRequest coroutine with the WWW
 * and that record, which the response handlers mark DONE once the reply arrives.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

public partial class EGHttpRequestXedien : EGHttpRequest
{
    /// <summary>
    /// Key layout:
    /// m_GamerInfo.m_uid|updatefriend_&lt;facebook_id&gt;|&lt;ids&gt;|m_GamerInfo.m_uid|&lt;random&gt;,
    /// where &lt;ids&gt; is every uid followed by ";". For uids {"11","22"} the field is "11;22;".
    /// An empty array leaves it empty, so "||" comes before the repeated uid.
    /// </summary>
    protected static IEnumerator _PushFacebookFriendRequest(OnRequest request_callback,string []uids)
    {
        // Yielding first makes StartCoroutine return to the caller at once, so the key below is
        // built from EGHttpResponse.instance as it stands on the next frame, not at call time.
        yield return null;
        // The same message id is stored on the RequestInfo below, so the response side can report
        // its outcome under the id this URL was chosen for.
        string url = EGHttpConfig.URLRequestForMessage(EGHttpConfig.HTTP_MESSAGE_ID.PUSH_FACEBOOK_FRIEND);

        string key = EGHttpResponse.instance.m_GamerInfo.m_uid + "|updatefriend_" + EGHttpResponse.instance.facebook_id;
		
		string friends = string.Empty;
		foreach (string uid in uids)
		{
			friends = friends + uid + ";";
		}
		
		// The random field here is drawn from 1 to 999999998 (Unity's integer Random.Range
		// excludes the upper bound), so two pushes of the same list produce different plaintexts.
		key = key + "|" + string.Format("{0:s}|{1:s}|{2}",friends,EGHttpResponse.instance.m_GamerInfo.m_uid, (uint)UnityEngine.Random.Range(1,999999999));
		UnityEngine.Debug.Log("Push facebook requestkey " + key);
		// The plaintext is replaced by its encrypted form, and that ciphertext becomes the only
		// form field the server receives.
		key = EGHttpResponse.instance.m_aes.Encrypt(key);
		
        // The form carries this single field; every value the server needs travels inside the
        // encrypted key.
        WWWForm form = new WWWForm();
        form.AddField( "value", key );

        // Passing a WWWForm makes WWW send a POST, and the transfer starts as soon as the object
        // is created; the callback coroutine started below waits on it.
        WWW www = new WWW( url, form );

      
		// The request is registered as PENDING in s_PendingRequest before the callback starts, so
		// the handler can set this same object to DONE when the reply arrives.
		RequestInfo request =  new RequestInfo();
		request.request_callback = request_callback;
		request.http_message = EGHttpConfig.HTTP_MESSAGE_ID.PUSH_FACEBOOK_FRIEND;
		request.state = RequestState.PENDING;
		s_PendingRequest.Add( request );
		// The callback is started through the RequestInfo, not through EGHttpRequest.instance. The
		// builder coroutine ends right after this call, while the callback keeps running until the
		// reply is handled.
		request.StartCoroutine( request_callback( www, request ));
    }

    /// <summary>
    /// Key layout:
    /// facebook_id|facebook_&lt;accessToken&gt;|DEVICE_ID|DEVICE_OS|MEDIA_DATA|displayName|account|sgerid|&lt;random
    /// 1..999998&gt;. Nothing is escaped, so a "|" inside displayName or any other field adds an
    /// extra field to the key.
    /// </summary>
    protected static IEnumerator _LoginFacebookRequest(OnRequest request_callback, string displayName, string accessToken, string actoken, string sgerid, string account)
    {
        yield return null;
        string url = EGHttpConfig.URLRequestForMessage(EGHttpConfig.HTTP_MESSAGE_ID.LOGIN_FACEBOOK);

        string key = EGHttpResponse.instance.facebook_id + "|facebook_" + accessToken + "|" + EGHttpResponse.instance.DEVICE_ID + "|" + EGHttpResponse.instance.DEVICE_OS + "|" +  EGHttpResponse.instance.MEDIA_DATA + "|" + displayName;
		
		// The account comes before sgerid in the key, the reverse of their order in the parameter
		// list.
		key = key + string.Format("|{0:s}|{1:s}|{2}",account,sgerid, (uint)UnityEngine.Random.Range(1, 999999));
        key = EGHttpResponse.instance.m_aes.Encrypt(key);
        
        WWWForm form = new WWWForm();
        form.AddField( "value", key );

        WWW www = new WWW( url, form );

		
        RequestInfo request =  new RequestInfo();
        request.request_callback = request_callback;
        request.http_message = EGHttpConfig.HTTP_MESSAGE_ID.LOGIN_FACEBOOK;
        request.state = RequestState.PENDING;
        s_PendingRequest.Add( request );
        request.StartCoroutine( request_callback( www, request ));


    }

    /// <summary>
    /// Static entry point. The builder is a coroutine and needs a MonoBehaviour to run on, so
    /// EGHttpRequest.instance hosts it; the callback passed in is started later with the WWW and
    /// its RequestInfo.
    /// </summary>
    static public void LoginFacebook( OnRequest callback, string displayName, string accessToken, string actoken, string sgerid, string account )
    {
        EGHttpRequest.instance.StartCoroutine( _LoginFacebookRequest(callback, displayName, accessToken, actoken, sgerid, account) );
    }

    /// <summary>
    /// Key layout:
    /// m_uid|_sell_&lt;m_accessToken&gt;|&lt;payload.encrypt_string&gt;|&lt;payload.m_uid&gt;|&lt;payload.m_itemId&gt;|&lt;random&gt;.
    /// The prefix ends in "|", so the payload string is appended directly and the format string
    /// supplies the remaining separators.
    /// </summary>
    protected static IEnumerator _SellItemRequest(OnRequest request_callback, EGHttpPayload payload)
    {
        yield return null;
        string url = EGHttpConfig.URLRequestForMessage(EGHttpConfig.HTTP_MESSAGE_ID.SELL_ITEM);

        string key = EGHttpResponse.instance.m_uid + "|_sell_" + EGHttpResponse.instance.m_accessToken + "|";
		
		key = key + payload.encrypt_string + string.Format("|{0:s}|{1:s}|{2}",payload.m_uid, payload.m_itemId, (uint)UnityEngine.Random.Range(1, 999999));
		key = EGHttpResponse.instance.m_aes.Encrypt(key);
		
        WWWForm form = new WWWForm();
        form.AddField("value", key);

        WWW www = new WWW( url, form );

      
		RequestInfo request =  new RequestInfo();
		request.request_callback = request_callback;
		request.http_message = EGHttpConfig.HTTP_MESSAGE_ID.SELL_ITEM;
		request.state = RequestState.PENDING;
		s_PendingRequest.Add( request );
		request.StartCoroutine( request_callback( www, request ));
    }

    static public void SellItem( OnRequest request_callback, EGHttpPayload payload )
    {
        EGHttpRequest.instance.StartCoroutine( _SellItemRequest( request_callback, payload ) );
    }

    /// <summary>
    /// Same layout as selling, with prefix unlockcar_ and payload.m_car_to_unlock in the item slot,
    /// posted under UNLOCK_CAR; WaitForCombineCarParts in EGHttpResponseXedien reports under that
    /// same id.
    /// </summary>
    protected static IEnumerator _CombineCarPartsRequest(OnRequest request_callback, EGHttpPayload payload)
    {
        yield return null;
        string url = EGHttpConfig.URLRequestForMessage(EGHttpConfig.HTTP_MESSAGE_ID.UNLOCK_CAR);

        string key = EGHttpResponse.instance.m_uid + "|unlockcar_" + EGHttpResponse.instance.m_accessToken + "|";

		key = key + payload.encrypt_string + string.Format("|{0:s}|{1:s}|{2}", payload.m_uid, payload.m_car_to_unlock, (uint)UnityEngine.Random.Range(1, 999999));
		key = EGHttpResponse.instance.m_aes.Encrypt(key);
		
        WWWForm form = new WWWForm();
        form.AddField("value", key);

        WWW www = new WWW( url, form );

      
		RequestInfo request =  new RequestInfo();
		request.request_callback = request_callback;
		request.http_message = EGHttpConfig.HTTP_MESSAGE_ID.UNLOCK_CAR;
		request.state = RequestState.PENDING;
		s_PendingRequest.Add( request );
		request.StartCoroutine( request_callback( www, request ));
    }

    static public void CombineCarParts( OnRequest request_callback, EGHttpPayload payload )
    {
        EGHttpRequest.instance.StartCoroutine( _CombineCarPartsRequest( request_callback, payload ) );
    }

    /// <summary>
    /// Same layout as selling, with prefix upgradecar_ and payload.m_d_car_to_upgrade in the item
    /// slot, posted under UPGRADE_CAR.
    /// </summary>
    protected static IEnumerator _UpgradeCarClassRequest(OnRequest request_callback, EGHttpPayload payload)
    {
        yield return null;
        string url = EGHttpConfig.URLRequestForMessage(EGHttpConfig.HTTP_MESSAGE_ID.UPGRADE_CAR);

        string key = EGHttpResponse.instance.m_uid + "|upgradecar_" + EGHttpResponse.instance.m_accessToken + "|";

		key = key + payload.encrypt_string + string.Format("|{0:s}|{1:s}|{2}", payload.m_uid, payload.m_d_car_to_upgrade, (uint)UnityEngine.Random.Range(1, 999999));
		key = EGHttpResponse.instance.m_aes.Encrypt(key);
		
        WWWForm form = new WWWForm();
        form.AddField("value", key);

        WWW www = new WWW( url, form );
		RequestInfo request =  new RequestInfo();
		request.request_callback = request_callback;
		request.http_message = EGHttpConfig.HTTP_MESSAGE_ID.UPGRADE_CAR;
		request.state = RequestState.PENDING;
		s_PendingRequest.Add( request );
		request.StartCoroutine( request_callback( www, request ));
    }

    static public void UpgradeCarClass( OnRequest request_callback, EGHttpPayload payload )
    {
        EGHttpRequest.instance.StartCoroutine( _UpgradeCarClassRequest( request_callback, payload ) );
    }


    /// <summary>
    /// The caller supplies the entire plaintext key and this builder only encrypts it, so the field
    /// layout is set wherever the key is built.
    /// </summary>
    protected static IEnumerator _ReceiveGoldRequest(OnRequest request_callback, string key)
    {
        yield return null;
        string url = EGHttpConfig.URLRequestForMessage(EGHttpConfig.HTTP_MESSAGE_ID.RECEIVE_GOLD);
		key = EGHttpResponse.instance.m_aes.Encrypt(key);
		
        WWWForm form = new WWWForm();
        form.AddField("value", key);

        WWW www = new WWW( url, form );

      
		RequestInfo request =  new RequestInfo();
		request.request_callback = request_callback;
		request.http_message = EGHttpConfig.HTTP_MESSAGE_ID.RECEIVE_GOLD;
		request.state = RequestState.PENDING;
		s_PendingRequest.Add( request );
		request.StartCoroutine( request_callback( www, request ));
    }

    /// <summary>
    /// Key layout: m_GamerInfo.m_uid|specialpack_&lt;packid&gt;|m_accessToken, with the token last
    /// and no random field, so identical calls produce identical plaintexts.
    /// </summary>
    protected static IEnumerator _ReceiveSpecialPackRequest(OnRequest request_callback, int packid)
    {
        yield return null;
        string url = EGHttpConfig.URLRequestForMessage(EGHttpConfig.HTTP_MESSAGE_ID.RECEIVE_SPECIAL_PACK);

        string key = EGHttpResponse.instance.m_GamerInfo.m_uid + "|specialpack_" + packid + "|" + EGHttpResponse.instance.m_accessToken;
		key = EGHttpResponse.instance.m_aes.Encrypt(key);
		
        WWWForm form = new WWWForm();
        form.AddField("value", key);

        WWW www = new WWW( url, form );

        RequestInfo request =  new RequestInfo();
        request.request_callback = request_callback;
        request.http_message = EGHttpConfig.HTTP_MESSAGE_ID.RECEIVE_SPECIAL_PACK;
        request.state = RequestState.PENDING;
        s_PendingRequest.Add( request );
        request.StartCoroutine( request_callback( www, request ));
    }

    static public void ReceiveSpecialPack( OnRequest request_callback, int packid )
    {
        EGHttpRequest.instance.StartCoroutine( _ReceiveSpecialPackRequest( request_callback, packid ) );
    }

    /// <summary>
    /// The plaintext is just m_GamerInfo.m_uid, with no prefix, token or random field; it is logged
    /// before encryption.
    /// </summary>
    protected static IEnumerator _ReceiveFirstPaymentRequest( OnRequest request_callback )
    {
        yield return null;
        string url = EGHttpConfig.URLRequestForMessage(EGHttpConfig.HTTP_MESSAGE_ID.FIRST_PAYMENT);

        string key = EGHttpResponse.instance.m_GamerInfo.m_uid;
		UnityEngine.Debug.Log(key);
		key = EGHttpResponse.instance.m_aes.Encrypt(key);
		
        WWWForm form = new WWWForm();
        form.AddField("value", key);

        WWW www = new WWW( url, form );
        RequestInfo request =  new RequestInfo();
        request.request_callback = request_callback;
        request.http_message = EGHttpConfig.HTTP_MESSAGE_ID.FIRST_PAYMENT;
        request.state = RequestState.PENDING;
        s_PendingRequest.Add( request );
        request.StartCoroutine( request_callback( www, request ));
    }

    static public void ReceiveFirstPaymentReward( OnRequest request_callback )
    {
        EGHttpRequest.instance.StartCoroutine( _ReceiveFirstPaymentRequest( request_callback ) );
    }

    /// <summary>
    /// Key layout: m_uid|get_user_info_&lt;m_accessToken&gt;, with no random field. The log line
    /// prints the encrypted key, not the plaintext.
    /// </summary>
    protected static IEnumerator _GetUserInfoForNoActionRequest( OnRequest request_callback )
    {
        yield return null;
        string url = EGHttpConfig.URLRequestForMessage( EGHttpConfig.HTTP_MESSAGE_ID.GET_USER_INFO_NO_ACTION );

        string key = EGHttpResponse.instance.m_uid + "|get_user_info_" + EGHttpResponse.instance.m_accessToken;
		key = EGHttpResponse.instance.m_aes.Encrypt(key);
		
		UnityEngine.Debug.Log("sent UserInfoForNoAction: " + key);
        WWWForm form = new WWWForm();
        form.AddField( "value", key );

        WWW www = new WWW( url, form );
        RequestInfo request =  new RequestInfo();
        request.request_callback = request_callback;
        request.http_message = EGHttpConfig.HTTP_MESSAGE_ID.GET_USER_INFO_NO_ACTION;
        request.state = RequestState.PENDING;
        s_PendingRequest.Add( request );

        request.StartCoroutine( request_callback( www, request ));
    }

    /// <summary>
    /// Same two-field layout with prefix get_eventinfo_; the URL is logged before sending.
    /// </summary>
    protected static IEnumerator _getEventInfo( OnRequest request_callback )
    {
        yield return null;
        string url = EGHttpConfig.URLRequestForMessage(EGHttpConfig.HTTP_MESSAGE_ID.GET_CUSTOM_EVENT);

        string key = EGHttpResponse.instance.m_uid + "|get_eventinfo_" + EGHttpResponse.instance.m_accessToken;
		key = EGHttpResponse.instance.m_aes.Encrypt(key);
		
        Debug.Log("EventURL " + url );

        WWWForm form = new WWWForm();
        form.AddField( "value", key );

        WWW www = new WWW( url, form );
        RequestInfo request =  new RequestInfo();
        request.request_callback = request_callback;
        request.http_message = EGHttpConfig.HTTP_MESSAGE_ID.GET_CUSTOM_EVENT;
        request.state = RequestState.PENDING;
        s_PendingRequest.Add( request );
        request.StartCoroutine( request_callback( www, request ));
    }

    /// <summary>
    /// Key layout: m_uid|claim_event_&lt;questid&gt;|m_accessToken. A questid containing "|" splits
    /// into extra fields.
    /// </summary>
    protected static IEnumerator _claimQuestReward( OnRequest request_callback, string questid )
    {
        yield return null;
        string url = EGHttpConfig.URLRequestForMessage(EGHttpConfig.HTTP_MESSAGE_ID.CLAIM_EVENT_REWARD);

        string key = EGHttpResponse.instance.m_uid + "|claim_event_" + questid + "|" + EGHttpResponse.instance.m_accessToken;
		key = EGHttpResponse.instance.m_aes.Encrypt(key);
		
        WWWForm form = new WWWForm();
        
        form.AddField( "value", key );
        
        WWW www = new WWW( url, form );
        RequestInfo request =  new RequestInfo();
        request.request_callback = request_callback;
        request.http_message = EGHttpConfig.HTTP_MESSAGE_ID.CLAIM_EVENT_REWARD;
        request.state = RequestState.PENDING;
        s_PendingRequest.Add( request );
        request.StartCoroutine( request_callback( www, request ));
    }


    /// <summary>
    /// Key layout: m_uid|share_facebook_&lt;token&gt;|facebook_id|m_GamerInfo.m_uid|&lt;random&gt;.
    /// The prefix already ends in "|", so facebook_id is appended directly.
    /// </summary>
    protected static IEnumerator _updateFacebookShare(OnRequest request_callback)
    {
        yield return null;
        string url = EGHttpConfig.URLRequestForMessage(EGHttpConfig.HTTP_MESSAGE_ID.SHARE_FACEBOOK);

        string key = EGHttpResponse.instance.m_uid + "|share_facebook_" + EGHttpResponse.instance.m_accessToken + "|";
		key = key + EGHttpResponse.instance.facebook_id + string.Format("|{0:s}|{1}",EGHttpResponse.instance.m_GamerInfo.m_uid, (uint)UnityEngine.Random.Range(1, 999999));
		key = EGHttpResponse.instance.m_aes.Encrypt(key);
		
        WWWForm form = new WWWForm();
        
        form.AddField( "value", key );
        
        WWW www = new WWW( url, form );
        RequestInfo request =  new RequestInfo();
        request.request_callback = request_callback;
        request.http_message = EGHttpConfig.HTTP_MESSAGE_ID.SHARE_FACEBOOK;
        request.state = RequestState.PENDING;
        s_PendingRequest.Add( request );
        request.StartCoroutine( request_callback( www, request ));
    }

    static public void UpdateFacebookShare( OnRequest request_callback )
    {
        EGHttpRequest.instance.StartCoroutine( _updateFacebookShare( request_callback ) );
    }

    /// <summary>
    /// Key layout: m_uid|claim_facebook_&lt;token&gt;|m_GamerInfo.m_uid|&lt;random&gt;. The format
    /// string starts without "|" because the prefix supplies it.
    /// </summary>
    protected static IEnumerator _claimFacebookReward(OnRequest request_callback)
    {
        yield return null;
        string url = EGHttpConfig.URLRequestForMessage(EGHttpConfig.HTTP_MESSAGE_ID.CLAIM_FACEBOOK_REWARD);

        string key = EGHttpResponse.instance.m_uid + "|claim_facebook_" + EGHttpResponse.instance.m_accessToken + "|";
		
		key = key + string.Format("{0:s}|{1}",EGHttpResponse.instance.m_GamerInfo.m_uid, (uint)UnityEngine.Random.Range(1, 999999));
		key = EGHttpResponse.instance.m_aes.Encrypt(key);
		
        WWWForm form = new WWWForm();
        
        form.AddField( "value", key );
        
        WWW www = new WWW( url, form );
        RequestInfo request =  new RequestInfo();
        request.request_callback = request_callback;
        request.http_message = EGHttpConfig.HTTP_MESSAGE_ID.CLAIM_FACEBOOK_REWARD;
        request.state = RequestState.PENDING;
        s_PendingRequest.Add( request );
        request.StartCoroutine( request_callback( www, request ));
    }

    static public void ClaimFacebookReward( OnRequest request_callback )
    {
        EGHttpRequest.instance.StartCoroutine( _claimFacebookReward( request_callback ) );
    }

    /// <summary>
    /// Same layout as selling, with prefix useBox_ and payload.m_itemId in the item slot, posted
    /// under USE_BOX.
    /// </summary>
    protected static IEnumerator _UseBoxRequest(OnRequest request_callback, EGHttpPayload payload)
    {
        yield return null;
        string url = EGHttpConfig.URLRequestForMessage(EGHttpConfig.HTTP_MESSAGE_ID.USE_BOX);

        string key = EGHttpResponse.instance.m_uid + "|useBox_" + EGHttpResponse.instance.m_accessToken + "|";
		
		key = key + payload.encrypt_string + string.Format("|{0:s}|{1:s}|{2}", payload.m_uid, payload.m_itemId, (uint)UnityEngine.Random.Range(1, 999999));
		key = EGHttpResponse.instance.m_aes.Encrypt(key);
		
        WWWForm form = new WWWForm();
        form.AddField("value", key);

        WWW www = new WWW( url, form );

      
		RequestInfo request =  new RequestInfo();
		request.request_callback = request_callback;
		request.http_message = EGHttpConfig.HTTP_MESSAGE_ID.USE_BOX;
		request.state = RequestState.PENDING;
		s_PendingRequest.Add( request );
		request.StartCoroutine( request_callback( www, request ));
    }

    static public void UseBox( OnRequest request_callback, EGHttpPayload payload )
    {
        EGHttpRequest.instance.StartCoroutine( _UseBoxRequest( request_callback, payload ) );
    }

    /// <summary>
    /// Key layout: m_uid|player_class_upgrade_&lt;token&gt;|m_GamerInfo.m_uid|&lt;random&gt;. The
    /// URL, message id and registration are the same as in _claimFacebookReward; only the key's
    /// prefix differs.
    /// </summary>
    protected static IEnumerator _upgradePlayerClass(OnRequest request_callback)
    {
        yield return null;
        string url = EGHttpConfig.URLRequestForMessage( EGHttpConfig.HTTP_MESSAGE_ID.CLAIM_FACEBOOK_REWARD );

        string key = EGHttpResponse.instance.m_uid + "|player_class_upgrade_" + EGHttpResponse.instance.m_accessToken + "|";
		
		key = key + string.Format("{0:s}|{1}",EGHttpResponse.instance.m_GamerInfo.m_uid, (uint)UnityEngine.Random.Range(1, 999999));
		key = EGHttpResponse.instance.m_aes.Encrypt(key);
		
        WWWForm form = new WWWForm();
        
        form.AddField( "value", key );
        
        WWW www = new WWW( url, form );
        RequestInfo request =  new RequestInfo();
        request.request_callback = request_callback;
        request.http_message = EGHttpConfig.HTTP_MESSAGE_ID.CLAIM_FACEBOOK_REWARD;
        request.state = RequestState.PENDING;
        s_PendingRequest.Add( request );
        request.StartCoroutine( request_callback( www, request ));
    }

    static public void UpgradePlayerClass( OnRequest request_callback )
    {
        EGHttpRequest.instance.StartCoroutine( _upgradePlayerClass( request_callback ) );
    }

    /// <summary>
    /// Built the same way as _upgradePlayerClass, with prefix player_class_skill_upgrade_.
    /// </summary>
    protected static IEnumerator _upgradePlayerClassSkill(OnRequest request_callback)
    {
        yield return null;
        string url = EGHttpConfig.URLRequestForMessage( EGHttpConfig.HTTP_MESSAGE_ID.CLAIM_FACEBOOK_REWARD );

        string key = EGHttpResponse.instance.m_uid + "|player_class_skill_upgrade_" + EGHttpResponse.instance.m_accessToken + "|";
		
		key = key + string.Format("{0:s}|{1}",EGHttpResponse.instance.m_GamerInfo.m_uid, (uint)UnityEngine.Random.Range(1, 999999));
		key = EGHttpResponse.instance.m_aes.Encrypt(key);
		
        WWWForm form = new WWWForm();
        
        form.AddField( "value", key );
        
        WWW www = new WWW( url, form );
        RequestInfo request =  new RequestInfo();
        request.request_callback = request_callback;
        request.http_message = EGHttpConfig.HTTP_MESSAGE_ID.CLAIM_FACEBOOK_REWARD;
        request.state = RequestState.PENDING;
        s_PendingRequest.Add( request );
        request.StartCoroutine( request_callback( www, request ));
    }

    static public void UpgradePlayerClassSkill( OnRequest request_callback )
    {
        EGHttpRequest.instance.StartCoroutine( _upgradePlayerClassSkill( request_callback ) );
    }
}
