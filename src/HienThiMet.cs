/*
 * Each frame rewrites the attached label as twice the player's total move length, truncated to an
 * integer, then " : " and the player's total points.
 */
using UnityEngine;

public class HienThiMet : MonoBehaviour {

	private UILabel label = null;
	private System.Text.StringBuilder mStr = new System.Text.StringBuilder();
	// Use this for initialization
	void Awake () {
		label = GetComponent<UILabel>();
	}
	
	void Start () 
	{
		
	}

	void Update()
	{
		// Empties the reused builder so the text does not pile up across frames.
		mStr.Remove(0, mStr.Length);
		mStr.Append(((int)(NguoiChoi.instance.totalMoveLength * 2)).ToString());
		mStr.Append(" : ");
		mStr.Append(NguoiChoi.instance.totalPoint.ToString());
		label.text = mStr.ToString();
	}
}
