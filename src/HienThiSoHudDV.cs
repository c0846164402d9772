/*
 * Animates one floating HUD number. Init sizes, colors and places it over a world object, then
 * Update stretches it in, holds it, squashes it out and destroys it.
 */
using UnityEngine;

public class HienThiSoHudDV : MonoBehaviour {
	private Transform mTrans;
	private BangSoXepsan sortSprite;
	private float delayTime;
	private Transform positionTrans;
	/// <summary>
	/// Indexed by the integer value of LoaiSoHUD, so its five entries must stay in the enum's
	/// order.
	/// </summary>
	private Color[] numericColor = new Color[]{
		new Color(.99f, .99f, .09f, 1.0f),												//15px, #FFFF00 1개
		new Color(.42f, .96f, .03f, 1.0f),												//15px, #6BF507 1개
		new Color(.99f, .06f, .00f, 1.0f),												//15px, #FC0F00 1개
		new Color(.00f, 1f, 1f, 1.0f),													// #00FFFF
		new Color(.8f, .8f, .8f, 1.0f)
	};
	
	/// <summary>
	/// Lois so hud.
	/// </summary>
	public enum LoaiSoHUD {
		GetCoin,
		GetOil,
		LostOil,
		ComboPoint,
		GetPoint
	}
	
	void Awake() {
		mTrans = transform;
		sortSprite = GetComponentInChildren<BangSoXepsan>();
	}
	
	void Start () 
	{
		mTrans.localScale = new Vector3(1, 0.05f, 1);
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 scale = mTrans.localScale;
		// Scale grows from 0.05 to 1 at 10 per second while delayTime is 0, then delayTime counts
		// up. After 0.5 s the scale shrinks at 5 per second, and once it is back at 0.05 or below
		// the object is destroyed.
		if(scale.y <= 0.05f && delayTime > 0)
		{
			Destroy(gameObject);
			return;
		}
		else
		{
			if(scale.y < 1 && delayTime == 0) {
				scale.y += Time.deltaTime * 10.0f;
				if(scale.y > 1) scale.y = 1;
			}
			else {
				delayTime += Time.deltaTime;
				if(delayTime > 0.5f) {
					scale.y -= Time.deltaTime * 5.0f;
					if(scale.y <= 0) {
						scale.y = 0.05f;
					}
				}
			}
			
			mTrans.localScale = scale;
		}
		
		
	}
	
	private void OnTransform()
	{
		if(positionTrans == null)
			return;
		
		Vector3 trans = positionTrans.position;
		trans.x-= (1.5f);
		trans.z -= 0.5f;
		Vector3 screenSpace = Camera.mainCamera.WorldToViewportPoint(trans);
		// Viewport values from 0 to 1 are scaled to UI units: y by the UIRoot's activeHeight, x by
		// that height times the aspect ratio; with activeHeight 640 at 16:9, viewport x 0.5 gives
		// about 569.
		screenSpace.x *= (UIRoot.list[0].activeHeight * (Screen.width / (float)Screen.height));
		screenSpace.y *= UIRoot.list[0].activeHeight;
		screenSpace.z = 0;
		mTrans.localPosition = screenSpace;
	}
	
	/// <summary>
	/// Inits the HUD numeric.
	/// </summary>
	/// <param name='type'>
	/// Type.
	/// </param>
	/// <param name='num'>
	/// Number.
	/// </param>
	/// <param name='posObject'>
	/// Position object.
	/// </param>
	public void Init(LoaiSoHUD type, int num, GameObject posObject) {
		if(sortSprite == null)
		{
			sortSprite = GetComponentInChildren<BangSoXepsan>();
		}
		
		//콤보,점수의 경우..
		if(type == LoaiSoHUD.ComboPoint)
		{
			sortSprite.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		}
		else if(type != LoaiSoHUD.GetPoint)
		{
			sortSprite.transform.localScale = new Vector3(0.35f, 0.35f, 0.35f);
		}
		
		sortSprite.SetNumericSprite(num);
		sortSprite.fontColor = numericColor[(int)type];
		positionTrans = posObject.transform;
		OnTransform();
	}
}
