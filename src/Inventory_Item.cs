/*
 * Plain data for one inventory item, filled by InventoryItemList and the inventory parser.
 */
using UnityEngine;

public class Inventory_Item {
	public int ItemID;
	public string ItemName;
	public string ItemDescription;
	public Texture2D ItemTexture;
	public int ItemAmount;
	public int CurrentHealth;
	public int ItemMaxHealth;
	public bool ItemDegradable;
}
