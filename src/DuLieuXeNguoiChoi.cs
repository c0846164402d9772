/*
 * Holds a player car's tuning values and level-up counts and turns them into acceleration figures.
 * The static lv values are per-level increments that the properties here and DuLieuCoBan add to
 * the base stats. Calc reads the current speed and leaves its results in currentSPS and recovery
 * for other code to read.
 */
using UnityEngine;

public class DuLieuXeNguoiChoi : MonoBehaviour {

	public string classType;
	public int oil;
	public float oilMileage;
	
	public float nextStepSpeed;
	public float NS_SpeedPerSecond;
	float NS_AccelerationDownPerSpeed = 98f;
	float NS_SpeedRecoveryAfterClash = 98f;
	float NS_SpeedRecoveryDeltaPerSpeed = 0.08f;
	
	public static readonly float lvSpeed = 4f;
	public static readonly float lvEarlyAcceleration = 1;
	public static readonly float lvLateAcceleration = 0.1f;
	public static readonly float lvNextStepSpeed = 1f;
	public static readonly float lvOilmileage = 0.2f;
	
	public float speedPerSecond
	{
		get
		{
			// The early, below-threshold acceleration is NS_SpeedPerSecond scaled by 10.
			return NS_SpeedPerSecond * 10;
		}
	}
	
	public float correctedOilmileage
	{
		get
		{
			return oilMileage + lvOilmileage * oilmileageLevelUp;
		}
	}
	
	public float correctedEarlyAcceleration
	{
		get
		{
            return speedPerSecond + lvEarlyAcceleration * accelerationLevelUp;
		}
	}
	
	public float maxOilmileage
	{
		get
		{
			return oilMileage + lvOilmileage * 3.0f;
		}
	}
	
	[HideInInspector]
	public float currentSPS;
	[HideInInspector]
	public float recovery;

    [HideInInspector]
    public int speedLevelUp;
    [HideInInspector]
    public int accelerationLevelUp;
    [HideInInspector]
    public int oilmileageLevelUp;
    
    public float baseLateAccelration
    {
        get
        {
            return NS_SpeedPerSecond + lvLateAcceleration;
        }
    }

    public float baseOilmileage
    {
        get
        {
            return oilMileage + lvOilmileage;
        }
    }

	/// <summary>
	/// Below the threshold (nextStepSpeed plus 1 per acceleration level), it uses the early rate
	/// and recovery 1. At or above it, the late rate drops to 98% for each whole unit over the
	/// threshold. Recovery starts at 98, loses 0.08 per unit and is scaled to a fraction. For
	/// example, 3 units over gives rate × 0.98³ ≈ 0.941 × rate and recovery (98 − 0.24) × 0.01 =
	/// 0.9776.
	/// </summary>
	public void Calc(float spd)
	{
		int speedOverDefault = (int)(spd - XeCoSo.defaultSpeed);
		float nextStepSpeed = this.nextStepSpeed + lvNextStepSpeed * accelerationLevelUp;
		if(spd < nextStepSpeed)
		{
			currentSPS = speedPerSecond + lvEarlyAcceleration * accelerationLevelUp;
			recovery = 1;
		}
		else
		{
			speedOverDefault = (int)(spd - nextStepSpeed);
			currentSPS = NS_SpeedPerSecond + lvLateAcceleration * accelerationLevelUp;
			recovery = NS_SpeedRecoveryAfterClash;
			for(int i = 0; i < speedOverDefault; ++i)
			{
				currentSPS = currentSPS * NS_AccelerationDownPerSpeed * 0.01f;
				
				recovery -= NS_SpeedRecoveryDeltaPerSpeed;
			}
			
			recovery *= 0.01f;
		}
	}
}
