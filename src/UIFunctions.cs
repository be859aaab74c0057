/*
 * Copies MultiplayerMemory's six stats onto the HUD bars by scaling each bar along x so that 100
 * is full size, and writes status warnings into the StatusBarText label.
 */
using UnityEngine;

public static class UIFunctions {

	public static void UpdatePlayerProgressBars () {
		MultiplayerMemory memory = MultiplayerMemory.instance;
		SetBar("HealthBar", memory.HealthAmount);
		SetBar("HungerBar", memory.HungerAmount);
		SetBar("ThirstBar", memory.ThirstAmount);
		SetBar("StaminaBar", memory.StaminaAmount);
		SetBar("TemperatureBar", memory.TemperatureAmount);
		SetBar("RadiationBar", memory.RadiationAmount);
	}

	static void SetBar (string barName, int amount) {
		GameObject bar = GameObject.Find(barName);
		if (bar != null) {
			Vector3 scale = bar.transform.localScale;
			// Amount 50 gives an x scale of 0.5; bars not found in the scene are skipped.
			bar.transform.localScale = new Vector3(amount / 100f, scale.y, scale.z);
		}
	}

	public static void DoStatusBarWarning (string message) {
		GameObject.Find("StatusBarText").GetComponent<GUIText>().text = message;
	}
}
