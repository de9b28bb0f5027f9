/*
 * Drives a wormhole's look through a single MaterialPropertyBlock shared by its renderers.
 * SetVisuals must run first. It creates the block, assigns the material to all three renderers
 * (setting the back-face flag on the back face only for one-way entries), and tints the particles.
 * The other setters read each renderer's current block, change properties and write it back, so
 * values set earlier survive. Open and close animations start a per-frame coroutine that copies
 * the public _iconDepth field into both face shaders while any clip plays.
 */
using System.Collections;
using UnityEngine;

public class WormholeVisuals : MonoBehaviour
{
    [SerializeField] private Renderer _frontFaceRenderer;
    [SerializeField] private Renderer _backFaceRenderer;
    [SerializeField] private Renderer _widthRenderer;
    [SerializeField] private ParticleSystem[] _colouredParticles;

    [SerializeField] private Animation _animation;
    [SerializeField] private AnimationClip _openAnimation;
    [SerializeField] private AnimationClip _closeAnimation;
    [SerializeField] private AnimationClip _bounceAnimation;

    private static readonly int _iconDepthShaderID = Shader.PropertyToID("_IconDepth");
    private static readonly int _lerpValueShaderID = Shader.PropertyToID("_LerpValue");
    private static readonly int _blockedActivationShaderID = Shader.PropertyToID("_BlockedActivation");

    private const string _wormholeIconDepth = "_IconDepth";
    private const string _blockedActivation = "_BlockedActivation";
    private const string _blockedLerpValue = "_LerpValue";
    private const string _backfaceLerpToggle = "_BackfaceLerpToggle";

    private static readonly int __backfaceLerpToggleShaderID = Shader.PropertyToID("_BackfaceLerpToggle");

    private MaterialPropertyBlock _block;
    private Coroutine _iconDepthUpdateCoroutine;

    public float _iconDepth;

    public void SetVisuals(WormholeVisualsSO visuals, bool unidirectionalEnter)
    {
        if (_block == null)
        {
            _block = new MaterialPropertyBlock();
        }

        SetRendererMaterial(_frontFaceRenderer, visuals);
        SetRendererMaterial(_backFaceRenderer, visuals, unidirectionalEnter);
        SetRendererMaterial(_widthRenderer, visuals);

        foreach (ParticleSystem particle in _colouredParticles)
        {
            if (particle != null)
            {
                SetParticleRendererColor(particle, visuals);
            }
        }
    }

    public void SetRendererMaterial(Renderer renderer, WormholeVisualsSO visuals, bool isBackFace = false)
    {
        renderer.material = visuals.WormholeMaterial;
        // Reading the renderer's existing block first keeps its other properties when the toggle
        // is written back.
        renderer.GetPropertyBlock(_block);
        _block.SetFloat(__backfaceLerpToggleShaderID, isBackFace ? 1f : 0f);
        renderer.SetPropertyBlock(_block);
    }

    public void SetParticleRendererColor(ParticleSystem particleSystem, WormholeVisualsSO visuals)
    {
        particleSystem.startColor = visuals.ParticleColor;
    }

    public void SetBlockedActivationValues(Renderer renderer, float value)
    {
        renderer.GetPropertyBlock(_block);
        _block.SetFloat(_blockedActivationShaderID, value);
        // One value drives both the blocked-activation property and the lerp property.
        _block.SetFloat(_lerpValueShaderID, value);
        renderer.SetPropertyBlock(_block);
    }

    public void SetBlockedActivation(float value, bool onlyBackface)
    {
        // With onlyBackface set, the front face keeps its values; the width and back-face
        // renderers are always updated.
        if (!onlyBackface)
        {
            SetBlockedActivationValues(_frontFaceRenderer, value);
        }

        SetBlockedActivationValues(_widthRenderer, value);
        SetBlockedActivationValues(_backFaceRenderer, value);
    }

    public void StartOpenAnimation()
    {
        StartAnimationWithIconDepthUpdates(_openAnimation);
    }

    public void StartCloseAnimation()
    {
        StartAnimationWithIconDepthUpdates(_closeAnimation);
    }
    
    public void StartTeleportAnimation()
    {
        // The bounce clip starts no icon-depth updates of its own.
        _animation.Play(_bounceAnimation.name);
    }

    private void StartAnimationWithIconDepthUpdates(AnimationClip anim)
    {
        _animation.Play(anim.name);
        // A routine that is already running is reused, so repeated opens or closes never start a
        // second coroutine.
        if (_iconDepthUpdateCoroutine == null)
        {
            _iconDepthUpdateCoroutine = StartCoroutine(IconDepthUpdateRoutine());
        }
    }

    private IEnumerator IconDepthUpdateRoutine()
    {
        // The loop ends once no clip is playing and clears the handle, so the next open or close
        // can start a new routine.
        while (_animation.isPlaying)
        {
            SetIconDepth(_iconDepth);
            yield return null;
        }

        _iconDepthUpdateCoroutine = null;
    }

    private void SetIconDepth(float value)
    {
        SetIconDepthValue(_frontFaceRenderer, value);
        SetIconDepthValue(_backFaceRenderer, value);
    }

    private void SetIconDepthValue(Renderer renderer, float value)
    {
        renderer.GetPropertyBlock(_block);
        _block.SetFloat(_iconDepthShaderID, value);
        _block.SetFloat(_iconDepthShaderID, value);
        renderer.SetPropertyBlock(_block);
    }
}
