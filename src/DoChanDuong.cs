/*
 * A road obstacle derived from DoCoSo. Each frame it moves back by the player's travel, and once
 * it passes z = -10 it is deactivated and removed from XeCoSo.carList. A clash plays its sound and
 * effect, removes it from carList, and launches it upward, sideways and spinning.
 */
using UnityEngine;

public class DoChanDuong : DoCoSo
{
    bool isExplosion;
    int explosionFlag;

    void Update()
    {
        if (NguoiChoi.instance.isPause == true || NguoiChoi.instance.isTutorial == true)
        {
            return;
        }

        NguoiChoi player = NguoiChoi.instance;

        float speed = player.speed;
        float delta = Time.deltaTime;

        Vector3 pos = mTrans.localPosition;

        // Explosion motion: per second, it rises by speed × 0.06 and drifts sideways by speed ×
        // 0.02 (at speed 100, that is 6 up and 2 sideways). z also drops by
        // CalcSpeedToLength(defaultSpeed) each frame.
        if (isExplosion == true)
        {
            pos.y += Time.deltaTime * (speed * 0.06f);

            if (explosionFlag == 1)
            {
                pos.x += delta * (speed * 0.02f);

                mTrans.Rotate(new Vector3(delta * 360, 0.0f, delta * -360.0f * (speed * 0.005f)));
            }
            else
            {
                pos.x -= delta * (speed * 0.02f);

                mTrans.Rotate(new Vector3(delta * 360, 0.0f, delta * 360.0f * (speed * 0.005f)));
            }

            pos.z -= XeCoSo.CalcSpeedToLength(XeCoSo.defaultSpeed);

            mTrans.localPosition = pos;
        }

        // ClashProc also sets this flag, so after a clash only the motion above is applied, and
        // the off-screen check below no longer runs.
        if (isDestroy == true)
        {
            return;
        }

        if (mTrans.localPosition.z < -10.0f)
        {
            NGUITools.SetActive(this.gameObject, false);
            isDestroy = true;
			XeCoSo.carList.Remove(this);
			
			return;
        }

        pos.z -= player.moveLength;
        mTrans.localPosition = pos;
    }

    public override void ClashProc(XeCoSo dest, float destSpeed, XeCoSo.TrangThaiVa _state)
    {
        if(crashSound)
            crashSound.Play();

        if (getEffectPrefab != null)
        {
            GameObject effectObj = Instantiate(getEffectPrefab) as GameObject;

            // 이펙트 붙임.
            CommonHelper.SetParent(effectObj, this.gameObject);

            effectObj.GetComponent<ParticleSystem>().Play();
        }

        isDestroy = true;
        XeCoSo.carList.Remove(this);

        isExplosion = true;
        // Rolls of 50 or more pick 2, which drifts toward negative x; lower rolls pick 1, toward
        // positive x.
        explosionFlag = TaoSoNgauNhien.Range(0, 100) >= 50 ? 2 : 1;
    }

    public override void Init(int line, int index)
    {
        base.Init(line, index);

		isExplosion = false;
		explosionFlag = 0;

		// Clears any rotation left over from an earlier explosion.
		mTrans.localRotation = Quaternion.identity;
	}
}
