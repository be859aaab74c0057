/*
 * Draws the equipped items into the equip cells and exposes each slot's item as a serialized
 * string for the item details buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerEquipPrefab : MonoBehaviour {
	public GameObject[] itemHealthBars;
	
	void Start() {
		Refresh();
	}
	
	private float progressBarFullSize = 0.0491675f;
	public void Refresh() {
		List<Inventory_Item> items = InventoryItemFunctions.GetEquipItems();
		// Slots 1 to 3 are skipped and never redrawn here. itemHealthBars needs an entry for every
		// other index up to the item count.
		for (int i = 0; i < items.Count; i++) {
			if (i == 1 || i == 2 || i == 3) {
				continue;
			}
			Inventory_Item item = items[i];
			if (item.ItemName != "empty") {
				GameObject.Find("EquipCellItemImage " + i).GetComponent<GUITexture>().texture = item.ItemTexture;
				itemHealthBars[i].SetActive(item.ItemDegradable);
				if (item.ItemDegradable) {
					// Casting to float avoids integer division. For example, 30 of 60 health gives
					// 0.5, and the bar's x scale becomes 0.5 × 0.0491675 ≈ 0.02458.
					float healthPct = (float)item.CurrentHealth / (float)item.ItemMaxHealth;
					Transform healthBar = itemHealthBars[i].transform.FindChild("CellHealthBar");
					healthBar.localScale = new Vector3(healthPct * progressBarFullSize, 1.371525f, 0.62265f);
				}
			} else {
				GameObject.Find("EquipCellItemImage " + i).GetComponent<GUITexture>().texture = null;
				itemHealthBars[i].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Serializes the item in the given equip slot; EquipMainPanelItemDetailsButton stores the
	/// result in ClientMemory.
	/// </summary>
	public string GetThisInventoryItemString(int _buttonNumber) {
		return InventoryItemFunctions.GetItemString(InventoryItemFunctions.GetEquipItems()[_buttonNumber]);
	}
	
}
