/*
 * Drives the visible side of one car. It finds the car's animated model among its children, and a
 * robot variant when there is one. It plays named clips on both and tilts its own transform toward
 * the lane the parent car is steering to. Awake calls ResetLink first, so the cached transform,
 * the optional DuLieuXeNguoiChoi and the parent XeCoSo are linked before the model lookup and the
 * bone search. Each frame, unless the shared NguoiChoi instance is paused or in its tutorial,
 * stopped animations fall back to the race clip and the yaw eases toward -10, 0 or 10 degrees.
 */
using UnityEngine;

public class DuLieuCoBan : MonoBehaviour {

	public enum LoaiHuong
	{
			Front,
			Left,
			Right
	}
	
	public enum TenChuyenDong
	{
		race,
		damage,
		explosion,
		rotate,
		jump,
		car2robot,
		robot2car,
	}
	
	private GameObject mObject;
	
	/// <summary>
	/// Found lazily and cached. With at most two children the first child is the model. With more,
	/// it is the first child whose DuLieuKetNoiXe has isAddedRobot false. If no child qualifies it
	/// stays null and the search runs again on the next access.
	/// </summary>
	public GameObject model
	{
		get
		{
			if (mObject == null)
			{
				if (transform.childCount <= 2)
				{
					mObject = transform.GetChild(0).gameObject;
				}
				else if (transform.childCount > 2)
				{
					for (int i = 0; i < transform.childCount; ++i)
					{
						DuLieuKetNoiXe tLink = transform.GetChild (i).GetComponent<DuLieuKetNoiXe> ();
						if (tLink != null)
						{
							if (!tLink.isAddedRobot)
							{
								mObject = transform.GetChild(i).gameObject;
								break;
							}
						}
					}
				}
				else
				{
					Debug.Break();
				}
			}
			return mObject;
		}
	}
	
	private GameObject mRobot;
	
	/// <summary>
	/// Only searched when there are more than two children: it is the first child whose
	/// DuLieuKetNoiXe has isAddedRobot set. With two or fewer children it stays null, which
	/// PlayRobot checks for.
	/// </summary>
	public GameObject robot
	{
		get
		{
			if (mRobot == null)
			{
				if (transform.childCount > 2)
				{
					for (int i = 0; i < transform.childCount; ++i)
					{
						DuLieuKetNoiXe tLink = transform.GetChild (i).GetComponent<DuLieuKetNoiXe> ();
						if (tLink != null)
						{
							if (tLink.isAddedRobot)
							{
								mRobot = transform.GetChild(i).gameObject;
								break;
							}
						}
					}
				}
			}
			return mRobot;
		}
	}
	
	/// <summary>
	/// Kept so SetDirection can tell whether the direction really changed.
	/// </summary>
	private LoaiHuong mPrevDir = LoaiHuong.Front;
	public LoaiHuong mDir = LoaiHuong.Front;
	
	public string carName;
	public int weight;
	public int maxSpeed;
	
	private Transform mTrans;
	private Transform mParentTrans;
	/// <summary>
	/// Target Euler angles for the tilt. Only the y component is ever set, to -10, 0 or 10.
	/// </summary>
	private Vector3 mTargetRotation = Vector3.zero;
	private DuLieuXeNguoiChoi pcData;
	private XeCoSo mCar;
	
	private GameObject rootObject;
	private GameObject robotRootObject;
	
	public GameObject rootBone
    {
        get
        {
            return rootObject;
        }
    }

    public GameObject robotRootBone
    {
        get
        {
            return robotRootObject;
        }
    }
	public bool isTransformRobot = false;

    public bool isExternalRotate = false;
	
	/// <summary>
	/// Adds 4 per bought speed level when player data exists. For example, maxSpeed 100 with
	/// speedLevelUp 2 gives 100 + 4 * 2 = 108. Without DuLieuXeNguoiChoi it is plain maxSpeed.
	/// </summary>
	public float correctedMaxSpeed 
	{
		get 
		{
            if (pcData == null)
                return maxSpeed;

            return maxSpeed + DuLieuXeNguoiChoi.lvSpeed * pcData.speedLevelUp;
		}
	}
	
	/// <summary>
	/// The same formula fixed at three levels, so maxSpeed 100 gives 112 for a car with player
	/// data.
	/// </summary>
	public float highSpeed
	{
		get 
		{
            if (pcData == null)
                return maxSpeed;

            return maxSpeed + DuLieuXeNguoiChoi.lvSpeed * 3;
		}
	}

    // Use this for initialization
    void Awake()
    {
        // Clears the cached model and links the parent car before the first model lookup.
        ResetLink();

        rootObject = FindRootObject(model.transform);
        // A car with no robot child keeps robotRootBone null.
        if(robot != null)
            robotRootObject = FindRootObject(robot.transform);
    }

    /// <summary>
    /// Depth-first search starting at t itself. It returns the first transform named Bone_wheel or
    /// effect, checking each node before its children and children in index order, and returns null
    /// if none matches.
    /// </summary>
    GameObject FindRootObject(Transform t)
    {
        if (t.name == "Bone_wheel")
            return t.gameObject;
        else if (t.name == "effect")
            return t.gameObject;

        for (int i = 0; i < t.childCount; ++i)
        {
            GameObject result = FindRootObject(t.GetChild(i));
            if (result != null)
                return result;
        }
        return null;
    }
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        NguoiChoi player = NguoiChoi.instance;
		if(player.isPause || player.isTutorial)
			return;
		
		// Whenever the model's animation has stopped, the race clip is started again.
		if (model.animation != null && !model.animation.isPlaying)
		{
			Play(TenChuyenDong.race);
		}
		
		if (robot != null && !robot.animation.isPlaying)
		{
			PlayRobot(TenChuyenDong.race);
		}

		// Without a parent XeCoSo there is no lane data, so no tilt is applied.
		if (mCar == null) return;
	
		if (mCar.speed > 0 && !isExternalRotate)
        {
            // Distance in lanes, measured in units of CanhNen.lineSpace, that the parent still has
            // to move. For example, targetLine 2 with the parent at 1.5 lanes gives 0.5, which
            // selects the rightward tilt.
            float tDeltaLine = mCar.targetLine - mParentTrans.localPosition.x / CanhNen.lineSpace;
			// Step in degrees for this frame. For example, speed 40 at 0.02 s per frame gives 0.4
			// degrees.
			float tSpeed = Time.deltaTime * mCar.speed * 0.5f;
			
			if(tDeltaLine > 0 || mDir == LoaiHuong.Right)
			{
				// While slipped is non-zero on the player's own car, the tilt is reversed.
				mTargetRotation.y = (player.baseData == this && player.slipped != 0) ? -10 : 10;
			}
			else if(tDeltaLine < 0 || mDir == LoaiHuong.Left)
			{
				mTargetRotation.y = (player.baseData == this && player.slipped != 0) ? 10 : -10;
			}
			
			// Within 0.3 lanes of the target with no forced direction, the car straightens out,
			// overriding the tilt chosen above.
			if(mDir == LoaiHuong.Front && Mathf.Abs(tDeltaLine) < 0.3f)
			{
				mTargetRotation.y = 0;
			}
			
			// The turn is skipped when the step is zero or NaN.
			if(!float.IsNaN(tSpeed) && tSpeed != 0)
			{
				mTrans.localRotation = Quaternion.RotateTowards(mTrans.localRotation, Quaternion.Euler(mTargetRotation), tSpeed);
			}
		}
	}
	
	/// <summary>
	/// Re-reads links that depend on the hierarchy and clears the cached model. With no parent,
	/// mParentTrans and mCar keep their earlier values.
	/// </summary>
	public void ResetLink()
	{
		mTrans = transform;
		pcData = GetComponent<DuLieuXeNguoiChoi>();
		if (mTrans.parent != null)
		{
			mParentTrans = mTrans.parent;
			mCar = mParentTrans.GetComponent<XeCoSo>();
		}
		mObject = null;
	}

	public void Play(TenChuyenDong _animName)
	{
		Play (_animName, 1);
	}
	
	/// <summary>
	/// Returns quietly if the model has no clip of that name. Race and explosion loop; every other
	/// clip holds its last frame. When something is already playing, the new clip is blended in
	/// while jump runs, so the jump is not faded out, and is cross-faded otherwise.
	/// </summary>
	public void Play(TenChuyenDong _animName, float _playSpeed)
	{
		string tName = _animName.ToString();
		if (model.animation.GetClip(tName) == null)
		{
			return;
		}
		
		model.animation[tName].speed = _playSpeed;
		if(_animName == TenChuyenDong.race || _animName == TenChuyenDong.explosion)
		{
			model.animation[tName].wrapMode = WrapMode.Loop;
		}
		else
		{
			model.animation[tName].wrapMode = WrapMode.ClampForever;
		}
		
		if (model.animation.isPlaying)
		{
			if(IsPlaying(TenChuyenDong.jump))
				model.animation.Blend(tName);
			else
				model.animation.CrossFade(tName);
		}
		else
		{
			model.animation.Play(tName);
		}
	}
	
	/// <summary>
	/// Stops all animations on the model, whatever name is passed.
	/// </summary>
	public void Stop(TenChuyenDong _animName)
	{
		model.animation.Stop();
	}
	
	public bool IsPlaying(TenChuyenDong _animName)
	{
		return model.animation.IsPlaying(_animName.ToString());
	}
	
	public void PlayRobot(TenChuyenDong _animName)
	{
		PlayRobot (_animName, 1);
	}
	
	/// <summary>
	/// Same clip setup as Play, but with no jump case: anything already playing is always
	/// cross-faded.
	/// </summary>
	public void PlayRobot(TenChuyenDong _animName, float _playSpeed)
	{
		if (robot == null) 
		{
			return;
		}
		
		string tName = _animName.ToString ();
		if (robot.animation.GetClip (tName) == null)
			return;
			robot.animation [tName].speed = _playSpeed;
		
		if (_animName == TenChuyenDong.race || _animName == TenChuyenDong.explosion)
			robot.animation [tName].wrapMode = WrapMode.Loop;
		else
			robot.animation [tName].wrapMode = WrapMode.ClampForever;
		
		if (robot.animation.isPlaying)
			robot.animation.CrossFade (tName);
		else
			robot.animation.Play (tName);
	}
	
	public void StopRobot(TenChuyenDong _animName)
	{
		robot.animation.Stop();
	}
	
	public bool IsPlayingRobot(TenChuyenDong _animName)
	{
		return robot.animation.IsPlaying(_animName.ToString());
	}
	
	/// <summary>
	/// A real change of direction resets the target tilt to zero, so Update picks a side afresh.
	/// </summary>
	public void SetDirection(LoaiHuong _dir)
	{
		mPrevDir = mDir;
		mDir = _dir;
		
		if (mPrevDir != mDir)
		{
			mTargetRotation = Vector3.zero;
		}
	}
}
