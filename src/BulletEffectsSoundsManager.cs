using UnityEngine;

/// <summary>
/// Scene-wide singleton that spawns hit particles and positional gun sounds. Other scripts reach it
/// through instance.
/// </summary>
public class BulletEffectsSoundsManager : MonoBehaviour {

	// Generic effects
	public GameObject dirtEffectPrefab;
	public GameObject bloodEffectPrefab;
	public GameObject woodEffectPrefab;
	public GameObject stoneEffectPrefab;
	public GameObject waterEffectPrefab;

	public static BulletEffectsSoundsManager instance;
	private Transform camTrans;

	// Sound effects
	public GameObject RifleShotPrefab;
	public GameObject PistolShotPrefab;
	public GameObject MyRifleShotPrefab;
	public GameObject MyPistolShotPrefab;
	public GameObject BulletWhizPrefab;

	// Sound effect distances
	public float DistanceToHearGunShots = 600f; // Hear gun shot from this distance or closer
	public float DistanceToSeeGunShots = 50f; // See bullet impact or weapon flash if camera within this distance

	void Awake () {
		// Set in Awake so it is assigned before any Start reads it. If two managers exist, the
		// last one to wake overwrites it.
		instance = this;
	}

	void Start () {
		// Cached once. Both distance checks in CheckDoBulletEffect measure from this transform.
		camTrans = Camera.main.transform; // save camera transform reference
	}

	// particleType: 0=water, 1=wood, 2=dirt, 3=stone, 4=blood
	// This tells what particle to spawn. If Raycast is server side, use this to have actual clients spawn message.
	// Else, if not using serverside raycast, use colliderName/colliderTag to spawn appropriate effect
	public int DoParticleEffects (Vector3 hitPos, string colliderName = "", string colliderTag = "", int particleType = -1) {
		// -1 means no type was supplied, so the collider name and tag pick the effect. The
		// returned code (0–4, or -1 when nothing matched) can be sent on as particleType. Water is
		// tested first, so a collider named "Daylight Water" wins over any tag.
		if (particleType == -1) {
			if (colliderName == "Daylight Water") { // if player hits water...
				// Every effect uses the same -90° X rotation, which turns the prefab's local
				// forward to world up.
				GameObject waterEffectz = (GameObject)Instantiate (waterEffectPrefab, hitPos, Quaternion.Euler (new Vector3 (-90f, 0, 0)));
				waterEffectz.GetComponent<ParticleSystem> ().Play ();
				return 0;
			} else if (colliderTag == "tree" || colliderName == "Logs" || colliderName == "Bridge" || colliderTag == "BuildingWood" || colliderTag == "BuildingFoundation" || colliderTag == "building") { // if player hits wood(bridges, logs, raft...)
				GameObject woodEffectz = (GameObject)Instantiate (woodEffectPrefab, hitPos, Quaternion.Euler (new Vector3 (-90f, 0, 0)));
				woodEffectz.GetComponent<ParticleSystem> ().Play ();
				return 1;
			} else if (colliderTag == "terrain") { // if player hits terrain...
				GameObject dirtEffectz = (GameObject)Instantiate (dirtEffectPrefab, hitPos, Quaternion.Euler (new Vector3 (-90f, 0, 0)));
				dirtEffectz.GetComponent<ParticleSystem> ().Play ();
				return 2;
			} else if (colliderName == "Stones" || colliderTag == "rock") {
				GameObject stoneEffectz = (GameObject)Instantiate (stoneEffectPrefab, hitPos, Quaternion.Euler (new Vector3 (-90f, 0, 0)));
				stoneEffectz.GetComponent<ParticleSystem> ().Play ();
				return 3;
			} else if (colliderTag == "OtherPlayer") {
				GameObject bloodEffectz = (GameObject)Instantiate (bloodEffectPrefab, hitPos, Quaternion.Euler (new Vector3 (-90f, 0, 0)));
				bloodEffectz.GetComponent<ParticleSystem> ().Play ();
				return 4;
			}
			// Nothing matched, so nothing is spawned.
			return -1;
		} else {
			// These codes must stay identical to the ones returned above, so a type computed on
			// one machine reproduces the same effect on another.
			if (particleType == 0) { // if player hits water...
				GameObject waterEffectz = (GameObject)Instantiate (waterEffectPrefab, hitPos, Quaternion.Euler (new Vector3 (-90f, 0, 0)));
				waterEffectz.GetComponent<ParticleSystem> ().Play ();
				return 0;
			} else if (particleType == 1) { // if player hits wood(bridges, logs, raft...)
				GameObject woodEffectz = (GameObject)Instantiate (woodEffectPrefab, hitPos, Quaternion.Euler (new Vector3 (-90f, 0, 0)));
				woodEffectz.GetComponent<ParticleSystem> ().Play ();
				return 1;
			} else if (particleType == 2) { // if player hits terrain...
				GameObject dirtEffectz = (GameObject)Instantiate (dirtEffectPrefab, hitPos, Quaternion.Euler (new Vector3 (-90f, 0, 0)));
				dirtEffectz.GetComponent<ParticleSystem> ().Play ();
				return 2;
			} else if (particleType == 3) {
				GameObject stoneEffectz = (GameObject)Instantiate (stoneEffectPrefab, hitPos, Quaternion.Euler (new Vector3 (-90f, 0, 0)));
				stoneEffectz.GetComponent<ParticleSystem> ().Play ();
				return 3;
			} else if (particleType == 4) {
				GameObject bloodEffectz = (GameObject)Instantiate (bloodEffectPrefab, hitPos, Quaternion.Euler (new Vector3 (-90f, 0, 0)));
				bloodEffectz.GetComponent<ParticleSystem> ().Play ();
				return 4;
			}
			// Any code outside 0–4 spawns nothing.
			return -1;
		}
	}


	// WeaponController on player object checks for visibility to other players
	// This is called when another player's bullet hits.
	// Plays proper muzzle flash particle effect, plays rifle sound if within proper distanceToHearGunShots,
	// Calls to spawn proper impact effect @ hit location,.. Also "whizz" sound if player close enough
	// Viewid is sent to access the correct muzzle flash of the correct player that fired.
	public void CheckDoBulletEffect (Vector3 originShotFiredFrom, Vector3 hitPos, int particleMaterialType, int viewID) {
		// The limits are strict: a shot exactly 600 units away is not heard. The muzzle flash is
		// the object named by the view ID in decimal, e.g. 1001 → "1001".
		float distanceFromShotFiredFrom = Vector3.Distance (originShotFiredFrom, camTrans.position); // gets distance between cam and shot originFiredFrom
		float distanceFromCamHitPoint = Vector3.Distance (hitPos, camTrans.position); // gets distance between cam and projectile hit

		// If player is close enough to hear bullet shot and muzzle flash particle object exists
		if (distanceFromShotFiredFrom < DistanceToHearGunShots && GameObject.Find (viewID.ToString ()) != null) {
			// plays rifle flash and sound when player can hear other players shot
			GameObject.Find (viewID.ToString ()).GetComponent<ParticleSystem> ().Play ();
			// This is always the rifle sound, whatever weapon fired.
			PlayRifleShotSound (originShotFiredFrom);
		}

		// do impact effect based on where bullet hits (if close enough)
		if (hitPos != Vector3.zero) {
			// A hitPos of exactly Vector3.zero means no impact is drawn. x and y fall in 0–1 when
			// the point is on screen, and z is its depth in world units, compared against
			// DistanceToSeeGunShots.
			Vector3 pos = Camera.main.WorldToViewportPoint (hitPos); // returns if bullet hits inside frustum of cam or not
			if (pos.x >= 0f && pos.x <= 1f && pos.y >= 0f && pos.y <= 1f && pos.z < DistanceToSeeGunShots) {
				// The material type comes from the shooter, so name and tag are passed empty.
				DoParticleEffects (hitPos, string.Empty, string.Empty, particleMaterialType);
			} 
		}

		// Whizzing by sound
		if (distanceFromCamHitPoint < 10f) {
			// The distance is to the impact point, not the bullet's path, and the whiz plays
			// there.
			PlayWhizBullet (hitPos);
		}
	}

	// These calls "Play the sound" by spawning in a gameobject with sound with the appropriate sound
	// Rifle and pistol are for when other people fire (distance matters when hearing shots)
	// myRifle and myPistol are when I fire the respective weapon (distance doesn't matter)
	public void PlayRifleShotSound (Vector3 posFrom) {
		// Each call adds a new instance at posFrom, so overlapping shots give overlapping sounds.
		Instantiate (RifleShotPrefab, posFrom, Quaternion.identity);
	}

	public void PlayPistolShotSound (Vector3 posFrom) {
		Instantiate (PistolShotPrefab, posFrom, Quaternion.identity);
	}

	/// <summary>
	/// No distance check is applied to the local player's own shots.
	/// </summary>
	public void PlayMyRifleShotSound (Vector3 posFrom) {
		Instantiate (MyRifleShotPrefab, posFrom, Quaternion.identity);
	}

	public void PlayMyPistolShotSound (Vector3 posFrom) {
		Instantiate (MyPistolShotPrefab, posFrom, Quaternion.identity);
	}

	public void PlayWhizBullet (Vector3 posFrom) {
		Instantiate (BulletWhizPrefab, posFrom, Quaternion.identity);
	}

}
