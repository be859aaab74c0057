/*
 * Turns this transform from mouse movement every frame, on both axes or on yaw or pitch alone, as
 * set by axes. Pitch builds up in rotationY and is clamped between minimumY and maximumY. Yaw
 * starts from the current local angle each frame.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour
{
	
	public enum RotationAxes
	{
		MouseXAndY = 0,
		MouseX = 1,
		MouseY = 2
	}
	
	public RotationAxes axes = RotationAxes.MouseXAndY;
	public float sensitivityX = 15F;
	public float sensitivityY = 15F;
	
	public float minimumX = -360F;
	public float maximumX = 360F;
	
	public float minimumY = -60F;
	public float maximumY = 60F;
	
	float rotationY = 0F;
	private void Update ()
	{
	if (axes == RotationAxes.MouseXAndY)
	{
	float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX;
	
	rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
	rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
	
	// Pitch is negated so that moving the mouse up tilts the view up, and roll is reset to zero
	// each frame.
	transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
	}
	else if (axes == RotationAxes.MouseX)
	{
	// In yaw-only mode the rotation is relative and has no clamp.
	transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivityX, 0);
	}
	else
	{
	rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
	rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
	
	transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
	}
	}
	/// <summary>
	/// Freezing a rigidbody's rotation keeps physics from fighting the rotation this script sets.
	/// </summary>
	void Start ()
	{
	// Make the rigid body not change rotation
		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;
	}
}
