/*
 * Gives a renderer one of four portal looks by writing a tint colour and a texture into its
 * material property block. Start applies the serialized _test value when the component starts, and
 * [ExecuteInEditMode] makes that happen in the editor too. Other code can call
 * SetPortalParticlesVFX to switch the look later. Start must have run first, because it creates
 * the block and finds the renderer.
 */
using UnityEngine;

[ExecuteInEditMode]

public class VFXPortalParticlesDynamic : MonoBehaviour
{
    Material _portalmat;
    MaterialPropertyBlock _block;
    Renderer _renderer;

    /// <summary>
    /// Tint colours and textures for the four looks, paired in the same order: blue, red, green,
    /// yellow.
    /// </summary>
    [SerializeField] Color _blue, _red, _green, _yellow;
    [SerializeField] Texture2D _blueicon, _redicon, _greenicon, _yellowicon;

    /// <summary>
    /// Index applied in Start; it uses the same 0 to 3 range as SetPortalParticlesVFX.
    /// </summary>
    [SerializeField] int _test;

    void Start()
    {
        _block = new MaterialPropertyBlock();
        _renderer = GetComponent<Renderer>();
        SetPortalParticlesVFX(_test);
    }

    /// <summary>
    /// 0 is blue, 1 red, 2 green and 3 yellow. Any other value writes nothing and leaves the
    /// current look in place.
    /// </summary>
    public void SetPortalParticlesVFX(int particlecolors)
    {
        if (particlecolors == 0)
        {
            // Reads the renderer's existing overrides first, so values set by other code survive
            // when the block is written back.
            _renderer.GetPropertyBlock(_block);
            _block.SetColor("_TintColor", _blue);
            _block.SetTexture("_MainTex", _blueicon);
            _renderer.SetPropertyBlock(_block);

        }
        if (particlecolors == 1)
        {

            _renderer.GetPropertyBlock(_block);
            _block.SetColor("_TintColor", _red);
            _block.SetTexture("_MainTex", _redicon);
            _renderer.SetPropertyBlock(_block);

        }
        if (particlecolors == 2)
        {

            _renderer.GetPropertyBlock(_block);
            _block.SetColor("_TintColor", _green);
            _block.SetTexture("_MainTex", _greenicon);
            _renderer.SetPropertyBlock(_block);

        }
        if (particlecolors == 3)
        {

            _renderer.GetPropertyBlock(_block);
            _block.SetColor("_TintColor", _yellow);
            _block.SetTexture("_MainTex", _yellowicon);
            _renderer.SetPropertyBlock(_block);

        }

    }

    void Update()
    {

    }
}
