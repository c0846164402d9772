/*
 * Drives the driver character shown on a board. Build makes only the chosen driver's sprite
 * visible and, unless the device is flagged low-end, loads one voice clip per LoaiTieng value from
 * Resources. Play starts the show or hide animation and enables the component. Update then hides
 * the character after 2 seconds, disables itself once the hide animation ends, and fades
 * whiteEffect toward targetAlpha. PlayVoice throttles each voice type through m_voiceTimer, which
 * UpdateVoiceTimer counts down by frame time.
 */
using UnityEngine;
using System.Text;

/**
 * @brief 웰컴보드에 나오는 드라이버 캐릭터 연출 담당.
 * 
 */

public class BangHienXe : MonoBehaviour
{
	public enum LoaiHoatDong
	{
		Show = 0,
		Hide
	}

	public enum LoaiLaiXe
	{
		Driver1 = 0,
		Driver2,
		Driver3,
		Driver4,
		Driver5,
		Driver6,
		Driver7,
		MaxCount
	}

	public enum LoaiTieng
	{
		BOOST = 0,
		CHECKPOINT,
		COMBO1,
		COMBO2,
		COMBO3,
		COMBO4,
		COMBO5,
		COMBO6,
		COMBO7,
		COMBO8,
		BEGIN,
		END,
		OIL,
		TURBO,
		MaxCount
	}

    public UISprite[] driverBangHienXe;

	public UISprite[] cutinEffect;

	public UISprite whiteEffect;

	private AudioClip[] voiceList;
	
	private int showPhase = 0;

	/// <summary>
	/// Holds 18 entries, but only the 14 LoaiTieng values below MaxCount are used. A value above
	/// zero blocks replay of that voice.
	/// </summary>
	private float[] m_voiceTimer = new float[18];
	
	private float effDelayTime = 0f;
	private int effectIndex = 0;
	
	private float elapsedTime = 0f;
	private float targetAlpha = 0f;
	


	void Start()
	{
        foreach (UISprite sprite in cutinEffect)
		{
			sprite.enabled = false;
		}

		whiteEffect.alpha = this.targetAlpha;

        // Update runs only after Play turns the component back on.
        this.enabled = false;
	}

	public void UpdateVoiceTimer()
	{
		float sec = Time.deltaTime;

		for (int i = 0; i < (int)LoaiTieng.MaxCount; i++)
		{
			if (m_voiceTimer[i] > 0)
			{
				m_voiceTimer[i] -= sec;
			}
		}
	}

	void Update()
	{
		float deltaTime = Time.deltaTime;
		
		if (this.showPhase > 0)
		{
			effDelayTime += deltaTime;
			if (this.effDelayTime >= 0.2f)
			{
				this.effDelayTime = 0f;
			}
			
			// showPhase 0 is idle, 1 is showing and counting to 2 seconds, and 2 is hiding while
			// waiting for the animation to stop.
			if (this.showPhase == 1)
			{
				this.elapsedTime += deltaTime;
				if (this.elapsedTime >= 2f)
				{
					// If the show animation is still playing, Play returns without changing the
					// phase. elapsedTime still resets, so the hide is retried after another 2
					// seconds.
					this.Play(LoaiHoatDong.Hide);
					this.elapsedTime = 0f;
				}
			}
			else if (this.showPhase == 2 && (this.animation.isPlaying == false))
			{
				this.showPhase = 0;
				this.enabled = false;
			}
		}
		
		// At 3 alpha units per second, a fade from 1 to 0 takes about a third of a second. Once
		// alpha reaches the target, the target drops to 0, so any raised target becomes a flash
		// that decays back.
		whiteEffect.alpha = Mathf.MoveTowards(this.whiteEffect.alpha, this.targetAlpha, Time.deltaTime * 3f);
		if (this.whiteEffect.alpha == this.targetAlpha)
		{
			this.targetAlpha = 0f;
		}
	}
	
	public void Play(LoaiHoatDong anim)
	{
		// Requests that arrive while any animation is playing are dropped.
		if(animation.isPlaying)
			return;
		
		if (anim == LoaiHoatDong.Show)
		{
			animation.Play("character_show");
			this.showPhase = 1;
			this.effDelayTime = 0f;
			
			this.effectIndex = 0;

			this.whiteEffect.alpha = 0f;
		}
		else
		{
			animation.Play("character_hide");
			this.showPhase = 2;
		}
		this.enabled = true;
	}

	private void SetTargetAlpha(float a)
	{
		targetAlpha = Mathf.Clamp(a, 0f, 1f);
	}

	public void Build(LoaiLaiXe eBangHienXeModel)
	{
		this.SetBangHienXe(eBangHienXeModel);

		if (NguoiChoi.instance.m_bisLowendDevice == false)
		{
			this.SetVoiceAudioClip(eBangHienXeModel);
		}
	}

	public void SetBangHienXe(LoaiLaiXe eBangHienXeModel)
	{
		for(int i = 0; i < driverBangHienXe.Length; i++)
		{
			if(i == (int)eBangHienXeModel)
				driverBangHienXe[i].enabled = true;
			else
				driverBangHienXe[i].enabled = false;
		}
	}

	// 음성재생.
	public void SetVoiceAudioClip(LoaiLaiXe eBangHienXeModel)
	{
		voiceList = new AudioClip[18];
		
		StringBuilder path = new StringBuilder();
		path.Append("Voice/");
		path.Append(eBangHienXeModel.ToString());
		path.Append("/");
		
		// loc marks the end of the folder prefix, for example "Voice/Driver3/". Each pass
		// truncates back to it and appends the enum name, giving paths such as
		// "Voice/Driver3/BOOST".
		int loc = path.Length;

		for (int i = 0; i < (int)LoaiTieng.MaxCount; i++)
		{
			path.Remove(loc, path.Length - loc);
			path.Append(((BangHienXe.LoaiTieng)i).ToString());
			voiceList[i] = (AudioClip)Resources.Load(path.ToString());
			m_voiceTimer[i] = 0;
		}
	}

	public void PlayVoice(LoaiTieng type)
	{
		if (NguoiChoi.instance.m_bisLowendDevice == false &&
		    (voiceList[(int)type] != null) &&
		    m_voiceTimer[(int)type] <= 0f)
		{
			AudioSource.PlayClipAtPoint(voiceList[(int)type], Vector3.zero);
			
			// COMBO1 gets a 3 second lockout. Other types get a negative timer, which already
			// passes the <= 0 check, so they can replay at once.
			if (type != LoaiTieng.COMBO1)
			{
				this.m_voiceTimer[(int)type] = -0.5f;
			}
			else
			{
				// 콤보음성 시간.
				this.m_voiceTimer[(int)type] = 3f;
			}
		}
	}
}
