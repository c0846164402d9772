/*
 * Shows the player's 3D car models inside an NGUI viewport on the menu screens, scrolls between
 * them like a carousel and runs the hand-off into the "Game" scene. Awake loads every
 * car-and-class prefab from Resources, then builds one hidden root object per car type under the
 * panel. Init chooses the viewport anchors and shows the car being ridden. The MoveOut methods
 * tween the current car away and at once call the matching MoveInto for its neighbour; tween
 * callbacks then hide the old car, store the new car name in CBQuanLy and re-enable the sender's
 * buttons. OnStart and OnStartGameRequestComplete arm isStart, and Update loads the game once the
 * start sound and timer are done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NhinXeScreen : MonoBehaviour {
	/// <summary>
	/// Each value is cast to int to index viewPortPos, so that array must be filled in this
	/// declaration order.
	/// </summary>
	public enum ViTriNhin {
		Lobby_TopLeft,
		Lobby_BottomRight,
		MyCarRoom_TopLeft,
		MyCarRoom_BottomRight
	}
	
	public enum LoaiNhan {
		SoLop,
		BienTuongX,
		TenDo,
	}
	
	public enum CheDoNhin {
		Lobby,
		MyCarRoom,
		Shop,
		Driver,
		QuaTangScreen,
		Invite,
		Option,
	}
	
	public UIViewport		viewPort;
	public Transform[]		viewPortPos;
	public UIButton			gameStartButton;
	public GameObject		lockSprite;
	
	public GameObject	viewPortCamera;
	public BangLopXe	tireBoard;
	
	public BangDKChinh	mainMenu;
	public UILabel[]	label;
	
	public UIPanel panel;
	public UISprite classText;
	
	public UISprite	startButtonSprite;
	
	/// <summary>
	/// Object that started a carousel move; it gets "EnableButton" when the incoming tween ends and
	/// is then cleared, so only one move is tracked at a time.
	/// </summary>
	GameObject moveSender;
	/// <summary>
	/// Filled by MoveOutLeftCar and MoveOutRightCar: prevCarName is hidden when the outgoing tween
	/// ends, and nextCarName is written to CBQuanLy.instance.carName when the incoming tween ends.
	/// </summary>
	CBQuanLy.LoaiXe prevCarName	= CBQuanLy.LoaiXe.NONE;
	CBQuanLy.LoaiXe nextCarName	= CBQuanLy.LoaiXe.NONE;
	
	/// <summary>
	/// m_CarList holds the cars the screen works on now and may be cleared; m_FullCarList keeps
	/// every root ever built, so CreateCar(ThongTinXe) can put a root back into m_CarList without
	/// building it again.
	/// </summary>
	Dictionary<CBQuanLy.LoaiXe, GameObject> m_CarList = new Dictionary<CBQuanLy.LoaiXe, GameObject>();
	Dictionary<CBQuanLy.LoaiXe, GameObject> m_FullCarList = new Dictionary<CBQuanLy.LoaiXe, GameObject>();

	
	//< Car Create
	System.Collections.Hashtable		CarPrefabs		= new System.Collections.Hashtable();
	/// <summary>
	/// Width of one carousel slot in panel units. Cars slide between -680, 0 and +680 on x, and new
	/// roots start at index * 680.
	/// </summary>
	private float targetPos = 680f;
	
	/// <summary>
	/// soundTime is a delay that only counts down while isStart is true. isStart is set by
	/// OnStartGameRequestComplete and cleared once Update loads the game.
	/// </summary>
	float soundTime = 0f;
	bool isStart = false;
	
	long _tireCount = 0;
	
	/// <summary>
	/// Seconds left before Update shows the next class model of a class-upgradable car;
	/// m_iCurrentClassObj is the index of the model now shown.
	/// </summary>
	float m_changeModelCountdown = 0f;
	int m_iCurrentClassObj = 0;
	
	/// <summary>
	/// Filled by VisibleCar(car, true) with the class models of the car being shown, found by name,
	/// one slot per class.
	/// </summary>
	GameObject[]	m_upClassObj = new GameObject[(int)CBQuanLy.CapDoXe.MAX_CAP_DO_XE];
	
	/// <summary>
	/// The getter reads the manager's count, not _tireCount. The setter refreshes label[0] and
	/// _tireCount only when _tireCount differs from the manager's count, while tireBoard always
	/// gets the new value.
	/// </summary>
	public long tireCount{
		get{
			return CBQuanLy.instance.tireCount;
		}
		set{
			if(_tireCount != CBQuanLy.instance.tireCount){
				label[0].text = value.ToString();
				_tireCount = value;
			}
			
			if(tireBoard != null)
				tireBoard.tireCount = value;
		}
	}
	public CBQuanLy.LoaiXe	currentCarName { get; set; }

	/// <summary>
	/// Gives the car's position in m_CarList enumeration order, or -1 if it is absent; CreateCar
	/// uses it to space new roots along x.
	/// </summary>
	private int GetCarIndex(CBQuanLy.LoaiXe loaiXe) {
		System.Collections.IDictionaryEnumerator it = m_CarList.GetEnumerator();

		int index = 0;
		while (it.MoveNext()) {
			CBQuanLy.LoaiXe key = (CBQuanLy.LoaiXe) it.Key;
			if (loaiXe == key) {
				return index;
			}
			++index;
		}
		return -1;
	}

	/// <summary>
	/// Walks m_CarList to find the key, then returns the one after it, wrapping to the first key.
	/// With keys A, B, C, the next of C is A. A key not in the list gives NONE.
	/// </summary>
	CBQuanLy.LoaiXe GetNextCarName(CBQuanLy.LoaiXe eCurCarName) {
		System.Collections.IDictionaryEnumerator it	= m_CarList.GetEnumerator();

		while (it.MoveNext()) {
			CBQuanLy.LoaiXe key = (CBQuanLy.LoaiXe)it.Key;
			if (key == eCurCarName) {
				if (it.MoveNext())
					return (CBQuanLy.LoaiXe)it.Key;
				else {
					it.Reset();
					it.MoveNext();
					return (CBQuanLy.LoaiXe)it.Key;
				}
			}
		}

		return CBQuanLy.LoaiXe.NONE;
	}

	/// <summary>
	/// Tracks the key seen before the match. If the match is the first key, the enumerator is reset
	/// and run to the end to get the last one, so with A, B, C the previous of A is C. A key not in
	/// the list gives NONE.
	/// </summary>
	CBQuanLy.LoaiXe GetPrevCarName(CBQuanLy.LoaiXe eCurCarName) {
		System.Collections.IDictionaryEnumerator it	= m_CarList.GetEnumerator();
		CBQuanLy.LoaiXe prevCar = CBQuanLy.LoaiXe.NONE;

		while ( it.MoveNext() ) {
			CBQuanLy.LoaiXe key = (CBQuanLy.LoaiXe)it.Key;
			if ( key == eCurCarName ) {
				if ( prevCar == CBQuanLy.LoaiXe.NONE ) {
					it.Reset();
					while (it.MoveNext())
						prevCar = (CBQuanLy.LoaiXe)it.Key;
				}
				return prevCar;
			}

			prevCar = key;
		}

		return CBQuanLy.LoaiXe.NONE;
	}

	/// <summary>
	/// Only m_CarList is cleared. The hidden roots stay in m_FullCarList and in the scene, ready
	/// for CreateCar to reuse.
	/// </summary>
	public void ClearCarList() {
		VisibleCar(false);
		m_CarList.Clear();
	}

	/// <summary>
	/// The dictionary indexer throws KeyNotFoundException for a car not in m_CarList.
	/// </summary>
	public GameObject GetCar( CBQuanLy.LoaiXe eName )
	{
		return m_CarList[eName];
	}

	/// <summary>
	/// Prefabs must load before InitCarList, because CreateCar only adds a model when its prefab
	/// name is in CarPrefabs.
	/// </summary>
	void Awake() {
		CreateCarPrefabs();
		InitCarList();
		
		// The screen starts hidden; Init in the Shop, Driver, QuaTangScreen or Invite modes turns
		// it back on.
		NGUITools.SetActive(gameObject, false);
		
		if (CBQuanLy.instance.itemInfo == null) {
			CBQuanLy.instance.itemInfo = new CBQuanLy.ItemInfo();
		}
		
		// With at least one ToolBox, label[2] shows the localized name of the first toolbox item
		// type, from TB_PremiumOil upward, that the player owns. If none is owned, label[2] keeps
		// its old text and alpha.
		int	iToolBoxItemCount = CBQuanLy.instance.itemInfo.GetItemCount(CBQuanLy.MaVatPham.ToolBox);
		
		if (iToolBoxItemCount >= 1) {
			for(int k = (int)CBQuanLy.MaVatPham.TB_PremiumOil; k < (int)CBQuanLy.MaVatPham.MAX_MA_VAT_PHAM; ++k) {
				int iItemCount = CBQuanLy.instance.itemInfo.GetItemCount((CBQuanLy.MaVatPham)k);
				if (iItemCount >= 1) {
					label[2].alpha = 1.0f;
					string	strLabel = Localization.instance.Get( ((CBQuanLy.MaVatPham)k).ToString() );
					label[2].text = strLabel;
					break;
				}
			}
		}
		else {
			label[2].alpha = 0.0f;
		}
	}
	
	void Start () {
	}
	
	void Update () {
		// All four checks must pass: the screen's sound has stopped, a start request has
		// completed, the tire board is not mid-start and the delay has run out. Clearing isStart
		// makes the level load run only once.
		if(audio.isPlaying == false && isStart == true && tireBoard.gameStart == false && soundTime <= 0f) {
			soundTime = 0f;
			isStart = false;
			DangTai.Create("");
			CBQuanLy.instance.playCount++;

			CBQuanLy.instance.mode = CBQuanLy.CheDo.Game;
			Application.LoadLevelAsync("Game");
		}
		
		// The delay only runs after isStart is set, so a robot voice's 1.8 s counts from the
		// moment the request completes.
		if (isStart && soundTime > 0f) {
			soundTime -= Time.deltaTime;
		}
		
		// On the NotHave and Premium tabs, the class models of an upgradable car take turns:
		// VisibleCar shows index 3 with a 1.5 s delay, then every 1.0 s the index goes 2, 1, 0 and
		// wraps back to 3.
		if (mainMenu.myCarRoom.m_CarTabProcessor.tabType == XeTabQuanLy.LoaiTab.Tab_NotHave ||
		    mainMenu.myCarRoom.m_CarTabProcessor.tabType == XeTabQuanLy.LoaiTab.Tab_Premium){
			ThongTinXe	_carInfo = ThongTinXeQuanLy.instance.GetThongTinXe( currentCarName );
			if (_carInfo.classUpable ){
				m_changeModelCountdown -= Time.deltaTime;
				
				if(m_changeModelCountdown < 0){
					m_changeModelCountdown = 1.0f;
					
					NGUITools.SetActive(m_upClassObj[m_iCurrentClassObj], false);
					
					m_iCurrentClassObj--;
					
					if(m_iCurrentClassObj < 0)
						m_iCurrentClassObj = 3;
					
					NGUITools.SetActive(m_upClassObj[m_iCurrentClassObj], true);
					OnChangeClassupObj((CBQuanLy.CapDoXe) m_iCurrentClassObj);
				}
			}
		}
		
		// Pulls the tire board's count into the label every frame through the setter above.
		tireCount = tireBoard.tireCount;
	}
	
	public void OnChangeClassupObj(CBQuanLy.CapDoXe type){
		mainMenu.myCarRoom.SetClassMark(type);
	}

	public void SettingVersus() {
	}
	
	/// <summary>
	/// GetComponentInChildren skips inactive objects by default, so a hidden car is switched on for
	/// the lookup and then switched off again. Both flag values apply material 0.
	/// </summary>
	public void LockedCar( CBQuanLy.LoaiXe loaiXe, bool flag ) {
		if( m_CarList.ContainsKey(loaiXe) ) {
			bool bActive = true;
			if( NGUITools.GetActive(m_CarList[loaiXe]) == false ) {
				NGUITools.SetActive(m_CarList[loaiXe], true);
				bActive = false;
			}
			
			if( flag == false ) {
				ThayDoiTexVatlieu thayDoiTexVatlieu = m_CarList[loaiXe].GetComponentInChildren<ThayDoiTexVatlieu>();
				
				if(thayDoiTexVatlieu != null)
					thayDoiTexVatlieu.SetMaterial(0);
			}
			else {
				ThayDoiTexVatlieu thayDoiTexVatlieu = m_CarList[loaiXe].GetComponentInChildren<ThayDoiTexVatlieu>();
				
				if(thayDoiTexVatlieu != null)
					m_CarList[loaiXe].GetComponentInChildren<ThayDoiTexVatlieu>().SetMaterial(0);
			}
			
			
			if( bActive == false )
				NGUITools.SetActive(m_CarList[loaiXe].gameObject, false);
		}
		
	}

	public void VisibleLockSprite( bool flag ) {
		NGUITools.SetActiveSelf( lockSprite, flag );
	}
	
	//< Car Create
	
	void CreateCarPrefabs() {
		// Loads "Car/<type>/Player_<type>_<class>" for every type and class pair, storing it under
		// the name without the folder. Missing resources are skipped, and each key is unique, so
		// Hashtable.Add cannot meet a duplicate.
		for (int i = 0; i < (int)CBQuanLy.LoaiXe.MAX_LOAI_XE; ++i ) {
			for (int j = 0; j < (int)CBQuanLy.CapDoXe.MAX_CAP_DO_XE; ++j ) {
				string	dir		= "Car/"+((CBQuanLy.LoaiXe)i).ToString()+"/";
				string	name	= "Player_"+((CBQuanLy.LoaiXe)i).ToString()+"_"+((CBQuanLy.CapDoXe)j).ToString();
				string	full_name	= dir + name;
				
				GameObject	o	= (GameObject)Resources.Load(full_name);
				if( o == null )
					continue;

				CarPrefabs.Add(name, o);
			}
		}
	}

	/// <summary>
	/// Returns null when no prefab was loaded under the car's full name.
	/// </summary>
	public GameObject GetCarPrefab(ThongTinXe carInfo){
		string	name	= carInfo.GetFullName();
		if(CarPrefabs.ContainsKey(name) == false) {
			return null;
		}
		return CarPrefabs[name] as GameObject;
	}
	
	/// <summary>
	/// A root is reused only when its prefab exists and the stored root is still alive. Unity's
	/// overloaded == treats a destroyed object as null, so a car removed by DestroyCar is built
	/// again. A null info does nothing.
	/// </summary>
	public void CreateCar(ThongTinXe info) {
		bool create	  = true;
		if (info != null) {
			if(CarPrefabs.ContainsKey(info.GetFullName())) {
				if( m_FullCarList.ContainsKey(info.carName) ) {
					GameObject go	= m_FullCarList[info.carName];
					if( go != null ) {
						create	= false;
						m_CarList[info.carName]	= go;
					}
				}
			}
			
			if( create )
				CreateCar(info.carName, info);
		}
	}
	
	/// <summary>
	/// Destroys the root at once but leaves the entries in both dictionaries; CreateCar(ThongTinXe)
	/// later sees the destroyed object as null and rebuilds it.
	/// </summary>
	public void DestroyCar(CBQuanLy.LoaiXe carName) {
		if (m_CarList.ContainsKey(carName)) {
			GameObject go = m_CarList[carName];
			if(go != null) {
				DestroyImmediate(go);
			}
		}
	}
	
	/// <summary>
	/// Builds CarRoot, holding its position and tilt, and under it a QuayXe child that spins the
	/// model, then attaches the model prefab or prefabs. The root is registered in both
	/// dictionaries first, so GetCarIndex can already find it.
	/// </summary>
	void CreateCar(CBQuanLy.LoaiXe loaiXe, ThongTinXe info) {
		GameObject	CarRoot = new GameObject();
		m_CarList[loaiXe]				= CarRoot;
		m_FullCarList[loaiXe]			= CarRoot;

		Transform	carTrans	= CarRoot.transform;
		carTrans.parent			= panel.gameObject.transform;
		carTrans.localScale		= Vector3.one;

		// For a car at enumeration index 2, x = 2 * 680 = 1360.
		carTrans.localPosition	= new Vector3(GetCarIndex(loaiXe) * targetPos, 0, 0);
		carTrans.localRotation	= Quaternion.Euler(new Vector3(14.0f, 180.0f, 0.0f));

		CarRoot.name	= loaiXe + "_" + info.carName.ToString();
		
		GameObject	RotateRoot				= new GameObject();
		Transform	rotateTrans				= RotateRoot.transform;
			rotateTrans.parent				= CarRoot.transform;
			rotateTrans.localScale			= new Vector3(220.0f, 220.0f, 220.0f);
			rotateTrans.localPosition		= new Vector3(0, -20.0f, 0);
			rotateTrans.localRotation		= Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));
		
		QuayXe	quayXe		= RotateRoot.AddComponent<QuayXe>();
		quayXe.rotation		= 60.0f;
		
		RotateRoot.name	= "QuayXe";
		
		// Without a prefab under the full name, the root and rotator stay registered but have no
		// model and are not deactivated here.
		if(CarPrefabs.ContainsKey(info.GetFullName())) {
			if(info.classUpable ==  true) {
				
				// An upgradable car gets every class model under the same rotator, each named
				// "NhinXeScreen_<car>_<class>" so VisibleCar can find it with GameObject.Find.
				for (int i = 0; i < (int)CBQuanLy.CapDoXe.MAX_CAP_DO_XE; ++i) {
					CBQuanLy.CapDoXe	carClassId	= (CBQuanLy.CapDoXe)i;
					string				name		= "Player_"+info.carName.ToString()+"_"+carClassId.ToString();
					
						GameObject	go					= (GameObject)Instantiate((GameObject)CarPrefabs[name]);
					Transform	goTrans				= go.transform;
						goTrans.parent					= RotateRoot.transform;
						goTrans.localPosition			= new Vector3(0.0f, 0.0f, 0.0f);
						goTrans.localScale				= new Vector3(0.6f, 0.6f, 0.6f);
						goTrans.localRotation			= Quaternion.identity;
					
					go.name	= "NhinXeScreen_" + info.carName.ToString()+"_"+carClassId.ToString();
				}
				
				// The GUI3D layer lets the viewport camera render the models.
				CBQuanLy.SetLayer(m_CarList[loaiXe], "GUI3D");
				
				NGUITools.SetActive(m_CarList[loaiXe], false);
			}
			else {
				GameObject	go		= (GameObject)Instantiate((GameObject)CarPrefabs[info.GetFullName()]);
				Transform	goTrans	= go.transform;
				goTrans.parent		= RotateRoot.transform;
				goTrans.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				goTrans.localScale	= new Vector3(0.6f, 0.6f, 0.6f);
				goTrans.localRotation = Quaternion.identity;
				
				CBQuanLy.SetLayer(m_CarList[loaiXe], "GUI3D");
				
				NGUITools.SetActive(m_CarList[loaiXe], false);
			}
		}
	}
	//> Car Create
	
	void InitCarList() {
		// Builds one root per car type. A type with no ThongTinXe logs an error, pauses the editor
		// through Debug.Break and is skipped.
		for (int i = 0; i < (int)CBQuanLy.LoaiXe.MAX_LOAI_XE; ++i) {
			var	my_Car	= ThongTinXeQuanLy.instance.GetThongTinXe((CBQuanLy.LoaiXe)i);
			if( my_Car == null ) {
				Debug.LogError("[NhinXeScreen::CreateCar]Not Find ThongTinXe : "+((CBQuanLy.LoaiXe)i));
				Debug.Break();
				continue;
			}
			
			CreateCar(my_Car.carName, my_Car);
		}
	}

	/// <summary>
	/// Lobby, Shop and Driver share the lobby anchors and MyCarRoom has its own; any other mode
	/// leaves the viewport as it is.
	/// </summary>
	public void SetViewPortPosition(CheDoNhin use) {
		switch (use) {
			case CheDoNhin.Lobby:
			case CheDoNhin.Shop:
			case CheDoNhin.Driver:
				viewPort.topLeft		= viewPortPos[(int)ViTriNhin.Lobby_TopLeft];
				viewPort.bottomRight	= viewPortPos[(int)ViTriNhin.Lobby_BottomRight];
				break;
				
			case CheDoNhin.MyCarRoom:
				viewPort.topLeft 		= viewPortPos[(int)ViTriNhin.MyCarRoom_TopLeft];
				viewPort.bottomRight 	= viewPortPos[(int)ViTriNhin.MyCarRoom_BottomRight];
				break;
		}
	}

	public void VisibleCar( bool flag ) {
		foreach ( var	temp in m_CarList ) {
			NGUITools.SetActive( temp.Value, flag );
		}
	}

	public void ResetPosition( CBQuanLy.LoaiXe car ) {
		m_CarList[car].gameObject.transform.localPosition	= new Vector3(0, 0, 0.5f);
	}

	/// <summary>
	/// Robot parts marked isAddedRobot are hidden on every call, whatever the flag. currentCarName
	/// changes only when a car is shown.
	/// </summary>
	public void VisibleCar( CBQuanLy.LoaiXe car, bool flag ) {
		if( m_CarList.ContainsKey(car) == false )
			return ;
		
		NGUITools.SetActive( m_CarList[car].gameObject, flag );
		
		ThongTinXe	info	= ThongTinXeQuanLy.instance.GetThongTinXe(car);
		
		if(info.robot == true){
			DuLieuKetNoiXe[]	_dlknx = m_CarList[car].gameObject.GetComponentsInChildren<DuLieuKetNoiXe>();
			if(_dlknx != null && _dlknx.Length > 0){
				for(int i = 0; i<_dlknx.Length; i++){
					if(_dlknx[i].isAddedRobot == true)
						NGUITools.SetActive(_dlknx[i].gameObject, false);
				}
			}
		}
			
		if (info.classUpable == true && flag == true) {
			for (int i = 0; i < (int)CBQuanLy.CapDoXe.MAX_CAP_DO_XE; ++i) {
				CBQuanLy.CapDoXe	carClassId	= (CBQuanLy.CapDoXe)i;
				
				string name		= "NhinXeScreen_" + info.carName.ToString() + "_" + carClassId.ToString();
				// GameObject.Find only returns active objects, so the car must be activated above
				// first. It returns the first object in the scene with that name.
				GameObject	_gameObject = GameObject.Find(name);
				
				m_upClassObj[i]	= _gameObject;
				
				// Tab_Have hides every class model except the car's own class. NotHave and Premium
				// keep only index 3 and start the Update cycle. Any other tab leaves all class
				// models active.
				if(mainMenu.myCarRoom.m_CarTabProcessor.tabType == XeTabQuanLy.LoaiTab.Tab_Have){
					if((int)info.classType != i)
						NGUITools.SetActive(_gameObject, false);
				}
				else if(mainMenu.myCarRoom.m_CarTabProcessor.tabType == XeTabQuanLy.LoaiTab.Tab_NotHave ||
				        mainMenu.myCarRoom.m_CarTabProcessor.tabType == XeTabQuanLy.LoaiTab.Tab_Premium){
					if(i != 3){
						m_iCurrentClassObj = 3;
						
						NGUITools.SetActive(_gameObject, false);
						m_changeModelCountdown = 1.5f;
					}
				}					
			}
		}

		if( flag == true )
			currentCarName = car;
	}

	void ReFresh() {
		tireBoard.tireCount = CBQuanLy.instance.tireCount;
		tireCount = CBQuanLy.instance.tireCount;
		Debug.Log("NhinXeScreen");
	}
	
	public void OnReady() {
		mainMenu.VisibleMenu(mainMenu.currentMenu, CBQuanLy.Cuaso.NhaXeScreen);
	}
	
	/// <summary>
	/// With no tires left, a Yes/No box asks to call OnBuyTurn on this object and nothing starts.
	/// Otherwise the start request goes out, and the delay that Update waits for is chosen.
	/// </summary>
	public void OnStart() {
		if(CBQuanLy.instance.tireCount <= 0){
			BangQC.Create(BangQC.LoaiBang.YesNo, gameObject, "OnBuyTurn", "", "TireEmtpy");
			return ;
		}
		
		isStart = false;
		
		ThongTinXe	info	= ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.rideCar);
		
		if(info != null){
			OnFinishHieuUngMoDan();
		}
		
		// A robot car plays its equip voice and waits 1.8 s, because this object's audio does not
		// play. Other cars play that audio with no extra delay, so Update waits for the audio to
		// end.
		if(info != null && info.robot){
			mainMenu.myCarRoom.PlayEquipVoice(info);
			soundTime = 1.8f;
		}
		else{
			audio.Play();
			soundTime = 0.0f;
		}
	}

	void OnFinishHieuUngMoDan(){
		ThongTinXe	info	= ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.rideCar);
		// Sends the start-game request, with EGHttpResponseXedien.instance.WaitForStartGame as its
		// callback.
		EGHttpRequest.StartGame(EGHttpResponseXedien.instance.WaitForStartGame);
	}
	
	public void OnBuyTurn(){
		MuaLopScreen.Create(this.gameObject);
	}

	/// <summary>
	/// Copies the ridden car and its upgrade levels to the player before setting isStart, which
	/// lets Update load the game.
	/// </summary>
	public void OnStartGameRequestComplete() {
		ThongTinXe info	= ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.rideCar);
		
		if (info != null) {
			CBQuanLy.instance.carName	= CBQuanLy.instance.rideCar;
			
			NguoiChoi.instance.ChangePlayerModel( info.carName, info.classType );
			
			NguoiChoi.instance.addedData.accelerationLevelUp	= info.accel;
			NguoiChoi.instance.addedData.speedLevelUp			= info.speed;
			NguoiChoi.instance.addedData.oilmileageLevelUp		= info.oil;
			
		}
		
		isStart = true;
	}
	
	public void GameStartFailServer() {
		DangTai.ReleaseObject();
	}

	/// <summary>
	/// Every mode first lists the Tab_Have cars around the ridden car, turns on the viewport
	/// camera, hides all cars and shows only the ridden one at the origin. m_CarList[rideCar]
	/// throws if that car is not listed. The Option mode skips the switch.
	/// </summary>
	public void Init(CheDoNhin use) {
		mainMenu.myCarRoom.ChangeNhinXeScreenList(XeTabQuanLy.LoaiTab.Tab_Have, false, CBQuanLy.instance.rideCar);
		NGUITools.SetActiveSelf( viewPortCamera, true );
		
		switch (use) {
			case CheDoNhin.Lobby:
			classText.alpha = 1.0f;
			
			SetViewPortPosition	(CheDoNhin.Lobby);
			VisibleCar			(false);
			VisibleCar			(CBQuanLy.instance.rideCar, true);
			VisibleLockSprite	(false);
			VisibleGameStartButton(true);
			
			// Lobby and MyCarRoom do not activate this object; only the Shop, Driver,
			// QuaTangScreen and Invite cases do.
			m_CarList[CBQuanLy.instance.rideCar].transform.localPosition = Vector3.zero;
			break;
			
			case CheDoNhin.MyCarRoom:
			classText.alpha = 0.0f;
			
			SetViewPortPosition	(CheDoNhin.MyCarRoom);
			
			VisibleGameStartButton(false);
			VisibleCar			(false);
			VisibleCar			(CBQuanLy.instance.rideCar, true);
			VisibleLockSprite	(false);
			m_CarList[CBQuanLy.instance.rideCar].transform.localPosition = Vector3.zero;
			break;

			case CheDoNhin.Shop:
			classText.alpha = 0.0f;
			
			SetViewPortPosition	(CheDoNhin.Shop);
			NGUITools.SetActive	(gameObject, true);
			VisibleCar			(false);
			VisibleCar			(CBQuanLy.instance.rideCar, true);
			VisibleLockSprite	(false);
			VisibleGameStartButton(true);
			m_CarList[CBQuanLy.instance.rideCar].transform.localPosition = Vector3.zero;
			break;
			
			// These three modes use the Shop anchors, which SetViewPortPosition maps to the lobby
			// anchors.
			case CheDoNhin.Driver:
			case CheDoNhin.QuaTangScreen:
			case CheDoNhin.Invite:
			classText.alpha = 1.0f;
			
			SetViewPortPosition	(CheDoNhin.Shop);
			NGUITools.SetActive	(gameObject, true);
			VisibleCar			(false);
			VisibleCar			(CBQuanLy.instance.rideCar, true);
			VisibleLockSprite	(false);
			VisibleGameStartButton(true);
			m_CarList[CBQuanLy.instance.rideCar].transform.localPosition = Vector3.zero;
			break;
		}

		// Syncs the label and tire board with the manager after the mode is set up.
		tireCount = CBQuanLy.instance.tireCount;
	}

	public void VisibleGameStartButton(bool flag) {
		NGUITools.SetActive(gameStartButton.gameObject, flag);
	}

	
	/// <summary>
	/// The incoming car starts at x = +680 and tweens to 0 over 0.5 s; ToonHelicopter sits 35 units
	/// lower throughout.
	/// </summary>
	public void MoveIntoLeftCar(CBQuanLy.LoaiXe car) {
		VisibleCar(car, true);
		
		float yPos = 0;
		if (car == CBQuanLy.LoaiXe.ToonHelicopter) {
			yPos = -35;
		}
		m_CarList[car].transform.localPosition = new Vector3(targetPos, yPos, 0.5f);
		TweenPosition tweenPos	= TweenPosition.Begin(m_CarList[car], 0.5f, new Vector3(0, yPos, 0.5f));
		tweenPos.eventReceiver	= gameObject;
		tweenPos.callWhenFinished = "OnFinishMoveIntoLeftCar";
	}
	
	/// <summary>
	/// Commits the carousel choice and lets the sender take input again.
	/// </summary>
	public void OnFinishMoveIntoLeftCar() {
		CBQuanLy.instance.carName = nextCarName;
		Debug.Log("<<<<<<<<<>>>>>>> " +  CBQuanLy.instance.rideCar.ToString());
		
		if (moveSender != null) {
			moveSender.SendMessage("EnableButton");
			moveSender	= null;
		}
	}
	
	/// <summary>
	/// Moves leftward: the current car tweens to x = -680, and the next car in m_CarList order,
	/// wrapping from last to first, slides in from the right at the same time.
	/// </summary>
	public void MoveOutLeftCar(CBQuanLy.LoaiXe car, GameObject sender) {
		float yPos = 0;
		if (car == CBQuanLy.LoaiXe.ToonHelicopter) {
			yPos = -35;
		}
		
		TweenPosition tweenPos	= TweenPosition.Begin(m_CarList[car], 0.5f, new Vector3(-targetPos, yPos, 0.5f));
		tweenPos.method = UITweener.Method.EaseInOut;
		tweenPos.eventReceiver	= gameObject;
		tweenPos.callWhenFinished = "OnFinishMoveOutLeftCar";
		
		prevCarName	= car;
		CBQuanLy.LoaiXe nextCar = GetNextCarName(car);
		nextCarName	= nextCar;
		
		moveSender	= sender;
		
		
		MoveIntoLeftCar (nextCarName);	
	}
	
	/// <summary>
	/// Hides the car that left, once its tween has finished.
	/// </summary>
	public void OnFinishMoveOutLeftCar() {
		VisibleCar(prevCarName, false);
	}
	
	/// <summary>
	/// Mirror of MoveIntoLeftCar: the car starts at x = -680 and tweens to 0.
	/// </summary>
	public void MoveIntoRightCar(CBQuanLy.LoaiXe car) {
		float yPos = 0;
		if (car == CBQuanLy.LoaiXe.ToonHelicopter) {
			yPos = -35;
		}
		VisibleCar(car, true);
		m_CarList[car].transform.localPosition = new Vector3(-targetPos, yPos, 0.5f);

		TweenPosition tweenPos		= TweenPosition.Begin(m_CarList[car], 0.5f, new Vector3(0, yPos, 0.5f));
		tweenPos.method			= UITweener.Method.EaseInOut;
		tweenPos.eventReceiver	= gameObject;
		tweenPos.callWhenFinished = "OnFinishMoveIntoRightCar";
		
		VisibleCar(car, true);
	}
	
	public void OnFinishMoveIntoRightCar() {
		CBQuanLy.instance.carName	= nextCarName;
		
		if (moveSender != null) {
			moveSender.SendMessage("EnableButton");
			moveSender	= null;
		}
	}
	
	/// <summary>
	/// Moves rightward: the current car is placed at 0 and tweens to +680, while the previous car
	/// in m_CarList order, wrapping from first to last, slides in from the left.
	/// </summary>
	public void MoveOutRightCar(CBQuanLy.LoaiXe car, GameObject sender) {
		float yPos = 0;
		if (car == CBQuanLy.LoaiXe.ToonHelicopter) {
			yPos = -35;
		}
		
		m_CarList[car].transform.localPosition = new Vector3(0, yPos, 0.5f);
		TweenPosition tweenPos		= TweenPosition.Begin(m_CarList[car], 0.5f, new Vector3(targetPos, yPos, 0.5f));
		tweenPos.method			= UITweener.Method.EaseInOut;
		tweenPos.eventReceiver	= gameObject;
		tweenPos.callWhenFinished	= "OnFinishMoveOutRightCar";
		
		prevCarName	= car;
		CBQuanLy.LoaiXe nextCar = GetPrevCarName(car);
		nextCarName	= nextCar;
		moveSender	= sender;
		
		MoveIntoRightCar(nextCarName);
	}
	
	public void OnFinishMoveOutRightCar() {
		VisibleCar(prevCarName, false);
	}
}
