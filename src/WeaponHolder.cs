/*
 * Replaces the held weapon with a new object for the item, instantiated from Weapons/ plus the
 * item name or, when no such prefab exists, made as an empty object of that name; it then adds a
 * particle child named after the view id.
 */
using UnityEngine;

public class WeaponHolder : MonoBehaviour {

	public void WearWeapon (Inventory_Item item, bool isMine, int viewID) {
		if (transform.childCount > 0) {
			Destroy(transform.GetChild(transform.childCount - 1).gameObject);
		}
		GameObject prefab = Resources.Load("Weapons/" + item.ItemName, typeof(GameObject)) as GameObject;
		GameObject weapon;
		if (prefab != null) {
			weapon = (GameObject)Instantiate(prefab);
		} else {
			weapon = new GameObject(item.ItemName);
		}
		weapon.transform.parent = transform;
		// Zeroed so the weapon sits at the holder's origin with the holder's rotation.
		weapon.transform.localPosition = Vector3.zero;
		weapon.transform.localEulerAngles = Vector3.zero;
		// Muzzle flash, found by viewID in BulletEffectsSoundsManager.CheckDoBulletEffect
		GameObject muzzleFlash = new GameObject(viewID.ToString());
		muzzleFlash.AddComponent<ParticleSystem>();
		muzzleFlash.transform.parent = weapon.transform;
		muzzleFlash.transform.localPosition = Vector3.zero;
	}
}
