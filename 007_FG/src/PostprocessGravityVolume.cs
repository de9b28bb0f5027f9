/*
 * Shows a full-screen post-process overlay while the local player is inside gravity volumes. All
 * volumes share the single PostprocessCustom effect on the camera and its material. Entering a
 * volume enables the effect and sets its colour and direction for that volume's state. Update
 * fades the material's total opacity in while the player is inside and back out after they leave.
 * A static counter keeps the effect on until the player has left every volume.
 */
using FG.Common;
using Levels.Obstacles;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class PostprocessGravityVolume : FGBehaviour
{
    /// <summary>
    /// Property IDs are looked up once and shared by all instances.
    /// </summary>
    private static readonly int InversePropertyId = Shader.PropertyToID("_Inverse");
    private static readonly int ColorPropertyId = Shader.PropertyToID("_Color");
    private static readonly int ScrollSpeedPropertyId = Shader.PropertyToID("_ScrollSpeed");
    private static readonly int TotalOpacityPropertyId = Shader.PropertyToID("_TotalOpacity");
    private static readonly int RadiusPropertyId = Shader.PropertyToID("_Radius");
    private static readonly int SoftnessPropertyId = Shader.PropertyToID("_Softness");

    [SerializeField] Material _material;
    [SerializeField] float _radius = .75f;
    [SerializeField] float _smoothness = .5f;
    [SerializeField] Color _colorLow = Color.blue;
    [SerializeField] Color _colorHigh = Color.green;
    [Range(0f, 10f)]
    [SerializeField] float _speed = 4.5f;
    [Range(0f, 1f)]
    [SerializeField] private float _activeOpacity = 0f;
    [Range(0f, 1f)]
    [SerializeField] private float _deltaOpacity = 0.1f;

    private bool _foundComponents;
    private PostprocessCustom _postProcess;
    private bool _fadeFinished = true;
    private bool _playerInside;
    /// <summary>
    /// Shared count of the volumes the player is in; each Awake resets it to 0.
    /// </summary>
    private static int _volumesIn = 0;
    void Awake()
    {
        if (!GameState.HasGameClient)
        {
            Destroy(this);
        }
        else
        {
            _foundComponents = TryFindComponents();

            if (_foundComponents)
            {
                _material.SetFloat(RadiusPropertyId, _radius);
                _material.SetFloat(SoftnessPropertyId, _smoothness);
            }
            else
            {
                // Disabling stops Update, which would otherwise use an effect that was not found.
                enabled = false;
            }

            _volumesIn = 0;
        }
    }

    private bool TryFindComponents()
    {
        GameObject mainCameraBrain = GameObject.Find("Main Camera Brain");

        if(mainCameraBrain == null)
        {
            Debug.LogWarning("[PostprocessGravityVolume] Failed to find gameobject with name: Main Camera Brain");
            return false;
        }

        _postProcess = mainCameraBrain.GetComponent<PostprocessCustom>();

        if(_postProcess == null)
        {
            Debug.LogWarning("[PostprocessGravityVolume] Failed to get component: PostprocessCustom");
            return false;
        }

        // The effect stays off until a player enters. From then on this volume drives the effect's
        // own material instead of the serialized one.
        _postProcess.enabled = false;
        _material = _postProcess.material;

        return _material != null;
    }

    void Update()
    {
        LerpOpacity();
    }

    private void LerpOpacity()
    {
        // This flag marks a fade-out in progress. Opacity moves by _deltaOpacity per frame, so at
        // 0.1 it takes ten frames to go from 1 to 0. Clamp01 lets the exact comparison with 0
        // become true.
        if (_fadeFinished)
        {
            _activeOpacity = Mathf.Clamp01(_activeOpacity - _deltaOpacity);

            if(_activeOpacity == 0f)
            {
                _fadeFinished = false;

                // The effect stays on while another volume still holds the player.
                if(_volumesIn == 0)
                {
                    _postProcess.enabled = false;
                }
            }
        }
        else if (_playerInside && _postProcess.enabled)
        {
            _activeOpacity = Mathf.Clamp01(_activeOpacity + _deltaOpacity);
        }

        // Idle volumes skip this write so they don't overwrite the opacity on the shared material
        // that the occupied volume is driving.
        if (_playerInside || _fadeFinished)
        {
            _material.SetFloat(TotalOpacityPropertyId, _activeOpacity);
        }
    }

    public void OnLocalPlayerTrigger(COMMON_GravityModifierVolume.State state, bool entered)
    {
        if (!_foundComponents)
        {
            return;
        }

        if (entered)
        {
            ++_volumesIn;
            _playerInside = true;
            _postProcess.enabled = true;
            _material.SetFloat(ScrollSpeedPropertyId, (-1 * _speed));

            SetStateValues(state);
        }
        else 
        {
            --_volumesIn;
            _playerInside = false;
            _fadeFinished = true;
        }
    }

    public void SetStateValues(COMMON_GravityModifierVolume.State state)
    {
        if (!_foundComponents)
        {
            return;
        }

        // Low sends _Inverse 1 with the low colour; any other state sends −1 with the high colour.
        float lerp = (state == COMMON_GravityModifierVolume.State.Low) ? 1 : -1;
        Color power = state == COMMON_GravityModifierVolume.State.Low ? _colorLow : _colorHigh;

        _material.SetFloat(InversePropertyId, lerp);
        _material.SetColor(ColorPropertyId, power);
    }

}
