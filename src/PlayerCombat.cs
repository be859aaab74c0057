/*
 * Holds health, starting at 100, and a local flag that defaults to true.
 */
using UnityEngine;

public class PlayerCombat : MonoBehaviour {
	public int Health = 100;
	public bool isLocal = true;
}
