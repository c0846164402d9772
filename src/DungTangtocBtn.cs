/*
 * Turbo item button. It tags itself with the Turbo item type and passes presses to NguoiChoi once
 * the game has started. When that call returns false, the button disables itself. From then on
 * Update only tints its other widgets like the main sprite instead of running the base update.
 */
using UnityEngine;

public class DungTangtocBtn : KichHoatDoBtn {


    bool dontUseItem = false;
	protected sealed override void Awake () {
		base.Awake();
		type = CBQuanLy.MaVatPham.Turbo;
	}
	
	protected sealed override void Start () {
		base.Start();
	
	}
	
	protected sealed override void Update () {
		if(dontUseItem)
		{
			foreach(UIWidget i in widgetList)
			{
				if(button.tweenTarget == i.gameObject)
					continue;
				
				i.color = mainSprite.color;
			}
			
			return;
		}
		
		base.Update();
	}
	
	protected sealed override void OnPressed(GameObject sender) 
	{
		if(!NguoiChoi.instance.isGameStart)
			return;
		
		if(!NguoiChoi.instance.PressedTurboButton())	// 터보 버튼을 사용했다.
		{
			button.isEnabled = false;
			dontUseItem = true;
		}
	}
}
