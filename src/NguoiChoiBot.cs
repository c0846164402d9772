/*
 * Runs a computer-driven rival car that races next to the player's car (NguoiChoi.instance) and
 * shares its lane, speed and collision rules. A lazily created singleton builds the car model in
 * Init, places it in the side lane opposite the player and resets all per-race counters. Each
 * frame Update calls _CalcSpeed, then _OnTransform, which steers toward targetLine and drifts
 * forward or back with the speed gap to the player, then _OnCollision, which sorts cars in
 * XeCoSo.carList into near passes and real hits. ClashProc applies each kind of hit to this car
 * and calls the other car's ClashProc with the matching kind. Clear ends a race, and Init has to
 * run again before the next one.
 */
using UnityEngine;
using System.Collections;
using System;

public class NguoiChoiBot : XeCoSo
{
    //***************************** biến xử lý android *****************************//
    public bool         m_bisLowendDevice;
    /// <summary>
    /// Start sets both this flag and m_bisLowendDevice to true when the screen is 320 pixels tall
    /// or less. On taller screens it clears only m_bisLowendDevice and leaves this flag as it was.
    /// </summary>
    public bool         m_bApplyLowGraphic;  
    /// <summary>
    /// Backing field for the instance property. Only that getter assigns it, so a copy of this
    /// component placed in a scene is not returned by instance.
    /// </summary>
    private static NguoiChoiBot mInst;
    //---------------------------------------------------
    // 주행 중 획득한 아이템
    //---------------------------------------------------
    public int                  bigCount;           // 大 획득 개수
    public int                  miniCount;          // 小 획득 개수
    public CBQuanLy.LoaiXe      carName;            // Model.Index에 대응하는 변수
    [HideInInspector]
    public DuLieuXeNguoiChoi    addedData;          // 유저가 올린 차 데이터
    //---------------------------------------------------
    // 패킷 전송용 변수
    //---------------------------------------------------
    [HideInInspector]
    public float                moveLength;         // 한 프레임 당 이동거리
    /// <summary>
    /// Counts down to 0 in Update and is raised by ClashProc and by scraping a wall in _OnInput.
    /// Checks elsewhere compare it with exactly 0, so Update clamps it at 0 and never lets it go
    /// below.
    /// </summary>
    [HideInInspector]
    public float                damageElapsedTime;  // 데미지 경과시간. 경과전에는 스쿼시, 전진을 할 수 없음
    //---------------------------------------------------
    // 효과음용 변수
    //---------------------------------------------------
    public GameObject           bumperObject;
    /// <summary>
    /// Awake binds these sources by clip name. A source whose clip matches no name is left out, and
    /// a name with no matching source leaves its field null.
    /// </summary>
    AudioSource                 accelSound;
    AudioSource                 accel2Sound;        // 가속2 사운드
    AudioSource                 boostSound;
    AudioSource                 nitroSound;
    AudioSource                 passingSound;
    AudioSource                 jumpSound;
    AudioSource                 landSound;
    AudioSource                 bgmSound;
    public AudioSource          menuBGMSound;       // 메뉴 화면 BGM
    AudioSource                 scrapeSound;
    AudioSource                 shadowSound;
    AudioSource                 robocaBoostSound;
    AudioSource                 robocaTransformSound;
    AudioSource                 robocaCrashSound;
    AudioSource                 crashSound1;
    AudioSource                 crashSound2;
    AudioSource                 crashSound3;
    //---------------------------------------------------
    // 캐릭터 변수
    //---------------------------------------------------
    GameObject                  body;               // 캐릭터
    //---------------------------------------------------
    // 협력 변수
    //---------------------------------------------------
    [HideInInspector]
    HieuUngDacBiet              chaEffect;          // Effect
    BangHienXe                  cutin;              // Cutin
    DiemLuuSo                   checkpointNumber;   // 체크포인트 넘버
    MuitenHoatdong              arrowEffect;        // 화살표 효과
    // 튜토리얼 인스턴스
    [HideInInspector]
    public HuongDanQuanLy       tutorialMgr;
    ThayDoiTexVatlieu           changeTexMgr;       // 텍스처 체인지 매니저
    DoQuanLy                    itemGroup;
    /// <summary>
    /// Only decremented in Update while it is above zero.
    /// </summary>
    float                       showTimeForItemIcon;
    /// <summary>
    /// Position at the end of the previous Update. ClashProc's side cases restore x from it to push
    /// the car back out of an overlap.
    /// </summary>
    protected Vector3           prevFramePosition;
    [HideInInspector]
    public bool                 isPause;
    [HideInInspector]
    public float                playTime;
    /// <summary>
    /// Time left in the current window for shaking off a slip with alternating left and right
    /// input. The window grows by 1/60 s each time it expires.
    /// </summary>
    float                       recoverySlippedTime;
    /// <summary>
    /// Bit 0x01 is set by left-half input and bit 0x02 by right-half input. A value of 3 means both
    /// sides were pressed within the window.
    /// </summary>
    int                         recoverySlippedInput;
    int                         recoverySlippedCount;
    /// <summary>
    /// Guards Update: until Init has run, Update either calls Init itself (when an AIPlayer
    /// component is present) or does nothing. Clear resets it.
    /// </summary>
    bool                        isInitialize;
    public bool                 isGameStart;
    [HideInInspector]
    public int                  nitroCreateXeDich;
    /// <summary>
    /// Seconds spent in the air during the current jump. Update plays the landing sound once it
    /// passes 1 s and then sets it far below zero so the sound does not repeat during the same
    /// jump.
    /// </summary>
    float                       m_fJumpTimer;
    //-------------------------------암호화----------------------------------
    MaHoaFloat                  _mTotalMoveLength   = new MaHoaFloat                ();
    MaHoaFloat                  _moveFrontPosition  = new MaHoaFloat                ();
    MaHoaFloat                  _bonusAccelerationTime = new MaHoaFloat             (0);
    MaHoaFloat                  _defaultOil         = new MaHoaFloat                (0);
    MaHoaInt                    _bumperCount        = new MaHoaInt                  (0);
    MaHoaInt                    _maxSpeedRecord     = new MaHoaInt                  (0);
    MaHoaInt                    _maxChuoiLienTiepNeRecord= new MaHoaInt             (0);
    MaHoaInt                    _slashCountRecord   = new MaHoaInt                  (0);
    MaHoaInt                    _clashRecord        = new MaHoaInt                  (0);
    MaHoaInt                    _maxSpeedClashRecord= new MaHoaInt                  (0);
    MaHoaInt                    _nitroDestroyRecord = new MaHoaInt                  (0);
    MaHoaInt                    _jumpRecord         = new MaHoaInt                  (0);
    MaHoaBool                   _isJumping          = new MaHoaBool                 (false);
    MaHoaFloat                  _recoverySpeed      = new MaHoaFloat                ();
    public CBQuanLy.CapDoXe     classType           = CBQuanLy.CapDoXe.C;
    /// <summary>
    /// Enemy cars that entered the enlarged hit zone ahead of this car. Leaving the zone while
    /// still listed, or touching it while listed, scores a near pass (Edge). Any real front, back
    /// or side clash empties the list.
    /// </summary>
    public System.Collections.ArrayList     slashList           = new System.Collections.ArrayList      ();
    MaHoaInt                    _turboCount         = new MaHoaInt                  (0);
    MaHoaBool                   _isTurboBoost       = new MaHoaBool                 (false);
    [HideInInspector]
    MaHoaInt                    _stage      = new MaHoaInt                  (0);
    MaHoaFloat                  _prevStageWeight    = new MaHoaFloat                (0.5f);
    MaHoaInt                    _mTotalPoint        = new MaHoaInt                  (0);
    MaHoaInt                    _slipped = new MaHoaInt                             ();
    MaHoaInt                    _slashCombo         = new MaHoaInt                  (0);
    /// <summary>
    /// Shared multiplier for stage in every score formula: score * (1 + stage * stageWeight). For
    /// example, stage 2 at 0.5 doubles a score.
    /// </summary>
    public static float         stageWeight         = 0.5f;
    long                        subOilCost          = 1500;
    /// <summary>
    /// On first use this loads the NguoiChoiBot prefab from Resources, keeps it across scene loads
    /// and caches its component. Every later call returns the same object.
    /// </summary>
    public static NguoiChoiBot instance
    {
        get
        {
            if (mInst == null)
            {
                GameObject go = Instantiate(Resources.Load("Car/" + "NguoiChoiBot")) as GameObject;
                GameObject.DontDestroyOnLoad(go);
                mInst = go.GetComponent<NguoiChoiBot>();
            }
            return mInst;
        }
    }
	//-----------------------------------------------------
    public float totalMoveLength
    {
        get
        {
            return _mTotalMoveLength.Get();
        }
        set
        {
            _mTotalMoveLength.Set(value);
        }
    }
    public float moveFrontPosition
    {
        get
        {
            return _moveFrontPosition.Get();
        }
        set
        {
            _moveFrontPosition.Set(value);
        }
    }
    public float bonusAccelerationTime
    {
        get
        {
            return _bonusAccelerationTime.Get();
        }
        set
        {
            _bonusAccelerationTime.Set(value);
        }
    }
    public float defOil
    {
        get
        {
            return _defaultOil.Get();
        }
        set
        {
            _defaultOil.Set(value);
        }
    }
    /// <summary>
    /// Number of front hits the bumper can absorb. Init sets it to 1 and shows bumperObject, and
    /// the first Front clash uses it up and hides the object.
    /// </summary>
    int bumperCount
    {
        get
        {
            return _bumperCount.Get();
        }
        set
        {
            _bumperCount.Set(value);
        }
    }
    public int maxSpeedRecord
    {
        get
        {
            return _maxSpeedRecord.Get();
        }
        set
        {
            _maxSpeedRecord.Set(value);
        }
    }
    public int maxChuoiLienTiepNeRecord
    {
        get
        {
            return _maxChuoiLienTiepNeRecord.Get();
        }
        set
        {
            _maxChuoiLienTiepNeRecord.Set(value);
        }
    }
    public int slashCountRecord
    {
        get
        {
            return _slashCountRecord.Get();
        }
        set
        {
            _slashCountRecord.Set(value);
        }
    }
    int clashRecord
    {
        get
        {
            return _clashRecord.Get();
        }
        set
        {
            _clashRecord.Set(value);
        }
    }
    int maxSpeedClashRecord
    {
        get
        {
            return _maxSpeedClashRecord.Get();
        }
        set
        {
            _maxSpeedClashRecord.Set(value);
        }
    }
    public int nitroDestroyRecord
    {
        get
        {
            return _nitroDestroyRecord.Get();
        }
        set
        {
            _nitroDestroyRecord.Set(value);
        }
    }
    int jumpRecord
    {
        get
        {
            return _jumpRecord.Get();
        }
        set
        {
            _jumpRecord.Set(value);
        }
    }
    public bool isJumping
    {
        get
        {
            return _isJumping.Get();
        }
        set
        {
            _isJumping.Set(value);
        }
    }
    /// <summary>
    /// Target speed after an unabsorbed front crash. While it is nonzero, _CalcSpeed accelerates at
    /// addedData.speedPerSecond instead of currentSPS, and it clears the value once speed reaches
    /// it.
    /// </summary>
    public float recoverySpeed
    {
        get
        {
            return _recoverySpeed.Get();
        }
        set
        {
            _recoverySpeed.Set(value);
        }
    }
    public  int stage
    {
        get
        {
            return _stage.Get();
        }
        set
        {
            _stage.Set(value);
        }
    }
    /// <summary>
    /// Base part of GetStageWeight's result. Init and Clear reset it to 0.5.
    /// </summary>
    public float prevStageWeight
    {
        get
        {
            return _prevStageWeight.Get();
        }
        set
        {
            _prevStageWeight.Set(value);
        }
    }
    //-----------------------------------------------------
    public int slipped
    {
        // A value of 1 forces left input and 2 forces right input in _OnInput, whatever side was
        // touched. Any clash, a wall scrape or alternating input sets it back to 0.
        get
        {
            return _slipped.Get();
        }
        set
        {
            _slipped.Set(value);
        }
    }
    /// <summary>
    /// Count of near passes in a row. Edge raises it, and a front crash, a side clash or
    /// ResetEdgeShot sets it back to 0.
    /// </summary>
    public int slashCombo
    {
        get
        {
            return _slashCombo.Get();
        }
        set
        {
            _slashCombo.Set(value);
        }
    }
    //============================================
    public void ChangePlayerModel(CBQuanLy.LoaiXe _name, CBQuanLy.CapDoXe _classType)
    {
        // Builds the model without forcing a reload, so nothing is rebuilt if the same car and
        // class are already shown.
        ChangePlayerModel(_name, _classType, false);
    }
    public void ChangePlayerModel(CBQuanLy.LoaiXe _name, CBQuanLy.CapDoXe _classType, bool _isReload)
    {
        // Stops early only when the car and class both match, a reload was not asked for and a
        // body already exists.
        if (carName == _name && classType == _classType && !_isReload && body) {     // 만약 처음부터 원하는 차가 나와있으면
            return;
        }
        carName = _name;
        classType = _classType;
        // Clears this object's own transform so the new body sits at its origin.
        mTrans.localPosition = Vector3.zero;
        mTrans.localScale = Vector3.one;
        mTrans.localRotation = Quaternion.identity;

        // Drops the references into the old body before destroying it, so nothing keeps pointing
        // at the destroyed parts.
        if (body != null) {
            baseData    = null;
            addedData   = null;
            mCollider   = null;
            Destroy(body);
            body = null;
        }
        MakePlayerModel();              // 원하는 차를 만든다.
        // Component lookups run after MakePlayerModel because they search the new body. ResetLink
        // needs baseData to be assigned, so it comes after this line.
        baseData    = body.GetComponentInChildren<DuLieuCoBan>();
        addedData   = body.GetComponentInChildren<DuLieuXeNguoiChoi>();
        changeTexMgr= body.GetComponentInChildren<ThayDoiTexVatlieu>();
        baseData.ResetLink();
        // A car that can turn into a robot starts the robot's race animation and then hides the
        // robot, so the car model is what shows at first.
        if (baseData.robot != null) {
            baseData.PlayRobot(DuLieuCoBan.TenChuyenDong.race);
            NGUITools.SetActive(baseData.robot, false);
        }
        // GetBounds reads this collider, so it has to be set again whenever the body changes.
        mCollider   = body.GetComponentInChildren<Collider>();
    }
    /// <summary>
    /// Loads the prefab from Resources at Car/&lt;car&gt;/Player_&lt;car&gt;_&lt;class&gt; using
    /// the enum names, then parents it under this object and resets its transform.
    /// </summary>
    GameObject MakePlayerModel()
    {
        body = Instantiate(Resources.Load(string.Format("Car/{0}/Player_{0}_{1}", carName.ToString(), classType.ToString()))) as GameObject;
        CommonHelper.SetParent(body, gameObject);
        CommonHelper.InitTransform(body);
        return body;
    }
    /// <summary>
    /// Sets every AudioSource on this object to a 5 to 50 unit range and stores each one in a field
    /// chosen by its clip's name. Every source needs a clip, because clip.name is read here.
    /// </summary>
    void Awake()
    {
        mTrans  = transform;
        AudioSource[] sounds    = GetComponents<AudioSource>();
        foreach (AudioSource s in sounds){
            s.minDistance = 5f;
            s.maxDistance = 50f;
            if (s.clip.name == "tangtoc1")      { accelSound            = s; accelSound.volume = 0.5f; }
            else if (s.clip.name == "tangtoc2") { accel2Sound           = s; accel2Sound.volume = 0.5f; }
            else if (s.clip.name == "theoxe")   { boostSound            = s; }
            else if (s.clip.name == "batnitro") { nitroSound            = s; }
            else if (s.clip.name == "vuotqua")  { passingSound          = s; }
            else if (s.clip.name == "nhay")     { jumpSound             = s; }
            else if (s.clip.name == "menu_BGM_01"){ menuBGMSound        = s; menuBGMSound.volume = 0.6f; }
            else if (s.clip.name == "ngame_BGM_01"){ bgmSound           = s; bgmSound.volume = 0.6f; }
            else if (s.clip.name == "quetxe")   { scrapeSound           = s; }
            else if (s.clip.name == "xetanghinh"){ shadowSound          = s; }
            else if (s.clip.name == "tangtoc_robot"){ robocaBoostSound  = s; }
            else if (s.clip.name == "bienhinh_robot"){ robocaTransformSound = s; }
            else if (s.clip.name == "land")     { landSound             = s; }
            else if (s.clip.name == "vacham_robot"){ robocaCrashSound   = s; }
            else if (s.clip.name == "vacham")   { crashSound            = s; }
            else if (s.clip.name == "tong_01")  { crashSound1           = s; }
            else if (s.clip.name == "tong_02")  { crashSound2           = s; }
            else if (s.clip.name == "tong_03")  { crashSound3           = s; }
        }
		
		// Sets the GameObject's name to PlayerBot.
		name                = "PlayerBot";
    }
    /// <summary>
    /// Picks low-end mode from screen height alone: 320 pixels or less counts as low-end.
    /// </summary>
    void Start()
    {
        if(Screen.height <= 320)
        {   
            m_bisLowendDevice  = true;
            
            m_bApplyLowGraphic =true;
        }
        else
            m_bisLowendDevice  = false;
             
    }
    //************************************ 게임을 위해 Init ***********************************//
    public void Init()
    {
		// Prepares one race. It rebuilds the model if needed, places the car, clears every counter
		// and finds the scene objects it works with. It then counts tutorial runs in PlayerPrefs,
		// starts the game and sets the starting speed. The scene has to contain HuongDanQuanLy and
		// BangHienXe objects, because both are used right after their lookup without a null check.
		ResetCryptoValue();
        ChangePlayerModel(carName, classType);                      // 원하는 차를 만든다.
        baseData.Play(DuLieuCoBan.TenChuyenDong.race);              // 차를 질주상태로
        // Starts in the side lane opposite the player: x = -3.6 when the player is right of
        // centre, +3.6 otherwise, and 2 units behind on z.
        if(NguoiChoi.instance.mTrans.localPosition.x > 0)
        {
            mTrans.localPosition   = new Vector3(-3.6f, 0, -2);

        }
        else{
            mTrans.localPosition   = new Vector3(3.6f, 0, -2);
        }
        // This speed only seeds addedData.Calc. After GameStart the speed is set again from the
        // player's speed.
        speed                   = defaultSpeed;
        
        // Fuel comes from the static defaultOil value. _CalcSpeed treats a value of exactly 0 as
        // an empty tank and slows the car down.
        _defaultOil = new MaHoaFloat(NguoiChoiBot.defaultOil);
        
        addedData.Calc(speed);                                      // 추가 데이터 계산(자동,수동의 경우 이 시점에서 계산)
		prevFramePosition       = mTrans.localPosition;
        
        Input.multiTouchEnabled = true;
        // Fresh wrappers reset the jump flag, distance and point totals, and every record to their
        // defaults.
        _isJumping              = new MaHoaBool();
        _mTotalMoveLength       = new MaHoaFloat();
        _mTotalPoint            = new MaHoaInt();
        damageElapsedTime       = 0;
        moveLength              = 0;
        _bonusAccelerationTime  = new MaHoaFloat ();
        _maxSpeedRecord         = new MaHoaInt ();
        _maxChuoiLienTiepNeRecord= new  MaHoaInt ();
        _slashCountRecord       = new MaHoaInt ();
        _clashRecord            = new MaHoaInt ();
        _maxSpeedClashRecord    = new MaHoaInt ();
        _nitroDestroyRecord     = new MaHoaInt ();
        _jumpRecord             = new  MaHoaInt ();
        _recoverySpeed          = new MaHoaFloat ();
        _stage          = new MaHoaInt ();
        isInitialize            = true;
        isGameStart             = false;
        isPause                 = false;
        _isTurboBoost           = new MaHoaBool ();
        _slipped                = new MaHoaInt ();
        recoverySlippedTime     = 0;
        recoverySlippedInput    = 0;
        recoverySlippedCount    = 0;
        // Unlike the other counters, the turbo count starts at 5.
        _turboCount             = new MaHoaInt (5);
        _slashCombo             = new MaHoaInt ();
        playTime                = 0;
        baseData.SetDirection(DuLieuCoBan.LoaiHuong.Front);
        // FindObjectOfType returns null when no such object exists. Only chaEffect is checked for
        // null before use, and only inside ClashProc's Edge case.
        itemGroup       = FindObjectOfType(typeof(DoQuanLy)) as DoQuanLy;
        GameObject obj  = GameObject.Find("HieuUngDacBiet");
        if (obj != null) {
            chaEffect   = obj.GetComponent<HieuUngDacBiet>();
        } else {
            chaEffect   = null;
        }
        cutin           = FindObjectOfType(typeof(BangHienXe)) as BangHienXe;
        checkpointNumber= FindObjectOfType(typeof(DiemLuuSo)) as DiemLuuSo;
        arrowEffect     = FindObjectOfType(typeof(MuitenHoatdong)) as MuitenHoatdong;
        tutorialMgr     = FindObjectOfType(typeof(HuongDanQuanLy)) as HuongDanQuanLy;
        // Moves the tutorial UI to z = -1.
        tutorialMgr.transform.localPosition = new Vector3(0, 0, -1);
        baseData.isTransformRobot = false;
        NGUITools.SetActive(baseData.model, true);
        if (baseData.robot != null)
        {
            NGUITools.SetActive(baseData.robot, false);
        }
        mTrans.localScale   = Vector3.one;
        changeTexMgr.SetMaterial(0);

        mCollider   = body.GetComponentInChildren<Collider>();
		// For the first three Init calls on this device, the count is raised and the guide button
		// is shown. After that the count stays at 3 and the button is not shown again.
		int		playCount		= PlayerPrefs.GetInt("PlayCount", 0);
		if(playCount < 3)
		{
	        PlayerPrefs.SetInt("PlayCount", playCount + 1);
			tutorialMgr.ShowHuongDanBtn();
        }
		// Type help is shown on the first five Init calls and hidden from the sixth on.
		int		typePlayCount	= PlayerPrefs.GetInt("TypePlayCount", 0);
		if(typePlayCount < 5)
		{
	        PlayerPrefs.SetInt("TypePlayCount", typePlayCount + 1);
			tutorialMgr.ShowTypeHelp(true);
		}
		else
		{
			tutorialMgr.ShowTypeHelp(false);
		}
        prevStageWeight         = 0.5f;
        // Forces a garbage collection before play begins, after the setup allocations.
        GC.Collect();
        GameStart();

		// Starts at 1.8 times the player's current speed. For example, a player at 100 starts the
		// bot at 180, so it begins by drifting ahead in _OnTransform.
		speed				   = NguoiChoi.instance.speed * 1.8f;
        cutin.PlayVoice(BangHienXe.LoaiTieng.BEGIN);
        // Gives the bot one bumper charge to absorb a front hit, and shows the bumper.
        bumperCount             = 1;
        NGUITools.SetActive(bumperObject, true);
    }
    //************************************ 게임을 위해 Init ***********************************//

    void Update()
    {
        // Each frame this handles the end of a jump, the boost sound, speed, movement and
        // collisions, and then the sound pitches, timers and distance. Speed is worked out before
        // the move and collisions after it, so each frame's collisions use the new position.
        float lateUpdateBonus   = 0.0f;
        float deltaTime         = Time.deltaTime;
        // A bot with an AIPlayer component initialises itself here on its first frame. Without
        // one, nothing runs until Init is called from outside.
        if (!isInitialize)
        {
            if (GetComponent<AIPlayer>() != null)
            {
                Init();
            }
            else
            {
                return;
            }
        }
        //-------------------------------------------------
        if (isJumping)
        {
			// For example, after 1.2 s in the air the landing sound plays once and the timer drops
			// to -1000, so it cannot pass 1 again before the jump ends.
			m_fJumpTimer	+= deltaTime;
			if(m_fJumpTimer > 1.0f)
			{
				landSound.Play();
				m_fJumpTimer	= -1000.0f;
			}

            // A jump ends when its animation stops. That is the jump animation for a plain car.
            // For a robot car it is robot2car when not transformed, and then the car model comes
            // back and its collider is fetched again, or car2robot when transformed.
            if (baseData.robot == null)
            {
                if (!baseData.IsPlaying(DuLieuCoBan.TenChuyenDong.jump))
                {
                    //--------------------------------------------------
                    // 점프 종료
                    //--------------------------------------------------
                    isJumping = false;
                }
            }
            else if (!baseData.isTransformRobot)
            {
                if (!baseData.IsPlayingRobot(DuLieuCoBan.TenChuyenDong.robot2car))
                {
                    //--------------------------------------------------
                    // 점프 종료
                    //--------------------------------------------------
                    isJumping = false;
                    NGUITools.SetActive(baseData.robot, false);
                    NGUITools.SetActive(baseData.model, true);

                    mCollider   = GetComponentInChildren<Collider>();
                    accelSound.Play();
                    accel2Sound.Play();
                }
            }
            else if (!baseData.IsPlayingRobot(DuLieuCoBan.TenChuyenDong.car2robot))
            {
                //--------------------------------------------------
                // 점프 종료
                //--------------------------------------------------
                isJumping = false;
            }

        }
        else
        {
            m_fJumpTimer = 0;           // the next jump plays its landing sound again
        }
        //----------------------------------------------------------
        if (bonusAccelerationTime > 0)
        {
            // A boost adds 5 to _CalcSpeed's bonus acceleration, and the boost sound restarts from
            // pitch 0 so it can ramp up.
            lateUpdateBonus = 5;
            if (!boostSound.isPlaying)
            {
                boostSound.Play();
                boostSound.pitch = 0f;
            }
        }
        else
        {
            if (boostSound.isPlaying)
            {
                boostSound.Stop();
            }
        }
        // Calc speed
        _CalcSpeed(lateUpdateBonus);
        // Transform object
        _OnTransform();
        // Collision
        _OnCollision();
        //--------------------------------------------------
        // Sound processing
        float speed_                 = speed;
        // Engine pitch follows speed. For example, at speed 100 the first engine sound plays at
        // 1.2 and the second at 0.6.
        if (accelSound.isPlaying)
        {
            accelSound.pitch        = 0.7f + speed_ * 0.005f;
            accel2Sound.pitch       = 0.3f + speed_ * 0.003f;
        } 
        else if(baseData.isTransformRobot && !isJumping &&  baseData.IsPlayingRobot(DuLieuCoBan.TenChuyenDong.race))
        {
            // A transformed robot that is not jumping plays its race animation faster at higher
            // speed: speed / correctedMaxSpeed + 0.3. That is 1.3 at top speed.
            baseData.PlayRobot(DuLieuCoBan.TenChuyenDong.race, speed_ / baseData.correctedMaxSpeed + 0.3f);
        }
        // The boost pitch rises by 1.5 per second up to 2.0, so it gets from 0 to its top in about
        // 1.33 s.
        if (boostSound.isPlaying)
        {
            boostSound.pitch        = Mathf.Min(boostSound.pitch + deltaTime * 1.5f, 2.0f);
        }
        // The damage timer counts down to 0 and is clamped there, so the == 0 checks elsewhere
        // hold once it expires.
        if (damageElapsedTime > 0)
        {
            damageElapsedTime   -= deltaTime;
            damageElapsedTime    = Mathf.Max(damageElapsedTime, 0.0f);
        }
        if (showTimeForItemIcon > 0)
        {
            showTimeForItemIcon -= deltaTime;
        }
        //--------------------------------------------------
        // Move distance
        moveLength  = CalcSpeedToLength(speed);                 // 한 프레임 당 이동거리
        // Distance and play time only add up after GameStart. moveLength above is still updated
        // every frame.
        if (isGameStart) {
            totalMoveLength    += moveLength;                       // 총 주행거리
            playTime           += Time.deltaTime;
        }
        // Saved after collisions run, so the next frame's side clashes can push the car back to
        // this x.
        prevFramePosition       = mTrans.localPosition;
    }
    private IEnumerator     DangTaiProfileImage(string url)
    {
        WWW         www     = new WWW(url);
        yield return www;
    }
    //
    // ------------------ 길의 종류 가져오기
    //

    public float GetStageWeight()
    {
        // Each stage kind past the first takes 0.05 off a 0.5 base, with a floor of 0. Example:
        // stage 3 gives stagesPastFirst 2 and weight 0.4, so the result with the default
        // prevStageWeight is 0.9. From stage 11 on, only prevStageWeight remains.
        int stagesPastFirst  = Mathf.Max(stage - 1, 0);
        float weight= 0.5f - stagesPastFirst * 0.05f;
        weight      = Mathf.Max(weight, 0);
        return  prevStageWeight + weight;
    }

    private void    GameEndFailServer()
    {
        DangTai.ReleaseObject();
    }
    
    //
    // ------------------ 정리
    //
    public void Clear()
    {
        // Ends a race. It unpauses audio, clears the flags so Update waits for a new Init, and
        // stops the looping sounds. It then destroys the XeCoSo components listed in carList and
        // empties the shared list.
        AudioListener.pause     = false;
        isInitialize            = false;
        isPause                 = false;
        isJumping               = false;
        prevStageWeight         = 0.5f;
        accelSound.Stop();
        accel2Sound.Stop();
        boostSound.Stop();
        bgmSound.Stop();
        shadowSound.Stop();
        // Destroy here removes each XeCoSo component, not its GameObject.
        foreach (XeCoSo o in XeCoSo.carList)
            Destroy(o);
        XeCoSo.carList.Clear();
        isGameStart = false;
    }
    //
    // ------------------  Collision Process
    //
    void _OnCollision()
    {


        // Checks every other car in carList against this car's bounds. It uses two boxes: the real
        // bounds for hits, and a wider zone for near passes. A car in the zone and ahead is put in
        // slashList, and it scores a pass (Edge) when it leaves the zone or is touched. Real
        // overlaps then go to ClashProc or _OnClashXeDich. Because GetBounds shrinks the box while
        // jumping, a jumping car almost never overlaps.
        Bounds playerBounds  = GetBounds();
        Bounds hitBounds     = playerBounds;
        float _speed_ = speed;
        // The hit zone is 1 unit wider and 4 + speed/correctedMaxSpeed units longer on z. At top
        // speed that is 5 units.
        hitBounds.size         += new Vector3(1, 0, 4.0f + (_speed_ / baseData.correctedMaxSpeed));     // z축 4 + 속력 / 최고속력
        XeCoSo carObj = null;
        for (int i = 0; i < XeCoSo.carList.Count; i++)
        {
            // carObj holds the car from the previous pass, so a car listed twice in a row is
            // skipped the second time.
            if ((XeCoSo.carList[i] as XeCoSo) == carObj)
            {
                continue;
            }
            // Skips this car's own entry, matched by instance id.
            if ((XeCoSo.carList[i] as XeCoSo).GetInstanceID() == GetInstanceID())    continue;
            carObj                 = XeCoSo.carList[i] as XeCoSo;
            Bounds otherBounds  = carObj.GetBounds();
            Vector3 delta      = mTrans.position;
            delta.y            = 0;
            Vector3 a          = carObj.transform.position;
            a.y                = 0;
            // Folds the direction to the other car on the ground plane into 0 to 180 degrees. A
            // car straight ahead gives 180, one straight behind gives 0, and one directly beside
            // gives 90.
            float angle      = Mathf.Abs((Vector3.Angle((a - delta), Vector3.forward)) - 180);
            // With no real overlap, only XeDich cars are tracked. While the player is using nitro,
            // the pass list is emptied instead.
            if (!playerBounds.Intersects(otherBounds)) {          // 충돌하지 않았을 때
                if (carObj.type == LoaiXe.XeDich)
                {
                    if (NguoiChoi.instance.isUsedNitro == false) {       // 적이 니트로를 사용할 때 처리
                        // A car is listed only while this car is not damaged and the other car is
                        // within 30 degrees of straight ahead (angle of 150 or more).
                        if (hitBounds.Intersects(otherBounds) && damageElapsedTime == 0) {   // 타격 가능한 충돌 영역에 들어감
                            if (angle >= 150 && !slashList.Contains(carObj.gameObject)) {
                                slashList.Add(carObj.gameObject);
                            }
                        } else {                                                // 타격 안됨
                            // Leaving the zone while listed counts as a clean pass and is scored
                            // through the Edge case using the other car's speed.
                            if (slashList.Contains(carObj.gameObject) && damageElapsedTime == 0) {       // 타격 불가능하나 추월할 목록에 있다
                                ClashProc(carObj, carObj.speed, XeCoSo.TrangThaiVa.Edge);                                   // 자연스럽게 추월해버림
                                slashList.Remove(carObj.gameObject);
                            } else {
                                slashList.Remove(carObj.gameObject);
                            }
                        }
                    } else {
                        slashList.Clear();
                    }
                }
                continue;
            }
            //-----------------------------------------------------------------
            // 충돌 발생 : 공격할 수 있었던 대상을 목록에서 제거
            //-----------------------------------------------------------------
            if (slashList.Contains(carObj.gameObject) && damageElapsedTime == 0) {       // 타격 불가능하나 추월할 목록에 있다
                ClashProc(carObj, carObj.speed, XeCoSo.TrangThaiVa.Edge);                                   // 자연스럽게 추월해버림
                slashList.Remove(carObj.gameObject);
            } else {
                slashList.Remove(carObj.gameObject);
            }
            // A real overlap can do two things in one frame: score the pending Edge pass above,
            // then run the clash below.
            switch (carObj.type) {
            case LoaiXe.XeDich:                         // 적과 내가 충돌
                if (NguoiChoi.instance.isUsedNitro == true) {        // 적이 니트로를 사용할 때 처리
                    ClashProc(carObj, carObj.speed, XeCoSo.TrangThaiVa.Nitro);
                } else {                                                    // 보통 상태
                    _OnClashXeDich(carObj as XeDich, angle);
                }
                break;
            default:
                break;
            }
        }
    }
    /// <summary>
    /// Turns a real hit with an enemy into a direction. An angle of 135 or more is Front (enemy
    /// ahead), 30 or less is Back (enemy behind), and anything between is a side hit.
    /// </summary>
    public void _OnClashXeDich(XeDich enemy, float angle){
        // Lane position as a fraction of lane spacing. For example, x = 1.5 * lineSpace gives 1.5,
        // halfway between lanes 1 and 2.
        float delta = mTrans.localPosition.x / CanhNen.lineSpace;
        slashList.Clear();
        if (angle >= 135) {      // 적이 앞에 있음
            ClashProc(enemy, enemy.speed, XeCoSo.TrangThaiVa.Front);
        } else if (angle <= 30) {                // 적이 뒤에 있음
            ClashProc(enemy, enemy.speed, XeCoSo.TrangThaiVa.Back);
        } else {                                    // 적이 옆에 있음
            // When this car is at or left of the enemy's lane, the enemy is taken to be on the
            // right.
            ClashProc(enemy, enemy.speed, delta <= enemy.currentLine ? XeCoSo.TrangThaiVa.Right : XeCoSo.TrangThaiVa.Left);
        }
    }
    //
    // ------------------ CalcSpeed
    //
    private float _CalcSpeed(float addedAcceleration)
    {



        // Works out this frame's speed from fuel, damage, jump and boost, limits it to the allowed
        // range, then stores it. It also refreshes addedData and the top-speed record. Before
        // GameStart it returns the speed unchanged.
        float _speed_ =  speed; 

        float boosterValue  = 1.0F;
        float deltaTime     = Time.deltaTime;
        if (!isGameStart)
        {
            return _speed_;
        }
        // With no fuel the car slows by at least deltaTime, or by 2 * speed * deltaTime when that
        // is larger. For example, at speed 100 and deltaTime 0.02 it loses 4.
        if (defOil == 0)                                           // 연료 없음
        { 
            _speed_            += Mathf.Min(-_speed_ * deltaTime * 2, -deltaTime);
        }
        else
        {
            if (damageElapsedTime == 0 && !isJumping)
            {                           // 가속 가능
                // Normal acceleration needs no active damage and no jump. After a front crash it
                // uses speedPerSecond until the saved recovery speed is reached, and then uses
                // currentSPS again.
                if (recoverySpeed != 0)
                {
                    _speed_        += addedData.speedPerSecond * deltaTime * boosterValue;
                    if (_speed_   >= recoverySpeed)
                    {
                        recoverySpeed   = 0;
                    }
                }
                else
                {
                    _speed_        += addedData.currentSPS * deltaTime * boosterValue;
                }
                // The boost bonus shrinks as speed grows. For example, with bonus 5 at speed 100
                // it adds (5 - 0.2) * deltaTime, which is 4.8 per second.
                if (addedAcceleration > 0)
                {
                    _speed_        += (addedAcceleration - _speed_ * 0.002f) * deltaTime;
                }
            }
        }
        // While boosting, speed may go up to 8% over correctedMaxSpeed. Without a boost, speed
        // above the top falls by 10 per second until it reaches the top, and speed below it only
        // has a floor of 0.
        if (bonusAccelerationTime > 0)
        {
            _speed_                = Mathf.Clamp(_speed_, 0, baseData.correctedMaxSpeed * 1.08f);
        }
        else
        {
            if (_speed_ > baseData.correctedMaxSpeed)
            {
                _speed_            -= deltaTime * 10.0f;
                _speed_             = Mathf.Max(_speed_, baseData.correctedMaxSpeed);
            }
            else
            {
                _speed_             = Mathf.Max(_speed_, 0);
            }
        }
        addedData.Calc(_speed_);
        // The record keeps the whole-number part of the highest speed reached.
        maxSpeedRecord          = (int)Mathf.Max(maxSpeedRecord, _speed_);
        speed                   = _speed_;
        return  _speed_;
    }
    //
    // ------------------ Transform
    //
    void _OnTransform()
    {
        // Moves the car toward its target lane on x and toward moveFrontPosition on z. It then
        // sets a new z target from the speed gap to the player, so the bot pulls ahead while
        // faster and drops back while slower.
        Vector3 pos             = mTrans.localPosition;
        float delta             = targetLine * CanhNen.lineSpace;
        float _moveFrontPos     = moveFrontPosition;
        float         deltaTime          = Time.deltaTime;
        // Lane-change rate grows with speed. For example, speed 200 moves at 200 * 0.015 + 2 = 5
        // units per second.
        pos.x                   = Mathf.MoveTowards(pos.x, delta, Time.deltaTime * (speed * 0.015f + 2f));
        if (isGameStart)
        {
            float currentFrontSpeed = deltaTime;

            // With a speed gap, the z rate depends on the target left from last frame. For
            // example, a gap of 20 with a target of 30 gives min(10, 20/4) = 5 units per second. A
            // target of 100 or more, or of -10 or less, stops z movement.
            if (speed - NguoiChoi.instance.speed != 0)
            {
                if (_moveFrontPos < 50 && _moveFrontPos > 0)
                {
                    currentFrontSpeed       = deltaTime * Mathf.Min(10, Mathf.Abs(speed - NguoiChoi.instance.speed) / 4);
                }
                else if (_moveFrontPos < 100 && _moveFrontPos > 0)
                {
                    currentFrontSpeed       = deltaTime * Mathf.Min(5, Mathf.Abs(speed - NguoiChoi.instance.speed) / 10);
                }
                else if (_moveFrontPos < 0 && _moveFrontPos > -10)               // 전진캔슬
                {
                    currentFrontSpeed       = deltaTime * Mathf.Min(10, Mathf.Abs(speed - NguoiChoi.instance.speed) / 4);
                }
                else
                {
                    currentFrontSpeed       = 0;
                }
            }
            else if (pos.z > 0 && _moveFrontPos == 0)
            {
                // With no speed gap, the car returns to z = 0 at 3 units per second.
                currentFrontSpeed = deltaTime * 3;                         // 원래대로 돌아가는 시간
            }
            else if (_moveFrontPos > 0 && bonusAccelerationTime > 0)             // 가속 중
            {
                currentFrontSpeed = deltaTime * (1 + bonusAccelerationTime);                           // 전진하는 시간
            }
            else if (_moveFrontPos < 0)
            {
                currentFrontSpeed = deltaTime * 5;                         // 빨리 돌아가는 시간
            }

            // Targets of 100 or more, or of -10 or less, get no z movement here, because their
            // rate is 0.
            pos.z           = Mathf.MoveTowards(pos.z, _moveFrontPos, currentFrontSpeed);
        }
         
        mTrans.localPosition    = pos;
        //-----------------
        if (pos.x == delta)
        {
            // mLine becomes the target lane only once x lands on it exactly, which MoveTowards
            // ensures at the end of the move.
            mLine           = targetLine;
        }

        //-----------------
        if (speed - NguoiChoi.instance.speed != 0)
        {
            // The next z target is one unit beyond the current z in the direction of the speed
            // gap. The first step in either direction is ±1.
            if (speed - NguoiChoi.instance.speed > 0)
            {
                if (_moveFrontPos > 0)
                {
                    _moveFrontPos   = pos.z + 1;
                }
                else
                {
                    _moveFrontPos     = 1;
                }
            }
            else if (speed - NguoiChoi.instance.speed < 0)
            {
                if (_moveFrontPos < 0)
                {
                    _moveFrontPos    = pos.z - 1;
                }
                else
                {
                    _moveFrontPos   = -1;
                }
            }
        }
        else if (pos.z == _moveFrontPos && _moveFrontPos != 0)
        {
            // Once speeds match and the car has reached its target, the target goes back to 0 so
            // the car can settle at z = 0.
            _moveFrontPos     = 0;
        }
        moveFrontPosition       = _moveFrontPos;
    }
    /// <summary>
    /// ------------------ GetBounds
    /// </summary>
    /// <returns></returns>
    public override Bounds GetBounds() {
        // Bounds come from the body's collider, as set by ChangePlayerModel or Init.
        Bounds bounds            = mCollider.bounds;
        // Mid-jump, the box shrinks to 5% of its size, so jumping cars clear most overlaps in
        // _OnCollision.
        if (isJumping) {
            bounds.size         *= 0.05f;
        }
        return  bounds;
    }
    /// <summary>
    /// ------------------ ClashProc
    /// </summary>
    /// <param name="dest"></param>
    /// <param name="destSpeed"></param>
    /// <param name="_state"></param>

    public override void ClashProc(XeCoSo dest, float destSpeed, XeCoSo.TrangThaiVa _state) {
        // Applies one kind of collision to this car: speed, damage time, forward offset, sounds
        // and records. Most cases then call dest.ClashProc with the matching kind and this car's
        // speed. The local speed is written back at the end, so it replaces any change made to
        // speed during the nested calls on dest.
        Vector3 pos             = this.mTrans.localPosition;
        float delta             = this.mTrans.localPosition.x / CanhNen.lineSpace;
        float _speed_            = speed;
        switch (_state) {
        case TrangThaiVa.Front:
            slipped             = 0;
            // A bumper charge turns a front hit into destroying the other car, with no damage to
            // this one.
            if (bumperCount     > 0) {
                // 차단 성공
                bumperCount     = System.Math.Max(bumperCount - 1, 0);
                if (bumperCount == 0) {
                    NGUITools.SetActive(bumperObject, false);
                }
                dest.ClashProc(this, _speed_, TrangThaiVa.Nitro);             // 자기가 한쪽이 부숴짐

                int score       = 50 + System.Math.Max((int)((_speed_ - destSpeed) * 0.2f), 0); // 점수
                score           = (int)(score * (1 + stage * stageWeight));
                nitroDestroyRecord++;
            } else {
                // Without a bumper, the car takes damage and saves a recovery target, which is its
                // speed before the hit times addedData.recovery.
                recoverySpeed   = _speed_ * addedData.recovery;
                float otherSpeed= _speed_;
                // Speed drops by the gap times the weight ratio, with a floor of 10. For example,
                // 150 against 100 at equal weight drops to 100, and the damage time becomes 0.5 s.
                _speed_          -= (_speed_ - destSpeed) * ((float)dest.baseData.weight / baseData.weight);
                _speed_          = Mathf.Max(_speed_, 10);
                damageElapsedTime = (float)dest.baseData.weight / baseData.weight * 0.5f;
                // The z target set here comes from the world position, not the local one.
                moveFrontPosition = base.transform.position.z - 2;
                bonusAccelerationTime = 0;
                
                baseData.Play(DuLieuCoBan.TenChuyenDong.damage);
                if (CBQuanLy.instance.isVibrate > 0)
                {
                    Handheld.Vibrate();
                }
                baseData.PlayRobot(DuLieuCoBan.TenChuyenDong.damage);
                slashCombo = 0;
                if(baseData.robot == null)
                {
                    if ((bool)crashSound)
                    {
                        crashSound.Play();
                    }
                }
                else
                {
                    robocaCrashSound.Play();
                }
                if ((bool)skidSound)
                {
                    skidSound.Play();
                }
                // The other car is told it was hit from behind, using this car's speed from before
                // the crash.
                dest.ClashProc(this, otherSpeed, TrangThaiVa.Back);        // 자기가 안부숴짐
                clashRecord++;
                if (otherSpeed >= baseData.correctedMaxSpeed) {
                    maxSpeedClashRecord++;
                }
                cutin.PlayVoice(BangHienXe.LoaiTieng.TURBO);
            }
            break;
        // Hit from behind: this car can only gain 10% of the speed gap. For example, 100 hit by
        // 150 becomes 105. It is pushed 1 unit forward, given a z target 2 ahead and a 1-second
        // boost.
        case TrangThaiVa.Back:
            //--------------------- 적과 나의 관계 정리 ---------------------
            _speed_              = Mathf.Max(_speed_ + (destSpeed - _speed_) * 0.1f, _speed_);
            this.mTrans.Translate(new Vector3(0, 0, 1));
            this.moveFrontPosition  = this.mTrans.localPosition.z + 2f;
            bonusAccelerationTime   = 1;
            slipped             = 0;
            if(baseData.robot == null)
            {
                if ((bool)crashSound)
                {
                    crashSound.Play();
                }
            }
            else
            {
                robocaCrashSound.Play();
            }
            // If this car is in its jump animation, the other car is destroyed. Otherwise the
            // other car takes a front hit.
            if (baseData.IsPlaying(DuLieuCoBan.TenChuyenDong.jump)) {
                dest.ClashProc(this, _speed_, TrangThaiVa.Nitro);             // 자기가 한쪽이 부숴짐

                int score       = 3000 + System.Math.Max((int)((_speed_ - destSpeed) * 0.2f), 0); // 점수
                score           = (int)(score * (1 + stage * stageWeight));
                nitroDestroyRecord++;
            } else {
                dest.ClashProc(this, _speed_, TrangThaiVa.Front);             // 자기가 안부숴짐
            }
            break;
        // Side hit: the speed gap over one frame is taken from speed, which can also raise it when
        // the other car is faster. Damage is 0.1 s and any pass combo or boost is cancelled.
        case TrangThaiVa.Left:
            {
                float         slow;
                slow = Time.deltaTime * (_speed_ - destSpeed);
                if (slow > 0)
                {
                    slow *= 1f;
                }
                _speed_  -= slow;
               
                _speed_              = Mathf.Max(_speed_, 10);
                damageElapsedTime   = 0.1f;
                ResetEdgeShot();
                slipped             = 0;
                pos.x               = prevFramePosition.x;
                // Restores last frame's x, then adds the lane gap divided by lineSpace, which
                // pushes the car back out of the overlap.
                pos.x              += (delta - dest.currentLine) / CanhNen.lineSpace;
                this.mTrans.localPosition = pos;
                if (baseData.robot == null)
                {
                    if ((bool)crashSound)
                    {
                        crashSound.Play();
                    }
                }
                else
                {
                    robocaCrashSound.Play();
                }
                int myLaneOffset         =  Mathf.Abs(targetLine);
                int destLaneOffset         =  Mathf.Abs(dest.currentLine);
                // When both cars are in outer lanes (|lane| == 2), the other car is destroyed and
                // tutorial 6 is shown once. Otherwise it is pushed back the other way.
                if (myLaneOffset == 2 && destLaneOffset == 2) {
                    dest.ClashProc(this, _speed_, TrangThaiVa.Nitro);             // 자기가 한쪽이 부숴짐

                    int score       = 300 + System.Math.Max((int)((_speed_ - destSpeed) * 0.2f), 0); // 점수
                    score           = (int)(score * (1 + stage * stageWeight));
                    nitroDestroyRecord++;

                    if (!tutorialMgr.IsSucceedTutorial(HuongDanQuanLy.eMessageType.PTTutorial6))
                    {
                        tutorialMgr.Show(HuongDanQuanLy.eMessageType.PTTutorial6);
                        tutorialMgr.SetSucceedTutorial(HuongDanQuanLy.eMessageType.PTTutorial6, true);
                    }
                } else {
                    dest.ClashProc(this, _speed_, TrangThaiVa.Right);             // 자기가 튕김
                }
            }
            break;
        // Same as Left: lose one frame's speed gap, take 0.1 s of damage, step back out on x, and
        // destroy or push back the other car.
        case TrangThaiVa.Right:
            {
                float slow;
                slow = Time.deltaTime * (_speed_ - destSpeed);
                if (slow > 0)
                {
                    slow *= 1f;
                }
                _speed_ -= slow;

                _speed_                 = Mathf.Max(_speed_, 10);
                damageElapsedTime       = 0.1f;
                ResetEdgeShot();
                slipped             = 0;
                pos.x               = prevFramePosition.x;
                pos.x              += (delta - dest.currentLine) / CanhNen.lineSpace;
                this.mTrans.localPosition = pos;
                if (baseData.robot == null)
                {
                    if ((bool)crashSound)
                    {
                        crashSound.Play();
                    }
                }
                else
                {
                    robocaCrashSound.Play();
                }
				int myLaneOffset         = Mathf.Abs(targetLine);
				int destLaneOffset			= Mathf.Abs(dest.currentLine);
                if (myLaneOffset == 2 && destLaneOffset == 2) {
                    dest.ClashProc(this, _speed_, TrangThaiVa.Nitro);             // 자기가 한쪽이 부숴짐

                    int score       = 300 + System.Math.Max((int)((_speed_ - destSpeed) * 0.2f), 0); // 점수
                    score           = (int)(score * (1 + stage * stageWeight));
                    nitroDestroyRecord++;
                    if (!tutorialMgr.IsSucceedTutorial(HuongDanQuanLy.eMessageType.PTTutorial6))
                    {
                        tutorialMgr.Show(HuongDanQuanLy.eMessageType.PTTutorial6);
                        tutorialMgr.SetSucceedTutorial(HuongDanQuanLy.eMessageType.PTTutorial6, true);
                    }
                } else {
                    dest.ClashProc(this, _speed_, TrangThaiVa.Left);              // 자기가 튕김
                }
            }
            break;
        // A clean near pass adds to the combo. The combo cap n depends on car class: 5 for B, 7
        // for A, 10 for S, and 3 for any other class.
        case TrangThaiVa.Edge:
            {
                slashCombo++;
                int n               = 3;
                if (classType        == CBQuanLy.CapDoXe.B) {
                    n               = 5;
                } else if (classType == CBQuanLy.CapDoXe.A) {
                    n               = 7;
                } else if (classType == CBQuanLy.CapDoXe.S) {
                    n               = 10;
                }
                // Score = min(combo, n)*100 + (own speed - target speed)*0.2 + min(combo-1,
                // n-1)*100. Example: class B (n=5), combo 3, speed gap 50 gives 300 + 10 + 200 =
                // 510. That is then scaled by 1 + stage * stageWeight.
                int score           = (Mathf.Clamp(slashCombo, 0, n) * 100) + (int)((_speed_ - destSpeed) * 0.2f) + (Mathf.Clamp(slashCombo - 1, 0, n - 1) * 100); // 점수
                score               = (int)(score * (1 + stage * stageWeight));
                // Keeps the longest combo. Each pass also counts, and gives a z target 2 ahead
                // with a 1.5-second boost.
                if (maxChuoiLienTiepNeRecord   < slashCombo) {
                    maxChuoiLienTiepNeRecord    = slashCombo;
                }
                slashCountRecord++;
                moveFrontPosition   = this.mTrans.localPosition.z + 2f;
                bonusAccelerationTime = 1.5f;
                ((XeDich)dest).isCheckScore = true;
                if (chaEffect != null) chaEffect.Set(dest.mTrans.position.x < this.mTrans.position.x);
                passingSound.Play();
                if (!tutorialMgr.IsSucceedTutorial(HuongDanQuanLy.eMessageType.PTTutorial2)) {
                    tutorialMgr.Show(HuongDanQuanLy.eMessageType.PTTutorial2);
                    tutorialMgr.SetSucceedTutorial(HuongDanQuanLy.eMessageType.PTTutorial2, true);
                }
            }
            break;
        // Destroys the other car. It gets the Boom kind when both are in the same lane and this
        // car has no robot, and Nitro otherwise.
        case TrangThaiVa.Nitro:
            {
                if (currentLine    == dest.currentLine && !baseData.robot) {
                    dest.ClashProc(this, _speed_, TrangThaiVa.Boom);
                } else {
                    dest.ClashProc(this, _speed_, TrangThaiVa.Nitro);         // 자기가 한쪽이 부숴짐
                }
                // The three crash sounds are equally likely: 1/3 for the first, then half of the
                // remaining 2/3 each for the second and third.
                if (UnityEngine.Random.Range(0, 3) == 0)
                {
                    crashSound1.Play();
                }
                else if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    crashSound2.Play();
                }
                else
                {
                    crashSound3.Play();
                }
				slipped				= 0;
                int score           = (int)(50 * (1 + stage * stageWeight));
                nitroDestroyRecord++;
            }
            break;
        default:
            break;
        }
        speed                    = _speed_;
    }
    //
    // ------------------ SetItemIcon
    //

    private void SetItemIcon(string s)
    {
    }
	
	/// <summary>
	/// Cancels any forward target, boost time and pass combo at once. The side-hit cases use it.
	/// </summary>
	public void ResetEdgeShot() {
        moveFrontPosition       = 0;
        bonusAccelerationTime   = 0;
        slashCombo              = 0;
    }
    /// <summary>
    /// Lets _CalcSpeed, _OnTransform's z movement, distance counting and _OnInput take effect. Init
    /// calls it.
    /// </summary>
    public void GameStart()
    {
        isGameStart             = true;
    }
    /// <summary>
    /// Does nothing before Init. Afterwards it sets the global audio pause to match isPause.
    /// </summary>
    public void Resume()
    {
        if (!isInitialize) {
            return;
        }
        AudioListener.pause     = isPause;
    }
    private void BuySubOilCancel()
    {
        isPause                 = false;
    }
    //
    // ------------------ Draw
    //
    void OnDrawGizmos()
    {
        // Editor drawing of the collider box plus a wider box. The wider box is padded 2.5 +
        // speed/correctedMaxSpeed on z, so it is smaller than the 4 + ratio zone _OnCollision
        // tests.
        Collider mColl = GetComponentInChildren<Collider>();
        if (mColl != null) {
            Bounds mBoundThis      = mColl.bounds;
            Gizmos.DrawWireCube(mBoundThis.center, mBoundThis.size);

            mBoundThis.size      += new Vector3(1, 0, 2.5f + speed / baseData.correctedMaxSpeed);
            Gizmos.DrawWireCube(mBoundThis.center, mBoundThis.size);
        }
    }
    //
    // ------------------ Input
    //
    public void _OnInput(float param)
    {
        // Takes one input position, compared with the middle of the screen as an x coordinate, and
        // turns it into a one-lane step left or right within lanes -2 to 2. Slip state can
        // override the step, and a car pressed against the outer wall scrapes and builds up damage
        // time.
        if (!isGameStart) {
            return;
        }
        int inputDelta          = 0;
        if (!isJumping)
        {
            int     recoveryInputTable  = 0;
            // A position exactly at the centre counts as neither side, so the car keeps heading
            // straight.
            float   screenCenter        = Screen.width * 0.5f;
            if (param < screenCenter) {         // 노드가 화면 좌측에 있으면
                recoveryInputTable  |= 0x01;
                // Input only counts toward shaking off a slip while the car is not damaged.
                if (damageElapsedTime == 0)
                {
                    recoverySlippedInput    |= 0x01;
                }
                if (isGameStart)
                {
                    tutorialMgr.HideHuongDanBtn();
                }
            }
            else if (param > screenCenter) {   // 노드가 화면 우측에 있으면
                recoveryInputTable  |= 0x02;
                if (damageElapsedTime   == 0)
                {
                    recoverySlippedInput    |= 0x02;
                }
                if (isGameStart)
                {
                    tutorialMgr.HideHuongDanBtn();
                }
            }
            if ((recoveryInputTable & 0x01) != 0) {                  // 좌로 입력 있을 때
                inputDelta  -= 1;
            }
            if ((recoveryInputTable & 0x02) != 0) {                  // 우로 입력 있을 때
                inputDelta  += 1;
            }
            // Shaking off a slip needs both sides pressed within the window. If the window expires
            // first it restarts longer: count / 60 s, so the 30th retry gets 0.5 s.
            if (recoverySlippedTime > 0 && damageElapsedTime == 0) {
                recoverySlippedTime -= Time.deltaTime;
                if (recoverySlippedInput == 3) {        // 좌우가 번갈아짐
                    slipped                 = 0;
                    recoverySlippedInput    = 0;
                    recoverySlippedTime     = 0;
                } else if (recoverySlippedTime <= 0) {
                    recoverySlippedCount ++;
                    recoverySlippedTime = recoverySlippedCount / 60f;
                    recoverySlippedInput= 0;
                }
            }

            // A slip overrides the player's choice. Slip 1 steers left and slip 2 steers right.
            if (slipped == 1) {
                inputDelta      = -1;
            } else if (slipped == 2) {
                inputDelta      = 1;
            }
        }
        //------------------------------------------------------------------

        float delta             = mTrans.localPosition.x / CanhNen.lineSpace;

        // Tracks whether this call is scraping a wall, so the scrape sound stops on the first call
        // that is not.
        bool scrapeFlag         = false;

        if (inputDelta  < 0) {      // 입력 : 좌
            // A new step left is taken only if the car is at or left of its current lane. If it is
            // still moving right, the target goes back to mLine instead.
            if (delta <= mLine) {
                targetLine  = Mathf.Max(mLine - 1, -2);
            } else {
                targetLine  = mLine;
            }
            // Pressing into the left wall at exactly lane -2 adds one frame of damage time per
            // call, plays the scrape sound and clears any slip.
            if (delta  == -2) {     // 벽에 붙었을 때
                damageElapsedTime   += Time.deltaTime;
                if (!scrapeSound.isPlaying) {
                    scrapeSound.Play();
                }
                scrapeFlag          = true;
                slipped             = 0;
            }
            baseData.SetDirection(DuLieuCoBan.LoaiHuong.Left);
        } else if (inputDelta > 0) {          // 입력 : 우
            // Mirror of the left case: step right only from at or right of mLine, and never past
            // lane 2.
            if (delta >= mLine) {
                targetLine  = Mathf.Min(mLine + 1, 2);
            } else {
                targetLine  = mLine;
            }
            // Pressing into the right wall at exactly lane 2 adds one frame of damage time per
            // call, plays the scrape sound and clears any slip.
            if (delta == 2) {       // 벽에 붙었을 때
                damageElapsedTime   += Time.deltaTime;
                if (!scrapeSound.isPlaying) {
                    scrapeSound.Play();
                }
                scrapeFlag          = true;
                slipped             = 0;
            }
            baseData.SetDirection(DuLieuCoBan.LoaiHuong.Right);
        } else {                    // 입력 : 없음
            // With no input, and always while jumping, the car faces forward.
            baseData.SetDirection(DuLieuCoBan.LoaiHuong.Front);
        }
		// Stops the scrape sound once a call no longer pushes into a wall.
		if (!scrapeFlag && scrapeSound.isPlaying) {
		    scrapeSound.Stop();
		}
    }
}
