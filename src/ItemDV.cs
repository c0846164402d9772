using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Inventory item row. itemName holds the names of the listed items; BangDKChinh.Create empties it
/// and InventoryScreen fills it, laying one row per name under ItemList.
/// </summary>
public class ItemDV : MonoBehaviour
{
	public static List<string> itemName = new List<string>();

	public UILabel nameLabel;
	public UILabel countLabel;
	public GameObject useButton;

	string m_Name;

	/// <summary>
	/// Shows a held item's name and count, the row named after the item; only a chest shows the
	/// use button.
	/// </summary>
	public void Set(string name)
	{
		m_Name = name;
		gameObject.name = name;
		// Items that the chest board does not name (Turbo, ToolBox, DauTrau) go by their localization key.
		nameLabel.text = BangMoRuong.ItemToDisplayName(name);
		if (nameLabel.text.Length == 0)
		{
			nameLabel.text = Localization.instance.Get(name);
		}
		countLabel.text = EGHttpResponseXedien.instance.m_Inventory[name].m_iQuanlity.ToString();
		NGUITools.SetActive(useButton, name.Contains("_Chest"));
	}

	void OnSellButton()
	{
		transform.parent.SendMessage("OnSellItem", m_Name);
	}

	void OnUseButton()
	{
		transform.parent.SendMessage("OnUseBox", m_Name);
	}
}
