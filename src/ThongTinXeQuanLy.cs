using UnityEngine;

// 각 차량에 대한 정보를 관리하는 클래스
public class ThongTinXeQuanLy
{
	//#####################################################################	
	// 일단 싱글톤으로 구현 그러나 모노비해이비어에서 상속받지 않았으
	// 므로 그냥 일반 싱클턴이다~
	//#####################################################################	
	private static ThongTinXeQuanLy ms_Instance = null;
	
	//#####################################################################	
	// 강화, 튜닝 비용과 차량 정보가 저장된 테이블
	//#####################################################################	
	LenDoiXeCSDL m_LenDoiXeCSDL = null;
	ThongTinXeCSDL m_ThongTinXeCSDL = null;
	GiaNangCapCSDL m_GiaNangCapCSDL = null;
	
	//#####################################################################	
	// 생성자
	//#####################################################################	
	public ThongTinXeQuanLy()
	{
		// All three tables come from one BangLuuXeGia built for each manager, so every new manager
		// rebuilds them.
		BangLuuXeGia tableClass = new BangLuuXeGia();
		m_LenDoiXeCSDL = tableClass.upgradeConstDB;
		m_GiaNangCapCSDL = tableClass.tuningCostDB;
		m_ThongTinXeCSDL = tableClass.carInfoDB;
	}
	
	public LenDoiXeCSDL upgradeCost
	{
		get {return m_LenDoiXeCSDL;}
	}
	
	public GiaNangCapCSDL tuningCost
	{
		get {return m_GiaNangCapCSDL;}
		// Replacing the table here affects every caller that goes through the shared instance.
		set {m_GiaNangCapCSDL = value;}
	}
	
	public ThongTinXeCSDL carInfo
	{
		get {return m_ThongTinXeCSDL;}
	}
	
	//#####################################################################		
	// 인스턴스가 없으면 현재,스태틱으로만들어진 자기 자신을 리턴
	// 기본적으로 싱글톤이지만 혹시 모르니 자신을 스태틱으로 가지고
	// 있다가 없을때는 만들어서 준다
	//#####################################################################	
	public static ThongTinXeQuanLy instance
	{
		get
		{
			if(ms_Instance == null)
			{
				ms_Instance = new ThongTinXeQuanLy();
				return ms_Instance;
			}
			else
			{
				return ms_Instance;
			}
		}

		set { ms_Instance = value; }
	}
	
	/// <summary>
	/// Returns the first car in index order that is both ridden and owned, or null when none is.
	/// </summary>
	public ThongTinXe GetRideThongTinXe()
	{
		for(int i=0; i<m_ThongTinXeCSDL.GetThongTinXeSize(); i++)
		{
			ThongTinXe pBase = m_ThongTinXeCSDL[i];
			if(pBase.ride==true && pBase.haveCar==true)
			{
				return pBase;
			}
		}
		return null;
	}
	
	//#####################################################################		
	// 전체 클래스에서 입력받은 이름을 가지고있는 클래스를 찾아 리턴
	//#####################################################################	
	public ThongTinXe GetThongTinXe(CBQuanLy.LoaiXe carName)              // 이름을 가지고
	{
		// Linear scan that returns the first match; null when the name has no entry.
		for(int i=0; i<m_ThongTinXeCSDL.GetThongTinXeSize();i++)
		{
			if(m_ThongTinXeCSDL[i].carName == carName)
			{
				return m_ThongTinXeCSDL[i];
			}
		}
		
		return null;                                              // 이름이 없으면 패스
	}
}
