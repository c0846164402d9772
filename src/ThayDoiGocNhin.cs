/*
 * Relays a camera-button press to the player object as the same OnPressCamera message.
 */
using UnityEngine;

public class ThayDoiGocNhin : MonoBehaviour {
	public enum GocCam {
		Goc1,
		Goc2
	}
	
	public UISprite sprite;
	public GocCam type;
	
	// Use this for initialization
	void Start () {
		
	}
	
	void OnPressCamera() 
	{
		NguoiChoi.instance.gameObject.SendMessage("OnPressCamera");
	}
}
