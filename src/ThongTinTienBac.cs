/*
 * Money and trophy HUD: each property reads from CBQuanLy.instance, but assigning to it only
 * writes the number into a label. Element 0 of label and sprite is money, and element 1 is
 * trophies. Coin purchase needs a non-empty Facebook access token; otherwise an OkCancel popup
 * calls FacebookConnect on this object by name.
 */
using UnityEngine;
using EGSingleTask;

public class ThongTinTienBac : MonoBehaviour
{
	public enum LoaiNhan
	{
		Vang,	// Vang
		Xu,		// Xu
	}
	
	public UILabel[] label;
	public UISprite[] sprite;
	public UIButton btnTrophy;
	public UIButton btnGold;
	public UIButton btnChest;
	
	public long myMoney
	{
		get {
			return CBQuanLy.instance.myMoney;
		}
		set {
			label[0].text = value.ToString();
		}
	}
	
	public long myTrophy
	{
		get {
			return CBQuanLy.instance.myTrophy;
		}
		set {
			label[1].text = value.ToString();
		}
	}
	
	public void VisibleTrophy(float alpha)
	{
		label[1].alpha = alpha;
		sprite[1].alpha = alpha;
		// Only an alpha of exactly 1 enables the button; any partial fade hides it.
		bool enabled = (alpha == 1.0f) ? true : false;
		NGUITools.SetActive(btnTrophy.gameObject, enabled);
	}
	
	public void VisibleMoney(float alpha)
	{
		label[0].alpha = alpha;
		sprite[0].alpha = alpha;
		bool enabled = (alpha == 1.0f) ? true : false;
		NGUITools.SetActive(btnGold.gameObject, enabled);
		NGUITools.SetActive(btnChest.gameObject, enabled);
	}
	
	//#####################################################################
	// 함수 : Start()
	//#####################################################################	
	void Start ()
	{
	}

	void OnBuyGold()
	{   
		MuaVangScreen.Create(this);
	}

	void OnBuyCoin()
	{   
		bool confirmFacebook = false;
		
		if (FacebookAndroid.getAccessToken() != null && !FacebookAndroid.getAccessToken().Equals(string.Empty))
		{
			confirmFacebook = true;
		}

		if (confirmFacebook) {
			MuaXuScreen.Create();	
		} else {
			BangQC.Create(BangQC.LoaiBang.OkCancel, base.gameObject, "FacebookConnect", string.Empty, "Not_connect_facebook_warning");
		}
	}

	/// <summary>
	/// Goes to the home menu first, then starts the rank screen's Facebook flow; both objects must
	/// be in the scene or FindObjectOfType returns null.
	/// </summary>
	void FacebookConnect()
	{
		BangDKChinh mainMenu = (BangDKChinh)FindObjectOfType(typeof(BangDKChinh));
		mainMenu.OnHome();
		Debug.Log("Facebook connect &&&");

		NhinXepHang rankScreen = (NhinXepHang)FindObjectOfType(typeof(NhinXepHang));
		rankScreen.OnFacebookButton();
	}
	
	public void Init(bool flag)
	{   
	 	if (flag) {
			VisibleMoney(1);
			VisibleTrophy(1);
		} else {
			VisibleMoney(0);
			VisibleTrophy(0);
		}
	}

	void OnBuyChest()
	{
		// Activates the chest purchase board held statically by BangDKChinh, together with its
		// children.
		BangDKChinh.muaChestBoard.SetActiveRecursively(true);	
	}
}
