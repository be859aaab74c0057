/*
 * Adds amount, which may be negative, to the stored GameCoins total and shows the new total in
 * this object's GUIText.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class CoinsManager : MonoBehaviour {

	public void AddRemoveCoins (int amount) {
		int coins = ObscuredPrefs.GetInt("GameCoins") + amount;
		ObscuredPrefs.SetInt("GameCoins", coins);
		GetComponent<GUIText>().text = coins.ToString();
	}
}
