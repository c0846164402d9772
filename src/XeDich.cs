/*
 * Drives one pooled enemy car on the road. Init places it in a lane ahead of the player, sets its
 * speed, picks a lane-changing AI by enemyType and adds it to carList. Each Update moves the car
 * relative to the player's travel, steers it toward targetLine, runs the chosen AI and then tests
 * for overlaps with other enemies. The first time it falls behind the player it awards points. Its
 * run ends when it leaves the z window of -20 to 100, or when ClashProc blows it up, bubbles it or
 * flattens it; it then leaves carList and is deactivated for reuse. An event car also carries a
 * reward marker instance, which is destroyed when the run ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class XeDich : XeCoSo
{
	/// <summary>
	/// The integer values index the pool rows in XeDichQuanLy and complete the prefab names loaded
	/// there; Boss is the bound of that loading loop, so it is never loaded.
	/// </summary>
	public enum LoaiXeDich
	{
		Fast,		// 속도빠른 적차량 0
		Normal,		// 일반차량 1
		Slow,		// 속도느린 차량 2
		SUV,		// SUV차량 3
		Truck,		// Truck차량 4
		Bus,		// Bus차량 5
		Taxi,		// 공격적인 택시 6
		Sports,		// 너무 달려서 비틀거리는 차량 7
		Trailer,	// 트레일러!! 8
		Boss,
	}
	
	/// <summary>
	/// The per-frame lane-choice routine. Init picks one by enemyType, and the attacker replaces
	/// itself with the normal routine after its single swerve.
	/// </summary>
	private delegate void ProcessAI();

	private ProcessAI		onProcessAI;			// AI
	
	/// <summary>
	/// True while the car is out of play: just created, off the window, boomed or flattened. Update
	/// then runs only the flattening animation.
	/// </summary>
	private bool			isDestroy;		
	/// <summary>
	/// Set by a Nitro clash when the player has no robot; the car then flies off burning instead of
	/// driving.
	/// </summary>
	private bool			isExplosion;
	/// <summary>
	/// Set by a Nitro clash when the player has a robot; this gives a slower fly-off with the
	/// bongbay particles.
	/// </summary>
	private bool			isBubble;
	public bool				m_bEventCar = false;
	
	/// <summary>
	/// Set together with isDestroy by a Big clash. The car keeps scrolling back while it squashes,
	/// until z drops below -20.
	/// </summary>
	private bool			isFlat;
	
	/// <summary>
	/// Makes the pass bonus count once per run; Init clears it.
	/// </summary>
	[HideInInspector]public bool isCheckScore;

	public GameObject		eventEffect;
	private GameObject		eventEffectPrefab;		// eventEffect as set up; eventEffect then holds the shown instance
	public LoaiXeDich		enemyType;
	public AudioSource 		passingSound;
	
	private GameObject		explosionEffect;
	private GameObject		squashEffect;
	private RungCam			cameraQuake;
	public AudioSource 		bubbleSound;

	void OnEnable()
	{
		
	}

	/// <summary>
	/// Parks the car at z 100 and caches its components. eventEffect is copied here, before any
	/// Init can replace it with an instance.
	/// </summary>
	void Awake()
	{
		mTrans = transform;
		mTrans.localPosition = new Vector3(0, 0, 100);
		baseData = GetComponentInChildren<DuLieuCoBan>();
		mCollider = GetComponentInChildren<Collider>();
		eventEffectPrefab = eventEffect;
		
		// These are the effects spawned by the Boom and Big clash cases.
		explosionEffect = Resources.Load("Effect/XeNo") as GameObject;
		squashEffect = Resources.Load("Effect/XeVa") as GameObject;
	}
	
	/// <summary>
	/// Called once by the manager right after instantiation. isDestroy stays true until Init, so a
	/// hidden car does nothing in Update.
	/// </summary>
	public void Create()
	{
		m_bEventCar = false;
		isDestroy	= true;
		
		NGUITools.SetActive(gameObject, false);
	}
	
	public	void Init()
	{
		Init(-1);
	}
	
	/// <summary>
	/// Same as Init(_line), but replaces the random start z with the given distance.
	/// </summary>
	public void Init(int _line, float position)
	{
		Init(_line);
		Vector3 vec3 = mTrans.localPosition;
		vec3.z = position;
		mTrans.localPosition = vec3;
	}
	
	/// <summary>
	/// The car becomes an event car only if the marker prefab exists, the object is active and the
	/// game has started. It then tells the manager that one exists, so no other car is chosen.
	/// Init(_line) runs afterwards in both branches.
	/// </summary>
	public void Init(int _line, bool eventCar)
	{
		if(eventEffectPrefab != null && gameObject.active && eventCar && NguoiChoi.instance.isGameStart)
		{
			((XeDichQuanLy)FindObjectOfType(typeof(XeDichQuanLy))).isEventCarCreated = true;
			m_bEventCar= eventCar;
			// eventEffect holds this car's instance (destroyed when the reward ends); the prefab is
			// kept apart, so the same pooled car can show it again.
			eventEffect = Instantiate(eventEffectPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			// The marker hangs at the origin of the first child with no rotation, so it moves with
			// the car body.
			eventEffect.transform.parent  = transform.GetChild(0);
			eventEffect.transform.localPosition = Vector3.zero;
			eventEffect.transform.localRotation = Quaternion.Euler(Vector3.zero);
			Debug.Log("EVENT CAR SHOW UP " + gameObject.GetInstanceID().ToString());
		}else
		{
			m_bEventCar = false;
		}
		Init(_line);
	}
	
	/// <summary>
	/// Resets the car for a new run: lane, pose, speed, AI routine and all state flags. Each run is
	/// meant to end with carList.Remove, either in Update or in ClashProc.
	/// </summary>
	public	void Init(int _line)
	{
		// Lanes run from -2 to 2. For example, 5 becomes 2, while -1 stays -1.
		int		index = Mathf.Clamp( _line, -2, 2);
		
		targetLine	= index;
		mLine		= index;

		// x is the lane times lineSpace. z is a random start ahead, drawn with bounds 65 and 85.
		mTrans.localPosition	= new Vector3(mLine * CanhNen.lineSpace, 0, TaoSoNgauNhien.Range(65f, 85f));
		mTrans.localRotation	= Quaternion.identity;
		mTrans.localScale		= Vector3.one;

		// Under nitro the target speed is random. Otherwise the car's own corrected max speed is
		// scaled by the player's over 400, e.g. 200 * (300 / 400) = 150.
		if (NguoiChoi.instance.isUsedNitro)
		{
			targetSpeed = TaoSoNgauNhien.Range(40f, 80f);
		}
		else
		{
			targetSpeed		= baseData.correctedMaxSpeed * (NguoiChoi.instance.baseData.correctedMaxSpeed / 400.0f);
		}

		// Every run starts at 50, and Update eases the speed toward targetSpeed.
		speed			= 50;

		baseData.Play(DuLieuCoBan.TenChuyenDong.race);
		
		// Sports cars weave, taxis swerve once near the player, and the other listed kinds hold
		// their lane unless something is ahead.
		switch(enemyType)
		{
			case LoaiXeDich.Fast			:
			case LoaiXeDich.Normal			:
			case LoaiXeDich.Slow			:
			case LoaiXeDich.SUV				:
			case LoaiXeDich.Truck			:
			case LoaiXeDich.Bus				:
			case LoaiXeDich.Trailer			:
				onProcessAI = new ProcessAI(_OnProcessAI_Normal);
				break;

			case LoaiXeDich.Taxi			:
				onProcessAI = new ProcessAI(_OnProcessAI_Attacker);
				break;

			case LoaiXeDich.Sports			:
				onProcessAI = new ProcessAI(_OnProcessAI_Drunken);
				break;
		}
		
		carList.Add(this);
		
		isDestroy	= false;
		isExplosion = false;
		isBubble	= false;
		isCheckScore	= false;
		
		isFlat		= false;

	}
	
	void Start()
	{
		cameraQuake = Camera.mainCamera.GetComponent<RungCam>();
	}
		
	/// <summary>
	/// Returns early on pause or tutorial. It then handles, in order: the squash animation of a
	/// destroyed car, the one-time pass bonus, removal outside the z window, the explosion or
	/// bubble fly-off, and normal driving, which is followed by the AI and the collision test.
	/// </summary>
	void Update()
	{
		if (NguoiChoi.instance.isPause || NguoiChoi.instance.isTutorial)
			return;
		
		float	deltaTime	= Time.deltaTime;
		
		Vector3 vec3 = mTrans.localPosition;

		NguoiChoi		uInstance	= NguoiChoi.instance;
		Transform		uTransform	= uInstance.mTrans;
		float			userSpeed	= uInstance.speed;
		
		if (isDestroy)
		{
			if (isFlat)
			{
				if (vec3.z < -20)
				{
					NGUITools.SetActive(gameObject, false);
					return;
				}
				mTrans.localScale = Vector3.MoveTowards(mTrans.localScale, new Vector3(1, 0.01f, 1), deltaTime * 10.0f);
				// A flattened car no longer drives; each frame it only scrolls back by the
				// player's travel.
				vec3.z -= NguoiChoi.instance.moveLength;
				mTrans.localPosition = vec3;
			}
			return;
		}
		
		// The car counts as passed once its z falls behind the player's.
		if (uInstance.isGameStart && (mTrans.localPosition.z < uTransform.localPosition.z) )
		{
			if (!isExplosion && !isBubble && !isCheckScore)
			{
				isCheckScore = true;

				// The base bonus is 30 when passing in the same or a neighbouring lane, and 10
				// when two or more lanes away.
				int cornering = Mathf.Abs(uInstance.currentLine - currentLine) > 1 ? 10 : 30;
				
				if (!uInstance.isUsedNitro)
				{
					// Without nitro, a fifth of the speed gap is added, and never a negative
					// amount: 30 + (250 - 100) * 0.2 = 60.
					cornering += Mathf.Max((int)((userSpeed - speed) * 0.2f), 0);
				}
				else
				{
					cornering = (int)(cornering * 1.5f);
				}

				// The stage factor scales the bonus; for example, a factor of 1.2 turns 60 into
				// 72.
				cornering = (int)(cornering * (1 + uInstance.stage * NguoiChoi.stageWeight));
				uInstance.totalPoint += cornering;
				uInstance.numeric.SetNumerick(HienThiSoHudDV.LoaiSoHUD.GetPoint, cornering, gameObject);
				
				HuongDanQuanLy tutorialMgr = uInstance.tutorialMgr;
				// The first pass also shows the first tutorial message, only once.
				if (!tutorialMgr.IsSucceedTutorial(HuongDanQuanLy.eMessageType.PTTutorial0))
				{
					tutorialMgr.Show(HuongDanQuanLy.eMessageType.PTTutorial0);
					tutorialMgr.SetSucceedTutorial(HuongDanQuanLy.eMessageType.PTTutorial0, true);
				}
				
			}
		}
		
		// Leaving the window ends the run: the car leaves carList, its reward marker is destroyed
		// and the object goes back to the pool.
		if (vec3.z < -20 || vec3.z > 100)
		{
			carList.Remove(this);
			
			isDestroy	= true;
			
			if(m_bEventCar)
			{
				m_bEventCar = false;
				UnityEngine.Object.Destroy(eventEffect);
			}
			
			NGUITools.SetActive(gameObject, false);
			return;
		}
		
		if (isExplosion)
		{
			// The car rises and drifts outward on its own side (positive lanes one way, the rest
			// the other way), and spins faster at higher player speed.
			vec3.y += deltaTime * (userSpeed * 0.03f);
			
			if (mLine > 0)
			{
				vec3.x += deltaTime * (userSpeed * 0.02f);
				mTrans.Rotate(new Vector3(deltaTime * 360, 0, deltaTime * -360 * (userSpeed * 0.005f)));
			}
			else
			{
				vec3.x -= deltaTime * (userSpeed * 0.02f);
				mTrans.Rotate(new Vector3(deltaTime * 360, 0, deltaTime * 360 * (userSpeed * 0.005f)));
			}
			
			// It falls back by the length for defaultSpeed each frame. Once z reaches 0 or less,
			// the burn particles stop.
			vec3.z -= CalcSpeedToLength(defaultSpeed);
			mTrans.localPosition = vec3;
			
			if (vec3.z <= 0)
			{
				ParticleSystem[] particleSystem = baseData.GetComponentsInChildren<ParticleSystem>();
				foreach(ParticleSystem system in particleSystem)
				{
					if (system.name == "burn")
					{
						system.Stop();
					}
				}
			}
			return;
		}
		
		if (isBubble)
		{
			// Same fly-off as the explosion, with slower lift and spin. It stops only the first
			// bongbay system.
			vec3.y += deltaTime * (userSpeed * 0.01f);
			
			if (mLine > 0)
			{
				vec3.x += deltaTime * (userSpeed * 0.01f);
				mTrans.Rotate(new Vector3(deltaTime * 360 * (userSpeed * 0.001f), 0, deltaTime * -360 * (userSpeed * 0.001f)));
			}
			else
			{
				vec3.x -= deltaTime * (userSpeed * 0.01f);
				mTrans.Rotate(new Vector3(deltaTime * 360 * (userSpeed * 0.001f), 0, deltaTime * 360 * (userSpeed * 0.001f)));
			}
			
			vec3.z -= CalcSpeedToLength(defaultSpeed);
			mTrans.localPosition = vec3;
			
			if (vec3.z <= 0)
			{
				ParticleSystem[] particleSystem = baseData.GetComponentsInChildren<ParticleSystem>();
				foreach(ParticleSystem system in particleSystem)
				{
					if (system.name == "bongbay")
					{
						system.Stop();
						break;
					}
				}
			}
			return;
		}

		float		actualSpeed	= speed;

		// The speed eases toward targetSpeed by the gap times deltaTime, and braking is five times
		// faster. With speed 50 and dt 0.02, a target of 150 gives +2 and a target of 0 gives -5.
		// The speed never goes below 0.
		float		deltaSpeed	= (targetSpeed - actualSpeed) * deltaTime;
		if(deltaSpeed < 0)		deltaSpeed	*= 5;
		actualSpeed	+= deltaSpeed;
		actualSpeed	= speed = Mathf.Max(actualSpeed ,0);
		
		// In a game, z shifts by the player's travel this frame minus this car's own, so a slower
		// car drifts back. Before the start, the car scrolls at the player's speed.
		if (uInstance.isGameStart)
		{
			float length = CalcSpeedToLength(actualSpeed);
			vec3.z -= uInstance.moveLength - length;
		}
		else
		{
			vec3.z -= CalcSpeedToLength(uInstance.speed);
		}
		
		float		targetX		= targetLine * CanhNen.lineSpace;
		
		// The sideways step toward the target lane grows with speed: 0.02 units per unit of speed
		// per second.
		vec3.x			= Mathf.MoveTowards(vec3.x, targetX, deltaTime * actualSpeed * 0.02f);
		
		// mLine is read from the position before this frame's move and is truncated toward zero.
		mLine			= (int)(mTrans.localPosition.x / CanhNen.lineSpace);
		mTrans.localPosition	= vec3;
		
		// Under nitro, every car uses the normal routine, whatever its type.
		if (uInstance.isUsedNitro )
		{
			_OnProcessAI_Normal();
		}
		else
		{
			onProcessAI();
		}
		
		_OnCollision();

	}

	/// <summary>
	/// Skipped under nitro. Compares this car's bounds with each other active enemy in carList and
	/// handles only the first overlap. angle is 180 when the other car is straight ahead and 0 when
	/// it is straight behind. Ahead (150 or more) gives Front, behind (30 or less) gives Back, and
	/// anything else is a side hit.
	/// </summary>
	private void _OnCollision()
	{
		if(NguoiChoi.instance.isUsedNitro)
			return;
		
		Bounds		myBounds	= GetBounds();
		Vector3		myVector;
		Vector3		dsVector;
		Bounds		dsBounds;
		float		angle;
			
		foreach(XeCoSo iter in carList)
		{
			if (iter == this || iter.gameObject.active == false || iter.type != LoaiXe.XeDich)
				continue;
			
			myVector = mTrans.position;
			myVector.y = 0.0f;
			
			dsVector = iter.transform.position;
			dsVector.y = 0.0f;
								
	    	angle = Mathf.Abs(Vector3.Angle(dsVector - myVector, Vector3.forward) - 180);

			dsBounds = iter.GetBounds();

			if (myBounds.Intersects( dsBounds ))
            {
				float	hitLine = mTrans.localPosition.x / CanhNen.lineSpace;
				
				if (angle >= 150)		// 우리차량후면 접촉
				{
					ClashProc(iter, iter.speed, TrangThaiVa.Front);
				}
				else if (angle <= 30)	// 우리차량전면 접촉
				{
					ClashProc(iter, iter.speed, TrangThaiVa.Back);
				}
				else	// 차량접촉하여 접촉할려는 차선의 변경필요
				{
					// If this car's fractional lane is at or below the other car's lane, the state
					// is Right; otherwise it is Left.
					ClashProc(iter, iter.speed, hitLine <= iter.currentLine ? TrangThaiVa.Right : TrangThaiVa.Left);
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Reacts to a hit from dest according to _state and writes actualSpeed back at the end. Cases
	/// that leave actualSpeed alone keep the current speed. Boom and Big end the run at once; Nitro
	/// starts the fly-off.
	/// </summary>
	public	override void ClashProc(XeCoSo dest, float destSpeed, TrangThaiVa _state)
	{
		float		actualSpeed	= speed;

		switch (_state)
		{
			case TrangThaiVa.Front:	// 우리차량 후면접촉
				{
					// Hit from ahead: the speed drops to defaultSpeed. Only when dest is the
					// player does the car change lane: an edge lane halves toward the centre (2 to
					// 1), otherwise it takes a random neighbouring lane.
					actualSpeed		= defaultSpeed;

					baseData.Play(DuLieuCoBan.TenChuyenDong.damage);
					
					if (dest.type == LoaiXe.Player)
					{
						if(Mathf.Abs(targetLine) == 2)		targetLine /= 2;
						else if(TaoSoNgauNhien.Range(0,2) == 1)	targetLine = currentLine - 1;
						else	targetLine = currentLine + 1;
					}
				}
				break;

			case TrangThaiVa.Back:	// 우리차량 전면접촉
				{
					// The car is pulled 10% of the way toward a faster dest and is never slowed by
					// this step; e.g. 100 toward 200 gives 110. It also moves 1 unit forward along
					// its own z, and its speed stays at least defaultSpeed.
					actualSpeed		= Mathf.Max( actualSpeed + (destSpeed - actualSpeed) * (0.1f), actualSpeed);
					mTrans.Translate(new Vector3(0, 0, 1));
					
					baseData.Play(DuLieuCoBan.TenChuyenDong.damage);
					
					actualSpeed = Mathf.Max(actualSpeed, XeCoSo.defaultSpeed);
					
					// An edge lane halves. If dest is holding its lane, the car takes a random
					// neighbouring lane; otherwise it moves against the direction of dest's lane
					// change.
					if((Mathf.Abs(targetLine)) == 2)		targetLine /= 2;
					else if(dest.currentLine == dest.targetLine)
					{
						if (TaoSoNgauNhien.Range(0,2) == 1)		targetLine = currentLine - 1;
						else	targetLine = currentLine + 1;
					}
					else if(dest.currentLine < dest.targetLine)	targetLine = targetLine - 1;
					else	targetLine = targetLine + 1;

				}
				break;	

	
			case TrangThaiVa.Left:	// 우리차량 우측접촉
				{
					// The car is pushed to the lane above dest's target unless it is already at 2.
					// At that edge it instead gains speed weighted by dest's weight over its own
					// and steps back 1 unit; e.g. 100 toward 200 with weights 2 and 1 gives 100 +
					// 100 * 2 * 0.5 = 200.
					if(targetLine < 2)
					{
						targetLine = dest.targetLine + 1;
					}else
					{
						actualSpeed = Mathf.Max(actualSpeed + (destSpeed - actualSpeed) * (((float)dest.baseData.weight/ (float)baseData.weight)) * (0.5f), actualSpeed);
						mTrans.Translate(new Vector3(0, 0, -1));						
						actualSpeed = Mathf.Max(actualSpeed, XeCoSo.defaultSpeed);
					}
					baseData.Play(DuLieuCoBan.TenChuyenDong.damage);
				}
				break;

			case TrangThaiVa.Right:	// 우리차량 좌측접촉
				{
					// Mirror of Left: the car moves to the lane below dest's target, and the edge
					// case applies at -2.
					if(targetLine > - 2)
					{
						targetLine = dest.targetLine - 1;
					}
					else
					{
						actualSpeed = Mathf.Max(actualSpeed + (destSpeed - actualSpeed) * (((float)dest.baseData.weight/ (float)baseData.weight)) * (0.5f), actualSpeed);
						mTrans.Translate(new Vector3(0, 0, -1));
						actualSpeed = Mathf.Max(actualSpeed, XeCoSo.defaultSpeed);
					}
					baseData.Play(DuLieuCoBan.TenChuyenDong.damage);
				}
				
      			break;

			// Without a robot on the player: crash sound, burn particles, explosion. With a robot:
			// bubble sound, the first bongbay system, bubbling. The car leaves carList now but
			// stays active until Update removes it by z.
			case TrangThaiVa.Nitro:	// 우리차량 폭파
				{
					if(NguoiChoi.instance.baseData.robot == null)
					{
						if (crashSound)
						{
							crashSound.volume = 1;
							crashSound.Play();
						}
					}
					else
					{
						if (bubbleSound)
						{
							bubbleSound.volume = 1;
							bubbleSound.Play();
						}
					}
					
					ParticleSystem[] particleSystem = baseData.GetComponentsInChildren<ParticleSystem>();
					foreach(ParticleSystem system in particleSystem)
					{
						if(NguoiChoi.instance.baseData.robot == null)
						{
							if (system.name == "burn")
							{
								system.Play();
							}
						}
						else
						{
							if (system.name == "bongbay")
							{
								system.Play();
								break;
							}
						}
					}
					
					carList.Remove(this);
					if(NguoiChoi.instance.baseData.robot == null)
					{
						isExplosion = true;
					}
					else
					{
						isBubble = true;
					}
				}
				break;
				
			case TrangThaiVa.Boom:
				// Spawns the explosion and deactivates the car at once. The crash clip plays at a
				// point, so it does not depend on the now inactive object.
				GameObject effect = Instantiate(explosionEffect, mTrans.position, Quaternion.identity) as GameObject;
				carList.Remove(this);
				isDestroy = true;
				NGUITools.SetActive(gameObject, false);
				if (crashSound)
				{
					AudioSource.PlayClipAtPoint(crashSound.clip, mTrans.position);
				}
				if (cameraQuake)
				{
					cameraQuake.Quake();
				}
				break;
				
			// Leaves the object active, so Update can animate the squash and remove the car later.
			case TrangThaiVa.Big:
				effect = Instantiate(squashEffect, mTrans.position, Quaternion.identity) as GameObject;
				carList.Remove(this);
				isDestroy = true;
				isFlat = true;
				break;
				
			default :
				break;
		}
		
		// A boom or a flattening ends the car's run, as leaving the window does: no reward marker
		// stays for its reuse.
		if(isDestroy && m_bEventCar)
		{
			m_bEventCar = false;
			UnityEngine.Object.Destroy(eventEffect);
		}
		
		speed	= actualSpeed;
	}

	/// <summary>
	/// Casts a ray forward against the XeDich layer, of length speed * 0.05 and at least 0.1 (5 at
	/// speed 100). Under nitro it only caps targetSpeed at the hit car's nonzero target. Otherwise
	/// it first resets targetSpeed to the scaled max speed and caps it only when the car ahead is
	/// closer than 0.5. If the car is not already changing lane, it then picks a new lane the way
	/// ClashProc does.
	/// </summary>
	private void _OnProcessAI_Normal()
	{
		Vector3	carFace 	= mTrans.TransformDirection(Vector3.forward);
		int		layerMask	= 1 << LayerMask.NameToLayer("XeDich");

		float	curSpeed	= speed;

		if (NguoiChoi.instance.isUsedNitro)
		{
			RaycastHit	hit;
			if (Physics.Raycast(mTrans.position, carFace,out hit, Mathf.Max(curSpeed * 0.05f, 0.1f), layerMask))
			{
				XeDich  xeDich = hit.transform.GetComponentInChildren<XeDich>();
				if(xeDich.targetSpeed != 0)
				{
					targetSpeed = Mathf.Min(xeDich.targetSpeed, targetSpeed);
				}
			}
		}
		else
		{
			targetSpeed		= baseData.correctedMaxSpeed * (NguoiChoi.instance.baseData.correctedMaxSpeed / 400.0f);

			RaycastHit		anotherMode;
			if (Physics.Raycast(mTrans.position, carFace, out anotherMode, Mathf.Max(curSpeed * 0.05f, 0.1f), layerMask))
			{
				XeDich  xeDich = anotherMode.transform.GetComponentInChildren<XeDich>();
				
				if(anotherMode.distance < 0.5f)
				{
					targetSpeed = Mathf.Min(xeDich.targetSpeed, targetSpeed);
				} 
				
				if (targetLine == currentLine)
				{
					if (Mathf.Abs(targetLine) == 2)	targetLine /= 2;
					else if (TaoSoNgauNhien.Range(0,2) == 1)	targetLine = currentLine - 1;
					else	targetLine = currentLine + 1;
				}
								
			}
		}
	}

	/// <summary>
	/// More than 25 ahead of the player, it drives normally. Within 25, once it has reached its
	/// lane, it swerves to an edge: a random edge if the player's lane equals its exact fractional
	/// lane, otherwise the edge on the player's side. It then switches to the normal routine for
	/// the rest of the run.
	/// </summary>
	private	void	_OnProcessAI_Attacker()
	{
		float			hitLine = mTrans.localPosition.x / CanhNen.lineSpace;
		
		if ((mTrans.localPosition.z - NguoiChoi.instance.transform.localPosition.z) <= 25.0f)
		{
			if (targetLine == currentLine)
			{
				if (NguoiChoi.instance.currentLine == hitLine)
				{
					targetLine	= TaoSoNgauNhien.Range(0,2) == 1 ? 2: -2;
				}
				else if (NguoiChoi.instance.currentLine < currentLine)
				{
					targetLine = -2;
				}
				else
				{
					targetLine = 2;
				}
				
				onProcessAI = new ProcessAI(_OnProcessAI_Normal);
			}
		}
		else
		{
			_OnProcessAI_Normal();
		}
	}
	
	/// <summary>
	/// Each time it reaches its lane, it heads for an edge: a random edge from the centre, 2 from
	/// the negative side, -2 from the positive side. So it keeps weaving.
	/// </summary>
	private	void	_OnProcessAI_Drunken()
	{
		if (targetLine == currentLine)
		{
			if (currentLine == 0)
			{
				targetLine = TaoSoNgauNhien.Range(0,2) == 1 ? 2: -2;
			}
			else if (0 > currentLine)
			{
				targetLine = 2;
			}
			else
			{
				targetLine = -2;
			}
		}			
	}

	private	void	OnDrawGizmos()
	{
	}
}
