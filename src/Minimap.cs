/*
 * The static instance points at the last Minimap to run Awake.
 */
using UnityEngine;

public class Minimap : MonoBehaviour {
	public static Minimap instance;

	public float radiationRadius;

	void Awake () {
		instance = this;
	}
}
