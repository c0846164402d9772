/*
 * Keeps a button enabled only while the item count for its type is above zero, checking every
 * frame. It also tints every other child widget to match the color of the button's tween-target
 * sprite.
 */
using UnityEngine;

public class KichHoatDoBtn : MonoBehaviour {
	protected UIButton button;
    protected UIWidget[] widgetList;
    protected UISprite mainSprite;

    public CBQuanLy.MaVatPham type;

	protected virtual void Awake () {
		button = GetComponentInChildren<UIButton>();
        widgetList = GetComponentsInChildren<UIWidget>();
        // Start and Update rely on button and mainSprite, so a UIButton child with a UISprite
        // tween target must exist.
        mainSprite = button.tweenTarget.GetComponent<UISprite>();
	}
	
	protected virtual void Start () {
        button.isEnabled = false;
	}
	
	protected virtual void Update () {
        // A missing itemInfo counts as zero items, so the button stays disabled.
        int itemCount = CBQuanLy.instance.itemInfo == null ? 0 : CBQuanLy.instance.itemInfo.GetItemCount(type);

        if (button.isEnabled == false && itemCount > 0) button.isEnabled = true;
        else if (button.isEnabled == true && itemCount == 0) button.isEnabled = false;

        foreach (UIWidget widget in widgetList)
        {
            if(button.tweenTarget != widget.gameObject) widget.color = mainSprite.color;
        }
	}	
	
	protected virtual void OnPressed(GameObject sender) {}
}
