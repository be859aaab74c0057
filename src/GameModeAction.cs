/*
 * A game mode button that always selects "lms", updates the mode label if it exists, and saves the
 * mode to PlayerPrefs as "CurrentMode".
 */
using UnityEngine;

public class GameModeAction : MonoBehaviour {
	public string currentMode = "lms";
	
	void ButtonAction () {
		Action();
	}
	
	void Action(){
		// Whatever value the field held, the mode is reset to "lms" here.
		currentMode = "lms";
		if (GameObject.Find("GameModeText") != null) {
			if (currentMode == "lms") {
				GameObject.Find("GameModeText").GetComponent<GUIText>().text = "Last man standing";
			} else {
				GameObject.Find("GameModeText").GetComponent<GUIText>().text = "Team Deathmatch";
			}
		}
		PlayerPrefs.SetString("CurrentMode", currentMode);
	}
}
