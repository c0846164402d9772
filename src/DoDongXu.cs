/*
 * Coins that scroll at the full player speed. Once the player comes within magnetLength, a coin
 * instead flies toward the player at 25 units per second. Init clears that state so a reused coin
 * scrolls normally again.
 */
using UnityEngine;

public class DoDongXu : DoCoSo {

	public int coinValue;
	
	bool isMagnetState = false;
	
	private void Update() {
		if(NguoiChoi.instance.isPause || NguoiChoi.instance.isTutorial) return;
		
		if (isDestroy) return;
		
		var deltaTime = Time.deltaTime;
		baseData.transform.Rotate(Vector3.up, deltaTime * 360);
		
		//Destroy
		if(mTrans.localPosition.z < -5) {
			NGUITools.SetActive (gameObject, false);
			isDestroy = true;
			XeCoSo.carList.Remove(this);
			return;
		}
		
		var player = NguoiChoi.instance;
		var tParent = player.transform;
		
		if(!isMagnetState) {
			//I. 자기장 여부 판단
			if((tParent.position - mTrans.position).magnitude <= player.magnetLength) {
				// The flag is never cleared here, so a coin keeps homing even if the player moves
				// back out of range.
				isMagnetState = true;
			}
		}
		
		if(isMagnetState) {
			mTrans.position = Vector3.MoveTowards(mTrans.position, tParent.position, 25 * deltaTime);
		}
		else if(isSelfMove) {
			var localPosition = mTrans.localPosition;
			// Full moveLength, unlike the 0.6 factor in DoCoSo.
			localPosition.z -= player.moveLength;
			mTrans.localPosition = localPosition;
		}
	}

	public override void Init (int line, int index) {
		base.Init (line, index);

		isMagnetState = false;
	}
}
