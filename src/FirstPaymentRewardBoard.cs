/*
 * Board for the first-payment reward whose buttons follow the player's m_iPaymentRewardState each
 * time it is enabled. Claiming sends the FirstPayment request with WaitForFirstPaymentReward as
 * the handler and hides the board. Paying opens MuaXuScreen only when a Facebook access token
 * exists; otherwise it raises an OK/Cancel dialog aimed at this board, naming FacebookConnect,
 * which returns home, starts the Facebook flow and hides the board.
 */
using System;
using UnityEngine;

public class FirstPaymentRewardBoard : MonoBehaviour
{
	public UIButton rewardBtn;
	public UIButton payBtn;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	/// <summary>
	/// State 0 allows paying only, 1 allows claiming only and 2 hides both; other values leave the
	/// buttons untouched, and buttons hidden here are never reactivated by this method.
	/// </summary>
	void OnEnable(){
		if(EGHttpResponseXedien.instance.m_GamerInfo.m_iPaymentRewardState == 0){
			rewardBtn.isEnabled = false;
			payBtn.isEnabled = true;
		}else if(EGHttpResponseXedien.instance.m_GamerInfo.m_iPaymentRewardState == 1){
			rewardBtn.isEnabled = true;
			payBtn.gameObject.SetActiveRecursively(false);
		}else if(EGHttpResponseXedien.instance.m_GamerInfo.m_iPaymentRewardState == 2){
			rewardBtn.gameObject.SetActiveRecursively(false);
			payBtn.gameObject.SetActiveRecursively(false);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	void ReceiveReward(){
		EGHttpRequestXedien.FirstPayment(
				new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForFirstPaymentReward));
		
		this.gameObject.SetActiveRecursively(false);
	}
	
	void Pay(){
		bool isFBConnected = false;
		// A null or empty token counts as not connected.
		if (FacebookAndroid.getAccessToken() != null && !FacebookAndroid.getAccessToken().Equals(string.Empty))
		{
			isFBConnected = true;
		}
		
		if(isFBConnected){
			MuaXuScreen.Create();
			NGUITools.SetActive(this.gameObject, false);
		}else{
			BangQC.Create(BangQC.LoaiBang.OkCancel, this.gameObject, "FacebookConnect",
					      String.Empty, "Not_connect_facebook_warning");
			// The board stays active to hear the dialog's OK; FacebookConnect hides it.
		}
	}
	
	void Cancel(){
		this.gameObject.SetActiveRecursively(false);
	}
	
	void FacebookConnect()
	{
	
		((BangDKChinh)GameObject.FindObjectOfType(typeof(BangDKChinh))).OnHome();
		Debug.Log("Facebook connect &&&");
		((NhinXepHang)GameObject.FindObjectOfType(typeof(NhinXepHang))).OnFacebookButton();
		
		this.gameObject.SetActiveRecursively(false);
	}
}
