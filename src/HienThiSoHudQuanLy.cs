/*
 * Base for label-driven displays: ProcessNumber runs at Start and every frame, and label caches
 * the sibling UILabel on first use.
 */
using UnityEngine;

public class HienThiSoHudQuanLy : MonoBehaviour {
	
	private UILabel mLabel;
	protected UILabel label
	{
		get
		{
			if (mLabel == null)
				mLabel = GetComponent<UILabel>();
			return mLabel;
		}
	}

	void Start () {
		ProcessNumber();
	}
	
	void Update () {
		ProcessNumber();
		
	}
	
	protected virtual void ProcessNumber()
	{
		
	}
}
