using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Inventory list on the garage's inventoryBoard/ItemList. It lists the held items, parts and chests into
/// ItemDV.itemName and lays an ItemDV row for each, each time it is enabled or a sale is done,
/// and sends the sale that SellItemConfirmBoard confirms.
/// </summary>
public class InventoryScreen : MonoBehaviour
{
	List<ItemDV> rows = new List<ItemDV>();

	float rowHeight = 80;

	public void OnEnable()
	{
		// The previous rows go, so a refresh after a sale does not stack them.
		foreach (ItemDV row in rows)
		{
			Destroy(row.gameObject);
		}
		rows.Clear();
		ItemDV.itemName.Clear();
		foreach (string name in EGHttpResponseXedien.instance.m_Inventory.Keys)
		{
			// Only the items, parts and chests held; the cars, their tuning levels, the drivers and what is used up are not listed.
			if (!System.Enum.IsDefined(typeof(CBQuanLy.LoaiVatPham), name) && !name.Contains("_Part") && !name.StartsWith("car_") && !name.Contains("_Chest")
				|| EGHttpResponseXedien.instance.m_Inventory[name].m_iQuanlity <= 0)
			{
				continue;
			}
			ItemDV.itemName.Add(name);
			ItemDV row = ((GameObject)Instantiate(Resources.Load("UI/Prefabs/ItemDV"))).GetComponent<ItemDV>();
			row.transform.parent = transform;
			row.transform.localScale = Vector3.one;
			row.transform.localPosition = new Vector3(0, -rowHeight * rows.Count, 0);
			row.Set(name);
			rows.Add(row);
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
	/// A held chest's use button: opens it (USE_BOX); WaitForUseBox shows the opening, whose close
	/// (BangMoRuong.OnExitButton) shows the inventory again.
	/// </summary>
	void OnUseBox(string name)
	{
		NGUITools.SetActive(transform.parent.gameObject, false);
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
