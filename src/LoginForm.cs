/*
 * Handles the login screen's buttons. Account login sends the text of the two input fields with a
 * request whose response goes to WaitForLogin. Guest login first shows a confirm dialog whose two
 * strings match this class's LoginGuestConfirm and FacebookLogin methods.
 */
using UnityEngine;

public class LoginForm : MonoBehaviour {


	// Use this for initialization
	 

	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// OnLoginClick reads the text of these inputs; it never reads the account and pass strings.
	/// </summary>
	public UIInput m_accountInput;
	public UIInput m_passInput;
	public string account;
	public string pass;

	public void OnLoginClick(){
		// As DatabaseScreen.OnLoginClick, with the form's fields; WaitForLogin chains GET_USER_INFO.
		EGHttpRequest.LoginByJalmeDex(new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForLogin), m_accountInput.text, m_passInput.text);
	}
	
	public void OnGuestClick(){
		BangQC dialog = BangQC.Create(BangQC.LoaiBang.OkCancel, gameObject,
			"LoginGuestConfirm", "FacebookLogin", "Khi chơi bằng tài khoản khách, bạn sẽ bị mất kết quả đua khi thay đổi phiên bản game và không nạp được thẻ.");
		dialog.transform.FindChild("bkg").transform.localScale = new Vector3 (.65f, .8f, 1);
		dialog.transform.FindChild ("dialog_content").transform.localPosition = new Vector3 (0, 44, -139);
		// Each button is lowered by 20 units, and its background is widened to 200 by 80.
		dialog.button [0].transform.localPosition -= 20 * Vector3.up;
		dialog.button [0].transform.FindChild ("BtnOkLabel").GetComponent<UILabel> ().text = "Chơi thử";
		dialog.button [0].transform.FindChild ("Background").localScale = new Vector3 (200, 80, 1);
		dialog.button [1].transform.localPosition -= 20 * Vector3.up;
		dialog.button [1].transform.FindChild ("BtnCancelLabel").GetComponent<UILabel> ().text = "Kết nối\nFacebook";
		dialog.button [1].transform.FindChild ("Background").localScale = new Vector3 (200, 80, 1);

	}
	void LoginGuestConfirm(){
		PlayerPrefs.SetInt ("login", 1);
		// Stores login as 1, then passes "0" for all three arguments.
		EGHttpRequestXedien.LoginByFacebook (EGHttpResponseXedien.instance.WaitForLoginFacebook, "0", "0", "0");
	}
	
	/// <summary>
	/// Throws NullReferenceException if the scene has no LoginScreen.
	/// </summary>
	public void FacebookLogin()
	{
		((LoginScreen)FindObjectOfType (typeof(LoginScreen))).FacebookLogin ();
	}
}
