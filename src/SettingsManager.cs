/*
 * Holds three view settings, whose inspector values serve as defaults, and at Start reloads any
 * saved PlayerPrefs values and applies them. Each setter updates its field and, unless told not
 * to, writes PlayerPrefs under the same key ApplySettings reads. Mouse sensitivity and draw
 * distance are also pushed to an OrbitCamera on the main camera when one is attached, while aiming
 * sensitivity is only stored.
 */
using UnityEngine;

public class SettingsManager : MonoBehaviour
{
	public float AimSensitivity = 1.0f;
	public float AimingSensitivity = 1.0f;
	public float DrawDistance = 2000;
	
	void Start()
	{
		ApplySettings();
	}
	
	/// <summary>
	/// Reloads the saved settings, each defaulting to its field's value. Passing false applies the
	/// stored value without writing it back.
	/// </summary>
	void ApplySettings()
	{
		SetMouseSensitivity(PlayerPrefs.GetFloat("AimSensitivity", AimSensitivity), false);
		SetAimSensitivity(PlayerPrefs.GetFloat("AimingSensitivity", AimingSensitivity), false);
		SetDrawDistance(PlayerPrefs.GetFloat("DrawDistance", DrawDistance), false);
	}
	
	public void SetMouseSensitivity(float _sensitivity, bool _setNewValue = true)
	{
		AimSensitivity = _sensitivity;
		if(_setNewValue)
		{
			PlayerPrefs.SetFloat("AimSensitivity", AimSensitivity);
		}
		
		// Camera.main is dereferenced directly; the check only covers a main camera that lacks an
		// OrbitCamera component.
		if(Camera.main.GetComponent<OrbitCamera>() != null)
		{
			Camera.main.GetComponent<OrbitCamera>().SetSensitivity(AimSensitivity);
		}
	}
	
	public void SetAimSensitivity(float _sensitivity, bool _setNewValue = true)
	{
		AimingSensitivity = _sensitivity;
		if(_setNewValue)
		{
			PlayerPrefs.SetFloat("AimingSensitivity", AimingSensitivity);
		}
		Debug.Log("aim");
	}
	
	public void SetDrawDistance(float _distance, bool _setNewValue = true)
	{
		DrawDistance = _distance;
		if(_setNewValue)
		{
			// Key matches the one ApplySettings reads, so a saved distance overrides the inspector
			// default on the next Start.
			PlayerPrefs.SetFloat("DrawDistance", _distance);
		}
		Debug.Log("SetDraw: "+_distance);
		if(Camera.main.GetComponent<OrbitCamera>() != null)
		{
			Debug.Log("SetDraw2: "+_distance);
			Camera.main.GetComponent<OrbitCamera>().SetDrawDistance(_distance);		
		}
		Debug.Log("SetDraw3: "+_distance);
	}
}
