/*
 * Moves a road distance marker back by the player's per-frame travel. Once the marker is 10 units
 * behind, the code relabels it and places it ahead again.
 */
using UnityEngine;

public class HienThiMetQuanLy : MonoBehaviour {
	public GameObject[] numbers;
	private int meter = 0;
	private Transform mTrans;
	// Use this for initialization
	void Awake()
	{
		mTrans = this.transform;
	}

	void Start () {
	}
	
	void Update () {
		NguoiChoi player = NguoiChoi.instance;
		
		if(mTrans.localPosition.z <= -10)
		{
			if(player.totalMoveLength > 0)
				SetHienThiMet ();
			
		}
		else
		{
			Vector3 pos = mTrans.localPosition;
			pos.z -= player.moveLength;
			mTrans.localPosition = pos;
		}
		
	}
	
	/// <summary>
	/// Sets the hien thi met.
	/// </summary>
	public void SetHienThiMet()
	{
		meter+= 500;
		
		// Shows meter * 2 with the least significant digit first: meter 500 gives 1000, so
		// numbers[0..3] get 0, 0, 0, 1 and the rest are hidden.
		int remaining = meter * 2;
		int j = 0;
		while(remaining != 0 && j < numbers.Length || j == 0)
		{
			int digit = remaining % 10;
			remaining = remaining/10;
			Texture texture = Resources.Load("RoadMark/HienThiMetRoad"+digit, typeof(Texture)) as Texture;
			
			NGUITools.SetActiveSelf(numbers[j], true);
			numbers[j].renderer.material.mainTexture = texture;
			j++;
		}
		
		
		for(;j<numbers.Length;j++)
		{
			NGUITools.SetActiveSelf(numbers[j], false);
		}
		
		NguoiChoi player = NguoiChoi.instance;
		// Places the marker at the distance left to the next multiple of 500; for example,
		// totalMoveLength 1230 gives z = 270.
		mTrans.localPosition = new Vector3(0, 0.1f, 500 - (player.totalMoveLength%500));
		
		
	}
}
