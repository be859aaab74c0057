using UnityEngine;

/// <summary>
/// Reads axis input each physics step and drives ThirdPersonCharacter.Move relative to the camera.
/// </summary>
public class ThirdPersonUserControl : MonoBehaviour
{
    private ThirdPersonCharacter m_Character; // A reference to the ThirdPersonCharacter on the object
    private Transform m_Cam;                  // A reference to the main camera in the scenes transform
    private Vector3 m_CamForward;             // The current forward direction of the camera
    private Vector3 m_Move;                   // the world-relative desired move direction, calculated from the camForward and user input.
    private bool m_Jump;
	public bool IsJumping;					  // Whether the player is jumping after pressing space/jump button
	public bool IsRunning = true;             // Whether the player is running or walking
	public bool IsCrouching;				  // Whether the player has pressed crouch
	public bool isInWater;					  // Sets whether they're in water to they don't jump, crouch, etc.
	public bool IsAnyWindowOpen;			  // Whether the player pressed e (open container/talk npc)
    private void Start()
    {
        // get the transform of the main camera
        if (Camera.main != null)
        {
            m_Cam = Camera.main.transform;
        }
        else
        {
            // we use self-relative controls in this case
        }

        // get the third person character ( this should never be null due to require component )
        m_Character = GetComponent<ThirdPersonCharacter>();
    }

    // Here we check for inputs such as jump, etc.
    private void Update()
    {
        // Latches a jump request raised between physics steps until FixedUpdate consumes it, so a
        // short press isn't lost.
        if (!m_Jump)
        {
			m_Jump = IsJumping;
		}
    }

	// Here we do the actual calculations for moving based off of inputs
	// Also reads the on-screen gamepad on handheld devices
    private void FixedUpdate()
    {
        // read inputs
        float h = 0f;
        float v = 0f;
		// Standalone Input. Uses AXIS to control the player (http://docs.unity3d.com/Manual/ConventionalGameInput.html)
		if (SystemInfo.deviceType != DeviceType.Handheld) {
			h = Input.GetAxis ("Horizontal");
            v = Input.GetAxis("Vertical");
        } else {
			// On handheld devices, axes come from the on-screen control through CFInput.
			h = CFInput.GetAxis ("Horizontal");
			v = CFInput.GetAxis ("Vertical");
		}

		// If the player has a window open (bag, container, npc talking) or input is paused, disable player input.
		if (IsAnyWindowOpen == true || GameController.instance.pausedInput) {
			// Only movement is zeroed. Crouch and jump still reach Move.
			h = 0f;
			v = 0f;
		}

		bool crouch = IsCrouching;
        // calculate move direction to pass to character
        if (m_Cam != null)
        {
            // calculate camera relative direction to move:
            m_CamForward = Vector3.Scale(m_Cam.forward, new Vector3(1, 0, 1)).normalized;
            // Y is dropped before normalizing, so looking up or down doesn't slow forward
            // movement.
            m_Move = v*m_CamForward + h*m_Cam.right;
        }
        else
        {
            // we use world-relative directions in the case of no main camera
            m_Move = v*Vector3.forward + h*Vector3.right;
        }

		// If the player is in the water, cut movement speed in half
		if (isInWater) {
			// Water and walking don't stack: either halves the move, so full input 1 becomes 0.5.
			m_Move = m_Move * 0.5f;
		} else if (IsRunning == false) {
			m_Move = m_Move * 0.5f;
		}

		// pass all parameters to the character control script
		m_Character.Move(m_Move, crouch, m_Jump);

		// set variables to false to allow for next fixedupdate pass
		m_Jump = false;
		// Both flags are cleared so one request fires exactly one jump.
		IsJumping = false;
    }


	public void ToggleCrouch() {
		IsCrouching = !IsCrouching;

		WeaponController controller = GameObject.Find ("_Controllers").GetComponent<WeaponController> ();
		// If the user crouches and is using a gun, change the camera closer to the player.
		if (IsCrouching == true) {
			if (controller.isAimingGun) {
				// The camera goes to height 1.5 when crouched and 2.1 when standing. This only
				// happens while aiming; toggling otherwise leaves the offset as it is.
				Camera.main.GetComponent<OrbitCamera>().SetTargetOffset (new Vector3 (0.65f, 1.5f, -0.4f));
			}
		} else if (controller.isAimingGun) {
			Camera.main.GetComponent<OrbitCamera>().SetTargetOffset (new Vector3 (0.65f, 2.1f, -0.4f));
		}

	}

	// Toggles between running and walking
	public void ToggleWalk() {
		IsRunning = !IsRunning;
	}

}
