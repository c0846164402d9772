// Stand-in for NGUI 2.x NGUITools: the active-state helpers and AddWidgetCollider, on the engine's active state.
using UnityEngine;

static public class NGUITools
{
	/// <summary>
	/// Activates go and, when all its children are inactive, them too (recursively by the same rule),
	/// as NGUI 2 does on Unity 4; deactivation touches only go itself.
	/// </summary>
	static public void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		if (state) Activate(go.transform);
		else go.SetActive(false);
	}

	static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);

		for (int i = 0; i < t.childCount; ++i)
		{
			if (t.GetChild(i).gameObject.activeSelf) return;
		}
		for (int i = 0; i < t.childCount; ++i)
		{
			Activate(t.GetChild(i));
		}
	}

	static public void SetActiveSelf(GameObject go, bool state)
	{
		go.SetActive(state);
	}

	static public void SetActiveChildren(GameObject go, bool state)
	{
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			if (state) Activate(t.GetChild(i));
			else t.GetChild(i).gameObject.SetActive(false);
		}
	}

	static public bool GetActive(GameObject go)
	{
		return go && go.activeInHierarchy;
	}

	/// <summary>
	/// Gives go a BoxCollider so clicks reach it (the stand-in does not size it).
	/// </summary>
	static public BoxCollider AddWidgetCollider(GameObject go)
	{
		if (go == null) return null;
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null) box = go.AddComponent<BoxCollider>();
		return box;
	}
}
