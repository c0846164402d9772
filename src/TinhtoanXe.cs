using UnityEngine;

public class TinhtoanXe
{
	public const float ms_StagePointWeight = 0.5f;
	
	// 캐 차 퐁 점수 산출 방식.
	public static int ChaChaPoint(float MySpeed, float EnumySpeed, int Combo, CBQuanLy.CapDoXe eCarClass, int Stage)
	{   
		// 지금 현재 캡틴 등급에 의하여 최대 콤보를 구분하차. 나중에 등급별로 다른 값을 얻도록 해야 할수도..
		int iMaxCombo = 3;
		
		if(eCarClass == CBQuanLy.CapDoXe.B)   // B등급이면
		{
			iMaxCombo = 5;   // 최대 콤보 수는 5로 한다. 
		}
		else if(eCarClass == CBQuanLy.CapDoXe.A)   // A등급이면
		{
			iMaxCombo = 7;   // 최대 콤보 수는 7로 한다.
		}
		else if(eCarClass == CBQuanLy.CapDoXe.S)   // S등급이면
		{
			iMaxCombo = 10;   // 최대 콤보 수는 10로 한다.
		}
		
		// Int형 변수에 입력된 최대 값보다 크도록 연결을 만드는 함수인 Clamp함수를 사용한다.
		// 즉, 매개변수로 입력된 값 안에서 iMaxCombo가 최대값이 되도록 유지한다.
		// iChaChaPoint = (최고속 자신 - 최고속 상대 - 100) * 1.3 * ((Combo + 1))
		int iCombo = Mathf.Clamp(Combo, 0, iMaxCombo);
		// Grade A, speeds 300 and 150, combo 2, stage 1: 50*1.3 = 65, times 3 is 195, plus 300 is
		// 495, times 1.5 gives 742. A speed gap under 100 makes the base negative.
		int iChaChaPoint = (int)((MySpeed-EnumySpeed-100)*1.3) * (iCombo+1);    
		iChaChaPoint += 150*iCombo;					// 캐차캐차 포인트 

		return (int)(iChaChaPoint * StageBonusFactor(Stage));
	}
	
	
	/// <summary>
	/// Stage 0 gives 1.0, stage 2 gives 2.0.
	/// </summary>
	public static float StageBonusFactor(int Stage) {
		return (1 + ms_StagePointWeight * Stage);
	}
	
	
	public static int CarPassingPoint
		(float MySpeed, float EnumySpeed, int LaneGab, int Stage, bool UsedNitro)
	{
		// Cars more than one lane apart score half; speeds 250 and 100, two lanes apart, stage 0
		// gives 25.
		float weight = (LaneGab > 1) ? 0.5f : 1f;
		int p = (int)((MySpeed-EnumySpeed-100) * weight);
		return (int)(p * StageBonusFactor(Stage));
	}
	
	
	public static int CarNitroClashPoint(int Stage) {
		// Stage 2 gives 100*(1+0.5*2*1.5) = 250.
		return (int)(100 * (1 + ms_StagePointWeight * Stage * 1.5f));
	}
	
	
	// 차 동체발광 소모 산출 방식.
	public static float CarConsumeOil(float DeltaTime, float CarOilmileage, bool IsPremiumOil)
	{   
		// Mileage 4 over 0.5 s burns 1.25; premium oil counts as 4.6 and burns about 1.09.
		return DeltaTime * (10.0f / (CarOilmileage + ((IsPremiumOil) ? 0.6f : 0.0f)));   // 프레미어 기름을 넣으면 연비를 더얻어간다.
	}
	
	// 체크포인트 통과하였을때 얻게되는 점수
	public static int CheckpointPoint(int Stage)
	{
		return (Stage + 1) * 3000;   // 시간이 지날수록 얻게되는 점수가 증가한다.
	}
	
	
	public static float CheckpointDistance(int Stage) {
		float InitVal = 1150;
		float d = Stage * 150;
		// Grows by 150 per stage from 1150 and stays at 2500 from stage 9 on.
		return Mathf.Min(InitVal + d, 2500);
	}
	
	// 캐 차 퐁 점수 산출 방식.
	public static int ChaChaPointVer1(float MySpeed, float EnumySpeed, int Combo, CBQuanLy.CapDoXe eCarClass, int Stage)
	{   
		// 지금 현재 캡틴 등급에 의하여 최대 콤보를 구분하차. 나중에 등급별로 다른 값을 얻도록 해야 할수도..
		int iMaxCombo = 3;
		
		if(eCarClass == CBQuanLy.CapDoXe.B)   // B등급이면
		{
			iMaxCombo = 5;   // 최대 콤보 수는 5로 한다. 
		}
		else if(eCarClass == CBQuanLy.CapDoXe.A)   // A등급이면
		{
			iMaxCombo = 7;   // 최대 콤보 수는 7로 한다.
		}
		else if(eCarClass == CBQuanLy.CapDoXe.S)   // S등급이면
		{
			iMaxCombo = 10;   // 최대 콤보 수는 10로 한다.
		}
		
		// Grade B, combo 3, speeds 200 and 100, stage 0: 300 + 20 + 200 = 520.
		int iChaChaPoint = Mathf.Clamp(Combo, 0, iMaxCombo) * 100	// 기본 점수
						+ (int)((MySpeed - EnumySpeed) * 0.2f)		// 속도가 더 빠를때 마다 0.2씩 증가
						+ (Mathf.Clamp(Combo - 1, 0, iMaxCombo-1)) * 100;	// 연속적으로 따라 잡았을때 마다 가산점
	   	return (int)(iChaChaPoint * StageBonusFactor(Stage));
	}
	
	public static int CarPassingPointVer1
		(float MySpeed, float EnumySpeed, int LaneGab, int Stage, bool UsedNitro)
	{
		// With nitro the base becomes 15 or 45. Without it, each full 5 of speed gap adds 1, and a
		// negative gap adds nothing.
		int weightWBase = (LaneGab > 1) ? 10 : 30;	// 차 끼어들고 피할 때는 10점 (같은 차선에 있을 때는 30점)
		
		if (UsedNitro) {
			// 너트로를 쓰는 중이면 1.5배 증가
			weightWBase = (int)(weightWBase * 1.5f);
		} else {
			// 너트로 쓰는 중이 아니면, 차속이 더 빠를때마다 0.2씩 가산점
			weightWBase += Mathf.Max((int)((MySpeed - EnumySpeed) * 0.2f), 0);	
		}
		   
		return (int)(weightWBase * StageBonusFactor(Stage));
	}	
}
