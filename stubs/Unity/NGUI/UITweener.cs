// Stand-in for NGUI 2.x tweens (IgnoreTimeScale, UITweener, TweenPosition, TweenColor, TweenScale) and SpringPanel: they move in Update over unscaled time.
using UnityEngine;

/// <summary>Real (unscaled) time between this behaviour's updates, so UI motion goes on while the game is paused.</summary>
public class IgnoreTimeScale : MonoBehaviour
{
	float mTimeStart = -1f;

	protected virtual void OnEnable()
	{
		mTimeStart = Time.realtimeSinceStartup;
	}

	protected float UpdateRealTimeDelta()
	{
		float now = Time.realtimeSinceStartup;
		float delta = mTimeStart < 0f ? 0f : Mathf.Min(Mathf.Max(0f, now - mTimeStart), 1f);
		mTimeStart = now;
		return delta;
	}
}

/// <summary>
/// Runs from 0 to 1 over duration (unscaled time) in Update, applying method's easing. On reaching the end it sets the
/// end value, sends callWhenFinished (with the tweener) to eventReceiver and disables itself, unless the
/// callback began it again.
/// </summary>
public abstract class UITweener : IgnoreTimeScale
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }

	public Method method = Method.Linear;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor = 0f;

	protected virtual void Update()
	{
		float delta = UpdateRealTimeDelta();
		mFactor += (duration > 0f ? delta / duration : 1f);

		if (mFactor >= 1f)
		{
			mFactor = 1f;
			Sample(1f);

			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			{
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			}
			// A callback that began this tween again has reset the factor.
			if (mFactor == 1f) enabled = false;
		}
		else Sample(mFactor);
	}

	void Sample(float factor)
	{
		float val = factor;
		if (method == Method.EaseIn) val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
		else if (method == Method.EaseOut) val = Mathf.Sin(0.5f * Mathf.PI * val);
		else if (method == Method.EaseInOut) val = val - Mathf.Sin(2f * Mathf.PI * val) / (2f * Mathf.PI);
		OnUpdate(val);
	}

	protected abstract void OnUpdate(float factor);

	/// <summary>Gets or adds the tween T on go and restarts it with the given duration.</summary>
	static public T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.method = Method.Linear;
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.enabled = true;
		return comp;
	}

	/// <summary>A zero duration applies the end value at once, without the finish message (as NGUI).</summary>
	protected void EndNow()
	{
		mFactor = 1f;
		OnUpdate(1f);
		enabled = false;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}

	static public TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		if (duration <= 0f) comp.EndNow();
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localScale = from * (1f - factor) + to * factor;
	}

	static public TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = UITweener.Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		if (duration <= 0f) comp.EndNow();
		return comp;
	}
}

/// <summary>Tweens the colour of the widget on its object.</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	public Color color
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.color : Color.white; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = value; }
	}

	protected override void OnUpdate(float factor)
	{
		color = new Color(from.r + (to.r - from.r) * factor, from.g + (to.g - from.g) * factor,
			from.b + (to.b - from.b) * factor, from.a + (to.a - from.a) * factor);
	}

	static public TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;
		if (duration <= 0f) comp.EndNow();
		return comp;
	}
}

/// <summary>
/// Springs the panel's local position to target (NGUI's spring: 0.1% of strength per millisecond),
/// shifting the panel's clip range the other way, and stops when close.
/// </summary>
public class SpringPanel : IgnoreTimeScale
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	float mThreshold = 0f;

	void Update()
	{
		Vector3 before = transform.localPosition;
		if (mThreshold == 0f) mThreshold = Length(target - before) * 0.005f;

		float ms = Mathf.Round(UpdateRealTimeDelta() * 1000f);
		float t = 1f - Mathf.Pow(1f - 0.001f * strength, ms);
		Vector3 after = before + (target - before) * t;

		if (mThreshold >= Length(target - after))
		{
			after = target;
			enabled = false;
		}
		transform.localPosition = after;

		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector3 offset = after - before;
			Vector4 cr = panel.clipRange;
			cr.x -= offset.x;
			cr.y -= offset.y;
			panel.clipRange = cr;
		}
	}

	static float Length(Vector3 v)
	{
		return Mathf.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
	}

	static public SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		if (!sp.enabled)
		{
			sp.mThreshold = 0f;
			sp.enabled = true;
		}
		return sp;
	}
}
