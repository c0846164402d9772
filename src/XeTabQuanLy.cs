/*
 * Groups cars from a ThongTinXeCSDL into three tabs: owned, not owned and premium. They are stored
 * as List<ThongTinXe> entries in an ArrayList indexed by LoaiTab. Init rebuilds all three tabs,
 * and each Reset method rebuilds one. A car goes into exactly one of owned or not owned, and also
 * into premium when flagged. tabType chooses the list read by the Current methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 유저 차량  Tab별 분류 관리
public class XeTabQuanLy
{
	/// <summary>
	/// Tab_Count is the number of tabs and sizes the list array.
	/// </summary>
	public enum LoaiTab { Tab_Have, Tab_NotHave, Tab_Premium, Tab_Count}
	LoaiTab m_eCurrentTab = LoaiTab.Tab_Have;
	
	public LoaiTab tabType { get{ return m_eCurrentTab; } set{ m_eCurrentTab = value; } }
	
	/// <summary>
	/// Holds one list per tab. The lists are created in the constructor and never replaced, so Free
	/// and the Clear methods empty them in place.
	/// </summary>
	ArrayList	m_CarTabList;

	public XeTabQuanLy()
	{
		m_CarTabList = new ArrayList();
		
		for(int i=0; i<(int)LoaiTab.Tab_Count; i++)
		{
			List<ThongTinXe> carList = new List<ThongTinXe>();
			m_CarTabList.Add(carList);
		}
	}
		
	/// <summary>
	/// These return the stored lists themselves, so a caller's changes show in the tab.
	/// </summary>
	public List<ThongTinXe> GetCurrentLoaiTabCarList() { return m_CarTabList[ (int)m_eCurrentTab ] as List<ThongTinXe>; }
	
	public List<ThongTinXe> GetTabCarList( int tab ) { return m_CarTabList[tab] as List<ThongTinXe>; }
	public int GetCurrentLoaiTabCarListCount() { return (m_CarTabList[ (int)m_eCurrentTab ] as List<ThongTinXe>).Count; }

	public int GetCarListCountByLoaiTab(LoaiTab eType) { return (m_CarTabList[ (int)eType ] as List<ThongTinXe>).Count; }

	/// <summary>
	/// Clears every tab first, so repeated calls do not duplicate cars. Cars keep the database
	/// order.
	/// </summary>
	public void Init( ThongTinXeCSDL carInfoDB )
	{
		Free();
		
		Debug.Log("XeTabQuanLy.Init");
		int nTotalCarCount = carInfoDB.GetThongTinXeSize();
		for(int iCar=0; iCar < nTotalCarCount; ++iCar)
		{
			ThongTinXe carInfo = carInfoDB[iCar];
			InsertTabHaveCarList(carInfo);
			InsertTabNotHaveCarList(carInfo);
			InsertTabPremiumCarList(carInfo);
		}
	}
	
	public void ReInit( ThongTinXeCSDL carInfoDB )
	{
		Init(carInfoDB);
	}
	
	public void Free()
	{
		for ( int i=0; i<(int)LoaiTab.Tab_Count; i++)
		{
			List<ThongTinXe> carList = m_CarTabList[i] as List<ThongTinXe>;
			carList.Clear();
		}
		
		Debug.Log("XeTabQuanLy.Free");
	}
	
	// 보유차량 클리어
	public bool ClearTabHaveCarList()
	{
		// Index 0 is Tab_Have.
		List<ThongTinXe> carList = m_CarTabList[0] as List<ThongTinXe>;
		carList.Clear();
		return true;
	}
	
	//보유차량 reset
	public bool ResetTabHaveCarList( ThongTinXeCSDL carInfoDB )
	{
		if ( ClearTabHaveCarList() == false ) return false;
			
		//보유차량 목록설정
		int nTotalCarCount = carInfoDB.GetThongTinXeSize();
		
		// Walks the database backwards, so owned cars end up in reverse order, unlike after Init.
		for(int iCar=nTotalCarCount-1; iCar >= 0; --iCar)
		{
			ThongTinXe carInfo = carInfoDB[iCar];
			InsertTabHaveCarList(carInfo);
		}
		
		return true;
	}
	
	// 보유차량 리스트에 추가
	public bool InsertTabHaveCarList( ThongTinXe carInfo )
	{
		if (carInfo.haveCar == false)	return false;
		
		List<ThongTinXe> carList = m_CarTabList[0] as List<ThongTinXe>;
		
		carList.Add(carInfo);
		
		return true;
	}

	// 정품차량 클리어
	public bool ClearTabPremiumCarList()
	{
		List<ThongTinXe> carList = m_CarTabList[(int)LoaiTab.Tab_Premium] as List<ThongTinXe>;
		carList.Clear();
		return true;
	}
	
	//정품차량 reset
	public bool ResetTabPremiumCarList( ThongTinXeCSDL carInfoDB )
	{
		if ( ClearTabPremiumCarList() == false ) return false;
		
		//정품차량 목록설정
		int nTotalCarCount = carInfoDB.GetThongTinXeSize();
		
		// Also walks backwards, so premium cars end up in reverse database order.
		for(int iCar=nTotalCarCount-1; iCar >= 0; --iCar)
		{
			ThongTinXe carInfo = carInfoDB[iCar];
			InsertTabPremiumCarList(carInfo);
		} 
			
		return true;
	}
	
	// 정품차량리스트에 추가
	public bool InsertTabPremiumCarList( ThongTinXe carInfo )
	{
		if (carInfo.premium == false) return false;
	
		List<ThongTinXe> carList = m_CarTabList[(int)LoaiTab.Tab_Premium] as List<ThongTinXe>;
		carList.Add(carInfo);
		return true;
	}
	
	// 미보유차량 클리어
	public bool ClearTabNotHaveCarList()
	{
		List<ThongTinXe> carList = m_CarTabList[(int)LoaiTab.Tab_NotHave] as List<ThongTinXe>;
		carList.Clear();
		return true;
	}
	
	//미보유차량 reset
	public bool ResetTabNotHaveCarList( ThongTinXeCSDL carInfoDB )
	{
		if ( ClearTabNotHaveCarList() == false ) return false;
		
		//미보유차량 목록설정
		int nTotalCarCount = carInfoDB.GetThongTinXeSize();
		
		// Walks forwards, keeping database order, as Init does.
		for(int iCar=0; iCar < nTotalCarCount; ++iCar)
		{
			ThongTinXe carInfo = carInfoDB[iCar];
			InsertTabNotHaveCarList( carInfo );
		}
		
		return true;
	}
	
	// 미보유차량리스트에 추가
	public bool InsertTabNotHaveCarList( ThongTinXe carInfo )
	{
		// Owned cars are excluded, so this tab and Tab_Have never share a car.
		if (carInfo.haveCar == true) return false;
		
		List<ThongTinXe> carList = m_CarTabList[(int)LoaiTab.Tab_NotHave] as List<ThongTinXe>;
		carList.Add(carInfo);			
		return true;
	}
}
