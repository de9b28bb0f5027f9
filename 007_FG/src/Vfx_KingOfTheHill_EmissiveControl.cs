using UnityEngine;

/// <summary>
/// Switches the emission peak on this renderer between a bright and a dim value.
/// </summary>
[RequireComponent(typeof(Renderer))]
public class Vfx_KingOfTheHill_EmissiveControl : MonoBehaviour
{
	// Render settings
	private bool _enableEmission = false;                    // Variable to check for toggling bool

    // Variables
    const string _parameterName = "_EmissionMax";            //Specific name of parameter in Unity Shader Graph (with underscore)
    /// <summary>
    /// The on value is about four times the off value, so the glow is visibly brighter when enabled
    /// but never fully off.
    /// </summary>
    private float _emissiveMaxOnValue = 3.1f;
    private float _emissiveMaxOffValue = 0.81f;

	/// <summary>
	/// Because it uses a property block, only this renderer changes while the shared material stays
	/// as it is.
	/// </summary>
	private Renderer _renderer;                              // Renderer component for teh game object
	private MaterialPropertyBlock _propBlock;                // Material property block for overriding material variable changes only on teh current object


    void Awake()
    {
        // Set the emission state to off on start
        _enableEmission = false;                        

        // Grab refrences to Renderer
        _propBlock = new MaterialPropertyBlock();
        _renderer = GetComponent<Renderer>();
    }

    public void ToggleKingOfTheHillEmissive(bool toggleState)
    {
        _enableEmission = toggleState;

		// Get the current value of the material properties to prevent it run over other materials
		_renderer.GetPropertyBlock(_propBlock);

        if (_enableEmission)
		{
			// Assign new materail property block values
			_propBlock.SetFloat(_parameterName, _emissiveMaxOnValue);
		}
        else
        {
			_propBlock.SetFloat(_parameterName, _emissiveMaxOffValue);
		}

        // Apply the edited values to the renderer
        _renderer.SetPropertyBlock(_propBlock);
    }
}
