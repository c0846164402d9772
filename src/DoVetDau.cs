/*
 * Oil spot hazard that scrolls at the full player speed and is deactivated once it passes z -10.
 * On clash it plays its sound, spawns an effect under itself and leaves carList while staying
 * visible.
 */
using UnityEngine;

public class DoVetDau : DoCoSo {
	
	bool isAreadyUsed = false;
	
	void Update() {
		
		if(NguoiChoi.instance.isPause || NguoiChoi.instance.isTutorial) return;
		
		//Destroy
		if(mTrans.localPosition.z < -10) {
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
		crashSound.Play();
		if(getEffectPrefab != null) {
			var go = Instantiate(getEffectPrefab) as GameObject;
			CommonHelper.SetParent(go, gameObject);
			go.GetComponent<ParticleSystem>().Play();
		}
		isDestroy = true;

		XeCoSo.carList.Remove(this);
	}

	public override void Init (int line, int index) {
		// Lane 2 is pulled in to 1, so of DoQuanLy's lanes -2..2 this item never uses +2, and lane
		// 1 comes up twice as often.
		if(line == 2) line = 1;
		base.Init (line, index);
	}
}
