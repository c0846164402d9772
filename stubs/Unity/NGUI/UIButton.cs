// Stand-in for NGUI 2.x buttons and click receivers (UIButtonColor, UIButton, UIImageButton, UIButtonMessage, UIButtonActivate, UIEventListener, UICheckbox).
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;

	protected virtual void Awake()
	{
		if (tweenTarget == null) tweenTarget = gameObject;
	}
}

public class UIButton : UIButtonColor
{
	bool m_IsEnabled = true;

	/// <summary>
	/// The state of the button's collider, which is what lets clicks through in NGUI; a button
	/// without a collider keeps the state itself.
	/// </summary>
	public bool isEnabled
	{
		get
		{
			Collider col = GetComponent<Collider>();
			return col != null ? col.enabled : m_IsEnabled;
		}
		set
		{
			m_IsEnabled = value;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
		}
	}
}

public class UIImageButton : MonoBehaviour
{
}

/// <summary>
/// On a click (or press/release, per trigger) sends functionName to target, or to its own object when
/// target is unset, with the clicked object as the argument.
/// </summary>
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick) Send();
	}

	void OnPress(bool isPressed)
	{
		if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send();
	}

	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;
		target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>On a click shows (state true) or hides target.</summary>
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick()
	{
		if (target != null) NGUITools.SetActive(target, state);
	}
}

/// <summary>Holds the click delegate of one object; UIEventListener.Get adds it on first use.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	void OnClick()
	{
		if (onClick != null) onClick(gameObject);
	}

	static public UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

/// <summary>
/// NGUI 2 checkbox. A change of state after Start sends functionName(isChecked) to eventReceiver
/// (its own object by default) and, with a radioButtonRoot, unchecks the other boxes under that root.
/// Start applies startsChecked (true by default, as in NGUI) and reports it the same way.
/// </summary>
public class UICheckbox : MonoBehaviour
{
	public UISprite checkSprite;
	public bool startsChecked = true;
	public Transform radioButtonRoot;
	public bool optionCanBeNone = false;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	bool mChecked = true;
	bool mStarted = false;

	public bool isChecked
	{
		get { return mChecked; }
		set { if (radioButtonRoot == null || value || optionCanBeNone || !mStarted) Set(value); }
	}

	void Awake()
	{
		if (checkSprite != null) checkSprite.alpha = startsChecked ? 1f : 0f;
	}

	void Start()
	{
		if (eventReceiver == null) eventReceiver = gameObject;
		mChecked = !startsChecked;
		mStarted = true;
		Set(startsChecked);
	}

	void OnClick()
	{
		if (enabled) isChecked = !isChecked;
	}

	void Set(bool state)
	{
		if (!mStarted)
		{
			mChecked = state;
			startsChecked = state;
			if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
		}
		else if (mChecked != state)
		{
			if (radioButtonRoot != null && state)
			{
				foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
				{
					if (cb != this && cb.radioButtonRoot == radioButtonRoot) cb.Set(false);
				}
			}
			mChecked = state;
			if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;

			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
