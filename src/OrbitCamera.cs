using UnityEngine;

public class OrbitCamera : MonoBehaviour {
	public float sensitivity = 1f;
	public Vector3 targetOffset;
	public float drawDistance = 2000f;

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
