/*
 * Applies texture-atlas tiling and tile offsets to a MeshRenderer through a MaterialPropertyBlock,
 * so the shared material is not changed per object. A tiling ScriptableObject supplies the values.
 * The same UV tiling is written for the albedo, metallic-smoothness and normal map slots, and
 * offsets come either from the configured tile index or from a random tile. Each path creates the
 * block lazily, reads the renderer's current block into it so other overrides survive, writes the
 * values and pushes the block back.
 */
using MIVAREX.Utility;
using UnityEngine;

public class TiledTextureHandler : MonoBehaviour
{
    /// <summary>
    /// Index passed to the ScriptableObject to pick the tile offset; UpdateMaterial ignores it when
    /// _useRandomTexture is set.
    /// </summary>
    [SerializeField] private int _textureTileIndex = default;
    [SerializeField] private bool _useRandomTexture = false;
    /// <summary>
    /// When false, Awake leaves the renderer untouched and updates happen only through the public
    /// methods.
    /// </summary>
    [SerializeField] private bool _applyChangesAtRuntime = false;
    [SerializeField] private MaterialPropertyTextureTilingScriptableObject _materialPropertyTextureTilingSO = null;
    [SerializeField] private MeshRenderer _meshRenderer = null;

    // Hash ids
    private readonly int ShaderAlbedoU = Shader.PropertyToID("_AlbedoU");
    private readonly int ShaderAlbedoV = Shader.PropertyToID("_AlbedoV");
    private readonly int ShaderAlbedoOffsetU = Shader.PropertyToID("_AlbedoOffsetU");
    private readonly int ShaderAlbedoOffsetV = Shader.PropertyToID("_AlbedoOffsetV");
    private readonly int ShaderMetallicSmoothnessU = Shader.PropertyToID("_MetallicSmoothnessU");
    private readonly int ShaderMetallicSmoothnessV = Shader.PropertyToID("_MetallicSmoothnessV");
    private readonly int ShaderMetallicSmoothnessOffsetU = Shader.PropertyToID("_MetallicSmoothnessOffsetU");
    private readonly int ShaderMetallicSmoothnessOffsetV = Shader.PropertyToID("_MetallicSmoothnessOffsetV");
    /// <summary>
    /// The normal map gets tiling only; its offsets are never written here.
    /// </summary>
    private readonly int ShaderNormalMapU = Shader.PropertyToID("_BumpMapU");
    private readonly int ShaderNormalMapV = Shader.PropertyToID("_BumpMapV");
    private MaterialPropertyBlock _propertyBlock = default;

    private void Awake()
    {
        if (_applyChangesAtRuntime)
        {
            UpdateMaterial();
        }
    }

    /// <summary>
    /// Fills the renderer reference from this GameObject; UpdateMaterial refuses to run without
    /// one.
    /// </summary>
    public void CacheMeshRenderer()
    {
        _meshRenderer = GetComponent<MeshRenderer>();
    }

    /// <summary>
    /// Logs a warning and returns when no renderer is set; the offset source depends on
    /// _useRandomTexture.
    /// </summary>
    public void UpdateMaterial()
    {
        if (_meshRenderer == null)
        {
            GDbg.DebugLogWarning($"[TiledTextureHandler] _meshRenderer is null - cannot update material - ({name})");
            return;
        }

        SetUpPropertyBlock();
        _meshRenderer.GetPropertyBlock(_propertyBlock);
        ApplyMaterialPropertyBlockChanges();
    }

    /// <summary>
    /// Unlike UpdateMaterial, this always uses the tile-index offsets, ignores _useRandomTexture,
    /// and does nothing when no tiling asset is assigned.
    /// </summary>
    public void GetAndSetTiledTextureForPropertyBlock()
    {
        if (_materialPropertyTextureTilingSO != null)
        {
            SetUpPropertyBlock();
            _meshRenderer.GetPropertyBlock(_propertyBlock);

            SetMaterialTiling();
            SetMaterialTilingOffsets();

            _meshRenderer.SetPropertyBlock(_propertyBlock);
        }
    }

    private void SetMaterialTiling()
    {
        // One u, v tiling pair from the asset is shared by all three texture slots.
        _materialPropertyTextureTilingSO.GetUVTilingFloats(out var u, out var v);

        _propertyBlock.SetFloat(ShaderAlbedoU, u);
        _propertyBlock.SetFloat(ShaderAlbedoV, v);

        _propertyBlock.SetFloat(ShaderMetallicSmoothnessU, u);
        _propertyBlock.SetFloat(ShaderMetallicSmoothnessV, v);

        _propertyBlock.SetFloat(ShaderNormalMapU, u);
        _propertyBlock.SetFloat(ShaderNormalMapV, v);
    }

    private void SetMaterialTilingOffsets()
    {
        _materialPropertyTextureTilingSO.GetUVOffsetFloatsForIndex(_textureTileIndex, out var u, out var v);

        _propertyBlock.SetFloat(ShaderAlbedoOffsetU, u);
        _propertyBlock.SetFloat(ShaderAlbedoOffsetV, v);

        _propertyBlock.SetFloat(ShaderMetallicSmoothnessOffsetU, u);
        _propertyBlock.SetFloat(ShaderMetallicSmoothnessOffsetV, v);

        //Setting above but not normal map offset as its not intented  to ever be used offset but defaulted to 0
        _meshRenderer.SetPropertyBlock(_propertyBlock);
    }

    /// <summary>
    /// Picks a random tile but writes only the albedo offsets; the metallic-smoothness offsets keep
    /// whatever the block read from the renderer.
    /// </summary>
    private void SetRandomMaterialTilingOffset()
    {
        _materialPropertyTextureTilingSO.GetRandomTextureTile(out var u, out var v);

        _propertyBlock.SetFloat(ShaderAlbedoOffsetU, u);
        _propertyBlock.SetFloat(ShaderAlbedoOffsetV, v);

        _meshRenderer.SetPropertyBlock(_propertyBlock);
    }

    /// <summary>
    /// Tiling is written first, then offsets; the offset setters already push the block, and the
    /// final SetPropertyBlock pushes the same contents once more.
    /// </summary>
    private void ApplyMaterialPropertyBlockChanges()
    {
        SetMaterialTiling();

        if (_useRandomTexture)
        {
            SetRandomMaterialTilingOffset();
        }
        else
        {
            SetMaterialTilingOffsets();
        }

        _meshRenderer.SetPropertyBlock(_propertyBlock);
    }

    private void SetUpPropertyBlock()
    {
        if (_propertyBlock == null) _propertyBlock = new MaterialPropertyBlock();
    }

    /// <summary>
    /// Stores the index and reapplies at once, whether or not _applyChangesAtRuntime is set; with
    /// _useRandomTexture on, the new index has no visible effect.
    /// </summary>
    public void SetTextureTileIndex(int index)
    {
        _textureTileIndex = index;
        UpdateMaterial();
    }
}
