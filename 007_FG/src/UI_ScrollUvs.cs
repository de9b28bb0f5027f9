using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class UI_ScrollUvs : MonoBehaviour
{
    Image _image;
    /// <summary>
    /// These property names must exist on the Image's shader for the offset to take effect.
    /// </summary>
    const string OffsetX = "_OffsetX";
    const string OffsetY = "_OffsetY";

    void Start()
    {
        _image = GetComponent<Image>();

        _image.material = Instantiate(_image.material);
    }

    void Update()
    {
        _image.material.SetFloat(OffsetX, _ScrollX * Time.time);
        _image.material.SetFloat(OffsetY, _ScrollY * Time.time);
        // Toggling enabled each frame forces the UI to rebuild with the new material values.
        _image.enabled = false;
        _image.enabled = true;
    }

    //These exposed in inspector so we can adjust values quickly as we play with it
    public float _ScrollX = 0.5f;
    public float _ScrollY = 0.5f;
}
