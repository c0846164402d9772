/*
 * Drives an in-race item button for the Booster or LastOil item. SetItemCode picks the icon and,
 * when the player holds that item, enables the button for a 2 second window. Update counts the
 * window down and disables the button when it runs out, and OnPressed fires the item on
 * NguoiChoi.instance and disables the button at once.
 */
using UnityEngine;

public class OGiuaDungItemBtn : KichHoatDoBtn 
{
	public UISprite nosSprite;

	public UISprite emergencySprite;

    public UILabel itemCommet;

    /// <summary>
    /// Seconds left before the button disables itself; 0 means no countdown is running.
    /// </summary>
    private float showTime;

    private bool boughtItem;

	protected sealed override void Awake() 
    {
		base.Awake();		
	}
	
	protected sealed override void Start () 
    {
		base.Start ();				
        showTime = 0.0f;
	}
	
	protected sealed override void Update () 
    {
        // The countdown runs only while the button is enabled. At about 60 frames a second, a
        // window of 2.0 ends after roughly 120 frames, and clamping to 0 keeps ShowTime from going
        // negative.
        if( button.isEnabled == true && showTime > 0.0f )
        {
            showTime -= Time.deltaTime;

            if (showTime <= 0.0f)
            {
                showTime = 0f;

                button.isEnabled = false;
            }
        }

        // Every widget except the button's tween target copies the main sprite's colour, so they
        // all match whatever tint the main sprite has.
        foreach( UIWidget widget in widgetList )
        {
			if( button.tweenTarget != widget.gameObject )
            {
                widget.color = mainSprite.color;	            	
            }
        }		
	}

    protected sealed override void OnPressed(GameObject sender)
    {               
        // Presses before the race starts are ignored.
        if( NguoiChoi.instance.isGameStart == false )
            return;

        if( type == CBQuanLy.MaVatPham.Booster )
        {
            NguoiChoi.instance.PressedNitroOfStartButton(true);

            button.isEnabled = false;

            showTime = 0.0f;
        }
        else if (type == CBQuanLy.MaVatPham.LastOil)
        {
            NguoiChoi.instance.PressedEmergencyOilButton(boughtItem);

            button.isEnabled = false;

            showTime = 0.0f;
        }
    }

    public void SetItemCode(CBQuanLy.MaVatPham code)
    {
        itemCommet.text = Localization.instance.Get("InGameUseItemLabel");

        if (code == CBQuanLy.MaVatPham.Booster)
        {
            nosSprite.enabled = true;
            emergencySprite.enabled = false;
        }
        else if (code == CBQuanLy.MaVatPham.LastOil)
        {
            nosSprite.enabled = false;
            emergencySprite.enabled = true;
		}
		else
		{
			// Any other code disables the button and returns before type is assigned, so the
			// previous type stays.
			button.isEnabled = false;
            showTime = 0.0f;		
			
			return;
		}
		
         type = code;

        // A missing itemInfo counts as zero items, which leaves the button disabled.
        int count = CBQuanLy.instance.itemInfo == null ? 0 : CBQuanLy.instance.itemInfo.GetItemCount(type);
        if (count > 0)
        {
			button.isEnabled = true;

            showTime = 2.0f;

            boughtItem = true;
        }
        else
        {
			button.isEnabled = false;

            showTime = 0.0f;
        }
    }

    public void UnVisible()
    {
        showTime = 0.0f;

        button.isEnabled = false;
    }

    public float ShowTime()
    {
        return showTime;
    }
}
