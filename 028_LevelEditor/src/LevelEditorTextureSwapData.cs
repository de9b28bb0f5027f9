/*
 * Swaps the texture shown on a level editor object by writing it through a MaterialPropertyBlock,
 * and reports which texture is in use. The shader property is chosen lazily from the GameObject's
 * name. Each applied texture is remembered per property, so GetTextureName can answer without
 * reading the material. _previousTextureIndex records the last confirmed ParameterTextureIndex and
 * is updated in Awake, after loading and by ConfirmChange.
 */
using System.Collections.Generic;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;

public class LevelEditorTextureSwapData : MonoBehaviour, ILevelEditorOnlyComponent
{
    private static readonly int MainTex = Shader.PropertyToID("_MainTex");
    private static readonly int MainTex2 = Shader.PropertyToID("_MainTex2");

    /// <summary>
    /// Unset means the name has not been examined yet. Unknown means the name matched neither rule,
    /// and it is still used as the property ID.
    /// </summary>
    private const int Unset = int.MaxValue;
    private const int Unknown = int.MaxValue - 1;

    public int ParameterTextureIndex;

    private int _previousTextureIndex;
    private int _texturePropertyID = Unset;
    private MaterialPropertyBlock _materialPropertyBlock;
    private readonly Dictionary<int, Texture> _appliedTextures = new Dictionary<int, Texture>(2);

    private int TexturePropertyID
    {
        get
        {
            // Computed on first access rather than in Awake, so it uses the object's name as it is
            // at that moment. The result is cached even when it is Unknown, because Unknown
            // differs from Unset.
            if (_texturePropertyID == Unset)
            {
                _texturePropertyID = NameToTexturePropertyID(name);
            }
            return _texturePropertyID;
        }
    }

    private void Awake()
    {
        _previousTextureIndex = ParameterTextureIndex;
        _materialPropertyBlock = new MaterialPropertyBlock();
    }

    private static int NameToTexturePropertyID(string name)
    {
        string lower = name.ToLower();
        // "balloon" is tested first, so a name containing both words, such as "BalloonBreak", uses
        // _MainTex.
        if (lower.Contains("balloon"))
        {
            return MainTex;
        }
        else if (lower.Contains("break"))
        {
            return MainTex2;
        }
        return Unknown;
    }

    public void ApplyTextureOnLoad()
    {
        LevelEditorPlaceableObject lepo;
        // Only the first entry of the placeable's Objects and that object's MeshRenderer are used,
        // at material slot 0.
        if (TryGetComponent(out lepo) && lepo.Objects.IsNotNull() && lepo.Objects.Length > 0 && lepo.Objects[0].IsNotNull())
        {
            GameObject obj = lepo.Objects[0];
            MeshRenderer mr;
            if (obj.TryGetComponent(out mr))
            {
                List<LevelEditorParametersManager.TexturePattern> allowedTexturess = LevelEditorParametersManager.Instance.GetAllowedObjectTextures(lepo);
                // An index at or beyond the allowed list's count leaves the texture untouched, but
                // the index is still recorded as confirmed below.
                if (ParameterTextureIndex < allowedTexturess.Count)
                {
                    ApplyNewTexture(mr, 0, allowedTexturess[ParameterTextureIndex].texture);
                }
            }
        }
        _previousTextureIndex = ParameterTextureIndex;
    }

    public void ConfirmChange()
    {
        _previousTextureIndex = ParameterTextureIndex;
    }

    public void ApplyNewTexture(Renderer r, int materialIndex, Texture texture)
    {
        if (r.IsNotNull())
        {
            // Reading the existing block first keeps any other per-renderer overrides on that
            // slot; SetTexture then replaces only this property.
            r.GetPropertyBlock(_materialPropertyBlock, materialIndex);
            _materialPropertyBlock.SetTexture(TexturePropertyID, texture);
            r.SetPropertyBlock(_materialPropertyBlock, materialIndex);
            _appliedTextures[TexturePropertyID] = texture;
        }
    }

    public string GetTextureName(Renderer r, int materialIndex)
    {
        Texture t;
        // A texture applied through ApplyNewTexture takes precedence over the material's own.
        // Otherwise the shared material's texture is read. A slot beyond the material count leaves
        // t null, so null is returned.
        if (!_appliedTextures.TryGetValue(TexturePropertyID, out t))
        {
            var materials = r.sharedMaterials;
            if (materialIndex < materials.Length)
            {
                t = materials[materialIndex].GetTexture(TexturePropertyID);
            }
        }
        return t.IsNotNull() ? t.name : null;
    }
}
