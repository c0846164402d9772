/*
 * Holds a fixed upgrade cost for each of the tiers B, A and S and returns it by tier.
 */
using System;

public class LenDoiXeCSDL
{
    public enum KieuLenDoiXe
    {
        B,
        A,
        S,
        MAX,
    };
    private int[] m_arrUpgradeCost = new int[(int)KieuLenDoiXe.MAX];

    public LenDoiXeCSDL()
    {
        m_arrUpgradeCost[0] = 5000;
        m_arrUpgradeCost[1] = 20000;
        m_arrUpgradeCost[2] = 60000;
    }

    public int GetUpgradeCost(KieuLenDoiXe eCostType)
    {
        if ((int)KieuLenDoiXe.MAX <= (int)eCostType)
        {
            UnityEngine.Debug.LogError("LenDoiXeCSDL:GetUpgradeCost Index Is Over");
        }

        // Costs by tier are B 5000, A 20000 and S 60000.
        return m_arrUpgradeCost[(int)eCostType];
    }


}
