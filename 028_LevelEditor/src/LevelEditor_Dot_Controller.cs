/*
 * Shows or hides an assigned dot object; with none assigned, calls do nothing.
 */
using UnityEngine;

public class LevelEditor_Dot_Controller : MonoBehaviour
{
    public GameObject _visibleDot;

    public void SetDotActive(bool active)
    {
        if(_visibleDot)
        {
            _visibleDot.SetActive(active);
        }
    }
}
