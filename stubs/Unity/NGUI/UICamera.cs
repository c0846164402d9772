// Stand-in for NGUI's UICamera event delivery, reduced to the host/test hook: a click on an object as NGUI would deliver it.
using UnityEngine;

static public class UICamera
{
	/// <summary>The object last clicked or typed into (a field submits on Return while selected).</summary>
	static public GameObject selectedObject;

	/// <summary>
	/// Sends "OnClick" to go (UIButtonMessage, UIEventListener, UICheckbox and the object's own
	/// OnClick methods receive it) if a touch could reach it: go active in the hierarchy, its collider
	/// (if any) enabled, its UIButton (if any) enabled. Returns whether the click was delivered.
	/// </summary>
	static public bool Click(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		Collider col = go.GetComponent<Collider>();
		if (col != null && !col.enabled) return false;
		UIButton button = go.GetComponent<UIButton>();
		if (button != null && !button.isEnabled) return false;

		selectedObject = go;
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}
}
