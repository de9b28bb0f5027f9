/*
 * Returns the last active controller from ReInput, else the player's first joystick, else its
 * keyboard.
 */
using UnityEngine;
using Rewired;

public static class RewiredUtility
{
	public static Controller GetActiveControllerOrAssigned(this Player p)
	{
		Controller controller = ReInput.controllers.GetLastActiveController();
		
		if (controller == null)
		{
			if (p.controllers.joystickCount > 0)
			{
				controller = p.controllers.Joysticks[0];
			}
			else
			{
				controller = p.controllers.Keyboard;
			}
		}

		return controller;
	}
}
