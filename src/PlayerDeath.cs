/*
 * DoDeath disables the ThirdPersonUserControl on the same object, which must have one.
 */
using UnityEngine;

public class PlayerDeath : MonoBehaviour {

	public void DoDeath () {
		GetComponent<ThirdPersonUserControl>().enabled = false;
	}
}
