/*
 * Pools enemy cars and decides when, where and which kind to spawn. Start builds maxCount cars per
 * kind below Boss, using low-detail prefabs on screens 320 pixels high or less, and parks each one
 * with Create. Spawns walk each kind's row round-robin, so the eleventh spawn of a kind reuses its
 * first car. Update fills the road once, then spawns by the player's travelled distance, in bursts
 * during nitro, and on a one-second timer before the start. It also allows at most one event car
 * per game.
 */
using UnityEngine;

public class XeDichQuanLy : MonoBehaviour
{
	const int maxCount = 10;			// 생성가능한 동일차량 개체
	
	/// <summary>
	/// One row per kind, maxCount cars each; enemyIndex holds each row's next slot.
	/// </summary>
	private XeDich[,]	enemyList = new XeDich[9,maxCount];
	private int[]		enemyIndex = new int[9];
	/// <summary>
	/// The player totalMoveLength at which the next spawn is due.
	/// </summary>
	private float		nextGenerationPoint = 1.0f;

	private int			totalCreateXeDich = 0;
	private float		previewCreateXeDichTime = 0.0f;
	
	private bool		isFirstXeDich = false;
	
	/// <summary>
	/// True once an event car exists, or from the start when no event car name is set; while it is
	/// false, MakeXeDich may pick one.
	/// </summary>
	public bool			isEventCarCreated = false;
	public static bool	eventCarHit = false;

	public UISprite		chestIcon;
	public UILabel		chestLabel;

	public bool			isGameEnd = false;

	void Start()
	{
		isGameEnd = false;
		if(EGHttpResponse.m_EventCarName.Equals(string.Empty))
		{
			Destroy(chestLabel.gameObject);
			Destroy(chestIcon.gameObject);
			isEventCarCreated = true;
		}
		else
		{
			chestIcon.alpha = 0.2f;
			isEventCarCreated = false;
		}
		eventCarHit	= false;
		for (int i = 0, iEnd = (int)XeDich.LoaiXeDich.Boss; i < iEnd; i++)
		{
			// 낮은 해상도 높이(예:480x320 f.hd해상도일때)에서는 저용량의 적차량사용
			string Path = "Car/Enemy_";
			
			if(Screen.height <= 320)
			{
				Path = "Car/EnemyLOW_";
			}
			
			GameObject	objEnemy	= Resources.Load(Path + ((XeDich.LoaiXeDich)i).ToString()) as GameObject;
			for (int j = 0; j < maxCount; j++)
			{
				GameObject	objCar	= Instantiate(objEnemy) as GameObject;
				enemyList[i,j]		= objCar.GetComponentInChildren<XeDich>();
				
				CommonHelper.SetParent(objCar, gameObject);
				
				enemyList[i,j].Create();
			}
		}
	}

	public void InitPreviewXeDich()
	{
		float nLength = 0;
		NguoiChoi userInstance = NguoiChoi.instance;
		
		if (isFirstXeDich)
		{
			return;
		}
			
		// Fills the road up to z 65 with cars at random steps drawn between 10 and 15, never in
		// the player's lane, and overrides the z that Init chose.
		for (; nLength < 65.0f; nLength += TaoSoNgauNhien.Range(10.0f, 15.0f))
		{
			// 유저의  현재 차선 이외의 차선에 배치한다.
			int nLine = TaoSoNgauNhien.Range(0, 5) - 2;
			for (; nLine == userInstance.currentLine; nLine = TaoSoNgauNhien.Range(0, 5) - 2);
			XeDich xeDich = SetXeDich(nLine);
			
			if (xeDich != null)
			{
				Debug.Log(xeDich + "pos : "+ xeDich.transform.localPosition);
				xeDich.mTrans.localPosition = new Vector3(xeDich.mTrans.localPosition.x, xeDich.mTrans.localPosition.y, nLength);
			}
		}
		
		isFirstXeDich = true;
	}
	
	void Update()
	{
		if(isGameEnd)
			return;
			
		if(isFirstXeDich == false)
		{
			InitPreviewXeDich();
		}

		NguoiChoi				instance	= NguoiChoi.instance;

		if (instance.isPause
		||	instance.isTutorial )
			return;

		if (instance.totalMoveLength >= nextGenerationPoint)
		{
			// While nitroDuration exceeds 5.5 minus speed / 100 (4.0 at speed 150), six tries may
			// make up to three cars in consecutive wrapped lanes from a random start. The next
			// spawn then moves 10 plus that count further.
			if(instance.isUsedNitro && instance.nitroDuration > (5.5f - instance.speed*0.01f))
			{
				int	makeCount	= 0;
				int nRndLine	= TaoSoNgauNhien.Range(0, 5);
				for (int i=0; i < 6 && makeCount < 3; ++i)
				{
					if ( TaoSoNgauNhien.Range( 0, 50 ) < 35 )
					{
						MakeXeDich(TaoSoNgauNhien.Range(0, 9), ((i + nRndLine) % 5) - 2,true);
						NguoiChoi.instance.nitroCreateXeDich++;
						makeCount++;
					}			
				}
				nextGenerationPoint += 10.0f + makeCount;
				
				return;
			}
			
			int line = TaoSoNgauNhien.Range(0, 5) - 2;
			SetXeDich(line);
			// The gap shrinks with stage: stage 10 gives 35 - 8 = 27, and from stage 19 it stays
			// at 20.
			nextGenerationPoint += 35.0f - Mathf.Clamp((int)(instance.stage*0.8f ) , 0 ,15);
		}
		else if (!instance.isGameStart)
		{
			previewCreateXeDichTime += Time.deltaTime;
			
			if ( previewCreateXeDichTime >= 1 )
			{
				// 유저의  현재 차선 이외의 차선에 배치한다.
				int nLine = TaoSoNgauNhien.Range(0, 5) - 2;
				for (; nLine == instance.currentLine; nLine = TaoSoNgauNhien.Range(0, 5) - 2);
				
				SetXeDich(nLine);
				previewCreateXeDichTime = 0;
			}
		}
	}
	
	private XeDich SetXeDich(int _line)
	{
		int		stage	= NguoiChoi.instance.stage;
		// kind is the stage capped at 2, so early stages draw from the first kinds. From stage 1,
		// with a chance that rises by 2 per stage, a second car of kind 5 or above spawns two
		// lanes over, wrapping: -2 to 0, 1 to -2.
		int		kind	= Mathf.Min(stage, 2);

		XeDich	xeDich	= MakeXeDich(TaoSoNgauNhien.Range(kind, kind+3), _line, isEventCarCreated);
		
		// 스테이지에 따른 차량 출현확률수정
		if (stage >= 1 && TaoSoNgauNhien.Range(0, 100) < 10 + stage*2)
		{
			_line = ((_line + 4) % 5) - 2;
			MakeXeDich(5 + TaoSoNgauNhien.Range(0, Mathf.Min(stage, 4)), _line,isEventCarCreated);
		}
		return xeDich;
	}

	private XeDich	MakeXeDich(int idx, int _line, bool isEventCarCreated)
	{
		// Takes the row's next slot even if that car is still on the road; Init resets it.
		XeDich	xeDich	= enemyList[idx,enemyIndex[idx]];
		
		if (xeDich == null)
			return null;
		
		NGUITools.SetActive(xeDich.gameObject, true);
		xeDich.gameObject.name		= string.Format("{0}_{1:D4}", ((XeDich.LoaiXeDich)idx).ToString(), totalCreateXeDich);
		// The parameter shadows the field, and both must be false with totalScore over 8000.
		// m_EventCarName is either "any" or a kind index.
		if(this.isEventCarCreated == false && isEventCarCreated == false && NguoiChoi.instance.totalScore > 8000)
		{
			if(EGHttpResponse.m_EventCarName.Equals("any") || idx == int.Parse(EGHttpResponse.m_EventCarName))
			{
				// Random.Range with int bounds 0 and 2 returns 0 or 1: half of the eligible cars carry the chest.
				bool eventCar = UnityEngine.Random.Range(0,2) == 0 ;//랜덤
				
				xeDich.Init(_line, eventCar);
			}
			else
			{
				xeDich.Init(_line, false);
			}
		}
		else
		{
			xeDich.Init(_line, false);
		}
		enemyIndex[idx]	= (enemyIndex[idx] + 1) % maxCount;
		
		totalCreateXeDich++;
		
		return xeDich;
	}
}
