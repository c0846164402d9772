/*
 * Switches every object in anchorList on or off together through NGUI; the component disables
 * itself at Start and needs no per-frame updates.
 */
using UnityEngine;

public class GiaodienQuanLy : MonoBehaviour {
	public GameObject[] anchorList;
	// Use this for initialization

	void Start () {
		this.enabled = false;
	}
	
	public void Show()
	{
		foreach(GameObject obj in anchorList)
		{
			NGUITools.SetActive(obj, true);
		}
	}
	
	public void Hide()
	{
		foreach(GameObject obj in anchorList)
		{
			NGUITools.SetActive(obj, false);
		}
	}
}
