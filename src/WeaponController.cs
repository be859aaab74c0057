/*
 * Holds one flag, isAimingGun, on the _Controllers object.
 */
using UnityEngine;

public class WeaponController : MonoBehaviour {
	public bool isAimingGun;
}
