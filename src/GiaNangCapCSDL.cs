/*
 * Builds a per-car-class table of upgrade costs from the shop prices already held by
 * EGHttpResponseXedien, and hands out one TuningCost per class. The constructor reads nine shop
 * entries for each of four classes. It writes each price into levels 0 to 8 of the matching
 * TuningCost, giving the accel, speed and oil tables the same value. Callers then pass a class to
 * GetTurningCost and read a per-level price through the TuningCost getters. The shop data must
 * already be loaded when this object is constructed, because the table is filled once here and
 * never refreshed.
 */
using UnityEngine;

public class GiaNangCapCSDL
{
	private enum eDefines
	{
		/// <summary>
		/// Length of every per-level cost array; the constructor fills indices 0 to 8 only, so
		/// level 9 keeps the default of 0.
		/// </summary>
		TURNLEVELCOUNT = 10,
	}
	
	/// <summary>
	/// Indexed by the integer value of CBQuanLy.CapDoXe; the constructor fills only slots 0 to 3,
	/// and any other slot stays null.
	/// </summary>
	private TuningCost[] m_arrTuningCost = new TuningCost[(int)CBQuanLy.CapDoXe.MAX_CAP_DO_XE];
	
	public GiaNangCapCSDL()
	{
		// With no shop entries nothing is built, so every slot stays null and GetTurningCost
		// returns null for every class.
		if(EGHttpResponseXedien.instance.m_ShopInfo.Count>0)
		{
			//미니밴=d
			m_arrTuningCost[0] = new TuningCost();
			// Shop key suffix _1 maps to level 0, _2 to level 1 and so on up to _9 at level 8; for
			// example, the price of MiniVan_S_oil_3 becomes the level-2 cost for accel, speed and
			// oil alike.
			m_arrTuningCost[0].SetTuningCostToAll(0, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_S_oil_1"].m_iBuyGold);
			m_arrTuningCost[0].SetTuningCostToAll(1, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_S_oil_2"].m_iBuyGold);
			m_arrTuningCost[0].SetTuningCostToAll(2, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_S_oil_3"].m_iBuyGold);
			m_arrTuningCost[0].SetTuningCostToAll(3, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_S_oil_4"].m_iBuyGold);
			m_arrTuningCost[0].SetTuningCostToAll(4, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_S_oil_5"].m_iBuyGold);
			m_arrTuningCost[0].SetTuningCostToAll(5, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_S_oil_6"].m_iBuyGold);
			m_arrTuningCost[0].SetTuningCostToAll(6, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_S_oil_7"].m_iBuyGold);
			m_arrTuningCost[0].SetTuningCostToAll(7, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_S_oil_8"].m_iBuyGold);
			m_arrTuningCost[0].SetTuningCostToAll(8, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_S_oil_9"].m_iBuyGold);
			//준중형a
			m_arrTuningCost[1] = new TuningCost();
			// Slot 1 reads the MiniVan_A keys, slot 2 the MiniVan_B keys and slot 3 the MiniVan_C
			// keys, with the same suffix-to-level mapping as slot 0.
			m_arrTuningCost[1].SetTuningCostToAll(0, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_A_oil_1"].m_iBuyGold);
			m_arrTuningCost[1].SetTuningCostToAll(1, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_A_oil_2"].m_iBuyGold);
			m_arrTuningCost[1].SetTuningCostToAll(2, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_A_oil_3"].m_iBuyGold);
			m_arrTuningCost[1].SetTuningCostToAll(3, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_A_oil_4"].m_iBuyGold);
			m_arrTuningCost[1].SetTuningCostToAll(4, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_A_oil_5"].m_iBuyGold);
			m_arrTuningCost[1].SetTuningCostToAll(5, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_A_oil_6"].m_iBuyGold);
			m_arrTuningCost[1].SetTuningCostToAll(6, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_A_oil_7"].m_iBuyGold);
			m_arrTuningCost[1].SetTuningCostToAll(7, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_A_oil_8"].m_iBuyGold);
			m_arrTuningCost[1].SetTuningCostToAll(8, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_A_oil_9"].m_iBuyGold);
			//승용차B
			m_arrTuningCost[2] = new TuningCost();
			m_arrTuningCost[2].SetTuningCostToAll(0, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_B_oil_1"].m_iBuyGold);
			m_arrTuningCost[2].SetTuningCostToAll(1, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_B_oil_2"].m_iBuyGold);
			m_arrTuningCost[2].SetTuningCostToAll(2, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_B_oil_3"].m_iBuyGold);
			m_arrTuningCost[2].SetTuningCostToAll(3, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_B_oil_4"].m_iBuyGold);
			m_arrTuningCost[2].SetTuningCostToAll(4, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_B_oil_5"].m_iBuyGold);
			m_arrTuningCost[2].SetTuningCostToAll(5, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_B_oil_6"].m_iBuyGold);
			m_arrTuningCost[2].SetTuningCostToAll(6, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_B_oil_7"].m_iBuyGold);
			m_arrTuningCost[2].SetTuningCostToAll(7, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_B_oil_8"].m_iBuyGold);
			m_arrTuningCost[2].SetTuningCostToAll(8, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_B_oil_9"].m_iBuyGold);
			//중형C
			m_arrTuningCost[3] = new TuningCost();
			m_arrTuningCost[3].SetTuningCostToAll(0, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_C_oil_1"].m_iBuyGold);
			m_arrTuningCost[3].SetTuningCostToAll(1, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_C_oil_2"].m_iBuyGold);
			m_arrTuningCost[3].SetTuningCostToAll(2, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_C_oil_3"].m_iBuyGold);
			m_arrTuningCost[3].SetTuningCostToAll(3, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_C_oil_4"].m_iBuyGold);
			m_arrTuningCost[3].SetTuningCostToAll(4, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_C_oil_5"].m_iBuyGold);
			m_arrTuningCost[3].SetTuningCostToAll(5, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_C_oil_6"].m_iBuyGold);
			m_arrTuningCost[3].SetTuningCostToAll(6, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_C_oil_7"].m_iBuyGold);
			m_arrTuningCost[3].SetTuningCostToAll(7, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_C_oil_8"].m_iBuyGold);
			m_arrTuningCost[3].SetTuningCostToAll(8, EGHttpResponseXedien.instance.m_ShopInfo["MiniVan_C_oil_9"].m_iBuyGold);
		}	
	}
	
	/// <summary>
	/// Returns the stored TuningCost instance itself, so setters called on the result change the
	/// prices later callers see; the class value must be below MAX_CAP_DO_XE, and classes past slot
	/// 3 give null.
	/// </summary>
	public TuningCost GetTurningCost(CBQuanLy.CapDoXe eCarClassType)
	{
		return m_arrTuningCost[(int)eCarClassType];
	}

	/// <summary>
	/// Holds three parallel price tables, one each for accel, speed and oil tuning, all indexed by
	/// upgrade level 0 to TURNLEVELCOUNT - 1.
	/// </summary>
	public class TuningCost
	{
		private int[] m_arrAccelTurnCost = new int[(int)eDefines.TURNLEVELCOUNT];
		private int[] m_arrSpeedTurnCost = new int[(int)eDefines.TURNLEVELCOUNT];
		private int[] m_arrOilTurnCost = new int[(int)eDefines.TURNLEVELCOUNT];
		
		/// <summary>
		/// Every level of all three tables starts at 0, since C# zero-fills new int arrays.
		/// </summary>
		public TuningCost()
		{
			for (int i=0; i<(int)eDefines.TURNLEVELCOUNT; ++i)
			{
				m_arrAccelTurnCost[i] = 0;
			}
		}
		
		/// <summary>
		/// Gets the accel turning cost.
		/// </summary>
		/// <returns>
		/// The accel turning cost.
		/// </returns>
		/// <param name='iLevel'>
		/// I level.
		/// </param>
		public int GetAccelTurningCost(int iLevel)
		{
			// Reads the accel price directly; an iLevel outside 0 to 9 throws
			// IndexOutOfRangeException, and level 9 reads 0 unless a setter has stored a value
			// there.
			return m_arrAccelTurnCost[iLevel];
		}
		
		/// <summary>
		/// Sets the accel tuning cost.
		/// </summary>
		/// <param name='iLevel'>
		/// I level.
		/// </param>
		/// <param name='iCost'>
		/// I cost.
		/// </param>
		public void SetAccelTuningCost(int iLevel, int iCost)
		{
			// Overwrites only the accel entry, so afterwards a level can cost differently for
			// accel than for speed or oil.
			m_arrAccelTurnCost[iLevel] = iCost;
		}

		/// <summary>
		/// Gets the speed turning cost.
		/// </summary>
		/// <returns>
		/// The speed turning cost.
		/// </returns>
		/// <param name='iLevel'>
		/// I level.
		/// </param>
		public int GetSpeedTurningCost(int iLevel)
		{
			// Same range rule as the accel getter: iLevel must be 0 to 9.
			return m_arrSpeedTurnCost[iLevel];
		}
		
		/// <summary>
		/// Sets the speed tuning cost.
		/// </summary>
		/// <param name='iLevel'>
		/// I level.
		/// </param>
		/// <param name='iCost'>
		/// I cost.
		/// </param>
		public void SetSpeedTuningCost(int iLevel, int iCost)
		{
			m_arrSpeedTurnCost[iLevel] = iCost;
		}
		
		/// <summary>
		/// Gets the oil turning cost.
		/// </summary>
		/// <returns>
		/// The oil turning cost.
		/// </returns>
		/// <param name='iLevel'>
		/// I level.
		/// </param>
		public int GetOilTurningCost(int iLevel)
		{
			return m_arrOilTurnCost[iLevel];
		}
		
		/// <summary>
		/// Sets the oil tuning cost.
		/// </summary>
		/// <param name='iLevel'>
		/// I level.
		/// </param>
		/// <param name='iCost'>
		/// I cost.
		/// </param>
		public void SetOilTuningCost(int iLevel, int iCost)
		{
			m_arrOilTurnCost[iLevel] = iCost;
		}
		
		/// <summary>
		/// Sets the tuning cost to all.
		/// </summary>
		/// <param name='iLevel'>
		/// I level.
		/// </param>
		/// <param name='iCost'>
		/// I cost.
		/// </param>
		public void SetTuningCostToAll(int iLevel, int iCost)
		{
			// Writes one price to the same level of all three tables, which is how the outer
			// constructor keeps accel, speed and oil costs identical at each level.
			m_arrAccelTurnCost[iLevel] = iCost;
			m_arrSpeedTurnCost[iLevel] = iCost;
			m_arrOilTurnCost[iLevel] = iCost;
		}
	};
	
}
