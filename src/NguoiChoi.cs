using UnityEngine;
using System.Collections;

using EGFrameworkCtypto;

public class NguoiChoi : XeCoSo
{
	//////////////////////////////////////////////////////////////
	// variable declaration
	//////////////////////////////////////////////////////////////
	public CBQuanLy.LoaiXe carName; // Loại xe của người chơi chọn
	public CBQuanLy.CapDoXe classType = CBQuanLy.CapDoXe.C; // Cấp Độ xe của người chơi chọn

	// for cryptoMemoryhacking.
	MaHoaInt _driverType = new MaHoaInt(0);					// Loại xe của người chơi chọn
	/// <summary>
	/// Backed by MaHoaInt, like the other MaHoa fields, so the value is not held as a plain int.
	/// Reads and writes go through Get/Set.
	/// </summary>
	public CBQuanLy.LoaiLaiXe driverType {
		get { return (CBQuanLy.LoaiLaiXe)_driverType.Get();	}
		set { _driverType.Set((int)value); }
	}

	public bool m_bisLowendDevice = false;
	public bool m_bApplyLowGraphic = false;
	public float m_fBlockInputTimer = 0f;
	
	//////////////////////////////////////////////////////////////
	// base data and display data
	//////////////////////////////////////////////////////////////
	private static NguoiChoi mInst;
	/// <summary>
	/// Lazily creates the player from Resources/Car/NguoiChoi and keeps it across scene loads.
	/// Every caller shares this one object.
	/// </summary>
	public static NguoiChoi instance {
		get {
			if (mInst == null) {
				var go = Instantiate(
					Resources.Load ("Car/NguoiChoi")	// 80.NguoiChoi/Resources/Car/NguoiChoi를 참조
				) as GameObject;
				DontDestroyOnLoad( go );
				
				mInst = go.GetComponent<NguoiChoi>();
			}
			return mInst;
		}
	}
	
	[HideInInspector]
	public DuLieuXeNguoiChoi addedData;
	
	//////////////////////////////////////////////////////////////
	// score record
	//////////////////////////////////////////////////////////////
	public int nitroCount = 0; //니트로 아이템 획득 횟수
	public int bigCount = 0;
	public int shadowCount = 0; // 투명화 아이템 획득 횟수
	public int miniCount = 0; // 난쟁이 아이템 획득 획수
	
	
	//////////////////////////////////////////////////////////////
	// variable declaration
	//////////////////////////////////////////////////////////////
	MaHoaFloat _mTotalMoveLength = new MaHoaFloat();		// 이동 누적 거리
	public float totalMoveLength {
		get { return _mTotalMoveLength.Get();	}
		set { _mTotalMoveLength.Set(value); }
	}
	
	CanhNen background;
	
	MaHoaFloat _moveFrontPosition = new MaHoaFloat();		// 이동 보정치
	public float moveFrontPosition {
		get { return _moveFrontPosition.Get();	}
		set { _moveFrontPosition.Set(value); }
	}
	
	MaHoaFloat _bonusAccelerationTime = new MaHoaFloat(0f);	// 보정치 가속 유지 시간
	public float bonusAccelerationTime {
		get { return _bonusAccelerationTime.Get();	}
		set { _bonusAccelerationTime.Set(value); }
	}
	
	[HideInInspector]
	public float moveLength = 0f;							// 이동 거리
	
	
	MaHoaInt _coin = new MaHoaInt(0);						// 동전의 수
	public int coin {
		get { return _coin.Get();	}
		set { _coin.Set(value); }
	}
	
	MaHoaFloat _defaultOil = new MaHoaFloat(0f);					// 기름의 양
	public float defOil {
		get { return _defaultOil.Get();	}
		set { _defaultOil.Set(value); }
	}
	
	MaHoaFloat _nitroSpeed = new MaHoaFloat(0f);					// 니트로 가속 수치
	float nitroSpeed {
		get { return _nitroSpeed.Get();	}
		set { _nitroSpeed.Set(value); }
	}
	
	MaHoaFloat _nitroDuration = new MaHoaFloat(0f);				// 니트로 지속 시간
	public float nitroDuration {
		get { return _nitroDuration.Get();	}
		set { _nitroDuration.Set(value); }
	}
	
	MaHoaFloat _nitroAfterTime = new MaHoaFloat(0f);				// 니트로 후처리 유지 시간
	float nitroAfterTime {
		get { return _nitroAfterTime.Get();	}
		set { _nitroAfterTime.Set(value); }
	}	
	
	MaHoaBool _isUsedNitro = new MaHoaBool(false);						// 니트로 가속 유무
	public bool isUsedNitro {
		get { return _isUsedNitro.Get();	}
		set { _isUsedNitro.Set(value); }
	}
	
	MaHoaFloat _magnetDuration = new MaHoaFloat(0f);	// 자석 지속시간
	float magnetDuration {
		get { return _magnetDuration.Get();	}
		set { _magnetDuration.Set(value); }
	}
	
	MaHoaFloat _magnetLength = new MaHoaFloat(0f);		// 자석 배율
	public float magnetLength {
		get { return _magnetLength.Get();	}
		set { _magnetLength.Set(value); }
	}
	MaHoaFloat _defaultMagnetLength = new MaHoaFloat(0f);		// 자석 배율
	float defaultMagnetLength {
		get { return _defaultMagnetLength.Get();	}
		set { _defaultMagnetLength.Set(value); }
	}
	
	MaHoaFloat _driverMagnetLength = new MaHoaFloat(5f);
	float driverMagnetLength {
		get { return _driverMagnetLength.Get();	}
	}
	
	MaHoaFloat _shadowDuration = new MaHoaFloat();		// 그림자 지속 시간
	public float shadowDuration {
		get { return _shadowDuration.Get();	}
		set { _shadowDuration.Set(value); }
	}

	//////////////////////////////////////////////////////////////
	// 현재 니트로나 투명화 아이템을 사용한 상태에서 필드의 아이템을 획득했는가? 
	// 사용한 상태에서 아이템 획득이 발생하면 획득 이펙트 출력하지 말도록...
	//////////////////////////////////////////////////////////////
	public bool isAreadyItemEffect {
		// True while nitro or invisibility is active. Item pickups skip their own effect then.
		get {
			return
				isUsedNitro
				||
				shadowDuration > 0f
				;
		}
	}
	
	
	MaHoaBool _isUsedSubOilItem = new MaHoaBool(false);						// 비상용 기름통 사용 유무
	MaHoaBool _isWillUseSubOilItem = new MaHoaBool(false);					// 비상용 기름통 사전 구입 사용하였는 지
	bool isUsedSubOilItem {
		get { return _isUsedSubOilItem.Get();	}
		set { _isUsedSubOilItem.Set(value); }
	}
	bool isWillUseSubOilItem {
		get { return _isWillUseSubOilItem.Get();	}
		set { _isWillUseSubOilItem.Set(value); }
	}
	
	
	MaHoaInt _LimitAccumBumperCount = new MaHoaInt(1);					// 누적될 수 있는 방패의 수
	int limitAccumBumperCount {
		get { return _LimitAccumBumperCount.Get();	}
		set { _LimitAccumBumperCount.Set(value); }
	}
		
	MaHoaInt _willUseSubOilCount = new MaHoaInt(0);							// 비상용 기름통을 사용 가능한 횟수 (사용하면 차감
	int willUseSubOilCount {
		get { return _willUseSubOilCount.Get();	}
		set { _willUseSubOilCount.Set(value); }
	}
		
	//////////////////////////////////////////////////////////////
	// definition
	//////////////////////////////////////////////////////////////
	MaHoaFloat _subOil = new MaHoaFloat(16f);							// 비상용 충전 기름의 양
	float subOil {
		get { return _subOil.Get();	}
	}
	
	//////////////////////////////////////////////////////////////
	// character type
	//////////////////////////////////////////////////////////////
	MaHoaInt _bumperCount = new MaHoaInt(0);								// 범퍼 획득 량
	int bumperCount {
		get { return _bumperCount.Get();	}
		set { _bumperCount.Set(value); }
	}
	
	[HideInInspector]
	public float damageElapsedTime = 0f;					// 정지 시간 (2개 이상의 범퍼에 중복 충돌일 경우에 중복 방지를 위한
	
	
	//////////////////////////////////////////////////////////////
	// record
	//////////////////////////////////////////////////////////////
	MaHoaInt _maxSpeedRecord = new MaHoaInt(0);						// 최고 속도 수치
	public int maxSpeedRecord {
		get { return _maxSpeedRecord.Get();	}
		set { _maxSpeedRecord.Set(value); }
	}
	
	MaHoaInt _maxChuoiLienTiepNeRecord = new MaHoaInt(0);				// 추월 최대치
	public int maxChuoiLienTiepNeRecord {
		get { return _maxChuoiLienTiepNeRecord.Get();	}
		set { _maxChuoiLienTiepNeRecord.Set(value); }
	}
	
	MaHoaInt _slashCountRecord = new MaHoaInt(0);						// 추월 수치
	public int slashCountRecord {
		get { return _slashCountRecord.Get();	}
		set { _slashCountRecord.Set(value); }
	}
	
	MaHoaInt _clashRecord = new MaHoaInt(0);							// 정면 충돌 수치
	int clashRecord {
		get { return _clashRecord.Get();	}
		set { _clashRecord.Set(value); }
	}
	
	MaHoaInt _maxSpeedClashRecord = new MaHoaInt(0);						// 강차 수치
	int maxSpeedClashRecord {
		get { return _maxSpeedClashRecord.Get();	}
		set { _maxSpeedClashRecord.Set(value); }
	}
	
	MaHoaInt _nitroDestroyRecord = new MaHoaInt(0);						// 니트로 파괴 수치
	public int nitroDestroyRecord {
		get { return _nitroDestroyRecord.Get();	}
		set { _nitroDestroyRecord.Set(value); }
	}
	
	MaHoaInt _jumpRecord = new MaHoaInt(0);								// 점프 수치
	int jumpRecord {
		get { return _jumpRecord.Get();	}
		set { _jumpRecord.Set(value); }
	}
	
	MaHoaBool _isJumping = new MaHoaBool(false);							// 점프 상황
	public bool isJumping {
		get { return _isJumping.Get();	}
		set { _isJumping.Set(value); }
	}
	
	MaHoaFloat _recoverySpeed = new MaHoaFloat();						// 저장이 복원될 가속 취소 값
	public float recoverySpeed {
		get { return _recoverySpeed.Get();	}
		set { _recoverySpeed.Set(value); }
	}
	
	//////////////////////////////////////////////////////////////
	// AI로 공격시 발생되는 부딫힘 효과를 위한 추월 대상을 저장하는 List
	//////////////////////////////////////////////////////////////
	public System.Collections.ArrayList slashList = new System.Collections.ArrayList();
	
	//////////////////////////////////////////////////////////////
	// speed recovery
	//////////////////////////////////////////////////////////////
	MaHoaInt _turboCount = new MaHoaInt(0);								// 터보 가속 회수
	int turboCount {
		get { return _turboCount.Get();	}
		set { _turboCount.Set(value); }
	}
	
	MaHoaBool _isTurboBoost = new MaHoaBool(false);						// 터보 가속 상황
	bool isTurboBoost {
		get { return _isTurboBoost.Get();	}
		set { _isTurboBoost.Set(value); }
	}	
	
	//////////////////////////////////////////////////////////////
	// battle dream items
	//////////////////////////////////////////////////////////////
	MaHoaBool _isPremiumOil	= new MaHoaBool(false);		// 게임 시작시 프리미엄 연료 드림 아이템 사용 유무
	bool isPremiumOil {
		get { return _isPremiumOil.Get();	}
		set { _isPremiumOil.Set(value); }
	}

	MaHoaBool _isFrontSensor	= new MaHoaBool(false);		// 게임 시작시 전방 센서 드림 아이템 사용 유무
	public bool isFrontSensor {
		get { return _isFrontSensor.Get();	}
		set { _isFrontSensor.Set(value); }
	}

	MaHoaBool _isMulsoOneShot	= new MaHoaBool(false);		// 게임 시작시 물속다이브 드림 아이템 사용 유무
	bool isMulsoOneShot {
		get { return _isMulsoOneShot.Get();	}
		set { _isMulsoOneShot.Set(value); }
	}
	
	MaHoaBool _isDoubleCoin	= new MaHoaBool(false);		// 게임 시작시 골드 2배 아이템 사용 유무
	bool isDoubleCoin {
		get { return _isDoubleCoin.Get();	}
		set { _isDoubleCoin.Set(value); }
	}

	//////////////////////////////////////////////////////////////
	// bgm effect sound
	//////////////////////////////////////////////////////////////
	AudioSource accelSound;			// 고속 중일 때의 경적음
	AudioSource accel2Sound;		// 고속 중일 때의 엔진음
	AudioSource boostSound;			// 부스트 가속 사운드
	AudioSource nitroSound;			// 니트로 가속 사운드
	AudioSource passingSound;		// 추월했을 때의 사운드
	AudioSource jumpSound;			// 점프 했을 때의 사운드
	AudioSource landSound;
	AudioSource bgmSound;			// 그림자 전투의 BGM
	public AudioSource menuBGMSound;	// 메뉴 BGM
	AudioSource scrapeSound;		// 벽면 스프라이트 사운드
	AudioSource shadowSound;		// 투명화 지속 BGM
	
	AudioSource robocaBoostSound;				// 로버카 부스트 사운드
	AudioSource robocaTransformSound;			// 로버카 변신 사운드
	AudioSource robocaCrashSound;				// 로버카 부딫힘 사운드
	
	// 부딛침 시 발생되는 사운드
	AudioSource crashSound1; 
	AudioSource crashSound2; 
	AudioSource crashSound3;

	//////////////////////////////////////////////////////////////
	// associated with game BGM
	//////////////////////////////////////////////////////////////
	[HideInInspector]
	MaHoaInt _stage = new MaHoaInt(0);
	public int stage {
		get { return _stage.Get();	}
		set { _stage.Set(value); }
	}
	
	MaHoaFloat _prevStageWeight = new MaHoaFloat(0.5f);					// 이전 스테이지의 가중치
	public float prevStageWeight {
		get { return _prevStageWeight.Get();	}
		set { _prevStageWeight.Set(value); }
	}
	
	public static float stageWeight = 0.5f;
		
		
	//////////////////////////////////////////////////////////////
	// particle manager
	//////////////////////////////////////////////////////////////
	HieuUngQuanLy effectManager;
	
	//////////////////////////////////////////////////////////////
	// car model
	//////////////////////////////////////////////////////////////
	GameObject body;	// 모델 정보 포함
	
	[HideInInspector]
	public HienThiSoHud numeric;				// 점수(숫자) 출력 스크립트

	BangSoXepsan meterSprite;	// 누적 점수
	BangSoXepsan coinSprite;	// 동전 게이지
	BangSoXepsan rivalRecordSprite;	// 추월 포인트
	BangSoXepsan speedSprite;	// 현재 속도
	BangSoXepsan rivalRankSprite;	// 라이벌 순위
	HieuUngDacBiet chaEffect;		// 가차 
	
	//////////////////////////////////////////////////////////////
	// etc for ui
	//////////////////////////////////////////////////////////////
	BangHienXe cutin;					//컷인 처리
	DichDenHUD oilLengthUI;			// 콜라 집 앞에 텍스트로 출력하는 기름량
	DiemLuuSo checkpointNumber;		// 콜라 집 획득시에 체크포인트
	MuitenHoatdong arrowEffect;		// 라이벌 거리에 따른 방향 표시 텍스트
	[HideInInspector]
	public HuongDanQuanLy tutorialMgr;	// 게임시 설명
	GiaodienQuanLy uiMgr;				// UI 매니져
	
	//////////////////////////////////////////////////////////////
	// material change
	//////////////////////////////////////////////////////////////
	ThayDoiTexVatlieu changeTexMgr;
	
	//////////////////////////////////////////////////////////////
	// 아이템 아이콘 클래스 - NGUI 이며, 아이템을 획득했을 때 부모 차량 근처에 
	// 획득한 아이템 아이콘이 출력 되며 서서히 사라지도록 하는 클래스이다.
	//////////////////////////////////////////////////////////////
	OGiuaDungItemBtn centerItemButton;	// GUI 중앙의 아이템 버튼
	DoQuanLy itemGroup;
	UICheckbox premiumOil;				// 게시 시작시
	UICheckbox frontSensor;				// 전방 센서
	UICheckbox mulsoOneShot;				// 물속에서 추월이 가능
	public ThayDoiGocNhin changeCamera;	// 카메라 취소
	GameObject leftButton;			// 좌측 카메라 이동 버튼
	GameObject rightButton;		// 우측 카메라 이동 버튼
	UISprite getItemIcon;				// 획득 아이템 아이콘
	float showTimeForItemIcon = 0f;		// 아이템 아이콘 유지 시간
	
	public GameObject bumperObject;
	
	//////////////////////////////////////////////////////////////
	// pause
	//////////////////////////////////////////////////////////////
	[HideInInspector]
	public GameObject resultObject;			// 결과 출력
	protected Vector3 prevFramePosition;		// 1 프레임전의 현재 포지션 값
	UILabel rivalNickname;			// 라이벌 닉네임
	CBQuanLy.RankData rivalData;	// 라이벌 데이터
	GameObject pauseObject;			// 멈춤
	UISprite defaultRivalPhoto;		// 라이벌 기본 사진
	UITexture rivalPhoto;			// 라이벌 사진
	[HideInInspector]
	public GameObject resultCanhNen;		// 결과후 다음
	[HideInInspector]
	public bool isPause = false;		// 멈춤 상태
	[HideInInspector]
	public bool isTutorial = false;		// 튜토리얼 도중에는 게임 진행 정지
	[HideInInspector]
	public float playTime;

	//////////////////////////////////////////////////////////////
	// etc
	//////////////////////////////////////////////////////////////
	float recoverySlippedTime = 0f;			// 회복 될 슬리핑 지속 시간
	int recoverySlippedInput = 0;				// 회복시 방향키 입력 정보
	int recoverySlippedCount = 0;
	
	bool isInitialize = false;			// 초기화 유무	
	public bool isGameStart = false;	// 게임 시작 여부
	
	//////////////////////////////////////////////////////////////
	// Enemy race related variabls
	//////////////////////////////////////////////////////////////
	[HideInInspector]
	public int nitroCreateXeDich = 0;	// 버프 아이템에 맞은 경쟁차 수
	
	//////////////////////////////////////////////////////////////
	// for fake view render error
	//////////////////////////////////////////////////////////////
	float m_fJumpTimer = 0f;
	
	/////////////////////////////////////////////////////////////////
	// Score Stuff
	/////////////////////////////////////////////////////////////////
	MaHoaInt _mTotalPoint = new MaHoaInt(0);
	public int totalPoint {
		get { return _mTotalPoint.Get();	}
		set { _mTotalPoint.Set(value); }
	}
	public int totalScore {
		get { return totalPoint; }
	}

	MaHoaInt _slipped = new MaHoaInt();					// 미끄러진 상태
	public int slipped {
		get { return _slipped.Get();	}
		set { _slipped.Set(value); }
	}
	
	MaHoaInt _slashCombo = new MaHoaInt(0);
	public int slashCombo	 {
		get { return _slashCombo.Get();	}
		set { _slashCombo.Set(value); }
	}

	long subOilCost = 1500;

	public void ChangePlayerModel ( CBQuanLy.LoaiXe _name, CBQuanLy.CapDoXe _classType ) {
		ChangePlayerModel( _name, _classType, false );
	}

	//////////////////////////////////////////////////////////////
	// player model
	//////////////////////////////////////////////////////////////
	public void ChangePlayerModel ( CBQuanLy.LoaiXe _name, CBQuanLy.CapDoXe _classType, bool _isReload ) {
		// Skips rebuilding when the same car and class are asked for and a body already exists.
		// _isReload forces a rebuild.
		if ( carName == _name && classType == _classType && !_isReload && body ) {
			return;												// 같으면 종료
		}
		
		carName = _name;						// 전달받은 차와
		classType = _classType;			// 등급을 지정한다..
				
		mTrans.localPosition = Vector3.zero;
		mTrans.localScale = Vector3.one;
		mTrans.localRotation = Quaternion.identity;
				
		//기존의 자식 개체가 있으면 삭제한다. (차량 교체를 한 경우
		if ( body != null ) {
			// Cached references point into the old body and must be dropped before it is
			// destroyed.
			baseData = null;							// 각종 정보 초기화
			addedData = null;
			mCollider = null;
			effectManager = null;
			
			Destroy(body);		// 모델 삭제
			
			body = null;
		}
		
		// 구조상 캐릭터 변경은 게임 시작전 출력이나 게임 도중 변경 둘다 가능한 구조이다.
		MakePlayerModel();

		baseData = body.GetComponentInChildren<DuLieuCoBan>();					// 정보 초기화
		addedData = body.GetComponentInChildren<DuLieuXeNguoiChoi>();			// 정보 초기화
		effectManager = body.GetComponentInChildren<HieuUngQuanLy>();			// 효과파티클 관리 스크립트 초기화
		changeTexMgr = body.GetComponentInChildren<ThayDoiTexVatlieu>();		// 마테리얼 변경 효과 클래스 초기화

		effectManager.Setting ();
		
		baseData.ResetLink();			// 로봇 형태의 기본 값을 삭제하고 다시 연결한다.
		
		//구조상 로버카를 먼저 호출하고 다시 값을 비워줘야 하기 때문에 위치가 다소 이상하다.
		if ( baseData.robot != null ) {
			baseData.PlayRobot ( DuLieuCoBan.TenChuyenDong.race );	
			NGUITools.SetActive ( baseData.robot, false );				 // 로봇형태이므로 비활성화 한다.
		} 
		
		mCollider = body.GetComponentInChildren< Collider >();				// 충돌체 초기화
	}
	
	/// <summary>
	/// Loads Car/&lt;car&gt;/Player_&lt;car&gt;_&lt;class&gt;. Enum names must match the prefab
	/// paths exactly.
	/// </summary>
	GameObject MakePlayerModel ( ) {
		//사용할 차량 프리팹을 생성
		body = Instantiate ( 
			Resources.Load ( string.Format( "Car/{0}/Player_{0}_{1}", carName.ToString(), classType.ToString() ) )	// 80.NguoiChoi/Resources/Car/...
		) as GameObject;
		
		CommonHelper.SetParent ( body, gameObject );
		CommonHelper.InitTransform ( body );
		
		return body;
	}
	
	
	
	
	//////////////////////////////////////////////////////////////
	// Set the data to player
	//////////////////////////////////////////////////////////////
	private void Awake()
	{
		mTrans = transform;					

		//사운드를 불러온다.
		AudioSource[] sounds = GetComponents<AudioSource> ();
		
		foreach ( AudioSource a in sounds ) {
			a.minDistance = 5;
			a.maxDistance = 50;
			
			// AudioSources are bound by clip name. A clip with any other name is left unassigned,
			// and a source with no clip would throw here.
			switch ( a.clip.name ) {
			case "tangtoc1" :
					accelSound = a;
					accelSound.volume = 0.5f;
				break;
			case "tangtoc2" :
					accel2Sound = a;
					accel2Sound.volume = 0.5f;
				break;
			case "theoxe" :
					boostSound = a;
				break;
			case "batnitro" :
					nitroSound = a;
				break;
			case "vuotqua" :
					passingSound = a;
				break;
			case "nhay" :
					jumpSound = a;
				break;
			case "menu_BGM_01" :
					menuBGMSound = a;
					menuBGMSound.volume = 0.6f;
				break;
			case "ngame_BGM_01" :
					bgmSound = a;
					bgmSound.volume = 0.6f;
				break;
			case "quetxe" :
					scrapeSound = a;
				break;
			case "xetanghinh" :
					shadowSound = a;
				break;
			case "tangtoc_robot" :
					robocaBoostSound = a;
				break;
			case "bienhinh_robot" :
					robocaTransformSound = a;
				break;
			case "land" :
					landSound = a;
				break;
			case "vacham_robot" :
					robocaCrashSound = a;
				break;
			case "vacham" :
					crashSound = a;
				break;
			case "tong_01" :
					crashSound1 = a;
				break;
			case "tong_02" :
					crashSound2 = a;
				break;
			case "tong_03" :
					crashSound3 = a;
				break;
			}
		}
		
		name = "Player";
	}
	
	// Use this for initialization
	void Start () {
		NGUITools.SetActive ( bumperObject, false );
		
		//////////////////////////////////////////////////////////////
		// 퀄리티 지정을 위한 화면 크기
		//////////////////////////////////////////////////////////////
		if( Screen.height <= 320 )
		{
			m_bisLowendDevice = true;
			
			m_bApplyLowGraphic = true;
		}
		else
			m_bisLowendDevice = false;
	}
	
	/// <summary>
	/// Resets all run state. It must run before GameStart, and Update calls it early for
	/// AI-controlled players. ChangePlayerModel runs first because later steps read baseData,
	/// addedData and effectManager from the body.
	/// </summary>
	public void Init ()
	{
		//////////////////////////////
		// Avoid analysing memory hacking
		//////////////////////////////
		ResetCryptoValue();
		
		// (1) 캐릭터 모델을 생성한다.
		ChangePlayerModel(carName, classType, false);			// Init 되기 전에 조기 호출될 수 있으므로, 모델이 없는 경우 생성
		
		// 기본정보 설정
		baseData.Play(DuLieuCoBan.TenChuyenDong.race);

		// 최초 좌표 및 회전 값을 설정
		mTrans.localPosition = new Vector3 ( 0, 0, -2f );
		
		// 성능 데이터 초기화
		speed = XeCoSo.defaultSpeed;
		// Fuel starts from the inherited defaultOil, not the defOil property.
		_defaultOil = new MaHoaFloat ( defaultOil );
		addedData.Calc(speed);
		
		prevFramePosition = mTrans.localPosition;
		
		// 파티클 효과 초기화
		PlayParticleEffect ( effectManager.speed, true );
		PlayParticleEffect ( effectManager.taillightLeft, true );
		PlayParticleEffect ( effectManager.taillightRight, true );
		
		Input.multiTouchEnabled = true;		// 멀티 터치 활성화
		
		//////////////////////////////
		// Init for cryptomemoryhacking
		//////////////////////////////
		_isJumping = new MaHoaBool ();				// 점프 상황
		_mTotalMoveLength = new	MaHoaFloat();
		_mTotalPoint = new	MaHoaInt();
		
		damageElapsedTime			= 0f;
		moveLength					= 0f;							// 이동 거리
		_bonusAccelerationTime = new MaHoaFloat();		// 보정치 가속 유지 시간
		
		Debug.Log ( driverType );
		
		this._coin = new MaHoaInt();
		
		this._nitroSpeed = new MaHoaFloat ();					// 니트로 가속 수치
		this._nitroDuration = new MaHoaFloat ();				// 니트로 지속 시간
		this._nitroAfterTime = new MaHoaFloat ();				// 니트로 후처리 유지 시간
																
		this._magnetDuration = new MaHoaFloat ();	// 자석 지속시간
		this._defaultMagnetLength = new MaHoaFloat ( 0f );		// 자석 배율
		
		this._shadowDuration = new MaHoaFloat ();		// 그림자 지속 시간

		this._willUseSubOilCount = new MaHoaInt( 0 );							// 비상용 기름통을 사용 가능한 횟수 (사용하면 차감
		this._LimitAccumBumperCount = new MaHoaInt(1);							// 누적될 수 있는 방패의 수
		
		// Driver abilities are applied after the magnet and reserve fields are reset, and before
		// magnetLength copies defaultMagnetLength.
		_ApplyDriverAbility();
				
			
		_magnetLength = new MaHoaFloat(defaultMagnetLength);		// 자석 배율
		
		//////////////////////////////////////////////////////////////
		// 기름 콜라 강제 옵션
		//////////////////////////////////////////////////////////////
		isWillUseSubOilItem = false;
		if(CBQuanLy.instance.itemInfo != null)
			isWillUseSubOilItem = CBQuanLy.instance.itemInfo.GetItemCount ( CBQuanLy.MaVatPham.LastOil ) > 0;
		
		_isUsedNitro = new MaHoaBool ();						// 니트로 가속 유무
		
		this._maxSpeedRecord = new MaHoaInt ();						// 최고 속도 수치
		this._maxChuoiLienTiepNeRecord = new MaHoaInt ();				// 추월 최대치
		this._slashCountRecord = new MaHoaInt ();						// 추월 수치
		this._clashRecord = new MaHoaInt ();							// 정면 충돌 수치
		this._maxSpeedClashRecord = new MaHoaInt ();						// 강차 수치

		this._nitroDestroyRecord = new MaHoaInt ();						// 니트로 파괴 수치
		this._jumpRecord = new MaHoaInt ();								// 점프 수치
		
		this._recoverySpeed = new MaHoaFloat ();									// 저장이 복원될 가속 취소 값
		
		this._stage = new MaHoaInt ();					// 스테이지 수
		
		background = FindObjectOfType(typeof(CanhNen)) as CanhNen;

		isInitialize	= true;
		isGameStart		= false;
		isPause			= false;
		isTutorial		= false;
		
		this._isTurboBoost = new MaHoaBool ();						// 터보 가속 상황
		
		this._slipped = new MaHoaInt ();					// 미끄러진 상태
		
		recoverySlippedTime = 0f;					// 회복 될 슬리핑 지속 시간
		recoverySlippedInput = 0;					// 회복시 방향키 입력 정보
		recoverySlippedCount = 0;
		
		this._turboCount = new MaHoaInt ( 5 );								// 터보 가속 회수
		
		this._slashCombo = new MaHoaInt ();
		
		playTime = 0f;
		
		baseData.SetDirection ( DuLieuCoBan.LoaiHuong.Front );	// 방향키 해제 (정면으로 주시)
		
		// 파티클 처리
		PlayParticleEffect ( effectManager.magnet, false );
		PlayParticleEffect ( effectManager.nitro, false );
		PlayParticleEffect ( effectManager.sparkFront, false );
		PlayParticleEffect ( effectManager.sparkLeft, false );
		PlayParticleEffect ( effectManager.sparkRight, false );
		PlayParticleEffect ( effectManager.slipStream, false );	
		PlayParticleEffect ( effectManager.shadowEF, false );	
		PlayParticleEffect ( effectManager.bigEF, false );	
		PlayParticleEffect ( effectManager.dustSoil, false );	
		PlayParticleEffect ( effectManager.bubbleEffect, false );	

		meterSprite = GameObject.Find ( "metText" ).GetComponent< BangSoXepsan >();
		coinSprite = GameObject.Find ( "goldText" ).GetComponent< BangSoXepsan >();
		rivalRecordSprite = GameObject.Find ( "doithuScoreText" ).GetComponent< BangSoXepsan >();
		speedSprite = GameObject.Find ( "tocdoText" ).GetComponent< BangSoXepsan >();
		rivalRankSprite = GameObject.Find ( "capdoDoiThuText" ).GetComponent< BangSoXepsan >();
		
		rivalRecordSprite.SetNumericSprite ( 0 );
		rivalRankSprite.SetNumericSprite ( 0 );
		
		centerItemButton = FindObjectOfType ( typeof ( OGiuaDungItemBtn ) ) as OGiuaDungItemBtn;

		// UI (배틀 드림 아이템 사용)
		this._isPremiumOil = new MaHoaBool ();
		this._isFrontSensor = new MaHoaBool ();
		this._isMulsoOneShot = new MaHoaBool ();
		this._isDoubleCoin = new MaHoaBool ();
		
		premiumOil			= GameObject.Find ( "premiumOilIcon" ).GetComponent< UICheckbox >();
		frontSensor			= GameObject.Find ( "cambienIcon" ).GetComponent< UICheckbox >();
		mulsoOneShot		= GameObject.Find ( "sucmanhIcon" ).GetComponent< UICheckbox >();
		
		
		//////////////////////////////////////////////////////////////
		// 각종 이벤트	
		//////////////////////////////////////////////////////////////
		UIButtonMessage button = GameObject.Find ( "PauseBtn" ).GetComponent< UIButtonMessage >();
		button.target = gameObject;
		
		button		= GameObject.Find ( "ResultOkBtn" ).GetComponent< UIButtonMessage >();
		button.target = gameObject;
		
		changeCamera		= GameObject.Find ( "ThayDoiGocNhin" ).GetComponent< ThayDoiGocNhin >();


		
		leftButton		= GameObject.Find ( "sangtraiBtn" );
		rightButton		= GameObject.Find ( "sangphaiBtn" );
		
		button		= GameObject.Find ( "nhayBtn" ).GetComponent< UIButtonMessage >();
		button.target = gameObject;
		
		button				= GameObject.Find ( "ResumeButton" ).GetComponent< UIButtonMessage >();
		button.target   = gameObject;
		
		button				= GameObject.Find ( "QuitButton" ).GetComponent< UIButtonMessage >();
		button.target   = gameObject;

		/////////////////
		// get Item UI
		/////////////////
		getItemIcon = GameObject.Find ( "laydoIcon" ).GetComponentInChildren< UISprite >();
		getItemIcon.alpha = 0f;
		showTimeForItemIcon = 0f;
		
		rivalNickname = GameObject.Find ( "tendoithuText" ).GetComponentInChildren< UILabel >();
		rivalNickname.text = string.Empty;
		
		defaultRivalPhoto = GameObject.Find ( "anhDoiThuMacDinh" ).GetComponentInChildren< UISprite >();
		defaultRivalPhoto.enabled = true;
		rivalPhoto = GameObject.Find ( "anhDoiThu" ).GetComponentInChildren< UITexture >();
		
		resultObject		= GameObject.Find ( "Result" );
		NGUITools.SetActive(resultObject, false);
		resultObject.transform.localPosition = new Vector3(0f, 0f, -5f);

		pauseObject		= GameObject.Find ( "Pause" );
		NGUITools.SetActive(pauseObject, false);
		pauseObject.transform.localPosition = new Vector3(0f, 0f, -5f);

		resultCanhNen		= GameObject.Find ( "ResultCanhNen" );
		NGUITools.SetActive(resultCanhNen, false);	
		resultCanhNen.transform.localPosition = new Vector3(0f, 0f, -4f);

		// Driver5 and Driver7 start with three shields, matching their limit of 3 in
		// _ApplyDriverAbility.
		if ( driverType == CBQuanLy.LoaiLaiXe.Driver5 || driverType == CBQuanLy.LoaiLaiXe.Driver7 ) {
			this._bumperCount = new MaHoaInt ( 3 );			// 3중 방폐 장착
			NGUITools.SetActive ( bumperObject, true );
		} else {
			this._bumperCount = new MaHoaInt ();							// 범퍼의 수
			NGUITools.SetActive ( bumperObject, false );
		}

		itemGroup = FindObjectOfType ( typeof ( DoQuanLy ) ) as DoQuanLy;

		GameObject effectObj = GameObject.Find ( "HieuUngDacBiet" );

		if ( effectObj != null ) {
			chaEffect = effectObj.GetComponent< HieuUngDacBiet >();
		} else {
			chaEffect = null;
		}

		cutin = FindObjectOfType ( typeof ( BangHienXe ) ) as BangHienXe;

		BangHienXe.LoaiLaiXe driverTypeOfCutin = this._GetBangHienXeModel ();

		cutin.Build ( driverTypeOfCutin );
		
		oilLengthUI = FindObjectOfType ( typeof ( DichDenHUD ) ) as DichDenHUD;
		checkpointNumber = FindObjectOfType ( typeof ( DiemLuuSo ) ) as DiemLuuSo;
		arrowEffect = FindObjectOfType ( typeof ( MuitenHoatdong ) ) as MuitenHoatdong;
		
		tutorialMgr = FindObjectOfType ( typeof ( HuongDanQuanLy ) ) as HuongDanQuanLy;
		tutorialMgr.transform.localPosition = new Vector3(0f, 0f, -1f);
		uiMgr				= FindObjectOfType ( typeof ( GiaodienQuanLy ) ) as GiaodienQuanLy;
		
		// 로버카의 경우는 기본이 로버카 형태이므로 다시 바꿔줌
		baseData.isTransformRobot = false;				// 프리팹이 생성되기 때문에 OnDestroy에서 애니메이션 연결이 끊김...
		NGUITools.SetActive ( baseData.model, true );		// 차량은 활성화 해주고,
		if ( baseData.robot != null ) NGUITools.SetActive ( baseData.robot, false );	// 로버카는 비활성화 해줌.

		mTrans.localScale = Vector3.one;

		changeTexMgr.SetMaterial ( 0 );
		
		mCollider = body.GetComponentInChildren< Collider >();
		
		FindNextRival ();										// 라이벌 찾기

		//////////////////////////////////////////////////////////////////////
		// 게임 시작시 튜토리얼 관련
		//////////////////////////////////////////////////////////////////////
		int playCount = PlayerPrefs.GetInt ( "PlayCount", 0 );
		// The tutorial button shows on the first 3 plays, and the control hint on the first 5. The
		// counters persist in PlayerPrefs.
		if(playCount < 3){
			PlayerPrefs.SetInt ( "PlayCount", playCount + 1 );
			tutorialMgr.ShowHuongDanBtn();
		}
		
		int typePlayCount = PlayerPrefs.GetInt ( "TypePlayCount", 0 );
		if(typePlayCount < 5){
			PlayerPrefs.SetInt( "TypePlayCount", typePlayCount + 1);
			tutorialMgr.ShowTypeHelp(true);
		}else{
			tutorialMgr.ShowTypeHelp(false);		
		}

		// A saved camera type of 1 toggles to the second view at start. This assumes the camera
		// begins in Goc1.
		if(PlayerPrefs.GetInt( "CameraType", 0) == 1){
			OnPressCamera();
		}
		
		prevStageWeight = 0.5f;
		
		System.GC.Collect ();
		
		//수집된 가비지를 강제 정리

		cutin.PlayVoice ( BangHienXe.LoaiTieng.BEGIN );
	}

	// NGUI의 Cutin에서 사용되는 캐릭터 인식하는 번호를 반환 -> NGUI에서 일관적으로 쓰우도록 하기위해서 별도의 열거체를 만듬
	BangHienXe.LoaiLaiXe _GetBangHienXeModel () {
		// MaxCount marks an unmapped driver and is logged as an error.
		BangHienXe.LoaiLaiXe res = BangHienXe.LoaiLaiXe.MaxCount;

		switch ( driverType ) {
			case CBQuanLy.LoaiLaiXe.Driver1:
				res = BangHienXe.LoaiLaiXe.Driver1;
				break;
			
			case CBQuanLy.LoaiLaiXe.Driver2:
				res = BangHienXe.LoaiLaiXe.Driver2;
				break;
			
			case CBQuanLy.LoaiLaiXe.Driver3:
				res = BangHienXe.LoaiLaiXe.Driver3;
				break;
			
			case CBQuanLy.LoaiLaiXe.Driver4:
				res = BangHienXe.LoaiLaiXe.Driver4;
				break;
			
			case CBQuanLy.LoaiLaiXe.Driver5:
				res = BangHienXe.LoaiLaiXe.Driver5;
				break;
			
			case CBQuanLy.LoaiLaiXe.Driver6:
				res = BangHienXe.LoaiLaiXe.Driver6;
				break;

			case CBQuanLy.LoaiLaiXe.Driver7:
				res = BangHienXe.LoaiLaiXe.Driver7;
				break;
		}

		if ( res == BangHienXe.LoaiLaiXe.MaxCount ) {
			Debug.LogError ( "not found cutinmodel" );
		}

		return res;
	}

	// Init 함수에서 호출됨
	void _ApplyDriverAbility () {
		switch ( driverType ) {
			case CBQuanLy.LoaiLaiXe.Driver2:
				defaultMagnetLength = driverMagnetLength;		// 자석을 사용하지 않아도 가하는 숫자...
				break;
			
			case CBQuanLy.LoaiLaiXe.Driver4:
				this.willUseSubOilCount = 1;						// 긴급 기름 횟수증가
				break;

			case CBQuanLy.LoaiLaiXe.Driver5:
				defaultMagnetLength = driverMagnetLength;		// 자석을 사용하지 않아도 가하는 숫자...
				this.limitAccumBumperCount = 3;							// 누적될 수 있는 방패의 수 
				break;
			
			case CBQuanLy.LoaiLaiXe.Driver6:
				willUseSubOilCount = 1;						// 긴급 기름 횟수증가
				defaultMagnetLength = 2.7f;
				break;

			case CBQuanLy.LoaiLaiXe.Driver7:
				willUseSubOilCount = 1;						// 긴급 기름 횟수증가
				limitAccumBumperCount = 3;					// 누적될 수 있는 방패의 수 
				break;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		//////////////////////////////////////////////////////////////
		// NGUI 컷인 전용 보이스 업데이트
		//////////////////////////////////////////////////////////////
		if ( cutin != null ) {
			cutin.UpdateVoiceTimer ();
		}
		
		// 정지 상태에는 갱신을 안함
		if ( isPause || isTutorial ) return;
		
		float dt = Time.deltaTime;
		
		// 정상적인 초기화가 된 지 확인
		if ( !isInitialize ) {
			if ( GetComponent< AIPlayer >() != null )
				Init();					// 차량을 선택해야 전체 장면이 초기화 되므로 조기 호출 될 수 도 있다.!!! 
										// 내 차량을 선택해야 해당 차량에 대한 음원이나 기타 설정이 완료되는 구조
			else 
				return;					// 초기 참 조건 전까지는 갱신 하지 않도록...
		}
		
		float newAddedAcceleration = 0f;					// 가속 촉진 상태

		// The run ends when both speed and fuel are exactly 0. Clear hides the item button, which
		// zeroes its timer, so SendGameEnd is called once, in this same frame.
		if ( speed == 0f && defOil == 0f ) {
			Clear ();
			
			// The end voice plays only when this run did not beat the stored best score. A missing
			// profile counts as 0.
			int currentRecordScore = ( CBQuanLy.instance.GetMyInfo() == null ? 0 : CBQuanLy.instance.GetMyInfo().score );
			
			if ( totalScore <= currentRecordScore ) {
				cutin.PlayVoice ( BangHienXe.LoaiTieng.END );
			}
			
			if ( centerItemButton && centerItemButton.ShowTime () <= 0f ) {
				SendGameEnd ();
			}
			return;
		}
		
		////////////////////////////////////////////////
		// 점프 타이밍 체크
		////////////////////////////////////////////////
		if ( isJumping ) {
			// 형태 변환 체크
			m_fJumpTimer += dt;
			if( m_fJumpTimer > 1.0f ) {
				landSound.Play();
				// Set far negative so the landing sound plays once per jump.
				m_fJumpTimer = -1000.0f;
			}

			if ( baseData.robot == null ) {
				if ( !baseData.IsPlaying ( DuLieuCoBan.TenChuyenDong.jump ) )
					isJumping = false;		// 레이스 형태에서 점프
			} else {
				// The robot car finishes a jump when the transform anim stops. Going back to car
				// form swaps models, re-reads the collider and restarts engine sounds.
				if ( !baseData.isTransformRobot ) {				// 로버카를 변환 (로봇 -> 차)
					if ( !baseData.IsPlayingRobot ( DuLieuCoBan.TenChuyenDong.robot2car ) ) {
						isJumping = false;
						
						NGUITools.SetActive ( baseData.robot, false );
						NGUITools.SetActive ( baseData.model, true );
						
						effectManager.Refresh( false );

						mCollider = GetComponentInChildren< Collider > ();
						accelSound.Play ();
						accel2Sound.Play ();
					}
				} else {	// 로버카를 변환 (차-> 로봇)
					if ( !baseData.IsPlayingRobot ( DuLieuCoBan.TenChuyenDong.car2robot ) ) {
						isJumping = false;
					}
				}			
			}
		}
		
		////////////////////////////////////////////////
		//	입력처리	
		////////////////////////////////////////////////
		if ( GetComponent< AIPlayer >() == null ) {
			_OnInput ();
		} else {
			m_fBlockInputTimer -= Time.deltaTime;	// 터치가 빌활성화 되어 있는 동안 카운팅 처리
		}
		
		////////////////////////////////////////////////
		// 추월 처리
		////////////////////////////////////////////////
		Vector3 fwd = mTrans.TransformDirection ( Vector3.forward );
		
		const float maxDistance = 35f;
		int maskLayer = 1 << LayerMask.NameToLayer ( "XeDich" );
		// Driving within 35 units behind a rival car, unstunned and without nitro, builds boost
		// time at 1.1x frame time. It grows while draining by 1x below, for a net of +0.1 per
		// second.
		if ( damageElapsedTime == 0f && Physics.Raycast ( mTrans.position, fwd, maxDistance, maskLayer ) && nitroDuration == 0f ) {
			bonusAccelerationTime += dt * 1.1f;
			
			if( tutorialMgr.IsSucceedTutorial( HuongDanQuanLy.eMessageType.PTTutorial1 ) == false )
			{
				tutorialMgr.Show( HuongDanQuanLy.eMessageType.PTTutorial1 );
				tutorialMgr.SetSucceedTutorial( HuongDanQuanLy.eMessageType.PTTutorial1, true );
			}
		}
		
		////////////////////////////////////////////////
		// 가속 처리
		////////////////////////////////////////////////
		if ( bonusAccelerationTime > 0f ) {
			newAddedAcceleration = 5f;
			
			if ( !boostSound.isPlaying ) {
				boostSound.Play();
				boostSound.pitch = 0f;
			}
		} else {
			if ( boostSound.isPlaying ) {
				boostSound.Stop ();
			}
		}
		
		_CalcSpeed ( newAddedAcceleration );

		////////////////////////////////////////////////
		// 옆 차선 이동 처리 / 현재 차선 보정 처리
		////////////////////////////////////////////////
		_OnTransform ();
		
		////////////////////////////////////////////////
		// 충돌 처리
		////////////////////////////////////////////////
		_OnCollision ();
		

		float showSpeed = speed;
		
		speedSprite.SetNumericSprite ( (int)showSpeed );
		
		if ( accelSound.isPlaying ) {
			accelSound.pitch = 0.7f + showSpeed * 0.005f;
			accel2Sound.pitch = 0.3f + showSpeed * 0.003f;
		} else if ( baseData.isTransformRobot ) {
			if ( !isJumping && baseData.IsPlayingRobot ( DuLieuCoBan.TenChuyenDong.race ) ) {
				baseData.PlayRobot ( DuLieuCoBan.TenChuyenDong.race,  showSpeed / baseData.correctedMaxSpeed + 0.3f );
			}
		}
		
		// boost효과음의 변화에 음영을 적용함		
		if ( boostSound.isPlaying ) {
			boostSound.pitch = Mathf.Min ( ( boostSound.pitch + dt * 1.5f ), 2.0f );
		}
		
		////////////////////////////////////////////////
		// 행동불능 적용
		////////////////////////////////////////////////
		if ( damageElapsedTime > 0f ) {
			damageElapsedTime -= dt;
			damageElapsedTime = Mathf.Max ( damageElapsedTime, 0f );
		}
		
		////////////////////////////////////////////////
		// 가속 보정치 처리
		////////////////////////////////////////////////
		float addedAcceleration = bonusAccelerationTime;
		// Boost time does not drain during nitro. When it runs out, the forward offset and the
		// overtake combo are reset.
		if ( addedAcceleration > 0f && !isUsedNitro ) {
			addedAcceleration -= dt;
			if ( addedAcceleration <= 0f ) {	// 가속 시간 초과
				addedAcceleration = 0f;
				moveFrontPosition = 0f;
				slashCombo = 0;
			}
			bonusAccelerationTime = addedAcceleration;
		}

		////////////////////////////////////////////////
		// 니트로 처리
		////////////////////////////////////////////////
		addedAcceleration = nitroDuration;
		if ( addedAcceleration > 0f ) {
			addedAcceleration -= dt;
			if ( addedAcceleration <= 0f ) {	// 니트로 시간 초과
				addedAcceleration = 0f;
				nitroDuration = 0f;
				nitroSpeed = 0;
				nitroAfterTime = 1f;
				
				PlayParticleEffect ( effectManager.nitro, false );
				PlayParticleEffect ( effectManager.bubbleEffect, false );
				
				Debug.Log ( nitroCreateXeDich );
			}
			nitroDuration = addedAcceleration;		// 지속성
		}
		
		////////////////////////////////////////////////
		// 자석 처리
		////////////////////////////////////////////////
		addedAcceleration = magnetDuration;
		if ( addedAcceleration > 0f ) {
			addedAcceleration -= dt;
			if ( addedAcceleration <= 0f ) {
				addedAcceleration = 0f;
				magnetLength = defaultMagnetLength;

				PlayParticleEffect ( effectManager.magnet, false );
			}
			magnetDuration = addedAcceleration;
		}
		
		////////////////////////////////////////////////
		// 투명화 처리
		////////////////////////////////////////////////
		addedAcceleration = shadowDuration;
		if ( addedAcceleration > 0f ) {
			addedAcceleration -= dt;
			
			// Invisibility flattens the car toward y scale 0.05 (skipped on low-end devices) and
			// fades in its loop. In the last 1.5 s it restores scale and fades the sound out.
			if ( addedAcceleration < 1.5f ) {
				mTrans.localScale = Vector3.MoveTowards ( mTrans.localScale, Vector3.one, dt );
				shadowSound.volume = Mathf.MoveTowards ( shadowSound.volume, 0f, dt );
			} else {
				if ( !m_bisLowendDevice )
					mTrans.localScale = Vector3.MoveTowards ( mTrans.localScale, new Vector3 ( 1f, 0.05f, 1f ), dt );
				shadowSound.volume = Mathf.MoveTowards ( shadowSound.volume, 1f, dt );
			}
			
			if ( addedAcceleration <= 0f ) {
				addedAcceleration = 0f;

				changeTexMgr.SetMaterial ( 0 );

				PlayParticleEffect ( effectManager.shadowEF, false );

				mTrans.localScale = Vector3.one;
				shadowSound.Stop ();
			}
			shadowDuration = addedAcceleration;
		}
		
		////////////////////////////////////////////////
		// 바람효과 파티클 처리
		////////////////////////////////////////////////
		if ( newAddedAcceleration > 0f || isTurboBoost ) {
			if ( !isJumping ) {
				if ( !effectManager.slipStream.isPlaying ) {
					PlayParticleEffect ( effectManager.slipStream, true );
				}
			} else {	// 점프 중이라면 파티클 효과를 비활성화
				if ( effectManager.slipStream.isPlaying ) {
					PlayParticleEffect ( effectManager.slipStream, false );
				}
			}
		} else {
			if ( effectManager.slipStream.isPlaying ) {
				PlayParticleEffect ( effectManager.slipStream, false );
			}
		}
		
		////////////////////////////////////////////////
		// consume Oil
		////////////////////////////////////////////////
		float newOil = defOil;					
		if ( isGameStart ) {
			newOil -= TinhtoanXe.CarConsumeOil( dt, addedData.correctedOilmileage, isPremiumOil ) ;
			newOil = Mathf.Max( newOil, 0f );
			
			// 니트로 가속 중에는 기름이 바닥나지 않도록...
			if ( nitroDuration > 0f ) {
				if ( newOil <= 0f ) {
					newOil = dt;
				}
			}
		}
		
		// Empty tank: free reserve charges are used first, each restoring subOil (16). Only after
		// that is the purchasable last-oil item offered once on the center button.
		if ( newOil == 0f ) {
			if ( willUseSubOilCount > 0 ) {
				Debug.Log ( "Recharge Oil!" );
				
				newOil = subOil;
				
				cutin.PlayVoice ( BangHienXe.LoaiTieng.OIL );
				
				willUseSubOilCount--;
			} else if ( isWillUseSubOilItem ) {		// 프리미엄 연료등을 구입하고, (구매형)기름이 떨어졌을 경우에는 판매용 기름통을 구입하도록...
				centerItemButton.SetItemCode ( CBQuanLy.MaVatPham.LastOil );
				isWillUseSubOilItem = false;
				isUsedSubOilItem = true;
			}
		}
		defOil = newOil;

		Vector3 icon = Camera.mainCamera.WorldToViewportPoint( mTrans.position + new Vector3( 1, 0f, 0f) );
		// Viewport coords are converted to NGUI pixels using the root's active height and the
		// screen aspect, so the icon follows the car.
		icon.x *= ( UIRoot.list[ 0 ].activeHeight * ( Screen.width / (float)Screen.height ) );
		icon.y *= UIRoot.list[ 0 ].activeHeight;
		icon.z = 0f;
		
		getItemIcon.cachedTransform.parent.localPosition = icon;
		
		if ( showTimeForItemIcon > 0f ) {
			showTimeForItemIcon -= dt;
			if ( showTimeForItemIcon <= 0f ) {
				showTimeForItemIcon = 0f;
				getItemIcon.alpha = 0f;
			}
		}
		
		
		//////////////////////////////////////////////////////////////
		// scroll background
		//////////////////////////////////////////////////////////////
		moveLength = XeCoSo.CalcSpeedToLength ( showSpeed );	// 이동 거리
		// Speed-line particles emit only above default speed. The rate is half the excess, and it
		// goes negative below default.
		effectManager.speed.emissionRate = ( showSpeed - XeCoSo.defaultSpeed ) * 0.5f;
		
		if ( background != null ) {
			background.SetScroll ( moveLength, showSpeed );	// 캔버스 이동
			
			if ( background.GetCurrentMap().tag == "Sand" ) {
				if ( !effectManager.dustSoil.isPlaying ) {
					PlayParticleEffect ( effectManager.dustSoil, true );
				}
			} else {
				if ( effectManager.dustSoil.isPlaying ) {
					PlayParticleEffect ( effectManager.dustSoil, false );
				}			
			}
		}
		
		if ( isGameStart ) {
			totalMoveLength += moveLength;	// 총 이동 거리
			playTime += dt;					// 플레이 지속 시간
		}

		int score = totalScore;			// 총 점수
		meterSprite.SetNumericSprite ( score );
		coinSprite.SetNumericSprite ( coin );
		
		//////////////////////////////////////////////////////////////
		// 라이벌 처리
		//////////////////////////////////////////////////////////////
		// 라이벌이 null 인 경우에도 갱신을 해주자 레코드 차이 값과 아크 값 갱신을 위해
		if ( rivalData == null || rivalData.score <= score ) {
			FindNextRival ();
		}
		
		if ( rivalData != null ) {
			rivalRecordSprite.SetNumericSprite ( Mathf.Max ( rivalData.score - score, 0 ) );
			rivalRankSprite.SetNumericSprite ( rivalData.rank );
			// Arrow value is the score gap capped at 2000, times 0.0001, giving a range of 0 to
			// 0.2.
			arrowEffect.SetTarget ( Mathf.Min ( rivalData.score - score, 2000 ) * 0.0001f );
			
			rivalNickname.text = rivalData.nickname;
		} else {
			rivalRecordSprite.SetNumericSprite ( 0 );
			rivalRankSprite.SetNumericSprite ( 0 );
			rivalNickname.text = string.Empty;
		}
		
		//////////////////////////////////////////////////////////////
		// 현재의 프레임 값 (실제 이동 거리) 저장
		//////////////////////////////////////////////////////////////
		prevFramePosition = mTrans.localPosition;
	}
	
	void LateUpdate () {
		if ( bumperObject != null && baseData != null ) {
			bumperObject.transform.rotation = baseData.model.transform.rotation;
			bumperObject.transform.position = new Vector3(
				bumperObject.transform.position.x,
				baseData.model.transform.position.y - ( bumperObject.transform.position.z - baseData.model.transform.position.z ) * Mathf.Tan ( baseData.model.transform.rotation.eulerAngles.x * Mathf.PI / 180f ),
				bumperObject.transform.position.z
			);
		}
	}
	
	// 라이벌 목록에서 나보다 높은 녀석을 찾는다.
	// 찾는 과정은 목록을 내림 차순으로 정렬시켜놨기 대문에 최하위 순위부터 찾으며, 만일 내가 1등이인 경우에는
	// 모든 기록이 현재의 기록보다 작게 되어서, 라이벌을 찾는 게 의미가 없게 되므로, 라이벌이 없는 것으로 처리한다.
	void FindNextRival () {
		int myScore = totalScore;
		// rankDataList is sorted by descending score, so scanning from the end finds the
		// lowest-ranked entry still above the player. No entry means the player leads and the
		// rival is cleared.
		for ( int i = CBQuanLy.instance.rankDataList.Count - 1; i >= 0; i-- ) {
			CBQuanLy.RankData rd = CBQuanLy.instance.rankDataList[ i ];
			if ( rd.score > myScore ) {
				rivalData = rd;
				
				// A game ID of "0" uses the local avatar texture. Otherwise the rival picture is
				// downloaded.
				if ( !EGHttpResponseXedien.instance.m_GamerInfo.m_JalmedexID.Equals ( "0" ) ) {
					StartCoroutine ( DangTaiProfileImage ( EGHttpConfig.GraphURL("http://graph.facebook.com/" + rivalData.imageUrl + "/picture") ) );
				} else {
					rivalPhoto.mainTexture = EGHttpResponseXedien.instance.m_GamerInfo.m_avatarTexture;
				}
				
				arrowEffect.Reset ( Mathf.Min ( rd.score - myScore, 2000 ) * 0.0001f );
				return;
			}
		}
		rivalData = null;
		arrowEffect.Reset ( 0f );
	}
	
	IEnumerator DangTaiProfileImage ( string url ) {
		WWW www = new WWW ( url );
		yield return www;
		
		// 실제 로드 된 texture2d
		www.LoadImageIntoTexture ( rivalPhoto.mainTexture as Texture2D );
	}
	
	public float GetStageWeight () {
		// Weight added per stage starts at 0.5 and falls by 0.05 after the first stage, floored at
		// 0. For example, stage 3 adds 0.40 to the previous total.
		int stagesPastFirst = Mathf.Max ( stage - 1, 0 ); 
		float weight = 0.50f - stagesPastFirst * 0.05f;
		
		weight = Mathf.Max ( weight, 0f ); 
		
		return prevStageWeight + weight;
	}

	// 게임 데이터 전송과 종료
	void SendGameEnd () {
		//게임 종료시 전방의 레이스 숫자를 0으로 내정함
		XeDichQuanLy racemgr = GameObject.Find ( "XeDichQuanLy" ).GetComponent< XeDichQuanLy > ();
		if ( racemgr ) {
			racemgr.isGameEnd = true;
		}
		
		// 점수 계산
		totalPoint = instance.totalScore + slashCountRecord * 1000;

		EasyAnalytics.Instance.sendEventWith ( "gameplay", "finish_game", CBQuanLy.instance.rideCar.ToString (), totalPoint );
		
		// Coins sent are scaled by the server gold rate and truncated. For example, 155 coins at
		// 1.5 gives 232.
		int gainCoin = (int)( coin * EGHttpResponseXedien.instance.m_fGoldRate );

		//보물상자 관련 처리 : 보물상자를 획득하지 못했다면 라벨 제거
		if ( !XeDichQuanLy.eventCarHit && ((XeDichQuanLy)FindObjectOfType(typeof(XeDichQuanLy))).chestLabel != null ) {
			Destroy ( ( (XeDichQuanLy)FindObjectOfType(typeof(XeDichQuanLy)) ).chestLabel.gameObject );
		}

		// 서버에 기록 전달( = 점수 설정( EGHttpRequest.SubmitScore" )이 성공하면 게임이 종료된다. )
		EGHttpRequest.FinishGame ( new EGHttpRequest.OnRequest( EGHttpResponseXedien.instance.WaitForFinishGame ) , gainCoin, totalScore	) ;
	}

	public void OnFinishGameComplete () {
		uiMgr.Hide ();
		resultObject.GetComponent< BangKetQua >().Show ( true );
	}

	public void OnFinishGameFailed () {
		BangQC.CreateInGame ( BangQC.LoaiBang.YesNo, gameObject, "OnRetryRequestFinishOk", "OnRetryRequestFinishCancel", "Popup_OnFinishGameFailed" );
	}

	public void OnRetryRequestFinishOk () {
		int gainCoin = (int)( coin * EGHttpResponseXedien.instance.m_fGoldRate );
		EGHttpRequest.FinishGame ( new EGHttpRequest.OnRequest( EGHttpResponseXedien.instance.WaitForFinishGame ) , gainCoin, totalScore	) ;	
	}

	public void OnRetryRequestFinishCancel () {
		OnResultOkClick ();
	}

	public void OnFinishGameError () {
		OnResultOkClick ();
	}

	void GameEndFailServer () {
		DangTai.ReleaseObject ();
	}

	public void Clear () {
		// Audio is unpaused before leaving the scene. The flag also stops Update from treating
		// this object as initialised.
		AudioListener.pause = false;	// 게임 종료 상황에서 환경음 비활성화 (다음 씬에서 오디오리스너를 가진 물체가 생성되지 않으면 씬로드가 불가능하기 때문...)
		isInitialize = false;	// OnDestory에서 중첩 삭제를 방지
		
		isPause = false;		// 일시 정지 종료
		isUsedSubOilItem = false;		// 비상용 기름통 사용 유무
		
		isJumping = false;				// 초기화(로버카의 경우 로봇 모드로 클리어되어야 하기 때문에 isJumping를 클리어함.
		prevStageWeight = 0.5f;			// 첫 2스테이지는 레벨 0이므로 초기화해줘야 한다.
		accelSound.Stop ();
		accel2Sound.Stop ();
		boostSound.Stop ();
		bgmSound.Stop ();
		shadowSound.Stop ();
		
		if ( centerItemButton ) {
			centerItemButton.UnVisible ();
		}
		PlayParticleEffect ( effectManager.magnet, false );
		PlayParticleEffect ( effectManager.slipStream, false );
		
		//클리어
		foreach ( XeCoSo a in carList ) {
			Destroy ( a );
		}
		carList.Clear ();
		
		isGameStart = false;
	}
	
	
	////////////////////////////////////////////////////////////////////////////
	// 충돌 관리
	////////////////////////////////////////////////////////////////////////////
	void _OnCollision () {
		Bounds bounds = GetBounds ();

		// 경쟁차와 충돌
		Bounds fwdBounds = bounds;
		// Forward detection box is widened by 1 and lengthened by 4 plus the speed ratio (about 5
		// at max speed). The front sensor scales the length by 1.5, giving about 7.5 at max speed.
		fwdBounds.size += new Vector3 ( 1f, 0f, ( 4f + speed / baseData.correctedMaxSpeed ) * ( isFrontSensor ? 1.5f : 1f ) );

		XeCoSo cache = null;
		
		int i = 0;
		while ( i < carList.Count ) {
			// carList may hold the same car in consecutive slots. cache skips the repeat so one
			// car is not processed twice in a frame.
			if ( cache == carList[ i ] as XeCoSo ) {
				i++;		// 이미 처리한 차량이면 다음 차량으로
				continue;
			}

			// The player itself is in carList and must be skipped.
			if ( ( carList[ i ] as XeCoSo ).GetInstanceID () == GetInstanceID () ) {
				i++;
				continue;
			}

			XeCoSo dest = carList[ i ] as XeCoSo;	// 추월 대상차
			cache = dest;
			
			Bounds destBounds = dest.GetBounds ();
			
			Vector3 myTrans = mTrans.position;
			myTrans.y = 0f;			
			Vector3 destTrans = dest.transform.position;
			destTrans.y = 0f;
			
			// x and z of world position are packed into a 2D vector (x, y) so Vector3.Angle
			// measures a top-down heading.
			Vector3 position = new Vector3( destTrans.x - myTrans.x, destTrans.z - myTrans.z );
			// Angle between the offset to the other car and screen-up, folded so that 180 means
			// the other car is straight ahead and 0 means straight behind. Front/back/side
			// classification below depends on this orientation.
			float angle = Mathf.Abs ( Vector3.Angle ( position, Vector3.up ) - 180f );
			
			if ( !bounds.Intersects ( destBounds ) ) {
				switch ( dest.type ) {
					case LoaiXe.XeDich :
							if ( !isUsedNitro && !dest.GetComponent< XeDich>().m_bEventCar ) {
								if ( fwdBounds.Intersects ( destBounds ) && damageElapsedTime == 0f ) {
									// A car enters slashList only while it is inside the extended
									// forward box, nearly dead ahead (150 degrees or more), and
									// the player is not stunned. Leaving the box later without
									// touching counts as a clean overtake.
									if ( angle >= 150f && !slashList.Contains( dest.gameObject ) ) {
										slashList.Add ( dest.gameObject );
									}
								} else {
									// The overtake is scored only when a listed car stops
									// overlapping the forward box and the player is still not
									// stunned. A stun in between drops it without points.
									if ( slashList.Contains ( dest.gameObject ) && damageElapsedTime == 0f ) {
										ClashProc ( dest, dest.speed, TrangThaiVa.Edge );	// AI가 사용
										slashList.Remove ( dest.gameObject );
									} else {
										slashList.Remove ( dest.gameObject );
									}
								}
							} else {
								// During nitro, or near an event car, pending overtakes are
								// discarded so they cannot be scored afterwards.
								slashList.Clear ();
							}
						break;
				}
				
				continue;
			}
			
			// 투명화기간에도 경차와의 접촉( fwdbounds.intersect )이 있다면 경차 후방을 즉시 충돌시켜준다.
			if ( !isUsedNitro && shadowDuration > 0f && slashList.Contains ( dest.gameObject ) && damageElapsedTime == 0f ) {
				ClashProc ( dest, dest.speed, XeCoSo.TrangThaiVa.Edge );
				slashList.Remove ( dest.gameObject );
			} else {
				slashList.Remove ( dest.gameObject );
			}
			
			// 대상을 구분
			switch ( dest.type ) {
				case LoaiXe.XeDich:		// 경쟁차!
						if ( isUsedNitro || dest.GetComponent< XeDich>().m_bEventCar ) {				// 선택된 차량이 니트로 가속 상태
							if ( dest.GetComponent< XeDich>().m_bEventCar ) {
								dest.GetComponent< XeDich>().m_bEventCar = false;
								Destroy ( dest.GetComponent<XeDich>().eventEffect );
								
								XeDichQuanLy.eventCarHit = true;
								if ( ( FindObjectOfType ( typeof ( XeDichQuanLy ) ) as XeDichQuanLy ).chestIcon != null ) 
									( FindObjectOfType ( typeof ( XeDichQuanLy ) ) as XeDichQuanLy ).chestIcon.alpha = 1f;
							}
							
							ClashProc ( dest, dest.speed, XeCoSo.TrangThaiVa.Nitro );
						} else if ( dest.gameObject.active ) {
							_OnClashXeDich ( dest as XeDich, angle );
						}
					break;
					
				case LoaiXe.Item : 		// 아이템!
						GetItem ( dest as DoCoSo );
					break;
			}
		}
	}

	public void _OnClashXeDich ( XeDich enemy, float angle ) {
		
		
		// Lateral position in lane units. For example, x of 2 * lineSpace gives 2, the rightmost
		// lane.
		float x = mTrans.localPosition.x / CanhNen.lineSpace;	// { -2, -1, 0, 1, 2 }
		
		slashList.Clear ();
		// Classification for direct contact: 135 degrees or more is a head-on hit, 30 or less is a
		// hit from behind, and anything else is a side hit. For a side hit, the lane comparison
		// picks which side the other car is on.
		if ( angle >= 135f )
			ClashProc ( enemy, enemy.speed, TrangThaiVa.Front );
		else if ( angle <= 30f )
			ClashProc ( enemy, enemy.speed, TrangThaiVa.Back );
		else 
			ClashProc ( enemy, enemy.speed, x <= enemy.currentLine ? TrangThaiVa.Right : TrangThaiVa.Left );
	}

	
	//////////////////////////////////////////////////////////////
	//	가속 행동에 대한 처리
	//////////////////////////////////////////////////////////////
	float _CalcSpeed ( float addedAcceleration ) {
		float newSpeed = speed;
		
		if ( !isGameStart ) return newSpeed;
		
		//////////////////////////////////////////////////////////////
		//	스테이지 차이 보정
		//////////////////////////////////////////////////////////////
		float weight = 1f;
		if ( background != null && background.GetCurrentMap().tag == "Sand" ) {
			// Sand maps scale acceleration by (weight + 3000) / 6000. For example, weight 3000
			// gives 1.0 and weight 1500 gives 0.75.
			weight = ( baseData.weight + 3000 ) / 6000f;
		}

		//////////////////////////////////////////////////////////////
		//	속력 연산 처리
		//////////////////////////////////////////////////////////////			
		float dt = Time.deltaTime;
		
		if ( defOil == 0f && !isUsedNitro ) {			// 니트로 가속 중에는 예외...
			// Out of fuel and not in nitro: speed drops by the larger of 2*speed*dt and dt, so it
			// decays quickly at high speed and still reaches 0 at low speed. Reaching 0 with no
			// fuel ends the run in Update.
			newSpeed += Mathf.Min ( - newSpeed * dt * 2f, - dt );
		} else if ( damageElapsedTime == 0f && !isJumping ) {	// 피해 상태중이 아니고, 점프 중이 아닌 경우 계산해 줌
			if ( isTurboBoost ) {
				newSpeed += addedData.speedPerSecond * 2f * dt * weight;
				if ( newSpeed >= baseData.correctedMaxSpeed ) {
					isTurboBoost = false;
				}
			} else if ( recoverySpeed != 0f ) {	// 회복 속력 설정치가 있다면
				newSpeed += addedData.speedPerSecond * dt * weight;
				
				// 회복 속력에 도달한 경우...
				if ( newSpeed >= recoverySpeed ) {
					recoverySpeed = 0f;
				}
			} else {
				newSpeed += addedData.currentSPS * dt * weight;	// 가속되는 도중에 중간에 가속 시약을 먹었을 경우
			}
			
			if ( isMulsoOneShot ) {
				newSpeed += addedData.currentSPS * 0.2f * dt * weight;	// 물속 속도 강화
			}
				
			if ( nitroDuration > 0f && nitroSpeed > 0f ) {
				newSpeed += nitroSpeed * dt;	// 니트로가 사용 중일 때 속도가 직선 증가치!
			} else if ( addedAcceleration > 0f ) {	// 환경 요인에 의한 가속
				// Environmental boost adds (5 - 0.2% of speed) per second, so it fades as speed
				// rises and goes negative above 2500.
				newSpeed += ( addedAcceleration - newSpeed * 0.002f ) * dt;
			}
		}
		
		
		if ( isUsedNitro || bonusAccelerationTime > 0f ) {
			// 니트로의 가속 임계 한계치는 보안상의 이유로 최대 속도비례 해당 개체가 처리되도록 한다.
			newSpeed = Mathf.Clamp ( newSpeed, 0f, baseData.correctedMaxSpeed * 1.08f );
		} else if ( newSpeed > baseData.correctedMaxSpeed ) {	// 니트로 상태에 벗어나면 기본 속도로 전환
			newSpeed -= dt * 10f;
			newSpeed = Mathf.Max ( newSpeed, baseData.correctedMaxSpeed );
		} else {
			newSpeed = Mathf.Max ( newSpeed, 0f );
		}
		
		// 니트로 후처리 시간이 남아 있으면
		if ( nitroAfterTime > 0f ) {
			nitroAfterTime -= dt;	// 니트로 후처리 유지
			
			// isUsedNitro stays true for nitroAfterTime (1 s) after nitro ends, keeping the
			// nitro-only immunities through that tail.
			if ( nitroAfterTime <= 0f ) {
				nitroAfterTime = 0f;
				isUsedNitro = false;
			}
		}
		
		addedData.Calc ( newSpeed );		// 가속곡선 초기화
		// Best speed is recorded after clamping, truncated to int.
		maxSpeedRecord = (int)Mathf.Max ( maxSpeedRecord, newSpeed );
		speed = newSpeed;
		return newSpeed;
	}
	
	
	//////////////////////////////////////////////////////////////
	//	주행 차선 변경을 위한 처리
	//////////////////////////////////////////////////////////////
	void _OnTransform () {
		Vector3 pos = mTrans.localPosition;
		
		// 측면 처리
		float x = targetLine * CanhNen.lineSpace;
		
		float newmoveFrontPosition = moveFrontPosition;
		float dt = Time.deltaTime;
		
		// Forward offset target is capped at 6 units ahead.
		newmoveFrontPosition = Mathf.Min ( newmoveFrontPosition, 6 );	// 속도에 따른 전방 도약 보정!
		
		// Lateral speed grows with speed: 2 + 0.015*speed units per second. For example, speed 200
		// gives 5.
		pos.x = Mathf.MoveTowards ( pos.x, x, Time.deltaTime * ( speed * 0.015f + 2f ) );
		
		if ( isGameStart ) {
			float frontSpeed = dt;
			
			// Drifts back to z 0 three times as fast when there is no forward target. It moves
			// faster forward during boost and five times as fast when knocked back (negative
			// target).
			if ( pos.z > 0f && 0f == newmoveFrontPosition ) {
				frontSpeed = dt * 3f;
			} else if ( newmoveFrontPosition > 0f && bonusAccelerationTime > 0f ) {
				frontSpeed = dt * ( 1f + bonusAccelerationTime );
			} else if ( newmoveFrontPosition < 0f ) {
				frontSpeed = dt * 5f;
			}
			
			pos.z = Mathf.MoveTowards ( pos.z, newmoveFrontPosition, frontSpeed );
		}
		
		mTrans.localPosition = pos;
		
		// mLine only updates once the car has exactly reached the target lane x. Input below
		// compares against mLine, so a lane change cannot be reversed mid-way.
		if ( pos.x == x ) {
			mLine = targetLine;
		}
		
		// Once the forward target is reached, it is cleared so the car eases back toward z 0.
		if ( pos.z == newmoveFrontPosition && newmoveFrontPosition != 0f ) {
			newmoveFrontPosition = 0f;
		}
		moveFrontPosition = newmoveFrontPosition;
	}
	
	//////////////////////////////////////////////////////////////
	//	입력 조작 연산 (왼쪽 혹은 오른쪽 화살표키를 누르면 targetLine을 좌측 차선/우측 차선으로 이동... 차선 이동 중일 때는 차선 이동을 멈출 수 없다...
	//////////////////////////////////////////////////////////////
	void _OnInput () {
		if ( !isGameStart ) return;
		
		if ( m_fBlockInputTimer > 0f ) {
			m_fBlockInputTimer -= Time.deltaTime;	// 터치가 빌활성화 되어 있는 동안 카운팅 처리
		}
		
		int cmd = 0;		// 입력 상태
		
		if ( !isJumping ) {
			int touchState = 0;
			if ( m_fBlockInputTimer <= 0f && Input.GetMouseButton( 0 ) ) {
				float half = Screen.width * 0.5f;
				Vector3 pos = Input.mousePosition;
				
				if ( pos.x < half ) {
					touchState |= 1;
					if ( damageElapsedTime == 0f ) {
						recoverySlippedInput |= 1;	// 회복 입력			
					}
					if ( isGameStart ) {
						tutorialMgr.HideHuongDanBtn ();
					}
				} else if ( pos.x > half ) {
					touchState |= 2;
					if ( damageElapsedTime == 0f ) {
						recoverySlippedInput |= 2;	// 회복 입력	
					}
					if ( isGameStart ) {
						tutorialMgr.HideHuongDanBtn ();
					}
				}
			}

			if ( ( touchState & 1 ) != 0 ) {
				cmd--;
				leftButton.SendMessage ( "OnPress", true );
			} else {
				leftButton.SendMessage ( "OnPress", false );
			}
			if ( ( touchState & 2 ) != 0 ) {
				cmd++;
				rightButton.SendMessage ( "OnPress", true );
			} else {
				rightButton.SendMessage ( "OnPress", false );
			}

			// 회복 처리 : 버튼을 교차 처리를 한 경우 일정 시간 이상 미끄러져 있는 상태를 복구시켜준다.
			if ( recoverySlippedTime > 0f && damageElapsedTime == 0f ) {
				recoverySlippedTime -= Time.deltaTime;
				// Slip recovery needs both left and right pressed within the current window (bits
				// 1|2 = 3). Each missed window is one frame longer: 1/60, 2/60, 3/60 s and so on.
				if ( recoverySlippedInput == 3 ) {
					slipped = 0;
					recoverySlippedInput = 0;
					recoverySlippedTime = 0f;
				} else if ( recoverySlippedTime <= 0f ) {
					recoverySlippedCount++;
					recoverySlippedTime = ( ( float ) recoverySlippedCount ) / 60f;
					recoverySlippedInput = 0;
				}
			}
			
			// While slipped, input is overridden and the car is forced toward one side.
			if ( slipped == 1 ) {
				cmd = -1;
			} else if ( slipped == 2 ) {
				cmd = 1;
			}
		}
		
		float x = mTrans.localPosition.x / CanhNen.lineSpace;
		
		bool isContact = false;
		
		// 좌측 처리
		if ( cmd < 0 ) {
			// A new left move is allowed only when the car is at or right of its settled lane.
			// Otherwise the target snaps back to mLine.
			if ( x <= mLine ) {	
				// 좌측 이동
				targetLine = Mathf.Max ( mLine - 1, -2 );
			} else {
				targetLine = mLine;
			}
			
			// 최하단 차선에서의 동작은 좌측 파편 뿜고 더 이상 좌측으로 이동하지 못하게 한다.
			if ( x == -2f ) {
				// Pushing into the outer wall adds frame time to damageElapsedTime, which blocks
				// acceleration and overtakes while scraping.
				damageElapsedTime += Time.deltaTime;
				if ( !scrapeSound.isPlaying ) {
					scrapeSound.Play();
				}
				
				
				isContact = true;
				PlayParticleEffect ( effectManager.sparkLeft, true );
			
				slipped = 0;
			}

			baseData.SetDirection ( DuLieuCoBan.LoaiHuong.Left );
		} else if ( cmd > 0 ) {
			if ( x >= mLine ) {
				targetLine = Mathf.Min ( mLine + 1, 2 );
			} else {
				targetLine = mLine;
			}
			
			// 최상단 차선에서의 동작은 우측 파편 뿜고 더 이상 우측으로 이동하지 못하게 한다.
			if ( x == 2f ) {
				damageElapsedTime += Time.deltaTime;
				if ( !scrapeSound.isPlaying ) {
					scrapeSound.Play();
				}

				
				isContact = true;
				PlayParticleEffect ( effectManager.sparkRight, true );
				
				slipped = 0;
			}
			
			baseData.SetDirection ( DuLieuCoBan.LoaiHuong.Right );
		} else {
			baseData.SetDirection ( DuLieuCoBan.LoaiHuong.Front );
		}
		
		// 벽면 스프르이트 효과 유지에 대한 처리
		if ( !isContact && scrapeSound.isPlaying ) {
			scrapeSound.Stop ();
		}
	}
	
	public override Bounds GetBounds () {
		Bounds res = mCollider.bounds;
		
		if ( nitroDuration > 0f ) {
			res.size = new Vector3 ( res.size.x * 5f, res.size.y, res.size.z );
		} else if ( isJumping ) {
			res.size *= 0.05f;
		}
		
		return res;
	}

	public override void ClashProc ( XeCoSo dest, float destSpeed, XeCoSo.TrangThaiVa _state ) {
		Vector3 pos = mTrans.localPosition;
		float my = mTrans.localPosition.x / CanhNen.lineSpace;	// { -2, -1, 0, 1, 2 }
		
		float newSpeed = speed;
		
		switch ( _state ) {
			case XeCoSo.TrangThaiVa.Front :
				if ( shadowDuration <= 0f ) {
					slipped = 0;
					if ( bumperCount > 0 ) {
						bumperCount = System.Math.Max ( bumperCount - 1, 0 );
						
						if ( bumperCount == 0 ) {
							NGUITools.SetActive ( bumperObject, false );
						}
						
						// 앞의 차량에 니트로 차량으로 변경
						dest.ClashProc ( this, newSpeed, XeCoSo.TrangThaiVa.Nitro );
						
						//포인트 지급
						int point = 50 + Mathf.Max ( (int)( ( newSpeed - destSpeed ) * 0.2f ), 0 );
						point = (int)(point * (1f + stage * stageWeight));
						
						totalPoint += point;
						numeric.SetNumerick ( HienThiSoHudDV.LoaiSoHUD.GetPoint, point, dest.gameObject );
						nitroDestroyRecord++;
					} else {					// 방패가 없으면 방어하지 속도 보정...
						// recoverySpeed stores the pre-hit speed times addedData.recovery as the
						// target that _CalcSpeed accelerates back to.
						recoverySpeed = newSpeed * addedData.recovery;						
						
						float savedSpeed = newSpeed;
						
						// Head-on speed loss is the speed gap scaled by the weight ratio, halved
						// for Driver3. For example, 200 vs 100 with equal weights drops to 100, or
						// to 150 for Driver3. It is then floored at 10.
						newSpeed -= ( newSpeed - destSpeed ) * ( (float)dest.baseData.weight / (float)baseData.weight ) * ( driverType == CBQuanLy.LoaiLaiXe.Driver3 ? 0.5f : 1f );
						
						newSpeed = Mathf.Max ( newSpeed, 10.0f );						// 속력 보정
						
						// Stun length equals the weight ratio * 0.5 seconds (halved for Driver3).
						// For example, equal weights give 0.5 s.
						damageElapsedTime = (float)dest.baseData.weight / (float)baseData.weight * 0.5f * ( driverType == CBQuanLy.LoaiLaiXe.Driver3 ? 0.5f : 1f );
		
						// 부딪힌 주체 예우를 지름. (살짝 뒤로 밀림. 이펙트 처리)
						moveFrontPosition = -2f;
						bonusAccelerationTime = 0f;
						
						baseData.Play ( DuLieuCoBan.TenChuyenDong.damage );
						
						// 진동모드 체크
						if(CBQuanLy.instance.isVibrate > 0) Handheld.Vibrate();
						
						baseData.PlayRobot ( DuLieuCoBan.TenChuyenDong.damage );
						
						slashCombo = 0;
					
						PlayParticleEffect ( effectManager.sparkFront, true );
						
						if ( baseData.robot == null ) {
							if ( crashSound )
								crashSound.Play ();
						} else {
							robocaCrashSound.Play ();
						}
						if ( skidSound )
						skidSound.Play ();				
						
						// The other car is told it was hit from behind using the pre-hit speed,
						// not the reduced one.
						dest.ClashProc ( this, savedSpeed, XeCoSo.TrangThaiVa.Back );
						
						clashRecord++;
						
						if ( savedSpeed >= baseData.correctedMaxSpeed ) {
							maxSpeedClashRecord++;
						}
						
						cutin.PlayVoice ( BangHienXe.LoaiTieng.TURBO );
					}
				}
				break;
			case XeCoSo.TrangThaiVa.Back :
				if ( shadowDuration <= 0f ) {
					//상대편의 속도에 따른 보정
					newSpeed = Mathf.Max ( newSpeed + ( destSpeed - newSpeed ) * 0.1f, newSpeed );	// 속도가 변경되면 범퍼에 부딪힐 수도?
					// Pushes the car one unit forward so the two bounds stop overlapping and the
					// hit does not repeat next frame.
					mTrans.Translate ( new Vector3 ( 0f, 0f, 1f ) );	// 차량이 겹치지 않도록 앞으로 밀어준다.
					
					moveFrontPosition = mTrans.localPosition.z + 2f;
					bonusAccelerationTime = 1f;
					
					slipped = 0;
					
					if ( baseData.robot == null ) {
						if ( crashSound )
							crashSound.Play ();
					} else {
						robocaCrashSound.Play ();
					}
					
					// 점프 중 충돌이면 상대 차량 폭발
					if ( baseData.IsPlaying ( DuLieuCoBan.TenChuyenDong.jump ) ) {
						dest.ClashProc ( this, newSpeed, XeCoSo.TrangThaiVa.Nitro );
						
						int point = 3000 + Mathf.Max ( (int)( ( newSpeed - destSpeed ) * 0.2f ), 0 );
						point = (int)(point * (1f + stage * stageWeight));
						
						totalPoint += point;
						numeric.SetNumerick( HienThiSoHudDV.LoaiSoHUD.GetPoint, point, gameObject );
						nitroDestroyRecord++;
					} else {
						dest.ClashProc ( this, newSpeed, XeCoSo.TrangThaiVa.Front );
					}
				}
				break;
			case XeCoSo.TrangThaiVa.Left :
				if ( shadowDuration <= 0f ) {
					//속력 넣기
					float dtSpeed = Time.deltaTime * ( newSpeed - destSpeed );
					
					if ( dtSpeed > 0f ) {
						dtSpeed *= driverType == CBQuanLy.LoaiLaiXe.Driver3 ? 0.5f : 1f;
					} 

					newSpeed -= dtSpeed;
					newSpeed = Mathf.Max ( newSpeed, 10.0f );	// 너무 줄면 강제로 가속시킴..		
					
					damageElapsedTime = 0.1f;
					
					PlayParticleEffect ( effectManager.sparkLeft, true );
					
					ResetEdgeShot ();
					slipped = 0;
					
					// Restores last frame's x, then slides by the lane difference divided by
					// lineSpace, so a lane change started this frame is undone.
					pos.x = prevFramePosition.x;			// 충돌 전에 옆 차선이 변경되었을 경우 원위치
					pos.x += ( my - dest.currentLine ) / CanhNen.lineSpace;	// 충돌로 인한 슬라이딩
					mTrans.localPosition = pos;
					
					if ( baseData.robot == null ) {
						if ( crashSound )
							crashSound.Play ();
					} else {
						robocaCrashSound.Play ();
					}
					
					
					// 양쪽 끝 차선에서 충돌하면 상대 차량 폭발
					if ( Mathf.Abs ( targetLine ) == 2 && Mathf.Abs ( dest.currentLine ) == 2 ) {
						dest.ClashProc ( this, newSpeed, XeCoSo.TrangThaiVa.Nitro );	// 상대편의 차선 상황에도 불구하고 상대측에게 중복 효과를 부여함
						
						int point = 300 + Mathf.Max ( (int)( ( newSpeed - destSpeed ) * 0.2f ), 0 );
						point = (int)(point * (1f + stage * stageWeight));
						totalPoint += point;
						numeric.SetNumerick ( HienThiSoHudDV.LoaiSoHUD.GetPoint, point, dest.gameObject );
						nitroDestroyRecord++;
						
						if(tutorialMgr.IsSucceedTutorial(HuongDanQuanLy.eMessageType.PTTutorial6) == false){
							tutorialMgr.Show(HuongDanQuanLy.eMessageType.PTTutorial6);
							tutorialMgr.SetSucceedTutorial(HuongDanQuanLy.eMessageType.PTTutorial6, true);
						}
						
						
					} else {
						dest.ClashProc ( this, newSpeed, XeCoSo.TrangThaiVa.Right );	// 한쪽만..
					}
				}
				break;
			case XeCoSo.TrangThaiVa.Right :
				if ( shadowDuration <= 0f ) {
					//속력 넣기
					float dtSpeed = Time.deltaTime * ( newSpeed - destSpeed );
					
					if ( dtSpeed > 0f ) {
						dtSpeed *= driverType == CBQuanLy.LoaiLaiXe.Driver3 ? 0.5f : 1f;
					} 

					newSpeed -= dtSpeed;
					newSpeed = Mathf.Max ( newSpeed, 10.0f );	// 너무 줄면 강제로 가속시킴..

					damageElapsedTime = 0.1f;
					
					PlayParticleEffect ( effectManager.sparkRight, true );

					ResetEdgeShot ();
					slipped = 0;
					
					pos.x = prevFramePosition.x;			// 충돌 전에 옆 차선이 변경되었을 경우 원위치
					pos.x += ( my - dest.currentLine ) / CanhNen.lineSpace;	// 충돌로 인한 슬라이딩
					mTrans.localPosition = pos;
					
					if ( baseData.robot == null ) {
						if ( crashSound )
							crashSound.Play ();
					} else {
						robocaCrashSound.Play ();
					}
					
					// 양쪽 끝 차선에서 충돌하면 상대 차량 폭발
					if ( Mathf.Abs ( targetLine ) == 2 && Mathf.Abs ( dest.currentLine ) == 2 ) {
						dest.ClashProc ( this, newSpeed, XeCoSo.TrangThaiVa.Nitro );	// 상대편의 차선 상황에도 불구하고 상대측에게 중복 효과를 부여함
						
						int point = 300 + Mathf.Max ( (int)( ( newSpeed - destSpeed ) * 0.2f ), 0 );
						point = (int)(point * (1f + stage * stageWeight));
						
						totalPoint += point;
						numeric.SetNumerick ( HienThiSoHudDV.LoaiSoHUD.GetPoint, point, dest.gameObject );
						nitroDestroyRecord++;
						
						if(tutorialMgr.IsSucceedTutorial(HuongDanQuanLy.eMessageType.PTTutorial6) == false){
							tutorialMgr.Show(HuongDanQuanLy.eMessageType.PTTutorial6);
							tutorialMgr.SetSucceedTutorial(HuongDanQuanLy.eMessageType.PTTutorial6, true);
						}
					} else {
						dest.ClashProc ( this, newSpeed, XeCoSo.TrangThaiVa.Left );	// 한쪽만..
					}
				}
				break;
			case XeCoSo.TrangThaiVa.Edge :
				if ( !isUsedNitro ) {
					slashCombo++;

					int maxSlashCombo = 3;
					
					if ( classType == CBQuanLy.CapDoXe.B ) {
						maxSlashCombo = 5;
					} else if ( classType == CBQuanLy.CapDoXe.A ) {
						maxSlashCombo = 7;
					} else if ( classType == CBQuanLy.CapDoXe.C ) {
						maxSlashCombo = 10;
					}

					// Overtake score grows with the combo on two capped terms plus the speed gap.
					// For example, class B (cap 5) with combo 3 and a speed gap of 40 gives 3*100
					// + 8 + 2*100 = 508 before the stage multiplier. The speed term is not
					// clamped, so passing a faster car can lower the total.
					int addPoint = Mathf.Clamp ( slashCombo, 0, maxSlashCombo ) * 100 + (int)( ( newSpeed - destSpeed ) * 0.2f ) + Mathf.Clamp ( slashCombo - 1, 0, maxSlashCombo - 1 ) * 100;
					
					// Stage multiplier is 1 + stage * stageWeight. At stage 2 with stageWeight 0.5
					// that is 2.0, so 508 becomes 1016. The cast truncates toward zero.
					addPoint = (int)( addPoint * ( 1f + stage * stageWeight ) );	// 보정 처리
					totalPoint += addPoint;
					
					//누적 슬래시 계산
					if ( maxChuoiLienTiepNeRecord < slashCombo ) {
						maxChuoiLienTiepNeRecord = slashCombo;
					}
					
					
					// Voice index starts at 2 and is capped at 2 + 6, so combos of 7 or more reuse
					// the same voice entry. This relies on the BangHienXe.LoaiTieng order matching
					// these offsets.
					cutin.PlayVoice ( (BangHienXe.LoaiTieng) ( 2 + Mathf.Min ( slashCombo - 1, 6 ) ) );
					
					//추월한 횟수를 하나 증가시킨다.
					slashCountRecord++;		// 슬래시 카운트 증가
					
					
					//후방 추돌 처리 후 약간의 가속을 보정한다.
					moveFrontPosition = mTrans.localPosition.z + 2f;
					bonusAccelerationTime = 1.5f;
					( (XeDich)dest ).isCheckScore = true;	// 2론 보정에 따른 중복상황을 방지(2론 이상에서 올라와다는 경우가 있어서)
					
					if ( chaEffect != null ) chaEffect.Set ( dest.mTrans.position.x < mTrans.position.x );
					
					
					passingSound.Play ();
					
					numeric.SetNumerick ( HienThiSoHudDV.LoaiSoHUD.ComboPoint, addPoint, gameObject );
					
					if ( tutorialMgr.IsSucceedTutorial ( HuongDanQuanLy.eMessageType.PTTutorial2 ) == false ) {
						tutorialMgr.Show ( HuongDanQuanLy.eMessageType.PTTutorial2 );
						tutorialMgr.SetSucceedTutorial ( HuongDanQuanLy.eMessageType.PTTutorial2, true );
					}
				}
				break;
			case XeCoSo.TrangThaiVa.Nitro :
				//같은 위치(전방)에서 충돌하는 경우 루프가 발생된다...
				if ( currentLine == dest.currentLine && baseData.robot == null ) {
					dest.ClashProc ( this, newSpeed, XeCoSo.TrangThaiVa.Boom );	// 상대편의 차선 상황에도 불구하고 상대측에게 중복 효과를 부여함
				} else {
					dest.ClashProc ( this, newSpeed, XeCoSo.TrangThaiVa.Nitro );	// 상대편의 차선 상황에도 불구하고 상대측에게 중복 효과를 부여함
				}

				int index = Random.Range ( 0, 3 );
				if ( index == 0 ) {
					crashSound1.Play ();
				} else if ( index == 1 ) {
					crashSound2.Play ();
				} else {
					crashSound3.Play ();
				}

				
				// Damage Stop
				slipped = 0;
				
				// Fixed 50 points times the stage multiplier. For example, stage 2 with weight 0.5
				// gives 100.
				int nitroPoint = (int)( 50f * ( 1f + stage * stageWeight ) );
				totalPoint += nitroPoint;
				numeric.SetNumerick ( HienThiSoHudDV.LoaiSoHUD.GetPoint, nitroPoint, dest.gameObject );
				nitroDestroyRecord++;
				break;
		}
		
		// Every branch writes speed back, including branches that left newSpeed unchanged.
		speed = newSpeed;
	}
	
	//////////////////////////////////////////////////////////////
	//	아이템 획득
	//////////////////////////////////////////////////////////////
	public void GetItem ( DoCoSo item ) {
		if ( item.isDestroy ) return;	// 파괴되었다면 처리 중단
		
		
		switch ( item.itemType ) {
			case DoCoSo.LoaiVatPham.TienVang:
			case DoCoSo.LoaiVatPham.ThuyTinh:
			case DoCoSo.LoaiVatPham.HongNgoc:
			case DoCoSo.LoaiVatPham.KimCuong:
			case DoCoSo.LoaiVatPham.CucVang :
				
				//2배 체크
				int gainedCoin = ( (DoDongXu)item ).coinValue * ( isDoubleCoin ? 2 : 1 );
			
				coin += gainedCoin;
				
				if ( gainedCoin > 2 ) {
					numeric.SetNumerick ( HienThiSoHudDV.LoaiSoHUD.GetCoin, gainedCoin, gameObject );
				}
				break;
			case DoCoSo.LoaiVatPham.TramXang:		// 콜라 획득!
				int point = itemGroup.checkPoint;
				totalPoint += point;
				
				checkpointNumber.Play ( point );
				
				float newOil = ( (DoTramXang)item ).oilPoint;
				defOil += newOil;
				
				
				SetItemIcon ( "item0" );
				
				oilLengthUI.Init();
				
				// A checkpoint advances the map theme and stage. prevStageWeight is updated before
				// stage increments, so it uses the old stage.
				background.NextMapTheme();	// 배경 변경
				prevStageWeight = GetStageWeight ();
				stage++;	// 스테이지 보너스 점수 증가
				
				cutin.PlayVoice ( BangHienXe.LoaiTieng.CHECKPOINT );
				
				if(tutorialMgr.IsSucceedTutorial(HuongDanQuanLy.eMessageType.PTTutorial7) == false)
				{
					tutorialMgr.Show(HuongDanQuanLy.eMessageType.PTTutorial7);
					tutorialMgr.SetSucceedTutorial(HuongDanQuanLy.eMessageType.PTTutorial7, true);
				}
				break;
			case DoCoSo.LoaiVatPham.TangToc:		// 부스트 아이템
				// Adds to the existing forward target rather than replacing it. The target is
				// later capped at 6.
				moveFrontPosition += mTrans.localPosition.z + 2f;
				
				if ( !isUsedNitro ) {
					bonusAccelerationTime = 2f;
				}
				break;
			case DoCoSo.LoaiVatPham.ChanDuong:				// 방해 - 감속 슬로우
				// 그림자 상태면 그대로 통과
				if ( shadowDuration <= 0f && !isUsedNitro ) {
					float newSpeed = speed;
					newSpeed *= 0.95f;
					speed = Mathf.Max ( newSpeed, 10.0f );
					
					bonusAccelerationTime = 0f;
					PlayParticleEffect ( effectManager.sparkFront, true );
					if ( crashSound )
						crashSound.Play ();
				}
				break;
			case DoCoSo.LoaiVatPham.XangLoang : 			// 방해 - 슬로우 + 미끄러짐
				if ( isUsedNitro || shadowDuration > 0f ) return;
				
				// Oil spill centre offset. A player left of item x + 0.9 slides left (slipped 1);
				// otherwise the player slides right.
				float width = item.mTrans.localPosition.x + 0.9f;	// 0.9 : 기름의 폭 1.5 / 다른 차량의 폭 0.6
				
				baseData.Play ( DuLieuCoBan.TenChuyenDong.damage );		// 연료 넘쳐서...
				baseData.PlayRobot ( DuLieuCoBan.TenChuyenDong.damage );		// 연료 넘쳐서...
				
				if ( mTrans.localPosition.x < width ) {
					slipped = 1;
				} else {
					slipped = 2;
				}
				
				// Recovery window starts at one frame (1/60 s) with count 1, matching the growth
				// in _OnInput.
				recoverySlippedTime = 1f / 60f;
				recoverySlippedInput = 0;
				recoverySlippedCount = 1;
				damageElapsedTime = 0.5f;
				
				PlayParticleEffect ( effectManager.oilSpotsEffect, true );
				break;
			case DoCoSo.LoaiVatPham.ThungBom :				// 방해 - 정지
				// 피해가 있는 동안 처리하지 않음
				if ( !isUsedNitro && shadowDuration <= 0f ) {
					if ( bumperCount > 0 ) {
						bumperCount = Mathf.Max ( bumperCount - 1, 0 );
						if ( bumperCount == 0 ) {
							NGUITools.SetActive ( bumperObject, false );
						}
					} else {
						float newSpeed = speed;
						newSpeed *= 0.5f;
						speed = Mathf.Max ( newSpeed, 10.0f );
						
						damageElapsedTime = 0.5f;
			
						// 부딪힌 주체 예우를 지름. (살짝 뒤로 밀림. 이펙트 처리)
						moveFrontPosition = -2f;
						bonusAccelerationTime = 0f;
						
						baseData.Play ( DuLieuCoBan.TenChuyenDong.damage );
						baseData.PlayRobot ( DuLieuCoBan.TenChuyenDong.damage );
						
						slashCombo = 0;
					
						PlayParticleEffect ( effectManager.sparkFront, true );
						
						if ( skidSound )
							skidSound.Play ();
						
						// A barrel hit without a shield costs 2 fuel, floored at 0, and halves
						// speed down to at least 10.
						float restOil = defOil;
						restOil -= 2f;
						defOil = Mathf.Max ( restOil, 0f );
						
						numeric.SetNumerick( HienThiSoHudDV.LoaiSoHUD.LostOil, 2, gameObject );
						
						PlayParticleEffect ( effectManager.explisionEffect, true );
					}
					
				}
				break;
			case DoCoSo.LoaiVatPham.Nitro :					// Nitro 발동
				nitroSpeed = ( (DoNitro)item ).nitroSpeed;
				nitroDuration = ( (DoNitro)item ).duration;

				isUsedNitro = true;
				moveFrontPosition = 2f;
				
				if ( baseData.robot == null ) {
					nitroSound.Play ();
				} else {
					robocaBoostSound.Play ();
				}
				
				//로버카 니트로와 다른 차량의 니트로는 이펙트가 다름.
				if ( baseData.robot == null ) {
					PlayParticleEffect ( effectManager.nitro, true );
				} else {
					PlayParticleEffect ( effectManager.bubbleEffect, true );
				}

				SetItemIcon ( "item1" );
				itemGroup.firstNitro = true;
				
				isTurboBoost = true;
				
				cutin.Play ( BangHienXe.LoaiHoatDong.Show );
				cutin.PlayVoice ( BangHienXe.LoaiTieng.BOOST );
				
				if(tutorialMgr.IsSucceedTutorial(HuongDanQuanLy.eMessageType.PTTutorial3) == false)
				{
					tutorialMgr.Show(HuongDanQuanLy.eMessageType.PTTutorial3);
					tutorialMgr.SetSucceedTutorial(HuongDanQuanLy.eMessageType.PTTutorial3, true);
				}

				nitroCount++;
				break;
			case DoCoSo.LoaiVatPham.NamCham :				// 자석 아이템
				magnetDuration = ( (DoNamCham)item ).duration;
				// Magnet range is the driver base plus the item length, capped at 10.
				magnetLength = Mathf.Min ( defaultMagnetLength + ( (DoNamCham)item ).length, 10f );
				
				PlayParticleEffect ( effectManager.magnet, true );
				
				SetItemIcon ( "item3" );
				
				if(tutorialMgr.IsSucceedTutorial(HuongDanQuanLy.eMessageType.PTTutorial4) == false)
				{
					tutorialMgr.Show(HuongDanQuanLy.eMessageType.PTTutorial4);
					tutorialMgr.SetSucceedTutorial(HuongDanQuanLy.eMessageType.PTTutorial4, true);
				}
				break;
			case DoCoSo.LoaiVatPham.KhienChan :				// 방패 아이템
				if ( !NGUITools.GetActive ( bumperObject ) ) {
					NGUITools.SetActive ( bumperObject, true );
				}
				
				// Shields stack up to the driver's limit (1 by default, 3 for Driver5 and
				// Driver7).
				bumperCount = Mathf.Min ( bumperCount + 1, limitAccumBumperCount );

				SetItemIcon ( "item4" );

				if(tutorialMgr.IsSucceedTutorial(HuongDanQuanLy.eMessageType.PTTutorial5) == false)
				{
					tutorialMgr.Show(HuongDanQuanLy.eMessageType.PTTutorial5);
					tutorialMgr.SetSucceedTutorial(HuongDanQuanLy.eMessageType.PTTutorial5, true);
				}

				break;
			case DoCoSo.LoaiVatPham.TangHinh :				// 그림자 아이템
				shadowDuration = ( (DoTangHinh)item ).duration;


				SetItemIcon ( "item7" );

				shadowSound.Play ();
				shadowSound.volume = 0f;
				
				changeTexMgr.SetMaterial ( 1 );
				
				PlayParticleEffect ( effectManager.shadowEF, true );
				
				shadowCount++;
				break;
		}
		
		( (DoCoSo)item ).ClashProc ( null, 0f );
	}
	
	void SetItemIcon ( string s ) {
		getItemIcon.spriteName = s;	// atlas 적용
		getItemIcon.MakePixelPerfect();	// spriteName으로 적용된 이미지 크기 조절
		getItemIcon.alpha = 1f;
		showTimeForItemIcon = 1f;
	}
	
	public void ResetEdgeShot () {
		moveFrontPosition = 0f;
		bonusAccelerationTime = 0f;
		slashCombo = 0;
	}
	
	
	//////////////////////////////////////////////////////////////
	//	게임 시작 처리
	//////////////////////////////////////////////////////////////
	public void GameStart () {
		EasyAnalytics.Instance.sendView ( "InGame" );
		EasyAnalytics.Instance.sendEventWith ( "gameplay", "start_game", CBQuanLy.instance.rideCar.ToString (), 0 );
		
		isGameStart = true;
		accel2Sound.Play ();
		accelSound.Play ();
		
		menuBGMSound.Stop ();
		
		bgmSound.Play ();
		
		if ( CBQuanLy.instance.itemInfo == null ) {
			CBQuanLy.instance.itemInfo = new CBQuanLy.ItemInfo ();
		}
		
		// Each owned start item turns on its effect for this run. The TB_ counts are zeroed below,
		// so those are used up.
		if ( CBQuanLy.instance.itemInfo.GetItemCount ( CBQuanLy.MaVatPham.PremiumOil ) > 0 || CBQuanLy.instance.itemInfo.GetItemCount ( CBQuanLy.MaVatPham.TB_PremiumOil ) > 0 ) {
			isPremiumOil = true;
		}
		
		if ( CBQuanLy.instance.itemInfo.GetItemCount ( CBQuanLy.MaVatPham.FrontSensor ) > 0 ) {
			isFrontSensor = true;
		}
		
		if ( CBQuanLy.instance.itemInfo.GetItemCount ( CBQuanLy.MaVatPham.DauTrau ) > 0 ) {
			isMulsoOneShot = true;
		}

		if ( CBQuanLy.instance.itemInfo.GetItemCount ( CBQuanLy.MaVatPham.TB_Booster ) > 0 ) {
			PressedNitroOfStartButton ( false );
		}

		if ( CBQuanLy.instance.itemInfo.GetItemCount ( CBQuanLy.MaVatPham.TB_Magnet ) > 0 ) {
			// The magnet boost stacks on the driver's base range, and magnetLength follows it.
			this.defaultMagnetLength += 5.0f;	// 기본 포지션에 5.0f 추가
			this.magnetLength = defaultMagnetLength;
		}
		
		if ( CBQuanLy.instance.itemInfo.GetItemCount ( CBQuanLy.MaVatPham.TB_DoubleGold ) > 0 ) {
			isDoubleCoin = true;
		}
		
		if ( CBQuanLy.instance.itemInfo.GetItemCount ( CBQuanLy.MaVatPham.TB_LastOil ) > 0 ) {
			willUseSubOilCount++;
		}
			
		
		EGHttpRequest.UseItemDelayToFinish ( CBQuanLy.LoaiVatPham.PremiumOil.ToString () );
		EGHttpRequest.UseItemDelayToFinish ( CBQuanLy.LoaiVatPham.FrontSensor.ToString () );
		EGHttpRequest.UseItemDelayToFinish ( CBQuanLy.LoaiVatPham.DauTrau.ToString () );
		
		CBQuanLy.instance.SetServerCustomInfo();
		
		CBQuanLy.instance.itemInfo.SetItemCount ( CBQuanLy.MaVatPham.TB_Booster, 0 );
		CBQuanLy.instance.itemInfo.SetItemCount ( CBQuanLy.MaVatPham.TB_DoubleGold, 0 );
		CBQuanLy.instance.itemInfo.SetItemCount ( CBQuanLy.MaVatPham.TB_LastOil, 0 );
		CBQuanLy.instance.itemInfo.SetItemCount ( CBQuanLy.MaVatPham.TB_Magnet, 0 );
		CBQuanLy.instance.itemInfo.SetItemCount ( CBQuanLy.MaVatPham.TB_PremiumOil, 0 );
		
		if ( rivalData != null ) {
			rivalNickname.text = rivalData.nickname;
			rivalRecordSprite.SetNumericSprite ( Mathf.Max ( rivalData.score - totalScore, 0 ) );
		} else {
			rivalRecordSprite.SetNumericSprite ( 0 );
		}
		
		if ( centerItemButton ) {
			centerItemButton.SetItemCode ( CBQuanLy.MaVatPham.Booster );
		}
		
		if ( isPremiumOil ) {
			premiumOil.isChecked = true;
		}

		if ( isFrontSensor ) {
			frontSensor.isChecked = true;
		}

		if ( isMulsoOneShot ) {
			mulsoOneShot.isChecked = true;
		}
	}
	
	public void Resume () {
		if ( !isInitialize ) return;		// 아직 초기화가 안되었다면 처리 중단
		AudioListener.pause = isPause;
	}
	
	public void OnPressJumpBtn () {
		m_fBlockInputTimer = 0.5f;	// 터치가 비활성화 되도록...
		
		// Any press blocks touch input for 0.5 s, even when the jump is refused.
		if ( isJumping ) return;			// 이미 점프 행동을 수행 중인 경우에는 종료
		
		if ( shadowDuration > 0f ) return;	// 그림자 상태에는 점프 타이밍 안됨 (양 옆에 걸림)
		
		// Robot cars toggle form instead of jumping and cannot do so during nitro.
		if ( baseData.robot != null ) {
			if ( nitroDuration > 0f ) return;
				// 로버카의 경우 형태 변환
			if ( !baseData.isTransformRobot ) {
				baseData.isTransformRobot = true;
				
				NGUITools.SetActive ( baseData.model, false );
				NGUITools.SetActive ( baseData.robot, true );
				
				mCollider = GetComponentInChildren< Collider > ();
				
				baseData.PlayRobot ( DuLieuCoBan.TenChuyenDong.car2robot );
				accelSound.Stop ();
				accel2Sound.Stop ();
				
				effectManager.Refresh ( true ) ;
			} else {
				baseData.isTransformRobot = false;
				
				baseData.PlayRobot ( DuLieuCoBan.TenChuyenDong.robot2car );
			}
			robocaTransformSound.Play ();
		} else {	// 로버카 이외는 점프
			baseData.Play ( DuLieuCoBan.TenChuyenDong.jump );
			jumpSound.Play ();
		}
		isJumping = true;
		m_fJumpTimer = 0.0f;
		jumpRecord++;
	}
	
	public bool PressedTurboButton () {
		m_fBlockInputTimer = 0.5f;	// 터치가 비활성화 되도록...
		
		// A turbo is used only when none is active, uses remain (5 per run) and there is fuel. It
		// also decrements the owned Turbo count.
		if ( !isTurboBoost && turboCount > 0 && defOil > 0f ) {
			isTurboBoost = true;
			turboCount--;
			
			int itemCount = CBQuanLy.instance.itemInfo.GetItemCount ( CBQuanLy.MaVatPham.Turbo );
			CBQuanLy.instance.itemInfo.SetItemCount ( CBQuanLy.MaVatPham.Turbo, itemCount - 1 );

			EGHttpRequest.UseItemDelayToFinish ( CBQuanLy.LoaiVatPham.Turbo.ToString (  ) ) ;			
		}
		
		// Returns whether turbo uses remain, even when this press did nothing.
		return turboCount != 0;
	}
	
	
	// 출발 버튼에서 구입한 Nitro 아이템 선택 처리
	public void PressedNitroOfStartButton ( bool flag ) {
		m_fBlockInputTimer = 0.5f;		// 터치가 비활성화 되도록...
		
		// The start booster gives 15 s of nitro but leaves nitroSpeed untouched, so its extra push
		// comes from turbo and the boosted speed cap.
		nitroDuration = 15f;
		
		isTurboBoost = true;

		isUsedNitro = true;
		moveFrontPosition = 2f;
		
		if ( baseData.robot == null ) {
			nitroSound.Play ();
		} else {
			robocaBoostSound.Play ();
		}

		PlayParticleEffect ( effectManager.nitro, true );
		
		cutin.Play ( BangHienXe.LoaiHoatDong.Show );
		cutin.PlayVoice ( BangHienXe.LoaiTieng.BOOST );
		
		if ( flag ) {
			EGHttpRequest.UseItemDelayToFinish ( CBQuanLy.LoaiVatPham.Booster.ToString () );
		}
		
		nitroCount++;
	}
	
	public void PressedEmergencyOilButton ( bool boughtItem ) {
		m_fBlockInputTimer = 0.5f;	// 터치가 비활성화 되도록...

		if ( boughtItem ) {			// 구매를 한 경우			
			defOil += subOil;
			isTurboBoost = true;
			cutin.PlayVoice ( BangHienXe.LoaiTieng.OIL );
			
			EGHttpRequest.UseItemDelayToFinish ( CBQuanLy.LoaiVatPham.LastOil.ToString () );
		}
		
	}
	
	void BuySubOilCancel () {
		isUsedSubOilItem = true;
		isPause = false;
	}
	
	void BuyUseItemFailServer () {
		DangTai.ReleaseObject ();
		isPause = false;
		isWillUseSubOilItem = false;
		isUsedSubOilItem = true;
	}
	
	// UI Message
	public void OnPauseClick () {		// [PauseBtn] 일시정지
		m_fBlockInputTimer = 0.5f;	// 터치가 비활성화 되도록...
		
		if ( !isInitialize ) return;

		isPause = true;
		NGUITools.SetActive ( pauseObject, true );
		AudioListener.pause = true;
		// Stops time. OnResumeClick restores it unless a tutorial holds it at 0.
		Time.timeScale = 0f;
	}


	public void OnResumeClick () {	// [ResumeButton] 다시 게임하기
		isPause = false;
		NGUITools.SetActive ( pauseObject, false );
		AudioListener.pause = false;
		if(isTutorial == false) Time.timeScale = 1f;
	}

	public void OnResultOkClick () {	// [ResultOkBtn] 차고지로 이동하기 (결과 출력 중 자고지 이동시)
		Clear ();

		DangTai.CreateInGame ( string.Empty );
		Application.LoadLevelAsync ( "Nhaxe" );
	}

	public void OnQuitClick () {	// [QuitButton] 차고지로 이동하기 (일시정지 중 차고지 이동시)
		isPause = false;
		AudioListener.pause = false;

		if(isTutorial == false) Time.timeScale = 1f;
		
		Clear ();

		Application.LoadLevel ( "Nhaxe" );
	}
	
	void OnPressCamera () {	// 카메라 각도 전환( 기본 코멘트 -> 아래 코멘트 -> 기본 코멘트 -> ...
		m_fBlockInputTimer = 0.5f;	// 터치가 비활성화 되도록...
		
		tutorialMgr.ShowTypeHelp(false);
		
		if ( changeCamera.type == ThayDoiGocNhin.GocCam.Goc1 ) {
			Camera.mainCamera.transform.localPosition = new Vector3( 0.165f, 3.34f, -4.615f );
			Camera.mainCamera.transform.eulerAngles = new Vector3( 26, 0, 0 );
			
			changeCamera.type = ThayDoiGocNhin.GocCam.Goc2;
			changeCamera.sprite.spriteName = "camera_04";
		} else {
			changeCamera.type = ThayDoiGocNhin.GocCam.Goc1;
			changeCamera.sprite.spriteName = "camera_03";
			
			Camera.mainCamera.transform.localPosition = new Vector3( 0f, 5.896357f, -8.282115f );
			Camera.mainCamera.transform.eulerAngles = new Vector3( 31.47427f, 0, 0 );
		}
		
		PlayerPrefs.SetInt( "CameraType", (int)changeCamera.type );
	}
	
	void OnDrawGizmos () {
		Collider myBounds = GetComponentInChildren< Collider > ();
		
		if ( myBounds != null ) {
			Bounds bounds = myBounds.bounds;
			Gizmos.DrawWireCube ( bounds.center, bounds.size );
			
			// Gizmo uses 2.5 and 1.3 where _OnCollision uses 4 and 1.5, so the drawn box does not
			// match the runtime forward box.
			bounds.size += new Vector3 ( 1f, 0f, ( 2.5f + speed / baseData.correctedMaxSpeed ) * ( isFrontSensor ? 1.3f : 1 ) );
			Gizmos.DrawWireCube ( bounds.center, bounds.size );
		}
	}

	public void EnableTutorial () {
		isTutorial = true;
		Time.timeScale = 0f;
	}
	
	public void DisableTutorial () {
		isTutorial = false;
		Time.timeScale = 1f;
	}
	
	/// <summary>
	/// Same as _OnInput(), but the touch x comes from the caller, and the left and right buttons
	/// are not sent OnPress.
	/// </summary>
	public void _OnInput ( float param ) {
		if ( !isGameStart ) return;
		
		if ( m_fBlockInputTimer > 0f ) {
			m_fBlockInputTimer -= Time.deltaTime;	// 터치가 빌활성화 되어 있는 동안 카운팅 처리
		}
		
		int cmd = 0;		// 입력 상태
		
		if ( !isJumping ) {
			int touchState = 0;
			if ( m_fBlockInputTimer <= 0f) {
				float half = Screen.width * 0.5f;

				if ( param < half ) {
					touchState |= 1;
					if ( damageElapsedTime == 0f ) {
						recoverySlippedInput |= 1;	// 회복 입력			
					}
					if ( isGameStart ) {
						tutorialMgr.HideHuongDanBtn ();
					}
				} else if ( param > half ) {
					touchState |= 2;
					if ( damageElapsedTime == 0f ) {
						recoverySlippedInput |= 2;	// 회복 입력	
					}
					if ( isGameStart ) {
						tutorialMgr.HideHuongDanBtn ();
					}
				}
			}
			
			if ( ( touchState & 1 ) != 0 ) {
				cmd--;
			}
			if ( ( touchState & 2 ) != 0 ) {
				cmd++;
			}
			
			// 회복 처리 : 버튼을 교차 처리를 한 경우 일정 시간 이상 미끄러져 있는 상태를 복구시켜준다.
			if ( recoverySlippedTime > 0f && damageElapsedTime == 0f ) {
				recoverySlippedTime -= Time.deltaTime;
				if ( recoverySlippedInput == 3 ) {
					slipped = 0;
					recoverySlippedInput = 0;
					recoverySlippedTime = 0f;
				} else if ( recoverySlippedTime <= 0f ) {
					recoverySlippedCount++;
					recoverySlippedTime = ( ( float ) recoverySlippedCount ) / 60f;
					recoverySlippedInput = 0;
				}
			}
			
			if ( slipped == 1 ) {
				cmd = -1;
			} else if ( slipped == 2 ) {
				cmd = 1;
			}
		}
		
		float x = mTrans.localPosition.x / CanhNen.lineSpace;
		
		bool isContact = false;
		
		// 좌측 처리
		if ( cmd < 0 ) {
			if ( x <= mLine ) {	
				// 좌측 이동
				targetLine = Mathf.Max ( mLine - 1, -2 );
			} else {
				targetLine = mLine;
			}
			
			// 최하단 차선에서의 동작은 좌측 파편 뿜고 더 이상 좌측으로 이동하지 못하게 한다.
			if ( x == -2f ) {
				damageElapsedTime += Time.deltaTime;
				if ( !scrapeSound.isPlaying ) {
					scrapeSound.Play();
				}
				
				
				isContact = true;
				PlayParticleEffect ( effectManager.sparkLeft, true );
			
				slipped = 0;
			}

			baseData.SetDirection ( DuLieuCoBan.LoaiHuong.Left );
		} else if ( cmd > 0 ) {
			if ( x >= mLine ) {
				targetLine = Mathf.Min ( mLine + 1, 2 );
			} else {
				targetLine = mLine;
			}
			
			// 최상단 차선에서의 동작은 우측 파편 뿜고 더 이상 우측으로 이동하지 못하게 한다.
			if ( x == 2f ) {
				damageElapsedTime += Time.deltaTime;
				if ( !scrapeSound.isPlaying ) {
					scrapeSound.Play();
				}

				
				isContact = true;
				PlayParticleEffect ( effectManager.sparkRight, true );
				
				slipped = 0;
			}
			
			baseData.SetDirection ( DuLieuCoBan.LoaiHuong.Right );
		} else {
			baseData.SetDirection ( DuLieuCoBan.LoaiHuong.Front );
		}
		
		// 벽면 스프르이트 효과 유지에 대한 처리
		if ( !isContact && scrapeSound.isPlaying ) {
			scrapeSound.Stop ();
		}
	}
}
