/*
 * Validates the registration form and logs straight in after a successful registration.
 * OnRegisterClick checks, in order, for an empty field, a password under 4 characters and a
 * confirmation mismatch, and shows one popup and stops at the first failure; a password of abc
 * fails the length check even when confirmed. Valid input is sent to the server with two empty
 * extra fields. OnRegisterSuccess copies the account and password into the login form before
 * sending the login request.
 */
using UnityEngine;

public class RegisterForm : MonoBehaviour 
{
    public UIInput m_accountInput;
    public UIInput m_passInput;
    public UIInput m_confirmPassInput;
    public LoginForm m_loginForm;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void OnRegisterClick()
    { 
        if (m_accountInput.text.Length == 0 || m_passInput.text.Length == 0 || m_confirmPassInput.text.Length == 0)
        {   
            BangQC.Create(BangQC.LoaiBang.Done, this.gameObject, string.Empty, string.Empty, "Popup_Register_EmptyField");
            return;
        }

        if (m_passInput.text.Length < 4)
        {
            BangQC.Create(BangQC.LoaiBang.Done, this.gameObject, string.Empty, string.Empty, "Popup_Register_PassTooShort");
            return;
        }

        if (m_passInput.text.CompareTo(m_confirmPassInput.text) != 0)
        {
            BangQC.Create(BangQC.LoaiBang.Done, this.gameObject, string.Empty, string.Empty, "Popup_Register_ConfirmPass");
            return;
        }

        EGHttpRequest.RegisterJalmeDexAccount(new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForRegisterJalmedexAccount) , m_accountInput.text, m_passInput.text, string.Empty, string.Empty);
    }

    void OnRegisterSuccess()
    {
        m_loginForm.account = m_accountInput.text;
        m_loginForm.pass = m_passInput.text;

        EGHttpRequest.LoginByJalmeDex(new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForLogin), m_accountInput.text, m_passInput.text);
    }
}
