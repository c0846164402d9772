/*
 * Settings screen built on the PhienTP phase system: Create sets the phase to Init, Init moves it
 * to Process, and Update runs the phaseProc entry for the current phase every frame. Each time the
 * screen is shown, Visible matches the sound and vibration icons to the 0/1 flags on
 * CBQuanLy.instance, sets the master volume from the sound flag and shows the gamer name. Button
 * handlers toggle those flags, or log out after a YesNo popup that calls OnLogOutOk back by name.
 */
using UnityEngine;
using System.IO;
using EGSingleTask;

public class TuyChinhScreen : PhienTP 
{	
	//##################################################
	// 변수 선언
	//##################################################
	[HideInInspector]
	public NhinXeScreen viewPortCar;		// 게임 내 보유 차량들을 날짜순으로
											// 보여주는 표시창
	[HideInInspector]
	public NhinXepHang viewPortRank;		// 총알 차량 보유 랭킹을 보여주는 표시 창
	[HideInInspector]
	public ThongTinTienBac moneyInfo;		// 돈 정보 출력 클래스
	[HideInInspector]
	public BangLopXe tireBoard;				// 바퀴 출력 클래스          
	[HideInInspector]
	public BangDKChinh mainMenu;			// 메인 메뉴로 가는 버튼 출력 클래스

	public UILabel userID_Label;

	public UISprite soundSprite;
	public UISprite vibSprite;
	
	//#####################################################################	
	// 함수 : Start()
	//#####################################################################	
	void Start()
	{
	}
	
	//#####################################################################
	// 함수 : Create()
	//#####################################################################	
	public override void Create()
	{
		phase = PhienTP.LoaiPhine.Init;
		
	}
	
	//#####################################################################
	// 함수 : Init()
	//#####################################################################	
	public override void Init()
	{
		phase = PhienTP.LoaiPhine.Process;
	}

	//#####################################################################
	// 함수 : Update()
	// flag 설정시 DelegateProc 제어
	//#####################################################################	
	void Update()
	{
		// phaseProc is indexed by the phase enum's integer value, so it needs an entry for every
		// phase value that can be set.
		phaseProc[(int)phase].Invoke();
	}

	//#####################################################################
	// 함수 : Clear()
	//#####################################################################	
	public override void Clear()
	{
	}

	//#####################################################################
	// 함수 : Release()
	//#####################################################################	
	public override void Release()
	{
	}

	//#####################################################################
	// 함수 : Visible(bool flag)
	//#####################################################################	
	public override void Visible(bool flag)
	{
		base.Visible(flag);

		// A sound flag of 0 means muted and any other value means on, so the listener volume is
		// always either 0 or 1.
		if (CBQuanLy.instance.isSound == 0) {
			AudioListener.volume = 0;
			soundSprite.spriteName = "thietlap_13";
		} else {
			AudioListener.volume = 1;
			soundSprite.spriteName = "thietlap_10";
		}

		if (CBQuanLy.instance.isVibrate == 0) {
			vibSprite.spriteName = "thietlap_13";
		} else {
			vibSprite.spriteName = "thietlap_10";
		}

		userID_Label.text = EGHttpResponseXedien.instance.m_GamerInfo.m_Name;
	}

	void OnLogOut()
	{
		BangQC.Create(BangQC.LoaiBang.YesNo, base.gameObject, "OnLogOutOk", string.Empty, "Popup_Logout");
	}

	void OnLogOutOk()
	{
		EGHttpResponseXedien.instance.Logout();
		
		// The account file under persistentDataPath is deleted, then the Login scene loads
		// asynchronously. File.Delete does not throw if the file is already gone.
		string accountName = Application.persistentDataPath + "/account";
		System.IO.File.Delete(accountName);
		Application.LoadLevelAsync("Login");
	}

	void OnClose()
	{
		NGUITools.SetActive(base.gameObject, false);
	}	

	void OnSoundFlag()
	{
		// Flips the stored flag between 0 and 1 and applies the volume at once, keeping the icon
		// matched to the flag the same way Visible does.
		if (CBQuanLy.instance.isSound == 0) {
			CBQuanLy.instance.isSound = 1;
			AudioListener.volume = 1;
			soundSprite.spriteName = "thietlap_10";
		} else {
			CBQuanLy.instance.isSound = 0;
			AudioListener.volume = 0;
			soundSprite.spriteName = "thietlap_13";
		}
	}	

	void OnVibFlag()
	{
		// Changes only the flag and the icon; nothing here starts a vibration.
		if (CBQuanLy.instance.isVibrate == 0) {
			CBQuanLy.instance.isVibrate = 1;
			vibSprite.spriteName = "thietlap_10";
		} else {
			CBQuanLy.instance.isVibrate = 0;
			vibSprite.spriteName = "thietlap_13";
		}
	}	
}
