/*
 * Opens UI prefabs from Prefabs/UI by name and keeps track of one main window and one overlap
 * window; opening either destroys the one it replaces.
 */
using UnityEngine;

public class MainMenuManager : MonoBehaviour {
	public string OverlapWindowString = string.Empty;

	private GameObject overlapWindow;
	private GameObject window;

	// overlapString "Back" closes one level: the overlap window if open, else the window
	public void ToggleWindowPanel (string windowString, string tabString, string overlapString, string extraString) {
		if (overlapString == "Back") {
			if (overlapWindow != null) {
				Destroy(overlapWindow);
				overlapWindow = null;
			} else if (window != null) {
				Destroy(window);
				window = null;
			}
			// Cleared even when Back closed only the main window.
			OverlapWindowString = string.Empty;
			return;
		}
		// An empty string leaves that window as it is, so one call can open an overlap, a main
		// window or both.
		if (overlapString != string.Empty) {
			if (overlapWindow != null) {
				Destroy(overlapWindow);
			}
			overlapWindow = OpenWindow(overlapString);
			OverlapWindowString = overlapString;
		}
		if (windowString != string.Empty) {
			if (window != null) {
				Destroy(window);
			}
			window = OpenWindow(windowString);
		}
	}

	GameObject OpenWindow (string windowName) {
		return (GameObject)Instantiate(Resources.Load("Prefabs/UI/" + windowName, typeof(GameObject)));
	}
}
