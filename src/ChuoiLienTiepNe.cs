/*
 * Every frame, writes the player's slash combo count into the label on this object, showing 0 when
 * no player exists.
 */
using UnityEngine;

public class ChuoiLienTiepNe : MonoBehaviour {
	private UILabel label;
	
	private void Awake () {
		this.label = GetComponent<UILabel>();
	}
	
	private void Update () {
		NguoiChoi nguoiChoi = NguoiChoi.instance;
		if (nguoiChoi == null) { 
			this.label.text = "0";
		} else {
			this.label.text = nguoiChoi.slashCombo.ToString();
		}
	}
}
