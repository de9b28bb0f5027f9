using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scrolls a texture offset over time on either a 3D renderer or a Canvas Image, whichever is found
/// first.
/// </summary>
public class ScrollUVs : MonoBehaviour
{
	/// <summary>
	/// Naming conventions on shader variables must match this
	/// </summary>
	const string MainTexOffsetName = "_MainTex";

	/// <summary>
	/// Static flag so the property ID is only looked up once
	/// </summary>
	static bool SetMainTexId = false;

	/// <summary>
	/// Static value to keep the Main Texture ID to pass to shaders
	/// </summary>
	static int MainTexId = 0;

	//keeps track of renderer component, if there is one (3D Object)
	Renderer _renderer;

	//Otherwise, it's a Canvas UI sprite/image
	Image _image;

	/// <summary>
	/// Copies the material in Awake so each instance scrolls independently
	/// </summary>
	void Awake()
	{
		//look up the property ID only once
		if (!SetMainTexId)
		{
			//set var
			MainTexId = Shader.PropertyToID(MainTexOffsetName);
			//set static value to true to not re-enter
			SetMainTexId = true;
		}

		//cache renderer, if needed
		_renderer = GetComponent<Renderer>();
		// A Renderer takes priority; when one exists, the Image is never looked up, so Update uses
		// the renderer branch.
		if (_renderer != null)
		{
			// A per-instance copy, so scrolling one object never moves the offset on other users
			// of the shared material.
			_renderer.material = Instantiate(_renderer.material);
			return;
		}

        //OTHERWISE it's canvas image
        _image = GetComponent<Image>();
        // With neither component present, _image stays null and Update will throw on the Image
        // branch.
        if (_image != null)
        {
            //instantiates new copy, and sets it as the new material
            _image.material = Instantiate(_image.material);
            return;
        }
    }

    void Update()
    {
        // The offset grows from Time.time rather than accumulating per frame; at 0.5 per second,
        // ten seconds gives an offset of 5.
        float scrollX = Time.time * _ScrollX;
        float scrollY = Time.time * _ScrollY;
        Vector2 offset = new Vector2(scrollX, scrollY);

        if (_renderer != null)
        {
            //Assign offset
            _renderer.material.mainTextureOffset = offset;
            // Returns early so the Image branch is skipped for renderer-based objects.
            return;
        }

        //otherwise, set the texture via ID to the canvas-based material
        _image.material.SetTextureOffset(MainTexId, offset);
    }

    //These exposed in inspector so we can adjust values quickly as we play with it
    public float _ScrollX = 0.5f;
    public float _ScrollY = 0.5f;
}
