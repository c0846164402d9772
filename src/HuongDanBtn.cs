/*
 * Pulses a UI element, hidden at start, between scale 1 and 1.3 while shown. Show and Hide set
 * every child widget's alpha and switch the per-frame update on or off together.
 */
using UnityEngine;

public class HuongDanBtn : MonoBehaviour {

	private UIWidget[] widgetList;
	private Transform mTrans;
	private float scale = 1f;
	private float target = 1.3f;
	
	void Awake()
	{
		widgetList = GetComponentsInChildren<UIWidget>();
		mTrans = transform;
		Hide();
	}

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		scale = Mathf.MoveTowards(scale, target, Time.deltaTime);
		mTrans.localScale = new Vector3(scale, scale, 1f);
		if(Mathf.Approximately(scale, target))
		{
			// Swaps the target: 1.3 becomes 1 and 1 becomes 1.3, at one scale unit per second.
			target = 1f + Mathf.Abs(target - 1.3f);
		}
	}

	public void Show()
	{
		foreach(UIWidget w in widgetList)
		{
			w.alpha = 1f;
		}
		enabled = true;
	}
	public void Hide()
	{
		foreach(UIWidget w in widgetList)
		{
			w.alpha = 0f;
		}
		enabled = false;
	}
}
