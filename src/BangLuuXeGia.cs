/*
 * Groups three car data tables: upgrade constants, tuning costs and car info. Each is created once
 * per instance and exposed through a read-only property.
 */
using UnityEngine;

// 차량 업그레이드상수 Class
public class BangLuuXeGia
{
	//차량 업그레이드 상수
	private LenDoiXeCSDL m_LenDoiXeCSDL = new LenDoiXeCSDL();
	
	//차량 튜닝비용
	private GiaNangCapCSDL m_GiaNangCapCSDL = new GiaNangCapCSDL();
	
	//차량정보
	private ThongTinXeCSDL m_ThongTinXe = new ThongTinXeCSDL();

    public LenDoiXeCSDL upgradeConstDB { get { return this.m_LenDoiXeCSDL; } }
    public GiaNangCapCSDL tuningCostDB { get { return this.m_GiaNangCapCSDL; } }
    public ThongTinXeCSDL carInfoDB    { get { return this.m_ThongTinXe; } }
}
