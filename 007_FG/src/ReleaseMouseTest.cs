/*
 * Unlocks and shows the mouse cursor at start, and again whenever Left Control and W are held
 * together.
 */
using UnityEngine;

public class ReleaseMouseTest : MonoBehaviour
{
    private void Start()
    {
        Release();
    }

    private void Update()
    {
        if ( Input.GetKey( KeyCode.LeftControl ) && Input.GetKey( KeyCode.W ) )
            Release();
    }

    [ContextMenu( "Release Mouse" )]
    private void Release()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible   = true;
    }
}
