/*
 * Deactivates its GameObject when ShouldDisable accepts a platform bitmask. The check runs each
 * time the component is enabled and whenever Disable is called with a new mask. The mask is
 * serialized, so OnEnable reuses the value set in the Inspector or by the last Disable call.
 * ShouldDisable tests each flag bit separately and returns true when the PC bit is set.
 */
using System;
using UnityEngine;

public class DisableOnMultiplePlatforms : MonoBehaviour
{
    /// <summary>
    /// Each value is a single bit so platforms can be combined; Playstation and XBox are preset
    /// unions, e.g. Playstation is 4 | 8 = 12.
    /// </summary>
    [Flags]
    public enum Platform
    {
        None       = 0,
        PC         = 1 << 0,
        Mobile     = 1 << 1,
        PS4        = 1 << 2,
        PS5        = 1 << 3,
        Switch     = 1 << 4,
        XB1        = 1 << 5,
        XSX        = 1 << 6,

        Playstation = PS4 | PS5,
        XBox       = XB1 | XSX,
    }

    [SerializeField]
    Platform _disableOnPlatforms = 0;

    [SerializeField, Tooltip("Whether or not to disable in the platform-specific editor. \nThe default is true, so the editor matches native behaviour")]
    private bool _disableInEditor = true;

    public void Disable(Platform disableOnPlatforms)
    {
        _disableOnPlatforms = disableOnPlatforms;

        if(ShouldDisable(_disableOnPlatforms))
        {
            gameObject.SetActive(false);
        }
    }

    private void OnEnable()
    {
        Disable(_disableOnPlatforms);
    }

    private bool ShouldDisable(Platform disableOnPlatforms)
    {
        bool shouldDisable = false;

        // A bit test: with the mask Playstation (12), 12 & 1 is 0, so this branch is skipped and
        // false is returned.
        if((disableOnPlatforms & Platform.PC) == Platform.PC)
        {
            shouldDisable = true;
        }

        if((disableOnPlatforms & Platform.Mobile) == Platform.Mobile)
        {
        }

        if((disableOnPlatforms & Platform.PS4) == Platform.PS4)
        {
        }

        if((disableOnPlatforms & Platform.PS5) == Platform.PS5)
        {
        }

        if((disableOnPlatforms & Platform.Switch) == Platform.Switch)
        {
        }

        if((disableOnPlatforms & Platform.XB1) == Platform.XB1)
        {
        }
            
        if((disableOnPlatforms & Platform.XSX) == Platform.XSX)
        {
        }

        return shouldDisable;
    }
}
