/*
 * Explosive barrel that scrolls at the full player speed. A clash removes it from carList and
 * starts an explosion that lifts it, pushes it sideways in a random direction and spins it, with
 * rates scaled by the player's current speed. Past z -10 it is deactivated, and Init resets the
 * explosion state and rotation so the barrel can be reused.
 */
using UnityEngine;

public class DoThungNo : DoCoSo {
	bool isExplosion = false;
	int explosionFlag = 0;
	
	void Update() {
		
		if(NguoiChoi.instance.isPause || NguoiChoi.instance.isTutorial) return;
		
		var player = NguoiChoi.instance;
		var deltaSpeed = player.speed;
		var deltaTime = Time.deltaTime;
		var localPosition = mTrans.localPosition;
		
		//폭파처리용
		if(isExplosion) {
			// It rises at 6% of player speed per second and drifts sideways at 2%; at speed 100
			// that is 6 and 2 units per second.
			localPosition.y += Time.deltaTime * (deltaSpeed * 0.06f);
			
			if(explosionFlag == 1) {
				localPosition.x += deltaTime * (deltaSpeed * 0.02f);
				mTrans.Rotate(new Vector3(deltaTime * 360, 0, deltaTime * - 360 * (deltaSpeed * 0.005f)));
			}
			else {
				localPosition.x -= deltaTime * (deltaSpeed * 0.02f);
				mTrans.Rotate(new Vector3(deltaTime * 360, 0, deltaTime * 360 * (deltaSpeed * 0.005f)));
			}
			// An exploding barrel also continues to the normal scroll below, so it moves back by
			// this amount plus moveLength each frame.
			localPosition.z -=  CalcSpeedToLength (defaultSpeed);
			
			mTrans.localPosition = localPosition;
		}
		
		if (isDestroy && !isExplosion) return;	// an exploding barrel goes on to the scroll and the off-screen check
		
		//Destroy
		if(mTrans.localPosition.z < -10) {
			NGUITools.SetActive (gameObject, false);
			isDestroy = true;
			XeCoSo.carList.Remove(this);
			return;
		}
		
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
		
		isExplosion = true;
		// Flag 1 drifts toward +x and flag 2 toward -x, each about half the time.
		explosionFlag = (TaoSoNgauNhien.Range(0, 100) >= 50)? 2: 1;
	}

	public override void Init (int line, int index) {
		base.Init (line, index);

		isExplosion = false;
		explosionFlag = 0;
		// The explosion spins the barrel's transform, so a reused barrel would otherwise start out
		// tilted.
		mTrans.localRotation = Quaternion.identity;
	}
}
