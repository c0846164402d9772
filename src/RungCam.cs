/*
 * Shakes its object briefly. Quake records the local position and enables the component; Update
 * then offsets x and y by up to 0.1 each frame for 0.2 seconds, restores the recorded position and
 * disables itself.
 */
using UnityEngine;

public class RungCam : MonoBehaviour
{
	private Transform mTrans;
	
	private float elapsedTime = 0.0f;
	
    private Vector3 origPos;
	
	void Awake()
	{
        mTrans = transform;	
	}

	void Start () 
    {
        enabled = false;
	}
	
	void Update () 
    {
		if(!enabled) return;
		
        mTrans.localPosition = origPos + new Vector3(TaoSoNgauNhien.Range(-0.1f, 0.1f), TaoSoNgauNhien.Range(-0.1f, 0.1f), 0.0f);
		elapsedTime += Time.deltaTime;
		
		if(elapsedTime >= 0.2f)
		{
			enabled = false;
			elapsedTime = 0.0f;
			mTrans.localPosition = origPos;
		}		
	}
	
    public void Quake()
    {
        enabled = true;
        origPos = mTrans.localPosition;
		
    }
}
