/*
 * Each frame writes the player's play time as hours:minutes:seconds to the attached UILabel,
 * followed by a frame count per second and the size of XeCoSo.carList.
 */
using UnityEngine;

public class ThoiGianChoi : MonoBehaviour {
	private int fpsCount;
	private float oneSecond;
	private int fps;
	private UILabel label;
	// Use this for initialization
	void Awake () {
		label = GetComponent<UILabel> ();
	}

	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		int thoiGian = (int)(NguoiChoi.instance.playTime);

		// For example, 3725 seconds gives 5 seconds, 2 minutes and 1 hour, shown as 1:02:05.
		float giay = thoiGian%60;
		thoiGian /= 60;
		float phut = thoiGian % 60;
		thoiGian /= 60;
		float gio = thoiGian;
		// fps
		oneSecond += Time.deltaTime;
		fpsCount++;
		if (oneSecond >= 1.0f)
		{
			fps = fpsCount;
			fpsCount = 0;
			// Subtracting one keeps any leftover fraction of a second for the next count.
			oneSecond -= 1;
		}

		label.text = string.Format ("{0}:{1:00}:{2:00} ({3}:{4})", gio, phut, giay,fps,XeCoSo.carList.Count);
	}
}
