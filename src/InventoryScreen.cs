using UnityEngine;

/// <summary>
/// Inventory list on the garage's inventoryBoard/ItemList. It lists the held items into
/// ItemDV.itemName each time it is enabled or a sale is done, and sends the sale that
/// SellItemConfirmBoard confirms.
/// </summary>
public class InventoryScreen : MonoBehaviour
{
	public void OnEnable()
	{
		ItemDV.itemName.Clear();
		foreach (string name in EGHttpResponseXedien.instance.m_Inventory.Keys)
		{
			ItemDV.itemName.Add(name);
		}
	}

	/// <summary>
	/// A row's sell button: opens the quantity dialog for that item.
	/// </summary>
	void OnSellItem(string name)
	{
		SellItemConfirmBoard.itemName = name;
		SellItemConfirmBoard.itemId = EGHttpResponseXedien.instance.m_Inventory[name].m_sGUID;
		BangDKChinh.banDoBoard.SetActiveRecursively(true);
	}

	/// <summary>
	/// A held chest's use button: opens it (USE_BOX); WaitForUseBox shows the opening.
	/// </summary>
	void OnUseBox(string name)
	{
		EGHttpRequestXedien.UseBox(new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForUseBox), name);
	}

	void SellConfirm()
	{
		EGHttpRequestXedien.SellItem(new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForSellItem), SellItemConfirmBoard.staticNumber, SellItemConfirmBoard.itemId);
	}

	void Cancel()
	{
		BangDKChinh.banDoBoard.SetActiveRecursively(false);
	}
}
