/*
 * Builds the fixed table of per-vehicle records: an array with one slot for each CBQuanLy.LoaiXe
 * value below MAX_LOAI_XE. The constructor creates a ThongTinXe for each listed vehicle and fills
 * it through SetProperty, and the indexer and GetThongTinXe hand those records out by integer
 * index. Each record is stored at the slot equal to its own enum value, so when the table is
 * built, (int)carName and the array index agree, and ThongTinXeQuanLy's name scan finds each
 * record at that index. ThongTinXe is a class, so callers that change ride, haveCar or favorite
 * change the shared table itself.
 */
using UnityEngine;

public class ThongTinXeCSDL
{
	//#####################################################################
	// 변수 선언부
	//#####################################################################
	private ThongTinXe[] m_arrThongTinXe = new ThongTinXe[(int)CBQuanLy.LoaiXe.MAX_LOAI_XE];      		// 차량 수만큼 CarInfo 클래스를 배열로 만듬
	
	//#####################################################################
	// 초기 차량의 정보 입력
	//#####################################################################
	public ThongTinXeCSDL()                          // 생성자
	{     
		// Every block follows the same three steps: pick the enum value, store a new record at
		// that value's slot, then fill it. SetProperty takes name, class, class-up, ride, owned,
		// new, premium, event, robot and three position offsets, in that order. PinkMiniVan starts
		// owned in class C, so GetFullName on it returns "Player_PinkMiniVan_C".
		CBQuanLy.LoaiXe eName = CBQuanLy.LoaiXe.PinkMiniVan;
		
		m_arrThongTinXe[(int)eName] = new ThongTinXe();
		m_arrThongTinXe[(int)eName].SetProperty( eName,			// 차 이름
		                                        CBQuanLy.CapDoXe.C, 
		                                        false,   				// 캡틴업 불가능
		                                        false,   				// 타고 다니기 불가능
		                                        true,    				// 소유 가능
		                                        false,
		                                        false,
		                                        false,
		                                        false,
		                                        0, 0, 0);

		// CyanMiniVan is class B with every flag false, so it starts unowned and is neither new,
		// premium nor robot.
		eName = CBQuanLy.LoaiXe.CyanMiniVan;
		
		m_arrThongTinXe[(int)eName] = new ThongTinXe();
		m_arrThongTinXe[(int)eName].SetProperty( eName,			// 차 이름
		                                        CBQuanLy.CapDoXe.B, 
		                                        false,   				// 캡틴업 불가능
		                                        false,   				// 타고 다니기 불가능
		                                        false,    				// 소유 불가능
		                                        false,
		                                        false,
		                                        false,
		                                        false,
		                                        0, 0, 0);

		// Camaro has the same settings as CyanMiniVan. classUpable has only a getter on
		// ThongTinXe, so the false passed here stays until SetProperty is called again.
		eName = CBQuanLy.LoaiXe.Camaro;
		
		m_arrThongTinXe[(int)eName] = new ThongTinXe();
		m_arrThongTinXe[(int)eName].SetProperty( eName,			// 차 이름
		                                        CBQuanLy.CapDoXe.B, 
		                                        false,   				// 캡틴업 불가능
		                                        false,   				// 타고 다니기 불가능
		                                        false,    				// 소유 불가능
		                                        false,
		                                        false,
		                                        false,
		                                        false,
		                                        0, 0, 0);

		// SUVX5 is another plain class B entry. Its accel, speed and oil stay at ThongTinXe's zero
		// defaults, because SetProperty does not set those stats.
		eName = CBQuanLy.LoaiXe.SUVX5;
		
		m_arrThongTinXe[(int)eName] = new ThongTinXe();
		m_arrThongTinXe[(int)eName].SetProperty( eName,			// 차 이름
		                                        CBQuanLy.CapDoXe.B, 
		                                        false,   				// 캡틴업 불가능
		                                        false,   				// 타고 다니기 불가능
		                                        false,    				// 소유 불가능
		                                        false,
		                                        false,
		                                        false,
		                                        false,
		                                        0, 0, 0);

		// Cadilac is a plain class B entry. SetProperty also sets favorite to false, so every
		// record built here starts unfavorited.
		eName = CBQuanLy.LoaiXe.Cadilac;
		
		m_arrThongTinXe[(int)eName] = new ThongTinXe();
		m_arrThongTinXe[(int)eName].SetProperty( eName,			// 차 이름
		                                        CBQuanLy.CapDoXe.B, 
		                                        false,   				// 캡틴업 불가능
		                                        false,   				// 타고 다니기 불가능
		                                        false,    				// 소유 불가능
		                                        false,
		                                        false,
		                                        false,
		                                        false,
		                                        0, 0, 0);

		// AudiTT is a plain class B entry. The enum value serves both as the slot index and as the
		// name part of GetFullName, giving "Player_AudiTT_B".
		eName = CBQuanLy.LoaiXe.AudiTT;
		
		m_arrThongTinXe[(int)eName] = new ThongTinXe();
		m_arrThongTinXe[(int)eName].SetProperty( eName,			// 차 이름
		                                        CBQuanLy.CapDoXe.B, 
		                                        false,   				// 캡틴업 불가능
		                                        false,   				// 타고 다니기 불가능
		                                        false,    				// 소유 불가능
		                                        false,
		                                        false,
		                                        false,
		                                        false,
		                                        0, 0, 0);

		// BMW is the first class A entry; like the plain B entries it has no flags and starts
		// unowned.
		eName = CBQuanLy.LoaiXe.BMW;
		
		m_arrThongTinXe[(int)eName] = new ThongTinXe();
		m_arrThongTinXe[(int)eName].SetProperty( eName,			// 차 이름
		                                        CBQuanLy.CapDoXe.A, 
		                                        false,   				// 캡틴업 불가능
		                                        false,   				// 타고 다니기 불가능
		                                        false,    				// 소유 불가능
		                                        false,
		                                        false,
		                                        false,
		                                        false,
		                                        0, 0, 0);

		// Mustang is a plain class A entry. Its buyCost and buyCostType stay at 0 and None here,
		// because SetProperty sets neither.
		eName = CBQuanLy.LoaiXe.Mustang;
		
		m_arrThongTinXe[(int)eName] = new ThongTinXe();
		m_arrThongTinXe[(int)eName].SetProperty( eName,			// 차 이름
		                                        CBQuanLy.CapDoXe.A, 
		                                        false,   				// 캡틴업 불가능
		                                        false,   				// 타고 다니기 불가능
		                                        false,    				// 소유 불가능
		                                        false,
		                                        false,
		                                        false,
		                                        false,
		                                        0, 0, 0);

		// RX8 is a plain class A entry, and its full name is "Player_RX8_A".
		eName = CBQuanLy.LoaiXe.RX8;
		
		m_arrThongTinXe[(int)eName] = new ThongTinXe();
		m_arrThongTinXe[(int)eName].SetProperty( eName,			// 차 이름
		                                        CBQuanLy.CapDoXe.A, 
		                                        false,   				// 캡틴업 불가능
		                                        false,   				// 타고 다니기 불가능
		                                        false,    				// 소유 불가능
		                                        false,
		                                        false,
		                                        false,
		                                        false,
		                                        0, 0, 0);

		// MiniVan is class C and is the first entry with the seventh argument, premium, set to
		// true. premium is read-only on ThongTinXe.
		eName = CBQuanLy.LoaiXe.MiniVan;
		
		m_arrThongTinXe[(int)eName] = new ThongTinXe();
		m_arrThongTinXe[(int)eName].SetProperty( eName,			// 차 이름
		                                        CBQuanLy.CapDoXe.C, 
		                                        false,   				// 캡틴업 불가능
		                                        false,   				// 타고 다니기 불가능
		                                        false,    				// 소유 불가능
		                                        false,
		                                        true,
		                                        false,
		                                        false,
		                                        0, 0, 0);

		// Beetle is class B and premium, with no other flags.
		eName = CBQuanLy.LoaiXe.Beetle;
		
		m_arrThongTinXe[(int)eName] = new ThongTinXe();
		m_arrThongTinXe[(int)eName].SetProperty( eName,			// 차 이름
		                                        CBQuanLy.CapDoXe.B, 
		                                        false,   				// 캡틴업 불가능
		                                        false,   				// 타고 다니기 불가능
		                                        false,    				// 소유 불가능
		                                        false,
		                                        true,
		                                        false,
		                                        false,
		                                        0, 0, 0);

		// LegoF1Red is class B and premium only. The slot and the name both come from eName, so
		// reordering these blocks leaves the indexing unchanged.
		eName = CBQuanLy.LoaiXe.LegoF1Red;
		
		m_arrThongTinXe[(int)eName] = new ThongTinXe();
		m_arrThongTinXe[(int)eName].SetProperty( eName,			// 차 이름
		                                        CBQuanLy.CapDoXe.B, 
		                                        false,   				// 캡틴업 불가능
		                                        false,   				// 타고 다니기 불가능
		                                        false,    				// 소유 불가능
		                                        false,
		                                        true,
		                                        false,
		                                        false,
		                                        0, 0, 0);

		// Hummer is a plain class A entry, not premium.
		eName = CBQuanLy.LoaiXe.Hummer;
		
		m_arrThongTinXe[(int)eName] = new ThongTinXe();
		m_arrThongTinXe[(int)eName].SetProperty( eName,			// 차 이름
		                                        CBQuanLy.CapDoXe.A, 
		                                        false,   				// 캡틴업 불가능
		                                        false,   				// 타고 다니기 불가능
		                                        false,    				// 소유 불가능
		                                        false,
		                                        false,
		                                        false,
		                                        false,
		                                        0, 0, 0);

		// Minicooper is a plain class B entry.
		eName = CBQuanLy.LoaiXe.Minicooper;
		
		m_arrThongTinXe[(int)eName] = new ThongTinXe();
		m_arrThongTinXe[(int)eName].SetProperty( eName,			// 차 이름
		                                        CBQuanLy.CapDoXe.B, 
		                                        false,   				// 캡틴업 불가능
		                                        false,   				// 타고 다니기 불가능
		                                        false,    				// 소유 불가능
		                                        false,
		                                        false,
		                                        false,
		                                        false,
		                                        0, 0, 0);

		// SportMotor is a plain class A entry.
		eName = CBQuanLy.LoaiXe.SportMotor;
		
		m_arrThongTinXe[(int)eName] = new ThongTinXe();
		m_arrThongTinXe[(int)eName].SetProperty( eName,			// 차 이름
		                                        CBQuanLy.CapDoXe.A, 
		                                        false,   				// 캡틴업 불가능
		                                        false,   				// 타고 다니기 불가능
		                                        false,    				// 소유 불가능
		                                        false,
		                                        false,
		                                        false,
		                                        false,
		                                        0, 0, 0);

		// CruiserMotor is a plain class A entry.
		eName = CBQuanLy.LoaiXe.CruiserMotor;
		
		m_arrThongTinXe[(int)eName] = new ThongTinXe();
		m_arrThongTinXe[(int)eName].SetProperty( eName,			// 차 이름
		                                        CBQuanLy.CapDoXe.A, 
		                                        false,   				// 캡틴업 불가능
		                                        false,   				// 타고 다니기 불가능
		                                        false,    				// 소유 불가능
		                                        false,
		                                        false,
		                                        false,
		                                        false,
		                                        0, 0, 0);

		// Lada is a plain class A entry.
		eName = CBQuanLy.LoaiXe.Lada;
		
		m_arrThongTinXe[(int)eName] = new ThongTinXe();
		m_arrThongTinXe[(int)eName].SetProperty( eName,			// 차 이름
		                                        CBQuanLy.CapDoXe.A, 
		                                        false,   				// 캡틴업 불가능
		                                        false,   				// 타고 다니기 불가능
		                                        false,    				// 소유 불가능
		                                        false,
		                                        false,
		                                        false,
		                                        false,
		                                        0, 0, 0);

		// ToonBluePolice is class A with premium and the ninth argument, robot, both set; the
		// robot property exposes that value read-only.
		eName = CBQuanLy.LoaiXe.ToonBluePolice;
		
		m_arrThongTinXe[(int)eName] = new ThongTinXe();
		m_arrThongTinXe[(int)eName].SetProperty( eName,			// 차 이름
		                                        CBQuanLy.CapDoXe.A, 
		                                        false,   				// 캡틴업 불가능
		                                        false,   				// 타고 다니기 불가능
		                                        false,    				// 소유 불가능
		                                        false,
		                                        true,
		                                        false,
		                                        true,
		                                        0, 0, 0);

		// ToonRedFireDept has the same settings as ToonBluePolice: class A, premium and robot.
		eName = CBQuanLy.LoaiXe.ToonRedFireDept;
		
		m_arrThongTinXe[(int)eName] = new ThongTinXe();
		m_arrThongTinXe[(int)eName].SetProperty( eName,			// 차 이름
		                                        CBQuanLy.CapDoXe.A, 
		                                        false,   				// 캡틴업 불가능
		                                        false,   				// 타고 다니기 불가능
		                                        false,    				// 소유 불가능
		                                        false,
		                                        true,
		                                        false,
		                                        true,
		                                        0, 0, 0);

		// ToonPinkVan is a class A premium robot. The eighth argument, event, is false here, as it
		// is in every block of this constructor.
		eName = CBQuanLy.LoaiXe.ToonPinkVan;
		
		m_arrThongTinXe[(int)eName] = new ThongTinXe();
		m_arrThongTinXe[(int)eName].SetProperty( eName,			// 차 이름
		                                        CBQuanLy.CapDoXe.A, 
		                                        false,   				// 캡틴업 불가능
		                                        false,   				// 타고 다니기 불가능
		                                        false,    				// 소유 불가능
		                                        false,   				// 신규
		                                        true,    				// 프리미엄
		                                        false,
		                                        true,
		                                        0, 0, 0);

		// Gallardo is class S with new (the sixth argument) and premium set, and starts unowned.
		eName = CBQuanLy.LoaiXe.Gallardo;
		
		m_arrThongTinXe[(int)eName] = new ThongTinXe();
		m_arrThongTinXe[(int)eName].SetProperty( eName,			// 차 이름
		                                        CBQuanLy.CapDoXe.S, 
		                                        false,   				// 캡틴업 불가능
		                                        false,   				// 타고 다니기 불가능
		                                        false,    				// 소유 불가능
		                                        true,
		                                        true,
		                                        false,
		                                        false,
		                                        0, 0, 0);

		// ToonHelicopter, in class A, is the only entry that is new, premium and robot together.
		eName = CBQuanLy.LoaiXe.ToonHelicopter;
		
		m_arrThongTinXe[(int)eName] = new ThongTinXe();
		m_arrThongTinXe[(int)eName].SetProperty( eName,			// 차 이름
		                                        CBQuanLy.CapDoXe.A, 
		                                        false,   				// 캡틴업 불가능
		                                        false,   				// 타고 다니기 불가능
		                                        false,    				// 소유 불가능
		                                        true,   				// 신규
		                                        true,    				// 프리미엄
		                                        false,
		                                        true,
		                                        0, 0, 0);

		// Porsche is class S, new and premium, with the same flags as Gallardo.
		eName = CBQuanLy.LoaiXe.Porsche;
		
		m_arrThongTinXe[(int)eName] = new ThongTinXe();
		m_arrThongTinXe[(int)eName].SetProperty( eName,			// 차 이름
		                                        CBQuanLy.CapDoXe.S, 
		                                        false,   				// 캡틴업 불가능
		                                        false,   				// 타고 다니기 불가능
		                                        false,    				// 소유 불가능
		                                        true,
		                                        true,
		                                        false,
		                                        false,
		                                        0, 0, 0);



		// BH is class B with no other flags. Apart from PinkMiniVan, it is the only entry that
		// starts owned, with the fifth argument true.
		eName = CBQuanLy.LoaiXe.BH;
		
		m_arrThongTinXe[(int)eName] = new ThongTinXe();
		m_arrThongTinXe[(int)eName].SetProperty( eName,			// 차 이름
		                                        CBQuanLy.CapDoXe.B, 
		                                        false,   				// 캡틴업 불가능
		                                        false,   				// 타고 다니기 불가능
		                                        true,    				// 소유 가능
		                                        false,
		                                        false,
		                                        false,
		                                        false,
		                                        0, 0, 0);

		// Vanquish is class S, new and premium. It is the third class S entry, along with Gallardo
		// and Porsche.
		eName = CBQuanLy.LoaiXe.Vanquish;
		
		m_arrThongTinXe[(int)eName] = new ThongTinXe();
		m_arrThongTinXe[(int)eName].SetProperty( eName,			// 차 이름
		                                        CBQuanLy.CapDoXe.S, 
		                                        false,   				// 캡틴업 불가능
		                                        false,   				// 타고 다니기 불가능
		                                        false,    				// 소유 불가능
		                                        true,
		                                        true,
		                                        false,
		                                        false,
		                                        0, 0, 0);

		// RocketCarRed is class C with the third argument, class-up, set to true, and is also new
		// and premium. ClassUp on ThongTinXe decrements the class value and resets accel, speed
		// and oil to 0.
		eName = CBQuanLy.LoaiXe.RocketCarRed;
		
		m_arrThongTinXe[(int)eName] = new ThongTinXe();
		m_arrThongTinXe[(int)eName].SetProperty( eName,			// 차 이름
		                                        CBQuanLy.CapDoXe.C, 
		                                        true,   				// 캡틴업 가능
		                                        false,   				// 타고 다니기 불가능
		                                        false,    				// 소유 불가능
		                                        true,
		                                        true,
		                                        false,
		                                        false,
		                                        0, 0, 0);

		// RocketCarYellow has the same settings as RocketCarRed: class C, class-up allowed, new
		// and premium.
		eName = CBQuanLy.LoaiXe.RocketCarYellow;
		
		m_arrThongTinXe[(int)eName] = new ThongTinXe();
		m_arrThongTinXe[(int)eName].SetProperty( eName,			// 차 이름
		                                        CBQuanLy.CapDoXe.C, 
		                                        true,   				// 캡틴업 가능
		                                        false,   				// 타고 다니기 불가능
		                                        false,    				// 소유 불가능
		                                        true,
		                                        true,
		                                        false,
		                                        false,
		                                        0, 0, 0);


		// TrackRacingCarBlue is class C with class-up allowed, and is new and premium.
		eName = CBQuanLy.LoaiXe.TrackRacingCarBlue;
		
		m_arrThongTinXe[(int)eName] = new ThongTinXe();
		m_arrThongTinXe[(int)eName].SetProperty( eName,			// 차 이름
		                                        CBQuanLy.CapDoXe.C, 
		                                        true,   				// 캡틴업 가능
		                                        false,   				// 타고 다니기 불가능
		                                        false,    				// 소유 불가능
		                                        true,
		                                        true,
		                                        false,
		                                        false,
		                                        0, 0, 0);

		// MonsterTruck1 is class C with class-up allowed, and is new and premium.
		eName = CBQuanLy.LoaiXe.MonsterTruck1;
		
		m_arrThongTinXe[(int)eName] = new ThongTinXe();
		m_arrThongTinXe[(int)eName].SetProperty( eName,			// 차 이름
		                                        CBQuanLy.CapDoXe.C, 
		                                        true,   				// 캡틴업 가능
		                                        false,   				// 타고 다니기 불가능
		                                        false,    				// 소유 불가능
		                                        true,
		                                        true,
		                                        false,
		                                        false,
		                                        0, 0, 0);

		// MonsterTruck2 has the same settings as MonsterTruck1.
		eName = CBQuanLy.LoaiXe.MonsterTruck2;
		
		m_arrThongTinXe[(int)eName] = new ThongTinXe();
		m_arrThongTinXe[(int)eName].SetProperty( eName,			// 차 이름
		                                        CBQuanLy.CapDoXe.C, 
		                                        true,   				// 캡틴업 가능
		                                        false,   				// 타고 다니기 불가능
		                                        false,    				// 소유 불가능
		                                        true,
		                                        true,
		                                        false,
		                                        false,
		                                        0, 0, 0);

		// MonsterTruck3 differs from the other two monster trucks: it is class B with class-up
		// off, but is still new and premium.
		eName = CBQuanLy.LoaiXe.MonsterTruck3;
		
		m_arrThongTinXe[(int)eName] = new ThongTinXe();
		m_arrThongTinXe[(int)eName].SetProperty( eName,			// 차 이름
		                                        CBQuanLy.CapDoXe.B, 
		                                        false,   				// 캡틴업 불가능
		                                        false,   				// 타고 다니기 불가능
		                                        false,    				// 소유 불가능
		                                        true,
		                                        true,
		                                        false,
		                                        false,
		                                        0, 0, 0);

		// Wave is class C with class-up allowed, and is new and premium; every class-up entry in
		// this table is class C. No block sets ride, so ThongTinXeQuanLy's ride lookup, which
		// needs ride and haveCar both true, returns null until a caller sets ride on an owned
		// record.
		eName = CBQuanLy.LoaiXe.Wave;
		
		m_arrThongTinXe[(int)eName] = new ThongTinXe();
		m_arrThongTinXe[(int)eName].SetProperty( eName,			// 차 이름
		                                        CBQuanLy.CapDoXe.C, 
		                                        true,   				// 캡틴업 가능
		                                        false,   				// 타고 다니기 불가능
		                                        false,    				// 소유 불가능
		                                        true,
		                                        true,
		                                        false,
		                                        false,
		                                        0, 0, 0);
	}
	
	/// <summary>
	/// Returns the slot directly with no range check. An index outside 0..Length-1 throws, and a
	/// slot that no block above fills is null.
	/// </summary>
	public ThongTinXe this[int iIndex]     // 인덱서
	{
		get {return m_arrThongTinXe[iIndex];}
	}
	
	/// <summary>
	/// Bounded lookup: with a table size of N, index N or higher returns null instead of throwing.
	/// The test covers only the upper end, so a negative index goes on to the array access, which
	/// throws.
	/// </summary>
	public ThongTinXe GetThongTinXe(int iIndex)
	{
		if(GetThongTinXeSize()<=iIndex)
		{
			return null;
		}
		return m_arrThongTinXe[iIndex];
	}
	
	/// <summary>
	/// Counts every slot, filled or not, because the length is fixed at MAX_LOAI_XE when the field
	/// is created.
	/// </summary>
	public int GetThongTinXeSize()
	{
		return m_arrThongTinXe.Length;
	}
}
