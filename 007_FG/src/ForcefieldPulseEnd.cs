/*
 * Blends the "_ColorEdging" shader colour of one renderer between an off colour and an on colour
 * through a property block, so other renderers that share the material are left alone. Callers
 * pass a progress value to PlayPulse.
 */
using FG.Common;
using Levels.Obstacles;
using UnityEngine;
using Random = UnityEngine.Random;

public class ForcefieldPulseEnd : FGBehaviour
{
    [SerializeField] private Color _pulseColorOff;
    [SerializeField] private Color _pulseColorOn;
    public AnimationCurve Curve;
    private float _startTime;
    bool _isLerp = false;
    private const string PulseColorName = "_ColorEdging";

    [SerializeField] private Renderer _renderer;
    private MaterialPropertyBlock _materialPropertyBlock;


    /// <summary>
    /// Starts at the off colour, then removes the whole object when there is no game client.
    /// </summary>
    void Awake()
    {
        _materialPropertyBlock = new MaterialPropertyBlock();

        _renderer.GetPropertyBlock(_materialPropertyBlock);
        _materialPropertyBlock.SetColor(PulseColorName, _pulseColorOff);
        _renderer.SetPropertyBlock(_materialPropertyBlock);

        if (!GameState.HasGameClient)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// The curve maps timeProportion to a blend weight, so a weight of 0.5 gives the colour halfway
    /// between off and on. Reading the block first keeps any other overrides already on the
    /// renderer.
    /// </summary>
    public void PlayPulse(float timeProportion)
    {
        float lerp = Curve.Evaluate(timeProportion);
        Color lerpColor = Color.Lerp(_pulseColorOff, _pulseColorOn, lerp);

        _renderer.GetPropertyBlock(_materialPropertyBlock);
        _materialPropertyBlock.SetColor(PulseColorName, lerpColor);
        _renderer.SetPropertyBlock(_materialPropertyBlock);

    }
}
