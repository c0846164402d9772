// Stand-in for NGUI 2.x containers and controls (UIPanel, UIDraggablePanel, UIScrollBar, UISlider, UIInput, UIViewport, UIRoot): they keep their values;
// UIInput submits on Return as NGUI does.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	Vector4 mClipRange = Vector4.zero;

	/// <summary>Clip centre (x, y) and size (z, w).</summary>
	public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }
}

/// <summary>Dragging is the touch screen's: the delegate is stored for a host to call, ResetPosition does nothing.</summary>
public class UIDraggablePanel : IgnoreTimeScale
{
	public delegate void OnDragFinished();

	public UIScrollBar verticalScrollBar;
	public OnDragFinished onDragFinished;

	public void ResetPosition()
	{
	}
}

public class UIScrollBar : MonoBehaviour
{
	UISprite mFG;
	float mScroll = 0f;

	public UISprite foreground { get { return mFG; } set { mFG = value; } }

	/// <summary>Kept within 0..1, as NGUI clamps it.</summary>
	public float scrollValue { get { return mScroll; } set { mScroll = Mathf.Clamp01(value); } }
}

public class UISlider : IgnoreTimeScale
{
	public Transform foreground;

	float mValue = 1f;

	/// <summary>Kept within 0..1, as NGUI clamps it.</summary>
	public float sliderValue { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

/// <summary>A field: its text, and on submit (Return while it is the selected object) functionName with the text to eventReceiver (else itself).</summary>
public class UIInput : MonoBehaviour
{
	string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";

	void Update()
	{
		if (UICamera.selectedObject == gameObject && Input.GetKeyDown(KeyCode.Return))
			(eventReceiver != null ? eventReceiver : gameObject).SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIViewport : MonoBehaviour
{
	public Transform topLeft;
	public Transform bottomRight;
}

/// <summary>Every enabled root is in UIRoot.list; activeHeight is the manual height unless automatic.</summary>
public class UIRoot : MonoBehaviour
{
	static public List<UIRoot> list = new List<UIRoot>();

	public bool automatic = true;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	public int activeHeight
	{
		get
		{
			int height = Mathf.Max(2, Screen.height);
			if (automatic) return Mathf.Clamp(height, minimumHeight, maximumHeight);
			return manualHeight;
		}
	}

	void OnEnable()
	{
		// Roots of a world reset without OnDisable are dropped here.
		list.RemoveAll(r => r == null);
		list.Add(this);
	}

	void OnDisable() { list.Remove(this); }
}
