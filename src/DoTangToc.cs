/*
 * Speed-up pickup that scrolls at the full player speed and is removed once it passes z -10. Its
 * Update does not check isDestroy, so a collected pickup keeps scrolling until that point.
 */
using UnityEngine;

public class DoTangToc : DoCoSo {
	private void Update() {
		
		if(NguoiChoi.instance.isPause || NguoiChoi.instance.isTutorial) return;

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

	public override void Init (int line, int index) {
		base.Init (line, index);
	}

	public override void ClashProc(XeCoSo dest, float destSpeed, TrangThaiVa _state) {
		if(crashSound) {
			crashSound.Play();
		}
		// Unlike DoCoSo.ClashProc, the children stay visible and a fresh effect instance is
		// created on each clash, parented so it moves with the item.
		if(getEffectPrefab != null) {
			var go = Instantiate(getEffectPrefab) as GameObject;
			CommonHelper.SetParent(go, gameObject);
			go.GetComponent<ParticleSystem>().Play();
		}
		isDestroy = true;

		XeCoSo.carList.Remove(this);
	}
}
