/*
 * Base class for cars and items, typed by LoaiXe. It holds lane and speed in MaHoaInt and
 * MaHoaFloat wrappers behind plain properties, toggles its collider and plays or stops particle
 * effects. ClashProc is an overridable collision hook, and its two-argument form forwards
 * TrangThaiVa.None.
 */
using UnityEngine;
using System.Collections;

public class XeCoSo : MonoBehaviour
{
	[HideInInspector]
	public	DuLieuCoBan baseData;
	
	public enum LoaiXe
	{
		Player = 0,
		XeDich,
		Item
	}
	
	public AudioSource	skidSound;
	public AudioSource	crashSound;
	
	/// <summary>
	/// Static, so one list is shared by every instance.
	/// </summary>
	public static ArrayList carList = new ArrayList();
	public Collider		mCollider;

	public LoaiXe type;

	[HideInInspector]
	public Transform mTrans;
	
	protected MaHoaInt _mLine = new MaHoaInt();
	protected MaHoaInt _targetLine = new MaHoaInt();
	protected MaHoaFloat _speed = new MaHoaFloat();
	protected MaHoaFloat _targetSpeed = new MaHoaFloat();

	public static float defaultSpeed = 80.0f;

	protected int mLine
	{
		set
		{
			_mLine.Set(value);
		}
		get
		{
			return (int)_mLine.Get();
		}
	}

	public int targetLine
	{
		set
		{
			_targetLine.Set(value);
		}
		get
		{
			return _targetLine.Get();
		}
	}

	public int currentLine
	{
		get
		{
			return mLine;
		}
	}

	public float speed
	{
		set
		{
			_speed.Set(value);
		}
		get
		{
			return _speed.Get();
		}
	}

	static MaHoaFloat _defaultOil = new MaHoaFloat(40.0f);

	public static float defaultOil
	{
		get { return _defaultOil.Get(); }
	}

	protected float targetSpeed
	{
		set
		{
			_targetSpeed.Set(value);
		}
		get
		{
			return _targetSpeed.Get();
		}
	}
	
	public enum TrangThaiVa
	{
		None = 0,
		Front,
		Back,
		Left,
		Right,
		Edge,
		Nitro,
		Boom,
		Big
	}
	
	/// <summary>
	/// Converts a speed into this frame's distance: defaultSpeed 80 at a 0.02 s frame gives
	/// 80*0.01*15*0.02 = 0.24.
	/// </summary>
	public static float CalcSpeedToLength(float speed) {
		return speed*0.01f * 15f * Time.deltaTime;
	}

	/// <summary>
	/// Replaces every wrapper with a fresh one. _defaultOil is static, so calling this on any car
	/// resets it for all cars, again to 40.
	/// </summary>
	protected void ResetCryptoValue()
	{
		_mLine = new MaHoaInt();
		_targetLine = new MaHoaInt();
		_speed = new MaHoaFloat();
		_defaultOil = new MaHoaFloat(40.0f);
		_targetSpeed = new MaHoaFloat();
	}

	public virtual Bounds GetBounds()
	{
		return mCollider.bounds;
	}

	public void DisableBounds()
	{
		mCollider.enabled = false;
	}
	
	public void EnableBounds()
	{
		mCollider.enabled = true;
	}

	public void PlayParticleEffect(ParticleSystem particleEffect, bool isShow)
	{
		if( null == particleEffect )
			return;

		// GetComponentsInChildren includes the given system itself, so nested effects start or
		// stop together. A null effect is ignored.
		ParticleSystem[] ps = particleEffect.GetComponentsInChildren<ParticleSystem>();

		if (isShow)
		{
			for (int i = 0; i < ps.Length; ++i)
			{
				ps[i].Play();
			}
		}
		else
		{
			for (int i = 0; i < ps.Length; ++i)
			{
				ps[i].Stop();
			}
		}
	}
	
    public virtual void ClashProc( XeCoSo dest, float destSpeed )
	{
        ClashProc(dest, destSpeed, TrangThaiVa.None);
	}
	
	public virtual void ClashProc( XeCoSo dest, float destSpeed, TrangThaiVa _state )
	{
	}
}
