using UnityEngine;

public class OrbitCamera : MonoBehaviour {
	public float sensitivity = 1f;
	public Vector3 targetOffset;
	public float drawDistance = 2000f;

	// Follows the own character after it has moved: turns with the mouse, the pitch kept within -60..60,
	// and sits at targetOffset from the character in its own rotation
	void LateUpdate () {
		GameObject player = GameObject.FindWithTag("Player");
		if (player == null) {
			return;
		}
		Vector3 angles = transform.eulerAngles;
		float pitch = angles.x > 180f ? angles.x - 360f : angles.x;
		pitch = Mathf.Clamp(pitch - Input.GetAxis("Mouse Y") * sensitivity, -60f, 60f);
		transform.rotation = Quaternion.Euler(pitch, angles.y + Input.GetAxis("Mouse X") * sensitivity, 0);
		transform.position = player.transform.position + transform.rotation * targetOffset;
	}

	public void SetSensitivity (float _sensitivity) {
		sensitivity = _sensitivity;
	}

	public void SetTargetOffset (Vector3 _offset) {
		targetOffset = _offset;
	}

	public void SetDrawDistance (float _distance) {
		drawDistance = _distance;
		GetComponent<Camera>().farClipPlane = _distance;
	}
}
