/*
 * Drives a phone verification panel. OnSendPhoneNumber validates the number and sends it, and
 * OnSendPhoneNumberSuccess switches to the code panel. OnSendConfirmCode validates and sends the
 * code, and OnSendConfirmPhoneNumCodeSuccess returns to the search panel. SetState shows exactly
 * one of the send and confirm panels and stores the step in PlayerPrefs under XacThucState.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System.IO;

public class XacThucPhone : MonoBehaviour 
{
	public enum XacThucState
	{
		SEND_NUMBER = 0,
		SEND_CODE
	}
	
    public GameObject SendObj;
    public GameObject ConfirmObj;
	public GameObject SearchObj;

    public UIInput PhoneInput;
    public UIInput CodeInput;
    public UIInput SearchInput;

	void Start()
	{
	}    
	
	void Update()
	{
	}
	
	/// <summary>
	/// Hides both verification panels and shows the friend search panel.
	/// </summary>
	void HideAll()
	{
        NGUITools.SetActive(SendObj, false);
        NGUITools.SetActive(ConfirmObj, false);
        NGUITools.SetActive(SearchObj, true);
	}
	
	void SetState(XacThucState state)
	{
		if(state == XacThucState.SEND_NUMBER)
		{
            NGUITools.SetActive(SendObj, true);
            NGUITools.SetActive(ConfirmObj, false);
            NGUITools.SetActive(SearchObj, false);

			// The number field is prefilled only when a contacts helper exists and reports a
			// non-null device number.
			if(EGHttpResponse.instance.m_ContactsHelper != null)
			{
				string strNum = EGHttpResponse.instance.m_ContactsHelper.GetDeviceNumber();
				
				if(strNum != null)
				{
                    PhoneInput.text = strNum;
				}
			}
		}
        if (state == XacThucState.SEND_CODE)
		{
            NGUITools.SetActive(SendObj, false);
            NGUITools.SetActive(ConfirmObj, true);
            NGUITools.SetActive(SearchObj, false);
		}
		
		// Saved as its integer value: 0 for SEND_NUMBER and 1 for SEND_CODE.
		PlayerPrefs.SetInt("XacThucState", (int)state);
	}

	public void OnVisibile()
	{
		HideAll();
	}
	
	public void OnSendPhoneNumber()
	{
        bool match = false;
        // The pattern accepts an optional leading plus, digits, and an optional dot followed by
        // more digits. The length check counts every character, so "+12345678901" (12 characters)
        // passes the 9 to 15 range.
        if (Regex.IsMatch(PhoneInput.text, @"^(\+)?[0-9]+(\.[0-9]+)?$"))
		{
			match = true;
		}
        if(PhoneInput.text.Length < 9 || PhoneInput.text.Length > 15 || match == false)
		{
			BangQC.Create(BangQC.LoaiBang.Done, gameObject, null, null, "PopupPhoneInputInvalid");
			return;
		}

        EGHttpRequest.SendMyPhoneNum(new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForSendMyPhoneNum), PhoneInput.text);
	}
	
	public void OnSendPhoneNumberSuccess()
	{
		SetState(XacThucState.SEND_CODE);
		BangQC.Create(BangQC.LoaiBang.Done, gameObject, null, null, "PopupSendPhoneNumSuccess");
	}

	public void OnSendConfirmCode()
	{
		bool match = false;
		if (Regex.IsMatch(CodeInput.text, @"^(\+)?[0-9]+(\.[0-9]+)?$"))
		{
			match = true;
		}
		// The code must be 4 or 5 characters and match the same pattern, so "1234" is accepted and
		// "123" is rejected.
		if(CodeInput.text.Length < 4 || CodeInput.text.Length > 5 || match == false)
		{
			BangQC.Create(BangQC.LoaiBang.Done, gameObject, null, null, "PopupConfirmCodeInputInvalid");
			return;
		}
		
		EGHttpRequest.SendConfirmPhoneNumCode(new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForSendConfirmPhoneNumCode), CodeInput.text);
	}
	
	public void OnSendConfirmPhoneNumCodeSuccess()
	{
		BangQC.Create(BangQC.LoaiBang.Done, gameObject, null, null, "PopupSendConfirmPhoneNumCodeSuccess");
		HideAll();
	}
	
	public void OnReInputPhone()
	{
		SetState(XacThucState.SEND_NUMBER);
	}
	
	public void OnSearchFriend()
	{    
		EGHttpRequest.SearchByDisplayName(new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForSearchByDisplayName), SearchInput.text);
	}
}
