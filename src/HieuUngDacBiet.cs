/*
 * Grows each object in effectList toward scale (1.2, 1.2, 1) at 4 units per second, destroys it on
 * arrival, and disables itself once the list is empty.
 */
using UnityEngine;
using System.Collections;

public class HieuUngDacBiet : MonoBehaviour {
	public GameObject leftPrefab;
	public GameObject rightPrefab;
	
	private ArrayList effectList = new ArrayList();
	private Vector3 target = new Vector3(1.2f, 1.2f, 1.0f);
	
	
	void Start () {
		this.enabled = false;
	}
	
	void Update () {
		for(int i = 0;i<effectList.Count;)
		{
			Transform trans = ((GameObject)effectList[i]).transform;
			if(trans.localScale == target)
			{
				effectList.Remove(effectList[i]);
				Destroy(trans.gameObject);
			}
			else
			{
				trans.localScale = Vector3.MoveTowards(trans.localScale, target, 4.0f * Time.deltaTime);
				++i;
			}
		}
		
		if(effectList.Count==0)
			this.enabled = false;
	}
	
	public void Set(bool isLeft) {
	}
}
