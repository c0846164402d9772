using UnityEngine;

/// <summary>
/// Destroys its object after m_fWaitTime seconds, drifting it back meanwhile.
/// </summary>
public class WaitForDestroyObject : MonoBehaviour
{
	public float m_fWaitTime = 1.0f;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		m_fWaitTime -= Time.deltaTime;
		
		if( m_fWaitTime < 0.0f )
		{
			Destroy( gameObject );
		}
		else
		{
			NguoiChoi nClass = NguoiChoi.instance;
			Vector3 vPos = transform.localPosition;
			// Moves toward negative z by 15% of the player's moveLength each frame, so the effect
			// trails faster at higher speed.
			vPos.z -= nClass.moveLength*0.15f;
			transform.localPosition = vPos;
		}
	}
}
