using UnityEngine;

public class HieuUngMoDanBat : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
		// Fades from opaque black to clear over 1 second when this object starts.
		HieuUngMoDan.Shot(gameObject, Color.black, 1, 0, 1, true);
	}
}
