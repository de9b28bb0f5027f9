using UnityEngine;

// Billboards enabled game objects towards the main camera's position via the LookAt function every Update
public class MainMenuBillboard : MonoBehaviour
{
    private Camera _camera;

    private void OnEnable()
    {
        _camera = Camera.main;
    }

    private void Update()
    {
        if (_camera == null)
        {
            enabled = false;
            return;
        }

        transform.LookAt(_camera.transform.position);
    }
}
