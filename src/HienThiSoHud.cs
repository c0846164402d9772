using UnityEngine;

public class HienThiSoHud : MonoBehaviour {
	
	public GameObject inGameNemericUnit;					//인게임 아이템 획득시 동전효과 오브젝트
	// Use this for initialization
	void Awake() {
	}

	void Start () 
	{
		// Registers this as the player's HUD number spawner. The player calls it through numeric.
		NguoiChoi.instance.numeric = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Sets the numerick.
	/// </summary>
	/// <param name='type'>
	/// Type.
	/// </param>
	/// <param name='num'>
	/// Number.
	/// </param>
	/// <param name='transObject'>
	/// Trans object.
	/// </param>
	public void SetNumerick(HienThiSoHudDV.LoaiSoHUD type, int num, GameObject transObject) {
		// GetPoint values are never shown as floating numbers.
		if(type==HienThiSoHudDV.LoaiSoHUD.GetPoint)
			return;
		
		// Each call spawns its own numeral object under this HUD. That object destroys itself when
		// its animation ends.
		GameObject effect = Instantiate(inGameNemericUnit) as GameObject;
		effect.layer = LayerMask.NameToLayer("GUI");
		CommonHelper.SetParent(effect, gameObject);
		effect.GetComponent<HienThiSoHudDV>().Init(type, num, transObject);
	}
}
