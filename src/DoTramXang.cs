/*
 * Fuel station that scrolls at the full player speed and hands itself to
 * NguoiChoi.instance.GetItem once its z passes the player's.
 */
using UnityEngine;

public class DoTramXang : DoCoSo {

	public float oilPoint;
	
	void Update() {
		if(NguoiChoi.instance.isPause || NguoiChoi.instance.isTutorial) return;

		// While isDestroy is false this returns before the scroll, so the item stops moving once
		// it passes the player. ClashProc sets isDestroy, after which the item scrolls on until z
		// -20.
		if(mTrans.localPosition.z < NguoiChoi.instance.mTrans.localPosition.z && !isDestroy) {
			NguoiChoi.instance.GetItem(this);
			return;
		}
		
		//Destroy
		if(mTrans.localPosition.z < -20) {
			NGUITools.SetActive (gameObject, false);
			isDestroy = true;
			XeCoSo.carList.Remove(this);
			return;
		}
		
		var player = NguoiChoi.instance;
		var localPosition = mTrans.localPosition;
		localPosition.z -= player.moveLength; //동일속도
		mTrans.localPosition = localPosition;
	}

	public override void ClashProc(XeCoSo dest, float destSpeed, TrangThaiVa _state) {
		if(crashSound) {
			crashSound.Play();
		}
		
		XeCoSo.carList.Remove(this);

		isDestroy = true;
	}
}
