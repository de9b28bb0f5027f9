using UnityEngine;

/// <summary>
/// Turns this object about its up axis when the pointer drags it. A press whose ray from the main camera hits this
/// object (or a child) starts the drag; each frame the pointer's horizontal move, when larger than DeltaThreshold
/// pixels, turns it by RotateSpeed degrees per pixel. On release the last turning speed carries on, capped at
/// InertiaMaxSpeed degrees per second, and eases to rest over InertiaDuration seconds.
/// </summary>
public class GenericObjectRotatorRaycast : MonoBehaviour
{
    [SerializeField] private float _rotateSpeed;
    [SerializeField] private float _deltaThreshold;
    [SerializeField] private float _inertiaDuration;
    [SerializeField] private float _inertiaMaxSpeed;

    private bool _dragging;
    private float _lastPointerX;
    private float _inertiaSpeed;
    private float _inertiaElapsed;

    public float RotateSpeed { get => _rotateSpeed; set => _rotateSpeed = value; }
    public float DeltaThreshold { get => _deltaThreshold; set => _deltaThreshold = value; }
    public float InertiaDuration { get => _inertiaDuration; set => _inertiaDuration = value; }
    public float InertiaMaxSpeed { get => _inertiaMaxSpeed; set => _inertiaMaxSpeed = value; }

    private void Update()
    {
        Vector3 pointer = Input.mousePosition;
        if (Input.GetMouseButtonDown(0))
        {
            Camera cam = Camera.main;
            _dragging = cam != null && Physics.Raycast(cam.ScreenPointToRay(pointer), out RaycastHit hit)
                        && hit.transform != null && hit.transform.IsChildOf(transform);
            _lastPointerX = pointer.x;
            _inertiaSpeed = 0f;
        }

        if (_dragging && Input.GetMouseButton(0))
        {
            float delta = pointer.x - _lastPointerX;
            _lastPointerX = pointer.x;
            float angle = Mathf.Abs(delta) > _deltaThreshold ? -delta * _rotateSpeed : 0f;
            transform.Rotate(0f, angle, 0f);
            _inertiaSpeed = Time.deltaTime > 0f ? Mathf.Clamp(angle / Time.deltaTime, -_inertiaMaxSpeed, _inertiaMaxSpeed) : 0f;
            _inertiaElapsed = 0f;
            return;
        }

        _dragging = false;
        if (_inertiaSpeed != 0f && _inertiaElapsed < _inertiaDuration)
        {
            _inertiaElapsed += Time.deltaTime;
            float remaining = 1f - Mathf.Clamp01(_inertiaElapsed / _inertiaDuration);
            transform.Rotate(0f, _inertiaSpeed * remaining * Time.deltaTime, 0f);
        }
    }
}
