// Stand-ins for three Unity assets the scripts use: the sky dome (TOD_Sky), the on-screen touch
// controls (CFInput) and the standard third-person character controller (ThirdPersonCharacter).
using UnityEngine;

public class TOD_Sky : MonoBehaviour
{
	public class DayParameters { public Gradient SkyColor = new Gradient(); }
	public DayParameters Day = new DayParameters();
}

// The touch controls read the same axes as Input here.
public static class CFInput
{
	public static float GetAxis(string axisName) { return Input.GetAxis(axisName); }
}

// Moves its transform along the move vector at a fixed speed and keeps the crouch and jump state.
public class ThirdPersonCharacter : MonoBehaviour
{
	public float speed = 5;
	public bool crouching, jumping;
	public void Move(Vector3 move, bool crouch, bool jump)
	{
		transform.position = transform.position + move * speed * Time.deltaTime;
		crouching = crouch;
		jumping = jump;
	}
}
