/*
 * While the parent platform shakes, vibrates the controller of a locally controlled player who
 * stays touching this collider, at the platform's shake strength.
 */
using FG.Common;
using Levels.JumpShowdown;
using UnityEngine;

public class JumpShowdownPlatformVibration : FGBehaviour
{
	private JumpShowdown_Platform _parent;

	private void Start()
	{
		_parent = GetComponentInParent<JumpShowdown_Platform>();
	}

	/// <summary>
	/// This is called repeatedly while contact lasts, so vibration is requested again each time.
	/// </summary>
	private void OnCollisionStay(Collision collision)
	{
		FallGuysCharacterController fgController;
		if (_parent.IsShaking && GameState.IsPlayerCollider(collision.collider, out fgController) &&
		    fgController.IsControlledLocally)
		{
			FallGuysCharacterControllerInput.RequestVibration(fgController, _parent.ShakeStrength);
		}
	}
}
