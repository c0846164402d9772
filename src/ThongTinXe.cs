using UnityEngine;

/// <summary>
/// Per-car record: name, grade, ownership and display flags, stats, price and list position
/// offsets.
/// </summary>
public class ThongTinXe
{
	//#####################################################################	
	// 변수 선언부 
	//#####################################################################	
	private bool m_bClassUpable = false;      	// 캡틴 업 여부
	private bool m_bCompleteMission = false;    // 미션 완료 여부
	private bool m_bRide = false;      		// 타고 다니고 여부
	private bool m_bHaveCar = false;      		// 가졌는지 여부
	private bool m_bNewCar = false;      		// 새로운 자동차
	private bool m_bPremium = false;      		// 프리미엄 자동차
	private bool m_bEventCar = false;      		// 이벤트 자동차
	private bool m_bFavorite = false;      		// 좋아하는 자동차
	private bool m_bRobot = false;				// 로봇인지
	private bool m_bGotYaEvent = false;			// 고따야 구입 이벤트에 참가 했는지.
	
	private long m_lCarSeq = 0;         	// 자동차 고유 넘버
	
	private int m_iAccel = 0;        		// 가속도
	private int m_iSpeed = 0;				// 최고속도	
	private int m_iOil = 0;					// 연비
	
	private int m_iGotYaCost = 10;			// 고따야로 구입하는 비용. - 처음 구입시 필요 비용
	private int m_iGotYaRetryCost = 15;		// 고따야로 구입하는 비용. - 이벤트에 당첨되고, 주유나 정비를 하지 않은상태에서, 다시 구매할때 필요한 비용
	private int m_iBuyCost = 0;				// 자동차의 가격(C,B는 쿠폰으로만 결재, A는 코인으로, S등급은 쿠폰이나 코인으로) 
	
	private float m_fPosOffsetX = 0;		// 리스트에 보여지는 자동차의 위치 값을 보정			
	private float m_fPosOffsetY = 0;		// 리스트에 보여지는 자동차의 위치 값을 보정			
	private float m_fPosOffsetZ = 0;		// 리스트에 보여지는 자동차의 위치 값을 보정			

	/// <summary>
	/// Purchases default to coupons until buyCostType is set.
	/// </summary>
	private CBQuanLy.LoaiTien m_eBuyCostType = CBQuanLy.LoaiTien.None;  // 자동차 구입시 쿠폰으로 구입인지, Gold로 구입인지 판별.				

	//#####################################################################	
	// 자동차의 캡틴 등급
	//#####################################################################	
	private CBQuanLy.CapDoXe m_eClassType = CBQuanLy.CapDoXe.C;    
	
	//#####################################################################	
	// 자동차의 이름
	// 이름이 늘어나면 이 안에 조정된 이름을 적으면됨.
	//######################################################################	
	private CBQuanLy.LoaiXe m_loaiXe = CBQuanLy.LoaiXe.Porsche;
	
	//#####################################################################	
	// 전체 이름 (Player_이름_등급)
	//#####################################################################	
	public string GetFullName()   
	{
		// Porsche at grade S gives "Player_Porsche_S"; the name follows the enum member names, so
		// renaming a member changes it.
		return "Player_" + m_loaiXe.ToString() + "_" + m_eClassType.ToString();
	}
	
	//####################################################################	
	// 캡틴업!
	//####################################################################	
	public void ClassUp()                
	{
		// Moves the grade to the enum member one lower in value and zeroes all three stats;
		// classUpable is not checked here.
		m_eClassType--;     		// 캡틴업이 들어가면 캡틴 등급이 1 낮아짐
		m_iAccel = 0;          		// 가속성
		m_iSpeed = 0;          		// 스피드
		m_iOil = 0;        			// 연비
	}
	
	//####################################################################	
	// 초기 셋팅
	//####################################################################	
	public void SetProperty(CBQuanLy.LoaiXe eName, CBQuanLy.CapDoXe eCarClassType, bool classupAble, bool bRiding, bool bHave, bool bNewCar, bool bPremium, bool bEventCar, bool bRobot, float fOffsetX, float fOffsetY, float fOffsetZ)
	{
		m_loaiXe = eName;
		m_eClassType = eCarClassType;         	// 캡틴 초기화
		m_bClassUpable = classupAble;          	// 캡틴업 가능한지
		m_bRide = bRiding;          			// 타고 다니고 여부
		m_bHaveCar = bHave;      				// 소유 여부
		m_bNewCar = bNewCar;        			// 새로운 차량 여부
		m_bPremium = bPremium;          		// 프리미엄 자동차 여부
		m_bEventCar = bEventCar;        		// 이벤트로 얻어진 자동차 여부
		m_bRobot = bRobot;						// 로봇인지
		
		m_bFavorite = false;   					// 관심고객 등록
		m_fPosOffsetX = fOffsetX;				// 차량 위치 보정값 X
		m_fPosOffsetY = fOffsetY;				// 차량 위치 보정값 Y
		m_fPosOffsetZ = fOffsetZ;				// 차량 위치 보정값 Z
	}
	
	public bool classUpable
	{
		get{return m_bClassUpable;} 
	}
	
	public long carSeq
	{
		get {return m_lCarSeq;}
		set {m_lCarSeq = value;}
	}
	
	public CBQuanLy.CapDoXe classType
	{
		get {return m_eClassType;}
		set {m_eClassType = value;}
	}
	
	public CBQuanLy.LoaiXe carName
	{
		get {return m_loaiXe;}
		set {m_loaiXe = value;}
	}
	
	public bool ride
	{
		get {return m_bRide;}
		set {m_bRide = value;}
	}
	
	public bool haveCar
	{	
		get {return m_bHaveCar;} 
		set {m_bHaveCar = value;}
	}
	
	/// <summary>
	/// These flags, like classUpable, can only be set through SetProperty.
	/// </summary>
	public bool newCar
	{	
		get {return m_bNewCar;} 
	}
	
	public bool premium
	{	
		get {return m_bPremium;} 
	}
	
	public bool eventCar
	{	
		get {return m_bEventCar;} 
	}
	
	public bool robot
	{	
		get {return m_bRobot;} 
	}
	
	public bool favorite
	{	
		get {return m_bFavorite;} 
		set {m_bFavorite = value;}
	}
	
	public int accel
	{
		get {return m_iAccel;} 
		set {m_iAccel = value;}
	}
	
	public int speed
	{
		get {return m_iSpeed;} 
		set {m_iSpeed = value;}
	}
	
	public int oil
	{
		get {return m_iOil;} 
		set {m_iOil = value;}
	}
	
	public CBQuanLy.LoaiTien buyCostType
	{
		get {return m_eBuyCostType;} 
		set {m_eBuyCostType = value;}
	}
	
	public int buyCost
	{
		get {return m_iBuyCost;} 
		set {m_iBuyCost = value;}
	}
}
