using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Inventory item row. itemName holds the names of the listed items; BangDKChinh.Create empties it
/// and InventoryScreen fills it.
/// </summary>
public class ItemDV : MonoBehaviour
{
	public static List<string> itemName = new List<string>();
}
