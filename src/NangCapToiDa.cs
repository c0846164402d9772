/*
 * Visible(true) shows this object and hides every listed object, and false does the opposite.
 */
using UnityEngine;

public class NangCapToiDa: MonoBehaviour
{
	public GameObject[] unVisibleObject;
	
	// Use this for initialization
	void Start()
	{
		
		
	}
	
	public void Visible(bool flag)
	{
		foreach(GameObject g in unVisibleObject)
            NGUITools.SetActive(g, !flag);
		
		NGUITools.SetActive(gameObject, flag);
	}
}
