/*
 * Builds a new Inventory_Item from three parallel arrays indexed by item id on each call, so
 * callers can change amount and health freely.
 */
using UnityEngine;

public static class InventoryItemList {
	// Index is the item id; a max health above 0 makes the item degradable
	private static string[] names = { "empty", "Rifle", "Pistol", "Cap", "Jacket", "Jeans", "Boots" };
	private static string[] descriptions = {
		string.Empty,
		"A hunting rifle.",
		"A light handgun.",
		"A plain cap.",
		"A warm jacket.",
		"Hard-wearing jeans.",
		"Sturdy walking boots."
	};
	private static int[] maxHealths = { 0, 0, 0, 0, 100, 100, 50 };

	public static Inventory_Item getItemClass (string itemName) {
		// An unknown name gives IndexOf -1, and the array read then throws
		// IndexOutOfRangeException.
		return getItemClassById(System.Array.IndexOf(names, itemName));
	}

	public static Inventory_Item getItemClassById (int itemID) {
		Inventory_Item item = new Inventory_Item();
		item.ItemID = itemID;
		item.ItemName = names[itemID];
		item.ItemDescription = descriptions[itemID];
		item.ItemTexture = Resources.Load("Images/Items/" + names[itemID], typeof(Texture2D)) as Texture2D;
		// The empty item, id 0, gets amount 0 and every other item 1; health starts at the
		// maximum, so Boots start at 50.
		item.ItemAmount = itemID == 0 ? 0 : 1;
		item.ItemMaxHealth = maxHealths[itemID];
		item.CurrentHealth = maxHealths[itemID];
		item.ItemDegradable = maxHealths[itemID] > 0;
		return item;
	}
}
