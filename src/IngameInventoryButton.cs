/*
 * Turns this button off on any device that is not a handheld.
 */
using UnityEngine;

public class IngameInventoryButton : MonoBehaviour {
	// Use this for initialization

	void Start () 
	{
		if(SystemInfo.deviceType != DeviceType.Handheld)
		{
			gameObject.SetActive(false);		
		}
	}
	
}
