/*
 * Converts inventory strings to item lists and back, and moves equipped items into the bag.
 * Parsing builds each item from InventoryItemList by id, then overwrites amount and health;
 * GetEquipItems pads the list to eight slots; UnwearItem appends the slot's item to BagItems and
 * writes the equip list back with that slot emptied.
 */
using System.Collections.Generic;

public static class InventoryItemFunctions {
	// Items are "ItemID;ItemAmount;CurrentHealth", joined by '|'; kept in ClientMemory "EquipItems" and "BagItems"
	private const char ItemSeparator = '|';
	private const int EquipSlotsCount = 8;

	public static List<Inventory_Item> ParseInventoryItemsFromString (string itemsString) {
		List<Inventory_Item> items = new List<Inventory_Item>();
		foreach (string itemString in itemsString.Split(ItemSeparator)) {
			string[] parts = itemString.Split(';');
			// Entries with fewer than three fields become empty items; an empty string splits into
			// one such entry. Non-numeric fields make int.Parse throw.
			if (parts.Length < 3) {
				items.Add(InventoryItemList.getItemClass("empty"));
				continue;
			}
			Inventory_Item item = InventoryItemList.getItemClassById(int.Parse(parts[0]));
			item.ItemAmount = int.Parse(parts[1]);
			item.CurrentHealth = int.Parse(parts[2]);
			items.Add(item);
		}
		return items;
	}

	public static List<Inventory_Item> GetEquipItems () {
		List<Inventory_Item> items = ParseInventoryItemsFromString(ClientMemory.GetString("EquipItems"));
		// Shorter lists are padded; longer ones stay as they are.
		while (items.Count < EquipSlotsCount) {
			items.Add(InventoryItemList.getItemClass("empty"));
		}
		return items;
	}

	public static void UnwearItem (int slot) {
		List<Inventory_Item> items = GetEquipItems();
		string bag = ClientMemory.GetString("BagItems");
		// The separator is added only when the bag has items, so an empty bag becomes "4;1;100",
		// not "|4;1;100".
		if (bag != string.Empty) {
			bag += ItemSeparator;
		}
		ClientMemory.Set("BagItems", bag + GetItemString(items[slot]));
		items[slot] = InventoryItemList.getItemClass("empty");
		string[] itemStrings = new string[items.Count];
		for (int i = 0; i < items.Count; i++) {
			itemStrings[i] = GetItemString(items[i]);
		}
		ClientMemory.Set("EquipItems", string.Join(ItemSeparator.ToString(), itemStrings));
	}

	public static string GetItemString (Inventory_Item item) {
		// A Jacket, id 4, with amount 1 and health 100 gives "4;1;100".
		return item.ItemID.ToString() + ';' + item.ItemAmount.ToString() + ';' + item.CurrentHealth.ToString();
	}
}
