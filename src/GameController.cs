/*
 * The static instance points at the last GameController to run Awake.
 */
using UnityEngine;

public class GameController : MonoBehaviour {
	public static GameController instance;

	public bool pausedInput;
	public bool PlayerDead;

	void Awake () {
		instance = this;
	}
}
