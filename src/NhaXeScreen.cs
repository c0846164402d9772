/*
 * Drives a garage screen where the player browses cars by tab, moves between them with arrows or a
 * swipe, tunes acceleration, speed and oil mileage, raises a car's class with parts, buys cars
 * with parts and shares a screenshot to Facebook. Create sets the phase to Init; Init loads
 * favourites from PlayerPrefs, builds the owned-car tab and switches the phase to Process, which
 * each frame eases the stat gauges toward targets computed by InitGaugeBar and the On*Bar methods.
 * CBQuanLy.instance.carName is the car on display and rideCar the car the player drives; both are
 * read and written throughout. Tune, class-up and buy actions store the car in sendThongTinXe and
 * send a server request, and the matching completion method reads that field, refreshes the UI and
 * clears it. Board changes run as 0.5 second position tweens whose finish callbacks, named by
 * string, restore button state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class NhaXeScreen : PhienTP
{
	/// <summary>
	/// Mode of the main function button and of the buy button. CheckTune sets funcButton to NangCap
	/// (open the tune board) or LenDoi (class-up with parts), and OnUpgrade branches on it;
	/// OnBuyBtn acts only when buyCarOrUnLock is MuaXe.
	/// </summary>
	public enum HamNut
	{
		NangCap,
		LenDoi,
		MoKhoa,
		MuaXe
	}

	/// <summary>
	/// Stat kinds; each value is an index into slider, nextSlider, tuneGaugeBar and nextGaugeBar,
	/// and MAX_COUNT (4) sizes those arrays. The tuned kind is also cast to int and sent with the
	/// tune request, so Accel goes out as 0, Speed as 1 and Oil as 2.
	/// </summary>
	public enum LoaiNangCap
	{
		Accel,
		Speed,
		Oil,
		Weight,
		MAX_COUNT
	}

	public enum LoaiAnh
	{
		LoaiCap,
		Cap,
		LenCapXu,
		Gia,
		BatDau
	}

	[HideInInspector]
	public NhinXeScreen viewPortCar;

	[HideInInspector]
	public NhinXepHang viewPortRank;

	[HideInInspector]
	public ThongTinTienBac moneyInfo;

	[HideInInspector]
	public BangLopXe tireBoard;

	[HideInInspector]
	public BangDKChinh mainMenu;

	public AudioClip[] audioEquipClip;

	public AudioClip[] audioChoiceClip;

	public GameObject screenShotBoard;

	public GameObject inventoryBoard;

	public GameObject[] particlePos;

	public GameObject upgradeBoard;

	public GameObject nameBoard;

	public GameObject carBoard;

	public GameObject pageBoard;

	public GameObject pageMarkPrefab;

	public GameObject versusObject;

	public UIButton upgradeButton;

	public UIButton buyButton;

	public UIButton gameStartButton;

	public UIButton leftArrowButton;

	public UIButton rightArrowButton;

	public UIButton ShareFacbookButton;

	public UIButton inventoryButton;

	public UIButton tuneAccelButton;

	public UIButton tuneSpeedButton;

	public UIButton tuneOilButton;

	public UIButton inviteButton;

	/// <summary>
	/// Indexed by LoaiNangCap: slider shows the car's current stat and nextSlider the preview of
	/// the next tune level. Start, Visible and Process loop over four entries, so each array needs
	/// at least four sliders.
	/// </summary>
	public UISlider[] slider;

	public UISlider[] nextSlider;

	/// <summary>
	/// SetClassMark writes the class sprite name into element 1 and tints element 0 with the class
	/// colour.
	/// </summary>
	public UISprite[] sprite;

	public UISprite newMark;

	public UITexture versusPic;

	public GameObject saleMark;

	public GameObject priceMillion;

	public GameObject priceThousand;

	public BangSoXepsan saleNumber;

	public BangSoXepsan orignalPrice;

	public BangSoXepsan salePrice;

	/// <summary>
	/// Two corner markers of the swipe area; CheckPositionInSliderRect projects them to screen
	/// space and accepts only touches strictly between them.
	/// </summary>
	public GameObject m_SliderLT;

	public GameObject m_SliderRB;

	/// <summary>
	/// Highest tune level for each stat; levels run from 0 up to this value. At 9 the stat's tune
	/// button is disabled, its max badge shows, and with all three at 9 the upgrade button turns
	/// into the class-up button.
	/// </summary>
	readonly public int maxTuneLevel = 9;

	/// <summary>
	/// One sprite per car type, indexed by the integer value of the car enum, so UpdatePageMark and
	/// SetPageMark can address a mark directly by carName.
	/// </summary>
	private List<UISprite> pageMark;

	/// <summary>
	/// Current stat minus its minimum (minAccel, minSpeed, minOil). InitGaugeBar fills these, and
	/// OnAccelBar, OnSpeedBar and OnOilBar reuse them, so InitGaugeBar has to run for the shown car
	/// before any of those bar methods.
	/// </summary>
	private float baseAccel;

	private float baseSpeed;

	private float baseOil;

	/// <summary>
	/// Target values for nextSlider; Process moves each nextSlider toward these only after the
	/// matching current slider has reached its own target.
	/// </summary>
	private float[] nextGaugeBar = new float[(int)LoaiNangCap.MAX_COUNT];

	/// <summary>
	/// Target values for slider, set by InitGaugeBar as normalized fills with a floor of 0.1.
	/// </summary>
	private float[] tuneGaugeBar = new float[(int)LoaiNangCap.MAX_COUNT];

	public HamNut funcButton;

	public HamNut buyCarOrUnLock;

	[HideInInspector]
	private string[] carVoice = new string[]
	{
		"POLY",
		"AMBER",
		"ROI",
		"HELLY"
	};

	private DichThuatQuanLy local;

	/// <summary>
	/// Last tire count written to the start button label. It starts at 0, so a first call to
	/// SetTireCount with 0 leaves the label as it was.
	/// </summary>
	private long _tireCount;

	/// <summary>
	/// Car waiting on a server answer. The tune buttons, OnBuyBtn and OnUpgradeClassOk set it;
	/// OnUpgradeCarComplete and OnBuyCarComplete read it and then set it to null, so a completion
	/// arriving without a preceding request would dereference null.
	/// </summary>
	private ThongTinXe sendThongTinXe;

	/// <summary>
	/// Which stat the pending tune request raises; OnUpgradeCarComplete uses it to animate only
	/// that stat's preview bar.
	/// </summary>
	private LoaiNangCap sendTuneType;

	/// <summary>
	/// Gold cost of the pending request, set by the tune handlers and OnBuyCarOk and reset to 0
	/// once a tune completes.
	/// </summary>
	private long paymentGold;

	private long paymentTrophy;

	/// <summary>
	/// Max-level badges for accel, speed and oil at indices 0, 1 and 2; Awake hides them all and
	/// CheckTune shows each one whose stat is at maxTuneLevel.
	/// </summary>
	public NangCapToiDa[] tuneMax;

	/// <summary>
	/// First-time help arrows. They are shown from OnExitTune while CBQuanLy.instance.isFirstArrow
	/// is 0 and hidden for good once ResetCarMoveUIAll sets it to 1.
	/// </summary>
	public GameObject[] arrowMent;

	/// <summary>
	/// Resting positions of the upgrade board, car board, top viewport anchor and page marks.
	/// Visible snaps the boards back to them, OnUpgrade starts its tweens from them and OnExitTune
	/// tweens back to them.
	/// </summary>
	private Vector3 baseUpgradeBoardPos = new Vector3(-700f, 0f, 0f);

	private Vector3 baseCarBoardPos = new Vector3(0f, 0f, 0f);

	private Vector3 baseViewPortTopPos = new Vector3(-1.65f, 0.757f, 0f);

	private Vector3 basePageBoardPos = new Vector3(-60f, -135f, 0f);

	/// <summary>
	/// Set after a car is rebuilt in OnBuyCarComplete; while true, Process spawns a firework every
	/// 0.5 seconds using showParticle as the timer and showParticleCount as the tally, stopping
	/// after three.
	/// </summary>
	private bool isClassUp;

	private float showParticle;

	private int showParticleCount;

	/// <summary>
	/// Minimum stat values subtracted in InitGaugeBar so each gauge starts at the bottom of the
	/// stat's range rather than at zero.
	/// </summary>
	private float minAccel = 3f;

	private float minSpeed = 260f;

	private float minOil = 8f;

	/// <summary>
	/// True while the tune board is open; Update hides the share and inventory buttons and disables
	/// the main menu buttons every frame while it holds.
	/// </summary>
	private bool isViewUpgradeBoard;

	/// <summary>
	/// True while the screenshot preview is up; Update then disables the function and menu buttons
	/// each frame.
	/// </summary>
	private bool isViewScreenShot;

	/// <summary>
	/// Gates the sale banner in SetSale and SetSaleNotHaveCar; when false both methods only hide
	/// saleMark.
	/// </summary>
	private bool isSale;

	/// <summary>
	/// Swipe threshold in units of 20 pixels of horizontal touch movement per frame. With the
	/// default 1, a frame delta of -30 pixels gives -1.5, which is below -1 and moves to the next
	/// car.
	/// </summary>
	public float m_TouchStdValue = 1f;

	/// <summary>
	/// Gate for car switching. ResetCarMoveUIAll clears it when a move starts and EnableButton sets
	/// it again; ChangeNhinXeScreenList clears it when the tab holds one car or fewer.
	/// </summary>
	private bool m_bPossibleCarMove = true;

	public float m_GotYaDirectingNextTime = 0.5f;

	private float m_fGotYaDirectingDeltaTime;

	/// <summary>
	/// Tab checkboxes indexed by the integer value of XeTabQuanLy.LoaiTab, so the tab enum order
	/// has to match the order of this array.
	/// </summary>
	public UICheckbox[] m_TabButtons = new UICheckbox[4];

	public UICheckbox favoriteCheck;

	public UIImageButton eventCarBtn;

	/// <summary>
	/// Car records from ThongTinXeQuanLy. FavoriteCheckBox indexes it by (int)carName, so entry i
	/// is expected to hold the car whose enum value is i.
	/// </summary>
	private ThongTinXeCSDL m_ThongTinXeCSDL;

	public XeTabQuanLy m_CarTabProcessor = new XeTabQuanLy();

	public GameObject m_premiumMent;

	public GameObject m_LeftTouchMent;

	/// <summary>
	/// Screenshot shared between CaptureScene, which fills it, and OnShareFacebookFinishButton,
	/// which encodes it and then destroys it.
	/// </summary>
	public static Texture2D texture;

	public UIInput comment;

	/// <summary>
	/// Four part slots in the order body, engine, tire, chassis; CheckTune fills them with the
	/// parts the next class needs and upgradePartsCount with their quantities.
	/// </summary>
	public UISprite[] upgradeParts;

	public UILabel[] upgradePartsCount;

	public bool possibleCarMove
	{
		get
		{
			return this.m_bPossibleCarMove;
		}
		set
		{
			this.m_bPossibleCarMove = value;
		}
	}

	/// <summary>
	/// Gets the localisation helper once, hides every max badge, applies the help-arrow rule and
	/// builds the page marks the first time only, because pageMark and local are checked for null
	/// before being created.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		if (this.local == null)
		{
			// DichThuatQuanLy must sit on the same GameObject; every label lookup in this class
			// goes through it.
			this.local = base.GetComponent<DichThuatQuanLy>();
			this.local.Init();
		}
		foreach (NangCapToiDa nangCapToiDa in this.tuneMax)
		{
			NGUITools.SetActive(nangCapToiDa.gameObject, false);
		}
		this.VisibleHelpArrow();
		if (this.pageMark == null)
		{
			this.pageMark = new List<UISprite>();
			// One mark per car type, not per car in the current tab; UpdatePageMark later hides
			// the ones the tab does not use.
			for (int j = 0; j < (int)CBQuanLy.LoaiXe.MAX_LOAI_XE; j++)
			{
				GameObject mark = (GameObject)UnityEngine.Object.Instantiate(this.pageMarkPrefab);
				if (mark != null)
				{
					UISprite markSprite = mark.GetComponent<UISprite>();
					mark.transform.parent = this.pageBoard.transform;
					mark.name = j + "_NutTron";
					// Provisional spacing of 25 units per mark; UpdatePageMark overwrites x with a
					// centred layout of 20 units per mark.
					mark.transform.localPosition = new Vector3(j * 25f, 0f, 0f);
					mark.transform.localScale = new Vector3(19f, 19f, 1f);
					markSprite.depth = 200;
					this.pageMark.Add(markSprite);
				}
			}
		}
		this.pageBoard.transform.localPosition = this.basePageBoardPos;
		this.newMark.alpha = 1f;
	}

	/// <summary>
	/// Shows the mark of each car in carList and centres the visible ones. Marks are visited in
	/// enum order and the shown counter places them left to right: with three cars x is (0-1.5)*20
	/// = -30, then -10, then 10. A mark whose index matches no car's carName stays hidden.
	/// </summary>
	private void UpdatePageMark(List<ThongTinXe> carList)
	{
		int shown = 0;
		int count = carList.Count;
		for (int i = 0; i < this.pageMark.Count; i++)
		{
			NGUITools.SetActive(this.pageMark[i].gameObject, false);
			for (int j = 0; j < carList.Count; j++)
			{
				if (i == (int)carList[j].carName)
				{
					NGUITools.SetActive(this.pageMark[i].gameObject, true);
					float x = (shown - count * 0.5f) * 20f;
					Vector3 localPosition = this.pageMark[i].gameObject.transform.localPosition;
					localPosition.x = x;
					localPosition.y = 0f;
					this.pageMark[i].gameObject.transform.localPosition = localPosition;
					shown++;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Empties every slider so Process animates the gauges up from zero on first display.
	/// </summary>
	private void Start()
	{
		for (int i = 0; i < this.tuneGaugeBar.Length; i++)
		{
			this.nextSlider[i].sliderValue = 0f;
			this.slider[i].sliderValue = 0f;
		}
	}

	private void Update()
	{
		// Runs the handler of the current phase; Create and Init move the phase from Init to
		// Process.
		this.phaseProc[(int)this.phase]();
		// Button state is reapplied every frame, so whatever other methods enable or disable here
		// is overwritten on the next frame by one of these three branches.
		if (this.isViewUpgradeBoard)
		{
			NGUITools.SetActive(this.ShareFacbookButton.gameObject, false);
			NGUITools.SetActive(this.inventoryButton.gameObject, false);
			this.mainMenu.EnableMenuButtons(false);
		}
		else if (this.isViewScreenShot)
		{
			this.EnableFunctionButtons(false);
			this.mainMenu.EnableMenuButtons(false);
		}
		else
		{
			this.EnableFunctionButtons(true);
			this.mainMenu.EnableMenuButtons(true);
		}
		// A swipe counts only while the arrows are shown, car moves are allowed, the first touch
		// is moving and it lies inside the slider rectangle.
		if (NGUITools.GetActive(this.leftArrowButton.gameObject) && this.m_bPossibleCarMove && Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved && this.CheckPositionInSliderRect(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0f))
		{
			// Horizontal movement of this frame scaled by 1/20; a leftward swipe gives a negative
			// value and calls OnRightArrow, a rightward one OnLeftArrow.
			float swipe = Input.GetTouch(0).deltaPosition.x / 20f;
			if (swipe < -this.m_TouchStdValue)
			{
				this.OnRightArrow();
			}
			else if (this.m_TouchStdValue < swipe)
			{
				this.OnLeftArrow();
			}
		}
	}

	/// <summary>
	/// Entry point of the screen; only sets the phase to Init so that the next Update performs the
	/// setup.
	/// </summary>
	public override void Create()
	{
		this.SetVoiceSound();
		this.phase = PhienTP.LoaiPhine.Init;
	}

	/// <summary>
	/// One-time setup run from the Init phase. It switches the phase to Process first, then loads
	/// favourites and opens the owned tab on the car the player rides.
	/// </summary>
	public override void Init()
	{
		this.phase = PhienTP.LoaiPhine.Process;
		this.m_ThongTinXeCSDL = ThongTinXeQuanLy.instance.carInfo;
		for (int i = 0; i < this.m_ThongTinXeCSDL.GetThongTinXeSize(); i++)
		{
			// Favourite flags are stored in PlayerPrefs under the car name string; 1 means
			// favourite and a missing key reads as 0, so false.
			int stored = PlayerPrefs.GetInt(this.m_ThongTinXeCSDL[i].carName.ToString(), 0);
			this.m_ThongTinXeCSDL[i].favorite = (stored == 1);
		}
		this.m_CarTabProcessor.ReInit(this.m_ThongTinXeCSDL);
		this.FavoriteCheckBox();
		this.m_TabButtons[0].isChecked = true;
		this.m_premiumMent.gameObject.SetActiveRecursively(false);
		this.m_LeftTouchMent.gameObject.SetActiveRecursively(false);
		// firstTime is true so the owned tab is rebuilt even when the tab processor already
		// reports that tab as current.
		this.ChangeNhinXeScreenList(XeTabQuanLy.LoaiTab.Tab_Have, true, CBQuanLy.instance.rideCar);
	}

	/// <summary>
	/// MoveTowards with Time.deltaTime as the step moves a slider by at most 1 per second, so an
	/// empty-to-full bar takes one second. Each preview slider waits until its current slider
	/// matches its target, so the two bars fill one after the other.
	/// </summary>
	public override void Process()
	{
		for (int i = 0; i < this.tuneGaugeBar.Length; i++)
		{
			this.slider[i].sliderValue = Mathf.MoveTowards(this.slider[i].sliderValue, this.tuneGaugeBar[i], Time.deltaTime);
			if (Mathf.Approximately(this.slider[i].sliderValue, this.tuneGaugeBar[i]))
			{
				this.nextSlider[i].sliderValue = Mathf.MoveTowards(this.nextSlider[i].sliderValue, this.nextGaugeBar[i], Time.deltaTime);
			}
		}
		if (this.isClassUp)
		{
			this.showParticle += Time.deltaTime;
			if (this.showParticle > 0.5f)
			{
				this.showParticle = 0f;
				// Each firework is parented to this screen and then, when a GameObject tagged
				// Popup2 exists, moved under it with its local transform reset.
				GameObject firework = UnityEngine.Object.Instantiate(Resources.Load("UI/Mini/FireworkUpClass")) as GameObject;
				CommonHelper.SetParent(firework, base.gameObject);
				firework.transform.localPosition = new Vector3(0f, 0f, -655f);
				GameObject popup2 = GameObject.FindGameObjectWithTag("Popup2");
				if (popup2 != null)
				{
					firework.transform.parent = popup2.transform;
					firework.transform.localPosition = new Vector3(0f, 0f, 0f);
					firework.transform.localRotation = Quaternion.identity;
					firework.transform.localScale = Vector3.one;
				}
				this.showParticleCount++;
			}
			// After the third firework the class-up effect ends and both counters return to 0 for
			// the next class-up.
			if (this.showParticleCount >= 3)
			{
				this.isClassUp = false;
				this.showParticle = 0f;
				this.showParticleCount = 0;
			}
		}
	}

	public override void Clear()
	{
	}

	public override void Release()
	{
	}

	private void SetVoiceSound()
	{
	}

	public void PlayChoiceVoice(ThongTinXe carInfo)
	{
	}

	public void PlayEquipVoice(ThongTinXe carInfo)
	{
	}

	/// <summary>
	/// Pushes trophy and tire counts from CBQuanLy.instance into the money and tire displays; the
	/// tire board is updated only while it is active.
	/// </summary>
	public override void ReFresh()
	{
		if (this.moneyInfo != null)
		{
			this.moneyInfo.myTrophy = CBQuanLy.instance.myTrophy;
		}
		if (this.tireBoard != null && NGUITools.GetActive(this.tireBoard.gameObject))
		{
			this.tireBoard.tireCount = CBQuanLy.instance.tireCount;
		}
		this.SetTireCount(CBQuanLy.instance.tireCount);
	}

	/// <summary>
	/// Shows or hides the screen. Either way the tire board and rank view are hidden, the car view
	/// follows flag and the boards return to their resting positions; when showing, the display
	/// resets to the ridden car and its stats.
	/// </summary>
	public override void Visible(bool flag)
	{
		base.Visible(flag);
		NGUITools.SetActive(this.tireBoard.gameObject, false);
		NGUITools.SetActive(this.viewPortRank.gameObject, false);
		NGUITools.SetActive(this.viewPortCar.gameObject, flag);
		this.viewPortCar.Init(NhinXeScreen.CheDoNhin.MyCarRoom);
		this.moneyInfo.Init(flag);
		this.moneyInfo.myMoney = CBQuanLy.instance.myMoney;
		this.moneyInfo.myTrophy = CBQuanLy.instance.myTrophy;
		this.mainMenu.VisibleOptionButton(false);
		if (flag)
		{
			this.SetTabButtonState(true);
			this.isViewUpgradeBoard = false;
			this.isViewScreenShot = false;
			this.VisibleHelpArrow();
			this.EnableButtons(true);
			NGUITools.SetActive(this.inviteButton.gameObject, false);
			NGUITools.SetActive(this.buyButton.gameObject, false);
			this.SetTireCount(CBQuanLy.instance.tireCount);
			// Browsing always restarts from the ridden car, so a car looked at before leaving is
			// not kept.
			CBQuanLy.instance.carName = CBQuanLy.instance.rideCar;
			ThongTinXe thongTinXe = ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.rideCar);
			// The player model is switched to the shown car before the gauge and label code below
			// reads NguoiChoi.instance data.
			NguoiChoi.instance.ChangePlayerModel(thongTinXe.carName, thongTinXe.classType);
			this.viewPortCar.Init(NhinXeScreen.CheDoNhin.MyCarRoom);
			this.viewPortCar.VisibleCar(thongTinXe.carName, true);
			this.CheckTune(thongTinXe.carName);
			this.SetThongTinXeUI(thongTinXe, false);
			this.InitGaugeBar(ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.carName));
			this.m_bPossibleCarMove = true;
			NGUITools.SetActive(this.leftArrowButton.gameObject, true);
			NGUITools.SetActive(this.rightArrowButton.gameObject, true);
			NGUITools.SetActive(this.nameBoard, true);
			// Sliders are zeroed after the gauge targets are set so Process animates them up from
			// empty.
			for (int i = 0; i < this.tuneGaugeBar.Length; i++)
			{
				this.nextSlider[i].sliderValue = 0f;
				this.slider[i].sliderValue = 0f;
			}
			this.CheckNewMark();
		}
		else
		{
			CBQuanLy.instance.carName = CBQuanLy.instance.rideCar;
			this.EnableButtons(true);
		}
		NGUITools.SetActive(this.screenShotBoard, false);
		NGUITools.SetActive(this.inventoryBoard, false);
		this.upgradeBoard.transform.localPosition = this.baseUpgradeBoardPos;
		this.carBoard.transform.localPosition = this.baseCarBoardPos;
		this.viewPortCar.viewPortPos[2].localPosition = this.baseViewPortTopPos;
		// Called directly, without a tween, to put the browse buttons, page marks and upgrade mode
		// into their normal state.
		this.OnFinishMove();
	}

	public void LoadProfileImage(string url)
	{
	}

	private void CheckNewMark()
	{
	}

	/// <summary>
	/// Only hides the help arrows once isFirstArrow is 1; showing them is done in OnExitTune.
	/// </summary>
	private void VisibleHelpArrow()
	{
		if (CBQuanLy.instance.isFirstArrow == 1)
		{
			foreach (GameObject go in this.arrowMent)
			{
				NGUITools.SetActive(go, false);
			}
		}
	}

	private void CarListCompleteServer()
	{
		Debug.Log("[CarListCompleteServer]");
	}

	private void CarListRecvFailServer()
	{
		Debug.Log("[CarListRecvFailServer]");
	}

	/// <summary>
	/// Writes the start button label only when the count changed, e.g. 5 gives "x5", and caches the
	/// count.
	/// </summary>
	private void SetTireCount(long tireCount)
	{
		if (this._tireCount != tireCount)
		{
			UILabel label = this.local.GetLabel("GameStartTireCount");
			if (label != null)
			{
				label.text = "x" + tireCount.ToString();
			}
			this._tireCount = tireCount;
		}
	}

	/// <summary>
	/// Sale banner for cars not owned: with isSale set, only an unowned class A car gets the banner
	/// with fixed figures 25, 2 and 15 and the lock message; other cars leave saleMark as it was.
	/// </summary>
	private void SetSaleNotHaveCar(ThongTinXe info)
	{
		if (this.isSale)
		{
			if (!info.haveCar && info.classType == CBQuanLy.CapDoXe.A)
			{
				NGUITools.SetActive(this.saleMark, true);
				this.SetSaleNumber(25);
				this.orignalPrice.SetNumericSprite(2);
				this.salePrice.SetNumericSprite(15);
				NGUITools.SetActive(this.priceMillion, true);
				NGUITools.SetActive(this.priceThousand, true);
				UILabel label = this.local.GetLabel("Sale_Label");
				if (label != null)
				{
					label.text = Localization.instance.Get("CarSaleLockMessage");
				}
			}
		}
		else
		{
			NGUITools.SetActive(this.saleMark, false);
		}
	}

	/// <summary>
	/// Sale banner for owned cars at max tune, called from CheckTune. Class C and S hide it; B
	/// shows 25, 2 and 15 with both price units; A shows 33, 6 and 4 with the million unit only.
	/// Each branch returns after filling the banner.
	/// </summary>
	private void SetSale(ThongTinXe info)
	{
		if (this.isSale)
		{
			NGUITools.SetActive(this.saleMark, true);
			if (info.classType == CBQuanLy.CapDoXe.C || info.classType == CBQuanLy.CapDoXe.S)
			{
				NGUITools.SetActive(this.saleMark, false);
			}
			if (info.classType == CBQuanLy.CapDoXe.B)
			{
				this.SetSaleNumber(25);
				this.orignalPrice.SetNumericSprite(2);
				this.salePrice.SetNumericSprite(15);
				NGUITools.SetActive(this.priceMillion, true);
				NGUITools.SetActive(this.priceThousand, true);
				UILabel label = this.local.GetLabel("Sale_Label");
				if (label != null)
				{
					label.text = Localization.instance.Get("CarSaleUnlockMessage");
				}
				return;
			}
			if (info.classType == CBQuanLy.CapDoXe.A)
			{
				this.SetSaleNumber(33);
				this.orignalPrice.SetNumericSprite(6);
				this.salePrice.SetNumericSprite(4);
				NGUITools.SetActive(this.priceMillion, true);
				NGUITools.SetActive(this.priceThousand, false);
				UILabel label = this.local.GetLabel("Sale_Label");
				if (label != null)
				{
					label.text = Localization.instance.Get("CarSaleUnlockMessage");
				}
				return;
			}
		}
		else
		{
			NGUITools.SetActive(this.saleMark, false);
		}
	}

	private void SetSaleNumber(int num)
	{
		if (this.saleNumber != null)
		{
			this.saleNumber.SetNumericSprite(num);
		}
	}

	/// <summary>
	/// True only for an owned car below class S whose three stats all equal maxTuneLevel;
	/// OnUpgradeCarComplete uses it to close the tune board once the last level is bought.
	/// </summary>
	private bool CheckMaxTune(CBQuanLy.LoaiXe carName)
	{
		ThongTinXe thongTinXe = ThongTinXeQuanLy.instance.GetThongTinXe(carName);
		if (thongTinXe != null)
		{
			if (!thongTinXe.haveCar)
			{
				return false;
			}
			if (thongTinXe.classType == CBQuanLy.CapDoXe.S)
			{
				return false;
			}
			if (thongTinXe.accel == this.maxTuneLevel && thongTinXe.speed == this.maxTuneLevel && thongTinXe.oil == this.maxTuneLevel)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Sets the three max badges and the upgrade button mode for a car. With all stats at 9, an S
	/// car shows the max message and a disabled button; other classes switch to class-up mode and
	/// show the four parts of the next class. Otherwise the button tunes and the part slots are
	/// hidden.
	/// </summary>
	public void CheckTune(CBQuanLy.LoaiXe carName)
	{
		ThongTinXe thongTinXe = ThongTinXeQuanLy.instance.GetThongTinXe(carName);
		if (thongTinXe != null)
		{
			if (thongTinXe.accel == this.maxTuneLevel)
			{
				this.tuneMax[0].Visible(true);
			}
			else
			{
				this.tuneMax[0].Visible(false);
			}
			if (thongTinXe.speed == this.maxTuneLevel)
			{
				this.tuneMax[1].Visible(true);
			}
			else
			{
				this.tuneMax[1].Visible(false);
			}
			if (thongTinXe.oil == this.maxTuneLevel)
			{
				this.tuneMax[2].Visible(true);
			}
			else
			{
				this.tuneMax[2].Visible(false);
			}
			if (thongTinXe.accel == this.maxTuneLevel && thongTinXe.speed == this.maxTuneLevel && thongTinXe.oil == this.maxTuneLevel)
			{
				// SetSale runs only when all three stats are maxed; the non-max branch hides the
				// banner instead.
				this.SetSale(thongTinXe);
				if (thongTinXe.classType == CBQuanLy.CapDoXe.S)
				{
					this.upgradeButton.isEnabled = false;
					this.local.SetLocalize("Upgrade_Label", "MaxUpgrade", new object[0]);
					this.upgradeParts[0].alpha = 0f;
					this.upgradeParts[1].alpha = 0f;
					this.upgradeParts[2].alpha = 0f;
					this.upgradeParts[3].alpha = 0f;
					this.upgradePartsCount[0].alpha = 0f;
					this.upgradePartsCount[1].alpha = 0f;
					this.upgradePartsCount[2].alpha = 0f;
					this.upgradePartsCount[3].alpha = 0f;
				}
				else
				{
					this.upgradeButton.isEnabled = true;
					int upgradeCost = CBQuanLy.instance.GetUpgradeCost(thongTinXe.classType);
					Debug.Log("Cost : " + upgradeCost + "ClassType : " + thongTinXe.classType);
					UILabel label = this.local.GetLabel("Upgrade_Label");
					label.text = Localization.instance.Get("UpClass_Title");
					// From here OnUpgrade treats the upgrade button as class-up instead of opening
					// the tune board.
					this.funcButton = HamNut.LenDoi;
					this.upgradePartsCount[0].alpha = 1f;
					this.upgradePartsCount[1].alpha = 1f;
					this.upgradePartsCount[2].alpha = 1f;
					this.upgradePartsCount[3].alpha = 1f;
					// Part sets are one class up: a class A car shows the _S parts, B the _A parts
					// and C the _B parts. Each slot shows "xN" at full colour when the inventory
					// holds more than zero, otherwise "x0" dimmed to 0.2 grey.
					if (thongTinXe.classType == CBQuanLy.CapDoXe.A)
					{
						this.upgradeParts[0].spriteName = "car_body_S";
						this.upgradeParts[1].spriteName = "car_engine_S";
						this.upgradeParts[2].spriteName = "car_tire_S";
						this.upgradeParts[3].spriteName = "car_chassis_S";
						// ContainsKey is checked first, and && short-circuits, so the indexer
						// never runs on a missing key.
						if (EGHttpResponseXedien.instance.m_Inventory.ContainsKey("car_body_S") && EGHttpResponseXedien.instance.m_Inventory["car_body_S"].m_iQuanlity > 0)
						{
							this.upgradeParts[0].color = new Color(1f, 1f, 1f, 1f);
							this.upgradePartsCount[0].text = "x" + EGHttpResponseXedien.instance.m_Inventory["car_body_S"].m_iQuanlity.ToString();
						}
						else
						{
							this.upgradePartsCount[0].text = "x0";
							this.upgradeParts[0].color = new Color(0.2f, 0.2f, 0.2f, 1f);
						}
						if (EGHttpResponseXedien.instance.m_Inventory.ContainsKey("car_engine_S") && EGHttpResponseXedien.instance.m_Inventory["car_engine_S"].m_iQuanlity > 0)
						{
							this.upgradePartsCount[1].text = "x" + EGHttpResponseXedien.instance.m_Inventory["car_engine_S"].m_iQuanlity.ToString();
							this.upgradeParts[1].color = new Color(1f, 1f, 1f, 1f);
						}
						else
						{
							this.upgradePartsCount[1].text = "x0";
							this.upgradeParts[1].color = new Color(0.2f, 0.2f, 0.2f, 1f);
						}
						if (EGHttpResponseXedien.instance.m_Inventory.ContainsKey("car_tire_S") && EGHttpResponseXedien.instance.m_Inventory["car_tire_S"].m_iQuanlity > 0)
						{
							this.upgradePartsCount[2].text = "x" + EGHttpResponseXedien.instance.m_Inventory["car_tire_S"].m_iQuanlity.ToString();
							this.upgradeParts[2].color = new Color(1f, 1f, 1f, 1f);
						}
						else
						{
							this.upgradePartsCount[2].text = "x0";
							this.upgradeParts[2].color = new Color(0.2f, 0.2f, 0.2f, 1f);
						}
						if (EGHttpResponseXedien.instance.m_Inventory.ContainsKey("car_chassis_S") && EGHttpResponseXedien.instance.m_Inventory["car_chassis_S"].m_iQuanlity > 0)
						{
							this.upgradePartsCount[3].text = "x" + EGHttpResponseXedien.instance.m_Inventory["car_chassis_S"].m_iQuanlity.ToString();
							this.upgradeParts[3].color = new Color(1f, 1f, 1f, 1f);
						}
						else
						{
							this.upgradePartsCount[3].text = "x0";
							this.upgradeParts[3].color = new Color(0.2f, 0.2f, 0.2f, 1f);
						}
					}
					else if (thongTinXe.classType == CBQuanLy.CapDoXe.B)
					{
						this.upgradeParts[0].spriteName = "car_body_A";
						this.upgradeParts[1].spriteName = "car_engine_A";
						this.upgradeParts[2].spriteName = "car_tire_A";
						this.upgradeParts[3].spriteName = "car_chassis_A";
						if (EGHttpResponseXedien.instance.m_Inventory.ContainsKey("car_body_A") && EGHttpResponseXedien.instance.m_Inventory["car_body_A"].m_iQuanlity > 0)
						{
							this.upgradeParts[0].color = new Color(1f, 1f, 1f, 1f);
							this.upgradePartsCount[0].text = "x" + EGHttpResponseXedien.instance.m_Inventory["car_body_A"].m_iQuanlity.ToString();
						}
						else
						{
							this.upgradePartsCount[0].text = "x0";
							this.upgradeParts[0].color = new Color(0.2f, 0.2f, 0.2f, 1f);
						}
						if (EGHttpResponseXedien.instance.m_Inventory.ContainsKey("car_engine_A") && EGHttpResponseXedien.instance.m_Inventory["car_engine_A"].m_iQuanlity > 0)
						{
							this.upgradePartsCount[1].text = "x" + EGHttpResponseXedien.instance.m_Inventory["car_engine_A"].m_iQuanlity.ToString();
							this.upgradeParts[1].color = new Color(1f, 1f, 1f, 1f);
						}
						else
						{
							this.upgradePartsCount[1].text = "x0";
							this.upgradeParts[1].color = new Color(0.2f, 0.2f, 0.2f, 1f);
						}
						if (EGHttpResponseXedien.instance.m_Inventory.ContainsKey("car_tire_A") && EGHttpResponseXedien.instance.m_Inventory["car_tire_A"].m_iQuanlity > 0)
						{
							this.upgradePartsCount[2].text = "x" + EGHttpResponseXedien.instance.m_Inventory["car_tire_A"].m_iQuanlity.ToString();
							this.upgradeParts[2].color = new Color(1f, 1f, 1f, 1f);
						}
						else
						{
							this.upgradePartsCount[2].text = "x0";
							this.upgradeParts[2].color = new Color(0.2f, 0.2f, 0.2f, 1f);
						}
						if (EGHttpResponseXedien.instance.m_Inventory.ContainsKey("car_chassis_A") && EGHttpResponseXedien.instance.m_Inventory["car_chassis_A"].m_iQuanlity > 0)
						{
							this.upgradePartsCount[3].text = "x" + EGHttpResponseXedien.instance.m_Inventory["car_chassis_A"].m_iQuanlity.ToString();
							this.upgradeParts[3].color = new Color(1f, 1f, 1f, 1f);
						}
						else
						{
							this.upgradePartsCount[3].text = "x0";
							this.upgradeParts[3].color = new Color(0.2f, 0.2f, 0.2f, 1f);
						}
					}
					else if (thongTinXe.classType == CBQuanLy.CapDoXe.C)
					{
						this.upgradeParts[0].spriteName = "car_body_B";
						this.upgradeParts[1].spriteName = "car_engine_B";
						this.upgradeParts[2].spriteName = "car_tire_B";
						this.upgradeParts[3].spriteName = "car_chassis_B";
						if (EGHttpResponseXedien.instance.m_Inventory.ContainsKey("car_body_B") && EGHttpResponseXedien.instance.m_Inventory["car_body_B"].m_iQuanlity > 0)
						{
							this.upgradeParts[0].color = new Color(1f, 1f, 1f, 1f);
							this.upgradePartsCount[0].text = "x" + EGHttpResponseXedien.instance.m_Inventory["car_body_B"].m_iQuanlity.ToString();
						}
						else
						{
							this.upgradePartsCount[0].text = "x0";
							this.upgradeParts[0].color = new Color(0.2f, 0.2f, 0.2f, 1f);
						}
						if (EGHttpResponseXedien.instance.m_Inventory.ContainsKey("car_engine_B") && EGHttpResponseXedien.instance.m_Inventory["car_engine_B"].m_iQuanlity > 0)
						{
							this.upgradePartsCount[1].text = "x" + EGHttpResponseXedien.instance.m_Inventory["car_engine_B"].m_iQuanlity.ToString();
							this.upgradeParts[1].color = new Color(1f, 1f, 1f, 1f);
						}
						else
						{
							this.upgradePartsCount[1].text = "x0";
							this.upgradeParts[1].color = new Color(0.2f, 0.2f, 0.2f, 1f);
						}
						if (EGHttpResponseXedien.instance.m_Inventory.ContainsKey("car_tire_B") && EGHttpResponseXedien.instance.m_Inventory["car_tire_B"].m_iQuanlity > 0)
						{
							this.upgradePartsCount[2].text = "x" + EGHttpResponseXedien.instance.m_Inventory["car_tire_B"].m_iQuanlity.ToString();
							this.upgradeParts[2].color = new Color(1f, 1f, 1f, 1f);
						}
						else
						{
							this.upgradePartsCount[2].text = "x0";
							this.upgradeParts[2].color = new Color(0.2f, 0.2f, 0.2f, 1f);
						}
						if (EGHttpResponseXedien.instance.m_Inventory.ContainsKey("car_chassis_B") && EGHttpResponseXedien.instance.m_Inventory["car_chassis_B"].m_iQuanlity > 0)
						{
							this.upgradePartsCount[3].text = "x" + EGHttpResponseXedien.instance.m_Inventory["car_chassis_B"].m_iQuanlity.ToString();
							this.upgradeParts[3].color = new Color(1f, 1f, 1f, 1f);
						}
						else
						{
							this.upgradePartsCount[3].text = "x0";
							this.upgradeParts[3].color = new Color(0.2f, 0.2f, 0.2f, 1f);
						}
					}
				}
			}
			else
			{
				NGUITools.SetActive(this.saleMark, false);
				this.upgradeButton.isEnabled = true;
				this.local.SetColor("Upgrade_Label", new Color(1f, 1f, 1f, 1f));
				this.local.SetLocalize("Upgrade_Label", "Upgrade_Title", new object[0]);
				// Normal tune mode: the button opens the tune board and all part slots and counts
				// are made invisible.
				this.funcButton = HamNut.NangCap;
				this.upgradeParts[0].alpha = 0f;
				this.upgradeParts[1].alpha = 0f;
				this.upgradeParts[2].alpha = 0f;
				this.upgradeParts[3].alpha = 0f;
				this.upgradePartsCount[0].alpha = 0f;
				this.upgradePartsCount[1].alpha = 0f;
				this.upgradePartsCount[2].alpha = 0f;
				this.upgradePartsCount[3].alpha = 0f;
			}
		}
	}

	/// <summary>
	/// Closes the tune board: shows the touch hint and first-time arrows, tweens the boards and
	/// viewport back to their resting positions over 0.5 seconds and resets the gauges.
	/// OnFinishMove runs when the viewport tween finishes.
	/// </summary>
	private void OnExitTune()
	{
		this.TouchHelpMentVisible(true);
		if (CBQuanLy.instance.isFirstArrow == 0)
		{
			foreach (GameObject go in this.arrowMent)
			{
				NGUITools.SetActive(go, true);
			}
		}
		TweenPosition boardTween = TweenPosition.Begin(this.upgradeBoard, 0.5f, this.baseUpgradeBoardPos);
		boardTween.method = UITweener.Method.EaseInOut;
		TweenPosition carBoardTween = TweenPosition.Begin(this.carBoard, 0.5f, this.baseCarBoardPos);
		carBoardTween.method = UITweener.Method.EaseInOut;
		GameObject viewPortTop = this.viewPortCar.viewPortPos[2].gameObject;
		TweenPosition viewPortTween = TweenPosition.Begin(viewPortTop, 0.5f, this.baseViewPortTopPos);
		viewPortTween.method = UITweener.Method.EaseInOut;
		viewPortTween.eventReceiver = base.gameObject;
		// The finish callback is named by string, so OnFinishMove must keep this name.
		viewPortTween.callWhenFinished = "OnFinishMove";
		this.InitGaugeBar(ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.carName));
		this.isViewUpgradeBoard = false;
		this.mainMenu.EnableMenuButtons(true);
	}

	/// <summary>
	/// Restores the browse layout after a board closes or the screen is shown: reevaluates the
	/// upgrade mode, refreshes page marks for the current tab and shows the arrows, share and
	/// inventory buttons.
	/// </summary>
	private void OnFinishMove()
	{
		this.CheckTune(CBQuanLy.instance.carName);
		List<ThongTinXe> currentLoaiTabCarList = this.m_CarTabProcessor.GetCurrentLoaiTabCarList();
		NGUITools.SetActive(this.pageBoard, true);
		this.UpdatePageMark(currentLoaiTabCarList);
		NGUITools.SetActive(this.nameBoard, true);
		NGUITools.SetActive(this.upgradeBoard, false);
		NGUITools.SetActive(this.leftArrowButton.gameObject, true);
		NGUITools.SetActive(this.rightArrowButton.gameObject, true);
		NGUITools.SetActive(this.ShareFacbookButton.gameObject, true);
		NGUITools.SetActive(this.inventoryButton.gameObject, true);
		// Visible also calls this method; tab buttons are re-enabled only when the tune board is
		// not open.
		if (!this.isViewUpgradeBoard)
		{
			this.SetTabButtonState(true);
		}
	}

	/// <summary>
	/// Starting a race needs at least one tire; with none, a yes/no dialog offers to buy tires
	/// through OnBuyTireOk.
	/// </summary>
	private void OnGameStart()
	{
		if (CBQuanLy.instance.tireCount > 0L)
		{
			this.ResetCarMoveUIAll();
			this.viewPortCar.OnStart();
		}
		else
		{
			// The dialog receives the callback as a method name on this GameObject, so OnBuyTireOk
			// must keep that name.
			BangQC.Create(BangQC.LoaiBang.YesNo, base.gameObject, "OnBuyTireOk", string.Empty, "TireEmtpy", new object[0]);
		}
	}

	private void OnBuyTireOk()
	{
		MuaLopScreen.Create(base.gameObject);
	}

	/// <summary>
	/// Finish callback of the opening tween. Buttons are re-enabled but the upgrade button stays
	/// disabled while the board is open, and the board labels are filled for the shown car.
	/// </summary>
	private void OnFinishMoveUpgradeBoard()
	{
		Debug.Log("OnFinishMoveUpgradeBoard");
		this.EnableButtons(true);
		this.upgradeButton.isEnabled = false;
		if (this.isViewUpgradeBoard)
		{
			this.mainMenu.EnableMenuButtons(false);
		}
		ThongTinXe thongTinXe = ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.carName);
		this.InitUpgradeInfo(thongTinXe);
	}

	/// <summary>
	/// Handles the upgrade button. In NangCap mode it opens the tune board with a 0.5 second slide
	/// and sets the preview bars; in LenDoi mode it checks the four next-class parts and asks to
	/// confirm the class-up or offers the store.
	/// </summary>
	private void OnUpgrade()
	{
		this.TouchHelpMentVisible(false);
		this.SetTabButtonState(false);
		this.local.SetLabelActive("Mission_Label", false);
		foreach (GameObject go in this.arrowMent)
		{
			NGUITools.SetActive(go, false);
		}
		if (this.funcButton == HamNut.NangCap)
		{
			NGUITools.SetActive(this.pageBoard, false);
			NGUITools.SetActive(this.nameBoard, false);
			NGUITools.SetActive(this.upgradeBoard, true);
			NGUITools.SetActive(this.leftArrowButton.gameObject, false);
			NGUITools.SetActive(this.rightArrowButton.gameObject, false);
			this.upgradeBoard.transform.localPosition = this.baseUpgradeBoardPos;
			TweenPosition boardTween = TweenPosition.Begin(this.upgradeBoard, 0.5f, new Vector3(0f, 0f, 0f));
			boardTween.method = UITweener.Method.EaseInOut;
			boardTween.eventReceiver = base.gameObject;
			boardTween.callWhenFinished = "OnFinishMoveUpgradeBoard";
			this.carBoard.transform.localPosition = this.baseCarBoardPos;
			TweenPosition carBoardTween = TweenPosition.Begin(this.carBoard, 0.5f, new Vector3(240f, 26f, 0f));
			carBoardTween.method = UITweener.Method.EaseInOut;
			GameObject viewPortTop = this.viewPortCar.viewPortPos[2].gameObject;
			TweenPosition viewPortTween = TweenPosition.Begin(viewPortTop, 0.5f, new Vector3(-0.3f, 0.7576678f, 0f));
			viewPortTween.method = UITweener.Method.EaseInOut;
			ThongTinXe thongTinXe = ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.carName);
			NguoiChoi.instance.ChangePlayerModel(thongTinXe.carName, thongTinXe.classType);
			this.InitUpgradeInfo(thongTinXe);
			this.CheckTune(thongTinXe.carName);
			// false makes each preview bar start at the current level and grow toward the next
			// level in Process.
			this.OnAccelBar(false);
			this.OnSpeedBar(false);
			this.OnOilBar(false);
			// Buttons stay disabled during the slide; OnFinishMoveUpgradeBoard enables them again.
			this.EnableButtons(false);
			this.isViewUpgradeBoard = true;
		}
		else if (this.funcButton == HamNut.LenDoi)
		{
			ThongTinXe thongTinXe = ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.carName);
			if (thongTinXe.classType == CBQuanLy.CapDoXe.A)
			{
				// Each part must exist in the inventory and have a quantity other than 0; any
				// missing part opens the store dialog on the main menu and stops the class-up.
				if (!EGHttpResponseXedien.instance.m_Inventory.ContainsKey("car_body_S") || !EGHttpResponseXedien.instance.m_Inventory.ContainsKey("car_engine_S") || !EGHttpResponseXedien.instance.m_Inventory.ContainsKey("car_tire_S") || !EGHttpResponseXedien.instance.m_Inventory.ContainsKey("car_chassis_S") || EGHttpResponseXedien.instance.m_Inventory["car_body_S"].m_iQuanlity == 0 || EGHttpResponseXedien.instance.m_Inventory["car_engine_S"].m_iQuanlity == 0 || EGHttpResponseXedien.instance.m_Inventory["car_tire_S"].m_iQuanlity == 0 || EGHttpResponseXedien.instance.m_Inventory["car_chassis_S"].m_iQuanlity == 0)
				{
					BangQC.Create(BangQC.LoaiBang.YesNo, this.mainMenu.gameObject, "OnStoreButton", string.Empty, "ComponentEmpty", new object[0]);
					return;
				}
			}
			else if (thongTinXe.classType == CBQuanLy.CapDoXe.B)
			{
				if (!EGHttpResponseXedien.instance.m_Inventory.ContainsKey("car_body_A") || !EGHttpResponseXedien.instance.m_Inventory.ContainsKey("car_engine_A") || !EGHttpResponseXedien.instance.m_Inventory.ContainsKey("car_tire_A") || !EGHttpResponseXedien.instance.m_Inventory.ContainsKey("car_chassis_A") || EGHttpResponseXedien.instance.m_Inventory["car_body_A"].m_iQuanlity == 0 || EGHttpResponseXedien.instance.m_Inventory["car_engine_A"].m_iQuanlity == 0 || EGHttpResponseXedien.instance.m_Inventory["car_tire_A"].m_iQuanlity == 0 || EGHttpResponseXedien.instance.m_Inventory["car_chassis_A"].m_iQuanlity == 0)
				{
					BangQC.Create(BangQC.LoaiBang.YesNo, this.mainMenu.gameObject, "OnStoreButton", string.Empty, "ComponentEmpty", new object[0]);
					return;
				}
			}
			else if (thongTinXe.classType == CBQuanLy.CapDoXe.C && (!EGHttpResponseXedien.instance.m_Inventory.ContainsKey("car_body_B") || !EGHttpResponseXedien.instance.m_Inventory.ContainsKey("car_engine_B") || !EGHttpResponseXedien.instance.m_Inventory.ContainsKey("car_tire_B") || !EGHttpResponseXedien.instance.m_Inventory.ContainsKey("car_chassis_B") || EGHttpResponseXedien.instance.m_Inventory["car_body_B"].m_iQuanlity == 0 || EGHttpResponseXedien.instance.m_Inventory["car_engine_B"].m_iQuanlity == 0 || EGHttpResponseXedien.instance.m_Inventory["car_tire_B"].m_iQuanlity == 0 || EGHttpResponseXedien.instance.m_Inventory["car_chassis_B"].m_iQuanlity == 0))
			{
				BangQC.Create(BangQC.LoaiBang.YesNo, this.mainMenu.gameObject, "OnStoreButton", string.Empty, "ComponentEmpty", new object[0]);
				return;
			}
			// All parts present: confirmation calls OnUpgradeClassOk by name.
			BangQC.Create(BangQC.LoaiBang.YesNo, base.gameObject, "OnUpgradeClassOk", string.Empty, "UpClass_Dialog", new object[0]);
		}
	}

	private void OnInviteMenu()
	{
		this.mainMenu.VisibleMenu(this.mainMenu.currentMenu, CBQuanLy.Cuaso.MoiBanScreen);
	}

	/// <summary>
	/// Sends the class-up request. The request key is the car name and current class joined by "_",
	/// and the target is the class enum value one below the current one, sent as its name.
	/// </summary>
	private void OnUpgradeClassOk()
	{
		ThongTinXe thongTinXe = ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.carName);
		this.sendThongTinXe = thongTinXe;
		CBQuanLy.CapDoXe targetClass = thongTinXe.classType - 1;
		EGHttpRequestXedien.UpgradeCarClass(new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForUpgradeCarClass), thongTinXe.carName.ToString() + "_" + thongTinXe.classType.ToString(), targetClass.ToString());
	}

	private void UnlockBuyOk()
	{
	}

	/// <summary>
	/// Second step of buying: OnBuyBtn has already stored the car in sendThongTinXe. Records its
	/// cost and asks the server to combine the car's parts, keyed by carName_class.
	/// </summary>
	private void OnBuyCarOk()
	{
		this.paymentGold = this.sendThongTinXe.buyCost;
		EGHttpRequestXedien.CombineCarParts(new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForCombineCarParts), CBQuanLy.instance.carName.ToString() + "_" + ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.carName).classType.ToString());
	}

	/// <summary>
	/// Buying needs an inventory entry named carName_class_Part with a quantity of at least
	/// buyCost; e.g. buyCost 30 with 30 parts passes, 29 opens the store dialog. Both currency
	/// branches apply the same check and on success ask for confirmation, which calls OnBuyCarOk.
	/// </summary>
	private void OnBuyBtn()
	{
		this.sendThongTinXe = ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.carName);
		if (this.buyCarOrUnLock == HamNut.MuaXe)
		{
			if (this.sendThongTinXe.buyCostType == CBQuanLy.LoaiTien.Gold)
			{
				if (EGHttpResponseXedien.instance.m_Inventory.ContainsKey(CBQuanLy.instance.carName.ToString() + "_" + ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.carName).classType.ToString() + "_Part") && EGHttpResponseXedien.instance.m_Inventory[CBQuanLy.instance.carName.ToString() + "_" + ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.carName).classType.ToString() + "_Part"].m_iQuanlity >= (long)this.sendThongTinXe.buyCost)
				{
					StringBuilder stringBuilder = new StringBuilder();
					stringBuilder.Append("CarName_");
					stringBuilder.Append(this.sendThongTinXe.carName.ToString());
					string carNameText = Localization.instance.Get(stringBuilder.ToString());
					BangQC.Create(BangQC.LoaiBang.OkCancel, base.gameObject, "OnBuyCarOk", string.Empty, "BuyCar_Dialog", new object[]
					{
						carNameText
					});
				}
				else
				{
					BangQC.Create(BangQC.LoaiBang.YesNo, this.mainMenu.gameObject, "OnStoreButton", string.Empty, "PartEmpty", new object[0]);
				}
			}
			else if (EGHttpResponseXedien.instance.m_Inventory.ContainsKey(CBQuanLy.instance.carName.ToString() + "_" + ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.carName).classType.ToString() + "_Part") && EGHttpResponseXedien.instance.m_Inventory[CBQuanLy.instance.carName.ToString() + "_" + ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.carName).classType.ToString() + "_Part"].m_iQuanlity >= (long)this.sendThongTinXe.buyCost)
			{
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.Append("CarName_");
				stringBuilder.Append(this.sendThongTinXe.carName.ToString());
				string carNameText = Localization.instance.Get(stringBuilder.ToString());
				BangQC.Create(BangQC.LoaiBang.OkCancel, base.gameObject, "OnBuyCarOk", string.Empty, "BuyCar_Dialog", new object[]
				{
					carNameText
				});
			}
			else
			{
				BangQC.Create(BangQC.LoaiBang.YesNo, this.mainMenu.gameObject, "OnStoreButton", string.Empty, "PartEmpty", new object[0]);
			}
		}
	}

	private void UnlockCompleteServer()
	{
		Debug.Log("[NhaXeScreen::UnlockCompleteServer]");
	}

	/// <summary>
	/// Applies a class-up answered by the server: marks the car owned with its new sequence number,
	/// raises its class, removes the lock sprite if it is on display and rebuilds labels, badges
	/// and the 3D model.
	/// </summary>
	public void BuyClassUpCar(ThongTinXe carInfo, long carSeq, int[] missions)
	{
		carInfo.carSeq = carSeq;
		carInfo.haveCar = true;
		carInfo.ClassUp();
		if (CBQuanLy.instance.carName == carInfo.carName)
		{
			this.viewPortCar.VisibleLockSprite(false);
		}
		this.InitUpgradeInfo(carInfo);
		this.CheckTune(carInfo.carName);
		this.RecreateNhinXeScreen(carInfo);
		this.SetThongTinXeUI(carInfo, false);
	}

	/// <summary>
	/// Replaces the displayed model with one built from carInfo at the old model's local position,
	/// so the swap does not jump on screen, and makes it both the shown and the ridden car.
	/// </summary>
	private void RecreateNhinXeScreen(ThongTinXe carInfo)
	{
		Vector3 localPosition = this.viewPortCar.GetCar(this.viewPortCar.currentCarName).transform.localPosition;
		this.viewPortCar.VisibleCar(false);
		this.viewPortCar.CreateCar(carInfo);
		NguoiChoi.instance.ChangePlayerModel(carInfo.carName, carInfo.classType);
		this.viewPortCar.GetCar(carInfo.carName).transform.localPosition = localPosition;
		this.viewPortCar.VisibleCar(carInfo.carName, true);
		CBQuanLy.instance.carName = carInfo.carName;
		CBQuanLy.instance.rideCar = carInfo.carName;
	}

	private void UnlockBuyCompleteServer()
	{
		Debug.Log("[MycarHouseMain::UnlockBuyCompleteServer]");
	}

	/// <summary>
	/// After a purchase, tries to switch to the owned tab focused on the bought car.
	/// ChangeNhinXeScreenList returns false when that tab is already current, so the model and
	/// labels are then rebuilt in place and fireworks start.
	/// </summary>
	public void OnBuyCarComplete()
	{
		this.m_CarTabProcessor.ReInit(this.m_ThongTinXeCSDL);
		bool rebuilt = this.ChangeNhinXeScreenList(XeTabQuanLy.LoaiTab.Tab_Have, false, this.sendThongTinXe.carName);
		if (!rebuilt)
		{
			this.InitUpgradeInfo(this.sendThongTinXe);
			this.CheckTune(this.sendThongTinXe.carName);
			Vector3 localPosition = this.viewPortCar.GetCar(this.sendThongTinXe.carName).transform.localPosition;
			this.viewPortCar.DestroyCar(this.sendThongTinXe.carName);
			this.viewPortCar.CreateCar(this.sendThongTinXe);
			NguoiChoi.instance.ChangePlayerModel(this.sendThongTinXe.carName, this.sendThongTinXe.classType);
			this.viewPortCar.GetCar(this.sendThongTinXe.carName).transform.localPosition = localPosition;
			this.viewPortCar.VisibleCar(this.sendThongTinXe.carName, true);
			this.SetThongTinXeUI(this.sendThongTinXe, false);
			this.isClassUp = true;
		}
		// The bought car becomes the ridden car in both cases, and the pending car is cleared.
		CBQuanLy.instance.rideCar = this.sendThongTinXe.carName;
		this.sendThongTinXe = null;
	}

	/// <summary>
	/// Rebuilds the current tab's cars after cars were gained. The shown car stays selected when it
	/// is in the list; with carName NONE the first car of the list is selected instead.
	/// </summary>
	public void OnOpenHopGetCar()
	{
		this.m_CarTabProcessor.ReInit(ThongTinXeQuanLy.instance.carInfo);
		List<ThongTinXe> currentLoaiTabCarList = this.m_CarTabProcessor.GetCurrentLoaiTabCarList();
		this.UpdatePageMark(currentLoaiTabCarList);
		this.viewPortCar.ClearCarList();
		CBQuanLy.LoaiXe carName = CBQuanLy.instance.carName;
		for (int i = 0; i < currentLoaiTabCarList.Count; i++)
		{
			ThongTinXe thongTinXe = currentLoaiTabCarList[i];
			this.viewPortCar.CreateCar(thongTinXe);
			if (carName == CBQuanLy.LoaiXe.NONE)
			{
				if (i == 0)
				{
					this.viewPortCar.VisibleCar(thongTinXe.carName, true);
					CBQuanLy.instance.carName = thongTinXe.carName;
					this.viewPortCar.ResetPosition(thongTinXe.carName);
				}
			}
			else if (thongTinXe.carName == carName)
			{
				this.viewPortCar.VisibleCar(thongTinXe.carName, true);
				CBQuanLy.instance.carName = thongTinXe.carName;
				this.viewPortCar.ResetPosition(thongTinXe.carName);
			}
		}
	}

	/// <summary>
	/// Applies a finished tune: refreshes badges, labels and gauges, then sets the preview bars so
	/// only the tuned stat animates from its new level toward the next while the others snap to
	/// their preview. Leaves the tune board when all stats are maxed.
	/// </summary>
	public void OnUpgradeCarComplete()
	{
		this.CheckTune(this.sendThongTinXe.carName);
		this.InitUpgradeInfo(this.sendThongTinXe);
		this.SetThongTinXeUI(this.sendThongTinXe, true);
		this.InitGaugeBar(ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.carName));
		this.OnAccelBar(this.sendTuneType != LoaiNangCap.Accel);
		this.OnSpeedBar(this.sendTuneType != LoaiNangCap.Speed);
		this.OnOilBar(this.sendTuneType != LoaiNangCap.Oil);
		this.upgradeButton.isEnabled = false;
		if (this.CheckMaxTune(this.sendThongTinXe.carName))
		{
			this.OnExitTune();
		}
		this.sendThongTinXe = null;
		this.paymentGold = 0L;
	}

	private void OnStartGotYaEventCar()
	{
		ThongTinXe thongTinXe = ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.carName);
		this.StartGotYaEventCar(thongTinXe);
	}

	public void StartGotYaEventCar(ThongTinXe carInfo)
	{
	}

	public void OnRetryGotYaResult()
	{
	}

	public void CloseGotYaResult()
	{
		this.possibleCarMove = true;
		NGUITools.SetActive(base.gameObject, true);
		this.RecreateNhinXeScreen(this.sendThongTinXe);
		this.SetThongTinXeUI(this.sendThongTinXe, false);
	}

	private void GotYa_EventCarCompleteServer()
	{
		this.Get_GotYaEventCar();
	}

	public void Get_GotYaEventCar()
	{
	}

	/// <summary>
	/// Fills the tune board: titles show level+1, or the MAX title at maxTuneLevel where the button
	/// is disabled and the cost reads "-----". Costs come from the tuning table by class and
	/// current level.
	/// </summary>
	private void InitUpgradeInfo(ThongTinXe info)
	{
		UILabel accLabel = this.local.GetLabel("upgradeAccLabel1");
		accLabel.text = string.Format(Localization.instance.Get("upgradeAccTitle"), info.accel + 1);
		UILabel speedLabel = this.local.GetLabel("upgradeSpeedLabel1");
		speedLabel.text = string.Format(Localization.instance.Get("upgradeSpeedTitle"), info.speed + 1);
		UILabel oilLabel = this.local.GetLabel("upgradeOilLabel1");
		oilLabel.text = string.Format(Localization.instance.Get("upgradeOilTitle"), info.oil + 1);
		if (info.accel >= this.maxTuneLevel)
		{
			this.tuneAccelButton.isEnabled = false;
			accLabel.text = Localization.instance.Get("upgradeAccTitleMAX");
			this.local.SetLabel("tuneAccelButtonLabel2", "-----", new object[0]);
		}
		else
		{
			this.tuneAccelButton.isEnabled = true;
			int accelTurningCost = ThongTinXeQuanLy.instance.tuningCost.GetTurningCost(info.classType).GetAccelTurningCost(info.accel);
			this.local.SetLabel("tuneAccelButtonLabel2", accelTurningCost.ToString(), new object[0]);
		}
		if (info.speed >= this.maxTuneLevel)
		{
			this.tuneSpeedButton.isEnabled = false;
			speedLabel.text = Localization.instance.Get("upgradeSpeedTitleMAX");
			this.local.SetLabel("tuneSpeedButtonLabel2", "-----", new object[0]);
		}
		else
		{
			this.tuneSpeedButton.isEnabled = true;
			int speedTurningCost = ThongTinXeQuanLy.instance.tuningCost.GetTurningCost(info.classType).GetSpeedTurningCost(info.speed);
			this.local.SetLabel("tuneSpeedButtonLabel2", speedTurningCost.ToString(), new object[0]);
		}
		if (info.oil >= this.maxTuneLevel)
		{
			this.tuneOilButton.isEnabled = false;
			oilLabel.text = Localization.instance.Get("upgradeOilTitleMAX");
			this.local.SetLabel("tuneOilButtonLabel2", "-----", new object[0]);
		}
		else
		{
			this.tuneOilButton.isEnabled = true;
			int oilTurningCost = ThongTinXeQuanLy.instance.tuningCost.GetTurningCost(info.classType).GetOilTurningCost(info.oil);
			this.local.SetLabel("tuneOilButtonLabel2", oilTurningCost.ToString(), new object[0]);
		}
		// The levels are written into the player data before the corrected values are read back,
		// so the figures below reflect the car's current levels.
		NguoiChoi.instance.addedData.accelerationLevelUp = info.accel;
		NguoiChoi.instance.addedData.speedLevelUp = info.speed;
		NguoiChoi.instance.addedData.oilmileageLevelUp = info.oil;
		float acceleration = NguoiChoi.instance.addedData.correctedEarlyAcceleration;
		float maxSpeed = NguoiChoi.instance.baseData.correctedMaxSpeed;
		float oilmileage = NguoiChoi.instance.addedData.correctedOilmileage;
		// Next-level figures are the current value plus one level's increment from
		// DuLieuXeNguoiChoi.
		float nextAcceleration = acceleration + DuLieuXeNguoiChoi.lvEarlyAcceleration;
		float nextMaxSpeed = maxSpeed + DuLieuXeNguoiChoi.lvSpeed;
		float nextOilmileage = oilmileage + DuLieuXeNguoiChoi.lvOilmileage;
		this.local.SetLabel("upgradeAccLabel2", "{0} Km/s", new object[]
		{
			acceleration.ToString()
		});
		this.local.SetLabel("upgradeAccLabel3", "{0} Km/s", new object[]
		{
			nextAcceleration.ToString()
		});
		this.local.SetLabel("upgradeSpeedLabel2", "{0} Km/h", new object[]
		{
			maxSpeed.ToString()
		});
		this.local.SetLabel("upgradeSpeedLabel3", "{0} Km/h", new object[]
		{
			nextMaxSpeed.ToString()
		});
		this.local.SetLabel("upgradeOilLabel2", "{0}", new object[]
		{
			oilmileage.ToString()
		});
		this.local.SetLabel("upgradeOilLabel3", "{0}", new object[]
		{
			nextOilmileage.ToString()
		});
	}

	/// <summary>
	/// Changes only buttons whose GameObject is active, so hidden buttons keep their enabled state
	/// for when they are shown again.
	/// </summary>
	private void EnableButtons(bool flag)
	{
		this.mainMenu.EnableMenuButtons(flag);
		this.mainMenu.returnButton.isEnabled = flag;
		if (NGUITools.GetActive(this.upgradeButton.gameObject))
		{
			this.upgradeButton.isEnabled = flag;
		}
		if (NGUITools.GetActive(this.buyButton.gameObject))
		{
			this.buyButton.isEnabled = flag;
		}
		if (NGUITools.GetActive(this.gameStartButton.gameObject))
		{
			this.gameStartButton.isEnabled = flag;
		}
		if (NGUITools.GetActive(this.tuneAccelButton.gameObject))
		{
			this.tuneAccelButton.isEnabled = flag;
		}
		if (NGUITools.GetActive(this.tuneSpeedButton.gameObject))
		{
			this.tuneSpeedButton.isEnabled = flag;
		}
		if (NGUITools.GetActive(this.tuneOilButton.gameObject))
		{
			this.tuneOilButton.isEnabled = flag;
		}
		if (NGUITools.GetActive(this.inviteButton.gameObject))
		{
			this.inviteButton.isEnabled = flag;
		}
	}

	private void OnLeftArrow()
	{
		this.LeftArrowDo(false);
	}

	/// <summary>
	/// Shows the touch hint at most four times in total, counted in PlayerPrefs: counts 0 to 3 show
	/// it and add one, from 4 on it stays hidden. false always hides it.
	/// </summary>
	private void TouchHelpMentVisible(bool bVisible)
	{
		int helpCount = PlayerPrefs.GetInt("TouchHelpCount", 0);
		if (bVisible)
		{
			if (helpCount < 4)
			{
				PlayerPrefs.SetInt("TouchHelpCount", PlayerPrefs.GetInt("TouchHelpCount", 0) + 1);
				this.m_LeftTouchMent.gameObject.SetActiveRecursively(true);
			}
			else
			{
				this.m_LeftTouchMent.gameObject.SetActiveRecursively(false);
			}
		}
		else
		{
			this.m_LeftTouchMent.gameObject.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Moves to the previous car when moves are allowed and no dialog or shop is open.
	/// ResetCarMoveUIAll locks further moves until something sets m_bPossibleCarMove again, such as
	/// EnableButton.
	/// </summary>
	private void LeftArrowDo(bool bTouch)
	{
		if (!this.CheckPossibleCarMove())
		{
			return;
		}
		this.ResetCarMoveUIAll();
		this.viewPortCar.MoveOutRightCar(CBQuanLy.instance.carName, base.gameObject);
		this.CheckFavoriteButtonEnable();
	}

	/// <summary>
	/// Moves to the next car; an arrow press (bTouch false) also counts toward the touch hint.
	/// </summary>
	private void RightArrowDo(bool bTouch)
	{
		if (!bTouch)
		{
			this.TouchHelpMentVisible(true);
		}
		if (!this.CheckPossibleCarMove())
		{
			return;
		}
		this.ResetCarMoveUIAll();
		this.viewPortCar.MoveOutLeftCar(CBQuanLy.instance.carName, base.gameObject);
		this.CheckFavoriteButtonEnable();
	}

	private void OnRightArrow()
	{
		this.RightArrowDo(false);
	}

	/// <summary>
	/// A car may move only when moves are allowed, no BangQC dialog is open and neither the gold
	/// nor the coin shop exists.
	/// </summary>
	private bool CheckPossibleCarMove()
	{
		return this.m_bPossibleCarMove && BangQC.GetCurrentBangQC() == null && MuaVangScreen.getThis == null && MuaXuScreen.getThis == null;
	}

	/// <summary>
	/// Locks car moves and marks the help arrows as seen for good by setting isFirstArrow to 1,
	/// then hides the arrows and the sale banner.
	/// </summary>
	private void ResetCarMoveUIAll()
	{
		this.m_bPossibleCarMove = false;
		CBQuanLy.instance.isFirstArrow = 1;
		this.VisibleHelpArrow();
		NGUITools.SetActive(this.saleMark, false);
		this.CheckNewMark();
	}

	public void OnBuyGold()
	{
		MuaVangScreen.Create(this.moneyInfo);
	}

	/// <summary>
	/// The coin shop needs a non-empty Facebook access token; without one, a dialog offers to
	/// connect through FacebookConnect.
	/// </summary>
	public void OnBuyCoin()
	{
		bool flag = false;
		if (FacebookAndroid.getAccessToken() != null && !FacebookAndroid.getAccessToken().Equals(string.Empty))
		{
			flag = true;
		}
		if (flag)
		{
			MuaVangScreen.ReleaseObject();
			MuaXuScreen.Create();
		}
		else
		{
			BangQC.Create(BangQC.LoaiBang.OkCancel, base.gameObject, "FacebookConnect", string.Empty, "Not_connect_facebook_warning", new object[0]);
		}
	}

	/// <summary>
	/// Returns to the home screen through the first BangDKChinh found in the scene, then starts the
	/// Facebook flow on the first NhinXepHang found.
	/// </summary>
	private void FacebookConnect()
	{
		((BangDKChinh)UnityEngine.Object.FindObjectOfType(typeof(BangDKChinh))).OnHome();
		Debug.Log("Facebook connect &&&");
		((NhinXepHang)UnityEngine.Object.FindObjectOfType(typeof(NhinXepHang))).OnFacebookButton();
	}

	private void OnBuyChest()
	{
		BangDKChinh.muaChestBoard.SetActiveRecursively(true);
	}

	/// <summary>
	/// Tunes acceleration by one level when the player's money covers the cost for the current
	/// level and the level is below maxTuneLevel; either failure shows the gold dialog. The request
	/// carries the new level and the stat index 0.
	/// </summary>
	private void OnUpgradeAccelButton()
	{
		ThongTinXe thongTinXe = ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.carName);
		int accelTurningCost = ThongTinXeQuanLy.instance.tuningCost.GetTurningCost(thongTinXe.classType).GetAccelTurningCost(thongTinXe.accel);
		if (CBQuanLy.instance.myMoney >= (long)accelTurningCost && thongTinXe.accel < this.maxTuneLevel)
		{
			this.sendThongTinXe = thongTinXe;
			this.sendTuneType = LoaiNangCap.Accel;
			this.paymentGold = (long)accelTurningCost;
			EGHttpRequestXedien.RequestUpgradeCar(thongTinXe.carName, thongTinXe.classType, thongTinXe.accel + 1, (int)this.sendTuneType);
		}
		else
		{
			BangQC.Create(BangQC.LoaiBang.YesNo, base.gameObject, "OnBuyGold", string.Empty, "GoldEmpty", new object[0]);
		}
	}

	/// <summary>
	/// Same flow as the acceleration button for speed, sending stat index 1.
	/// </summary>
	private void OnUpgradeSpeedButton()
	{
		ThongTinXe thongTinXe = ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.carName);
		int speedTurningCost = ThongTinXeQuanLy.instance.tuningCost.GetTurningCost(thongTinXe.classType).GetSpeedTurningCost(thongTinXe.speed);
		if (CBQuanLy.instance.myMoney >= (long)speedTurningCost && thongTinXe.speed < this.maxTuneLevel)
		{
			this.sendThongTinXe = thongTinXe;
			this.sendTuneType = LoaiNangCap.Speed;
			this.paymentGold = (long)speedTurningCost;
			EGHttpRequestXedien.RequestUpgradeCar(thongTinXe.carName, thongTinXe.classType, thongTinXe.speed + 1, (int)this.sendTuneType);
		}
		else
		{
			BangQC.Create(BangQC.LoaiBang.YesNo, base.gameObject, "OnBuyGold", string.Empty, "GoldEmpty", new object[0]);
		}
	}

	/// <summary>
	/// Same flow as the acceleration button for oil mileage, sending stat index 2.
	/// </summary>
	private void OnUpgradeOilButton()
	{
		ThongTinXe thongTinXe = ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.carName);
		int oilTurningCost = ThongTinXeQuanLy.instance.tuningCost.GetTurningCost(thongTinXe.classType).GetOilTurningCost(thongTinXe.oil);
		if (CBQuanLy.instance.myMoney >= (long)oilTurningCost && thongTinXe.oil < this.maxTuneLevel)
		{
			this.sendThongTinXe = thongTinXe;
			this.sendTuneType = LoaiNangCap.Oil;
			this.paymentGold = (long)oilTurningCost;
			EGHttpRequestXedien.RequestUpgradeCar(thongTinXe.carName, thongTinXe.classType, thongTinXe.oil + 1, (int)this.sendTuneType);
		}
		else
		{
			BangQC.Create(BangQC.LoaiBang.YesNo, base.gameObject, "OnBuyGold", string.Empty, "GoldEmpty", new object[0]);
		}
	}

	private void TuneCompleteServer()
	{
		Debug.Log("[NhaXeScreen::TuneCompleteServer]");
	}

	/// <summary>
	/// Restores the screen after a car move: enables buttons and moves, refreshes labels and
	/// favourite state for the newly shown car and makes it the ridden car if owned.
	/// </summary>
	private void EnableButton()
	{
		this.EnableButtons(true);
		this.m_bPossibleCarMove = true;
		ThongTinXe thongTinXe = ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.carName);
		NGUITools.SetActive(this.saleMark, false);
		this.SetThongTinXeUI(thongTinXe, false);
		Debug.Log("EnableButton");
		Debug.Log("/////////// Arrow Select : " + CBQuanLy.instance.carName);
		this.FavoriteCheckBox();
		if (thongTinXe.haveCar)
		{
			CBQuanLy.instance.rideCar = thongTinXe.carName;
		}
		this.CheckNewMark();
		this.PlayChoiceVoice(thongTinXe);
		this.m_fGotYaDirectingDeltaTime = 0f;
	}

	/// <summary>
	/// Marks index with the selected sprite and every other mark with the unselected one; indices
	/// beyond the created marks are skipped.
	/// </summary>
	private void SetPageMark(int index)
	{
		for (int i = 0; i < (int)CBQuanLy.LoaiXe.MAX_LOAI_XE; i++)
		{
			if (i >= this.pageMark.Count)
			{
				break;
			}
			if (i == index)
			{
				this.pageMark[i].spriteName = "Nha_xe_03_45";
				this.pageMark[i].MakePixelPerfect();
			}
			else
			{
				this.pageMark[i].spriteName = "Nha_xe_03_48";
				this.pageMark[i].MakePixelPerfect();
			}
		}
	}

	/// <summary>
	/// Sets the class sprite and tints sprite[0]; S and A share the same tint, B and C each have
	/// their own. Other class values change nothing.
	/// </summary>
	public void SetClassMark(CBQuanLy.CapDoXe classType)
	{
		switch (classType)
		{
		case CBQuanLy.CapDoXe.S:
		{
			this.sprite[1].spriteName = "Class_S";
			Color color = new Color(255f / 255f, 0f, 209f / 255f);
			this.sprite[0].color = color;
			break;
		}
		case CBQuanLy.CapDoXe.A:
		{
			this.sprite[1].spriteName = "Class_A";
			Color color = new Color(255f / 255f, 0f, 209f / 255f);
			this.sprite[0].color = color;
			break;
		}
		case CBQuanLy.CapDoXe.B:
		{
			this.sprite[1].spriteName = "Class_B";
			Color color = new Color(0f, 234f / 255f, 255f / 255f);
			this.sprite[0].color = color;
			break;
		}
		case CBQuanLy.CapDoXe.C:
		{
			this.sprite[1].spriteName = "Class_C";
			Color color = new Color(34f / 255f, 255f / 255f, 0f);
			this.sprite[0].color = color;
			break;
		}
		}
	}

	public void SetMoneyUI()
	{
		this.moneyInfo.myMoney = CBQuanLy.instance.myMoney;
		this.moneyInfo.myTrophy = CBQuanLy.instance.myTrophy;
	}

	/// <summary>
	/// Refreshes money, class, name and page mark for a car. Owned cars get the upgrade and start
	/// buttons and a toolbox bonus label; unowned cars get the buy button with buyCost. tuneFlag
	/// true keeps the current gauge targets so a tune animation is not reset.
	/// </summary>
	private void SetThongTinXeUI(ThongTinXe info, bool tuneFlag)
	{
		this.moneyInfo.myMoney = CBQuanLy.instance.myMoney;
		this.moneyInfo.myTrophy = CBQuanLy.instance.myTrophy;
		this.SetClassMark(info.classType);
		string key = "CarName_" + info.carName.ToString();
		this.local.SetLocalize("CarName_Label", key, new object[0]);
		this.SetPageMark((int)info.carName);
		NGUITools.SetActive(this.inviteButton.gameObject, false);
		this.buyButton.isEnabled = true;
		if (info.haveCar)
		{
			NGUITools.SetActive(this.upgradeButton.gameObject, true);
			NGUITools.SetActive(this.gameStartButton.gameObject, true);
			NGUITools.SetActive(this.buyButton.gameObject, false);
			this.upgradeButton.isEnabled = true;
			this.CheckTune(info.carName);
			UILabel label = this.local.GetLabel("TBPower_Label");
			int itemCount = CBQuanLy.instance.itemInfo.GetItemCount(CBQuanLy.MaVatPham.ToolBox);
			// With exactly one toolbox, the label shows the first item from TB_PremiumOil upward
			// that has a count of exactly 1, localised by its enum name; otherwise the label is
			// hidden.
			if (itemCount == 1)
			{
				for (int j = (int)CBQuanLy.MaVatPham.TB_PremiumOil; j < (int)CBQuanLy.MaVatPham.MAX_MA_VAT_PHAM; j++)
				{
					int bonusCount = CBQuanLy.instance.itemInfo.GetItemCount((CBQuanLy.MaVatPham)j);
					if (bonusCount == 1)
					{
						label.text = Localization.instance.Get(((CBQuanLy.MaVatPham)j).ToString());
						label.alpha = 1f;
						break;
					}
				}
			}
			else
			{
				label.alpha = 0f;
			}
		}
		else
		{
			NGUITools.SetActive(this.upgradeButton.gameObject, false);
			NGUITools.SetActive(this.gameStartButton.gameObject, false);
			NGUITools.SetActive(this.buyButton.gameObject, false);
			NGUITools.SetActive(this.buyButton.gameObject, true);
			this.buyCarOrUnLock = HamNut.MuaXe;
			this.local.SetLabel("BuyCostLabel", info.buyCost.ToString(), new object[0]);
		}
		if (!tuneFlag)
		{
			this.InitGaugeBar(ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.carName));
		}
		this.SetSaleNotHaveCar(info);
	}

	/// <summary>
	/// Sets gauge targets as normalized fills with a floor of 0.1: accel over 7, speed over 180,
	/// oil over 11 and weight minus 1000 over 2000. A max speed of 350 at level 0 gives 90/180 =
	/// 0.5; a weight of 1100 gives 0.05, raised to 0.1. Preview targets and sliders are cleared.
	/// </summary>
	private void InitGaugeBar(ThongTinXe info)
	{
		if (info == null)
		{
			return;
		}
		this.baseAccel = NguoiChoi.instance.addedData.baseLateAccelration - this.minAccel;
		this.baseOil = NguoiChoi.instance.addedData.baseOilmileage - this.minOil;
		this.baseSpeed = NguoiChoi.instance.baseData.maxSpeed - this.minSpeed;
		float accel = this.baseAccel + DuLieuXeNguoiChoi.lvLateAcceleration * info.accel;
		float speed = this.baseSpeed + DuLieuXeNguoiChoi.lvSpeed * info.speed;
		float oil = this.baseOil + DuLieuXeNguoiChoi.lvOilmileage * info.oil;
		float weight = NguoiChoi.instance.baseData.weight - 1000f;
		float accelFill = Mathf.Max(accel / 7f, 0.1f);
		float speedFill = Mathf.Max(speed / 180f, 0.1f);
		float oilFill = Mathf.Max(oil / 11f, 0.1f);
		float weightFill = Mathf.Max(weight / 2000f, 0.1f);
		this.tuneGaugeBar[0] = accelFill;
		this.tuneGaugeBar[1] = speedFill;
		this.tuneGaugeBar[2] = oilFill;
		this.tuneGaugeBar[3] = weightFill;
		for (int i = 0; i < this.nextGaugeBar.Length; i++)
		{
			this.nextGaugeBar[i] = 0f;
			this.nextSlider[i].sliderValue = 0f;
		}
	}

	/// <summary>
	/// Computes the accel preview at the next level, or at the current one when maxed, on the same
	/// scale of 7. sameNext true places the preview slider at its target at once; false starts it
	/// at the current level so Process animates it.
	/// </summary>
	private void OnAccelBar(bool sameNext)
	{
		ThongTinXe thongTinXe = ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.carName);
		float current = 0f;
		float next = 0f;
		if (thongTinXe != null)
		{
			if (thongTinXe.accel >= this.maxTuneLevel)
			{
				current = (next = this.baseAccel + DuLieuXeNguoiChoi.lvLateAcceleration * thongTinXe.accel);
			}
			else
			{
				next = this.baseAccel + DuLieuXeNguoiChoi.lvLateAcceleration * (thongTinXe.accel + 1);
				current = this.baseAccel + DuLieuXeNguoiChoi.lvLateAcceleration * thongTinXe.accel;
			}
		}
		this.nextGaugeBar[0] = next / 7f;
		if (sameNext)
		{
			this.nextSlider[0].sliderValue = this.nextGaugeBar[0];
		}
		else
		{
			this.nextSlider[0].sliderValue = current / 7f;
		}
	}

	/// <summary>
	/// Speed version of OnAccelBar, on the 180 scale.
	/// </summary>
	private void OnSpeedBar(bool sameNext)
	{
		ThongTinXe thongTinXe = ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.carName);
		float next = 0f;
		float current = 0f;
		if (thongTinXe != null)
		{
			if (thongTinXe.speed >= this.maxTuneLevel)
			{
				next = (current = this.baseSpeed + DuLieuXeNguoiChoi.lvSpeed * thongTinXe.speed);
			}
			else
			{
				next = this.baseSpeed + DuLieuXeNguoiChoi.lvSpeed * (thongTinXe.speed + 1);
				current = this.baseSpeed + DuLieuXeNguoiChoi.lvSpeed * thongTinXe.speed;
			}
		}
		this.nextGaugeBar[1] = next / 180f;
		if (sameNext)
		{
			this.nextSlider[1].sliderValue = this.nextGaugeBar[1];
		}
		else
		{
			this.nextSlider[1].sliderValue = current / 180f;
		}
	}

	/// <summary>
	/// Oil version of OnAccelBar, on the 11 scale.
	/// </summary>
	private void OnOilBar(bool sameNext)
	{
		ThongTinXe thongTinXe = ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.carName);
		float next = 0f;
		float current = 0f;
		if (thongTinXe != null)
		{
			if (thongTinXe.oil >= this.maxTuneLevel)
			{
				next = (current = this.baseOil + DuLieuXeNguoiChoi.lvOilmileage * thongTinXe.oil);
			}
			else
			{
				next = this.baseOil + DuLieuXeNguoiChoi.lvOilmileage * (thongTinXe.oil + 1);
				current = this.baseOil + DuLieuXeNguoiChoi.lvOilmileage * thongTinXe.oil;
			}
		}
		this.nextGaugeBar[2] = next / 11f;
		if (sameNext)
		{
			this.nextSlider[2].sliderValue = this.nextGaugeBar[2];
		}
		else
		{
			this.nextSlider[2].sliderValue = current / 11f;
		}
	}

	private void TabSelectAllFalse()
	{
		for (int i = 0; i < this.m_TabButtons.Length; i++)
		{
			this.m_TabButtons[i].isChecked = false;
		}
	}

	/// <summary>
	/// Tab checkboxes report both checking and unchecking; only the checked event switches the
	/// list.
	/// </summary>
	private void OnCarListHave(bool isChecked)
	{
		if (!isChecked)
		{
			return;
		}
		this.PremiumMentVisible(false);
		this.ChangeNhinXeScreenList(XeTabQuanLy.LoaiTab.Tab_Have, false, CBQuanLy.LoaiXe.NONE);
	}

	private void OnCarListNotHave(bool isChecked)
	{
		if (!isChecked)
		{
			return;
		}
		// The not-owned tab hides the part slots because class-up does not apply there.
		foreach (UISprite part in this.upgradeParts)
		{
			part.alpha = 0f;
		}
		foreach (UILabel partCount in this.upgradePartsCount)
		{
			partCount.alpha = 0f;
		}
		this.PremiumMentVisible(false);
		this.ChangeNhinXeScreenList(XeTabQuanLy.LoaiTab.Tab_NotHave, false, CBQuanLy.LoaiXe.NONE);
	}

	private void OnCarListPremium(bool isChecked)
	{
		if (!isChecked)
		{
			return;
		}
		this.PremiumMentVisible(true);
		this.ChangeNhinXeScreenList(XeTabQuanLy.LoaiTab.Tab_Premium, false, CBQuanLy.LoaiXe.NONE);
	}

	/// <summary>
	/// Shows the premium hint at most three times, counted in PlayerPrefs; at a count of 3 or with
	/// bVisible false it stays hidden.
	/// </summary>
	private void PremiumMentVisible(bool bVisible)
	{
		int mentCount = PlayerPrefs.GetInt("premiumMentCount", 0);
		if (mentCount < 3 && bVisible)
		{
			this.m_premiumMent.gameObject.SetActiveRecursively(true);
			PlayerPrefs.SetInt("premiumMentCount", PlayerPrefs.GetInt("premiumMentCount", 0) + 1);
		}
		else
		{
			this.m_premiumMent.gameObject.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Switches the car viewport to a tab and returns true when the cars were rebuilt. Choosing the
	/// current tab (unless firstTime) or an empty tab returns false and keeps the previous tab
	/// checked. The focus car, or the first car when focus is NONE, becomes the shown car.
	/// </summary>
	public bool ChangeNhinXeScreenList(XeTabQuanLy.LoaiTab tabType, bool firstTime, CBQuanLy.LoaiXe focusCar)
	{
		XeTabQuanLy.LoaiTab previousTab = this.m_CarTabProcessor.tabType;
		if (!firstTime && previousTab == tabType)
		{
			this.m_TabButtons[(int)this.m_CarTabProcessor.tabType].isChecked = true;
			return false;
		}
		this.m_CarTabProcessor.tabType = tabType;
		List<ThongTinXe> currentLoaiTabCarList = this.m_CarTabProcessor.GetCurrentLoaiTabCarList();
		this.UpdatePageMark(currentLoaiTabCarList);
		if (currentLoaiTabCarList.Count == 0)
		{
			this.m_CarTabProcessor.tabType = previousTab;
			this.m_TabButtons[(int)this.m_CarTabProcessor.tabType].isChecked = true;
			return false;
		}
		// With one car or none there is nothing to move to, so arrows and swipes are locked.
		if (currentLoaiTabCarList.Count <= 1)
		{
			this.m_bPossibleCarMove = false;
		}
		else
		{
			this.m_bPossibleCarMove = true;
		}
		this.viewPortCar.ClearCarList();
		for (int i = 0; i < currentLoaiTabCarList.Count; i++)
		{
			ThongTinXe tabCar = currentLoaiTabCarList[i];
			this.viewPortCar.CreateCar(tabCar);
			if (focusCar == CBQuanLy.LoaiXe.NONE)
			{
				if (i == 0)
				{
					this.viewPortCar.VisibleCar(tabCar.carName, true);
					CBQuanLy.instance.carName = tabCar.carName;
					this.viewPortCar.ResetPosition(tabCar.carName);
				}
			}
			else if (tabCar.carName == focusCar)
			{
				this.viewPortCar.VisibleCar(tabCar.carName, true);
				CBQuanLy.instance.carName = tabCar.carName;
				this.viewPortCar.ResetPosition(tabCar.carName);
			}
		}
		this.CheckFavoriteButtonEnable();
		ThongTinXe thongTinXe = ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.carName);
		this.SetThongTinXeUI(thongTinXe, false);
		this.m_TabButtons[(int)this.m_CarTabProcessor.tabType].isChecked = true;
		return true;
	}

	/// <summary>
	/// Syncs the favourite checkbox with the car the viewport reports as current.
	/// </summary>
	private void CheckFavoriteButtonEnable()
	{
		ThongTinXe thongTinXe = ThongTinXeQuanLy.instance.GetThongTinXe(this.viewPortCar.currentCarName);
		this.favoriteCheck.isChecked = thongTinXe.favorite;
	}

	/// <summary>
	/// Turning colliders off stops touches on the tab and event buttons while a board is open.
	/// </summary>
	private void SetTabButtonState(bool bEnable)
	{
		this.favoriteCheck.enabled = bEnable;
		this.favoriteCheck.gameObject.SetActiveRecursively(bEnable);
		this.eventCarBtn.collider.enabled = bEnable;
		for (int i = 0; i < this.m_TabButtons.Length; i++)
		{
			this.m_TabButtons[i].collider.enabled = bEnable;
		}
	}

	/// <summary>
	/// Syncs the favourite checkbox with the shown car, read from the database by enum index.
	/// </summary>
	private void FavoriteCheckBox()
	{
		ThongTinXe thongTinXe = ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.carName);
		if (this.m_ThongTinXeCSDL[(int)thongTinXe.carName].favorite)
		{
			this.favoriteCheck.isChecked = true;
		}
		else
		{
			this.favoriteCheck.isChecked = false;
		}
	}

	/// <summary>
	/// Screen y grows upward, so the left-top marker has the larger y; the test is strict, so
	/// touches on the edge are rejected. fz is not read.
	/// </summary>
	private bool CheckPositionInSliderRect(float fx, float fy, float fz)
	{
		Transform leftTop = this.m_SliderLT.transform;
		Transform rightBottom = this.m_SliderRB.transform;
		Camera camera = CommonHelper.GetCamera(base.transform);
		Vector3 leftTopScreen = camera.WorldToScreenPoint(leftTop.position);
		Vector3 rightBottomScreen = camera.WorldToScreenPoint(rightBottom.position);
		return leftTopScreen.x < fx && fx < rightBottomScreen.x && rightBottomScreen.y < fy && fy < leftTopScreen.y;
	}

	/// <summary>
	/// With a Facebook access token a screenshot is taken; without one, login starts instead.
	/// </summary>
	private void OnShareFacebookButton()
	{
		if (FacebookAndroid.getAccessToken() != null && !FacebookAndroid.getAccessToken().Equals(string.Empty))
		{
			base.StartCoroutine(this.CaptureScene());
		}
		else
		{
			FacebookAndroid.login();
		}
	}

	private IEnumerator CaptureScene()
	{
		// Waiting for the end of the frame lets the frame finish rendering before ReadPixels
		// copies the screen.
		yield return new WaitForEndOfFrame();
		while (Application.isLoadingLevel)
		{
			if (Application.isLoadingLevel)
			{
				yield return new WaitForSeconds(1f);
			}
		}
		// Captures the whole screen as RGB24 without mipmaps into the shared static texture.
		NhaXeScreen.texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		NhaXeScreen.texture.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);
		NhaXeScreen.texture.Apply();
		yield return 0;
		// Shows the preview with the capture and requests Facebook publish permissions; posting
		// happens in OnShareFacebookFinishButton.
		NGUITools.SetActive(this.screenShotBoard, true);
		this.screenShotBoard.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = NhaXeScreen.texture;
		this.isViewScreenShot = true;
		FacebookAndroid.reauthorizeWithPublishPermissions(new string[]
		{
			"publish_actions",
			"publish_stream"
		}, FacebookSessionDefaultAudience.FRIENDS);
		yield break;
	}

	/// <summary>
	/// Encodes the capture as JPEG at quality 50 and posts it. When the comment still equals the
	/// fixed placeholder text, an empty message is sent. The texture is destroyed after the bytes
	/// are taken and the preview closes.
	/// </summary>
	private void OnShareFacebookFinishButton()
	{
		Debug.Log("compress texture");
		JPGEncoder encoder = new JPGEncoder(NhaXeScreen.texture, 50f);
		byte[] bytes = encoder.GetBytes();
		Debug.Log("prepare post image");
		if (this.comment.text.Equals("Chia sẻ bình luận của bạn tại đây."))
		{
			Facebook.instance.postImage(bytes, string.Empty, new Action<string, object>(this.mainMenu.shareFacebookCompletionHandle));
		}
		else
		{
			Facebook.instance.postImage(bytes, this.comment.text, new Action<string, object>(this.mainMenu.shareFacebookCompletionHandle));
		}
		UnityEngine.Object.DestroyObject(NhaXeScreen.texture);
		NGUITools.SetActive(this.screenShotBoard, false);
		this.isViewScreenShot = false;
	}

	private void OnShareFacebookCancelButton()
	{
		NGUITools.SetActive(this.screenShotBoard, false);
		this.isViewScreenShot = false;
	}

	/// <summary>
	/// Update calls this each frame with true or false, so settings made here last only until the
	/// next frame.
	/// </summary>
	public void EnableFunctionButtons(bool flag)
	{
		this.leftArrowButton.isEnabled = flag;
		this.rightArrowButton.isEnabled = flag;
		this.gameStartButton.isEnabled = flag;
		this.upgradeButton.isEnabled = flag;
		this.ShareFacbookButton.isEnabled = flag;
		this.inventoryButton.isEnabled = flag;
		foreach (UICheckbox tabButton in this.m_TabButtons)
		{
			tabButton.enabled = flag;
		}
	}

	private void OnInventoryBtn()
	{
		NGUITools.SetActive(this.inventoryBoard, true);
	}

	private void OnInventoryCloseButton()
	{
		NGUITools.SetActive(this.inventoryBoard, false);
	}
}
