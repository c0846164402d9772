/*
 * Confirmation board for selling an inventory item. The static itemName, chosen before the board
 * is enabled, selects the shop sell price and the inventory entry. OnEnable resets the quantity to
 * 1, and OnChange keeps the quantity and total price in step. Sell opens an OK/Cancel popup aimed
 * at the inventory's ItemList child and hides the board.
 */
using UnityEngine;

public class SellItemConfirmBoard : MonoBehaviour 
{
    public UILabel unitPrice;
    public UILabel totalPrice;
    public UIInput number;
    public UILabel itemNameLabel;
    

    /// <summary>
    /// Static, so the chosen quantity and item stay readable after the board is hidden.
    /// </summary>
    public static int staticNumber;
    public static string itemId;
    public static string itemName;
	// Use this for initialization
	void Start () 
    {
	}
    void OnEnable()
    {
        if (itemName != null)
        {
            itemNameLabel.text = BangMoRuong.ItemToDisplayName(itemName);
            unitPrice.text = EGHttpResponseXedien.instance.m_ShopInfo[itemName].m_iSellGold.ToString();
            number.text = "1";
            staticNumber = 1;
            OnChange();
        }
    }
	// Update is called once per frame
	void Update () 
    {
	}

    void Sell()
    {
        NhaXeScreen nhaXe = (NhaXeScreen)FindObjectOfType(typeof(NhaXeScreen));

        BangQC.Create(BangQC.LoaiBang.OkCancel, nhaXe.inventoryBoard.transform.FindChild("ItemList").gameObject, "SellConfirm", "Cancel", string.Format(Localization.instance.Get("Sell_item_warning"), BangMoRuong.ItemToDisplayName(itemName), number.text));
        gameObject.SetActiveRecursively(false);
    }
    void Cancel()
    {
        gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Worked example: with 3 held and a unit price of 50, typing 7 is cut to 3 and the total shows
    /// = 150.
    /// </summary>
    void OnChange()
    {
        // Clamps the quantity to what is held. Text that is no number (empty, a sign alone) reads 0.
        if (!int.TryParse(number.text, out staticNumber))
        {
            number.text = "0";
        }
        if (int.Parse(number.text) > EGHttpResponseXedien.instance.m_Inventory[itemName].m_iQuanlity)
        {
            number.text = EGHttpResponseXedien.instance.m_Inventory[itemName].m_iQuanlity.ToString();
        }
        staticNumber = int.Parse(number.text);
        totalPrice.text = "= " + (int.Parse(number.text) * int.Parse(unitPrice.text)).ToString();
    }
}
