/*
 * Deactivates its GameObject on enable when the single platform chosen in the Inspector leads the
 * switch to set disable, which only the PC case does.
 */
using UnityEngine;

public class DisableOnPlatform : MonoBehaviour
{
    /// <summary>
    /// Each value is one exclusive choice, so Playstation and Xbox are separate entries rather than
    /// combinations of the console values.
    /// </summary>
    private enum Platform
    {
        PC = 0,
        PS4,
        Mobile,
        PS5,
        Playstation,
        Switch,
        XB1,
        XSX,
        Xbox,
    }

    [SerializeField]
    Platform _disableOnPlatform;

    private void OnEnable()
    {
        bool disable = false;

        switch (_disableOnPlatform)
        {
            case Platform.PC:
                disable = true;
                break;
            case Platform.PS4:
                break;
            case Platform.Mobile:
                break;
            case Platform.PS5:
                break;
            case Platform.Playstation:
                break;
            case Platform.Switch:
                break;
            case Platform.XB1:
                break;
            case Platform.XSX:
                break;
            case Platform.Xbox:
                break;
            default:
                break;
        }

        if(disable)
        {
            this.gameObject.SetActive(false);
        }
    }
    
}
