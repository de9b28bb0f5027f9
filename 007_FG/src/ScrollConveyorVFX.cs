/*
 * Drives a shader float from how far this object has moved along one axis since Awake, measured in
 * multiples of the mesh bounds length.
 */
using UnityEngine;

public class ScrollConveyorVFX : MonoBehaviour
{
    [SerializeField] private Material _material;
    [SerializeField] private MeshRenderer _meshRenderer;
    [SerializeField] private int _directionOfTravel;
    [SerializeField] private string _targetShaderValueName;
    [SerializeField, Tooltip("Adjusts texture scroll speed. Values less than -1 will reverse scroll direction.")] 
    private float _scrollPerLengthRatio = 1.0f;

    private float _startPos;
    private float _offset;
    private float _length;

    private void Awake()
    {
        // _directionOfTravel indexes Vector3 components, so it must be 0, 1 or 2.
        _startPos = transform.position[_directionOfTravel];
        _material = gameObject.GetComponent<Renderer>().material;
        _length = _meshRenderer.bounds.size[_directionOfTravel];
    }

    private void Update()
    {
        _offset = (_startPos - transform.position[_directionOfTravel]);
        // For example, start 10, current position 7, length 4 and ratio 1 give an offset of 3 and
        // a shader value of 0.75.
        _material.SetFloat(_targetShaderValueName, (_offset / (_length * _scrollPerLengthRatio)));
    }
}
