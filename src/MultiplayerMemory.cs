/*
 * Holds the chosen character, the next scene and six survival stats, reached through the static
 * instance; Awake keeps the object, or its parent root, across scene loads, and
 * GeneratePlayerParams sets every stat to 100.
 */
using UnityEngine;

public class MultiplayerMemory : MonoBehaviour {
	public static MultiplayerMemory instance;

	public string NextSceneToLoad;
	public string playerCharacter;

	public int HealthAmount;
	public int HungerAmount;
	public int ThirstAmount;
	public int StaminaAmount;
	public int TemperatureAmount;
	public int RadiationAmount;

	void Awake () {
		instance = this;
		// Kept across scene loads with its "GAMEMEMORY" root
		if (transform.parent != null) {
			DontDestroyOnLoad(transform.parent.gameObject);
		} else {
			DontDestroyOnLoad(gameObject);
		}
	}

	public void GeneratePlayerParams () {
		HealthAmount = 100;
		HungerAmount = 100;
		ThirstAmount = 100;
		StaminaAmount = 100;
		TemperatureAmount = 100;
		RadiationAmount = 100;
	}
}
