using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Control the scene's precipitation (snow) by drawing a grid of meshes around the player's grid cell to render the
/// individually-masked precipitation elements.
/// </summary>
[RequireComponent(typeof(GridHandler))]
[ExecuteInEditMode]
public class PrecipitationManager : MonoBehaviour
{
    /// <summary>
    /// Property IDs are hashed once per instance so the per-frame material updates avoid string
    /// lookups; the names must match the snow shader's properties.
    /// </summary>
    private readonly int SnowTexId = Shader.PropertyToID("_SnowTex");
    private readonly int NoiseTexId = Shader.PropertyToID("_NoiseTex");
    private readonly int GridSizeId = Shader.PropertyToID("_GridSize");
    private readonly int AmountId = Shader.PropertyToID("_Amount");
    private readonly int ColourId = Shader.PropertyToID("_Colour");
    private readonly int ColorVariationId = Shader.PropertyToID("_ColourVariation");
    private readonly int FallSpeedId = Shader.PropertyToID("_FallSpeed");
    private readonly int FlutterFrequencyId = Shader.PropertyToID("_FlutterFrequency");
    private readonly int FlutterSpeedId = Shader.PropertyToID("_FlutterSpeed");
    private readonly int FlutterMagnitudeId = Shader.PropertyToID("_FlutterMagnitude");
    private readonly int CameraRangeId = Shader.PropertyToID("_CameraRange");
    private readonly int SizeRangeId = Shader.PropertyToID("_SizeRange");
    private readonly int SnowStartId = Shader.PropertyToID("_SnowStartZ");
    private readonly int SnowEndId = Shader.PropertyToID("_SnowEndZ");

    /// <summary>
    /// All 27 offsets of a 3x3x3 block around the player's cell, including the cell itself; the
    /// count must stay equal to the length of _renderMatrices.
    /// </summary>
    private readonly List<Vector3Int> NeighbourCoordinates = new List<Vector3Int>() {
        new (-1, -1, -1),
        new (0, -1, -1),
        new (1, -1, -1),
        new (-1, 0, -1),
        new (0, 0, -1),
        new (1, 0, -1),
        new (-1, 1, -1),
        new (0, 1, -1),
        new (1, 1, -1),
        new (-1, -1, 0),
        new (0, -1, 0),
        new (1, -1, 0),
        new (-1, 0, 0),
        new (0, 0, 0),
        new (1, 0, 0),
        new (-1, 1, 0),
        new (0, 1, 0),
        new (1, 1, 0),
        new (-1, -1, 1),
        new (0, -1, 1),
        new (1, -1, 1),
        new (-1, 0, 1),
        new (0, 0, 1),
        new (1, 0, 1),
        new (-1, 1, 1),
        new (0, 1, 1),
        new (1, 1, 1),
    };

    // The snow and noise texture maps for the snow particles in the environment
    [SerializeField, Tooltip("Look for asset 'VFX_Snowflake_AM'")] Texture2D _snowTexture = null;
    [SerializeField, Tooltip("Look for asset 'VFX_SnowNoise'")] Texture2D _noiseTexture = null;
    // The snow precipitation shader
    [SerializeField, Tooltip("Loof for shader 'VFX_SnowPrecipitation' ('Rennelor/Snow')")] Shader _shader = null;
    // The directional speed applied to the precipitation particles
    [SerializeField, Range(0, 1)] float _windStrength = 0.53f;
    /// <summary>
    /// Yaw of the wind in degrees, applied after the tilt derived from _windStrength.
    /// </summary>
    [SerializeField, Range(-180, 180)] float _windYRotation = 0.0f;
    // An amount of subdivision to apply to the mesh used for the precipitation particle effect
    [SerializeField, Range(2, 256)] int _meshSubdivisions = 80;

    /// <summary>
    /// Amount is not set here, so it keeps its field default of 0.075; at zero no snow is drawn at
    /// all.
    /// </summary>
    [SerializeField] EnvironmentParticlesSettings _config = new EnvironmentParticlesSettings() {
        Colour = Color.white,
        ColourVariation = Color.blue,
        FallSpeed = 0.12f,
        CameraRange = new Vector2(0.0f, 6.0f),
        FlutterFrequency = new Vector2(0.988f, 1.234f),
        FlutterSpeed = new Vector2(1.0f, 0.5f),
        FlutterMagnitude = new Vector2(0.35f, 0.25f),
        SizeRange = new Vector2(0.05f, 0.09f),
    };

    // Component references:
    private GridHandler _gridHandler = null;
    // A collection of rendering transform matrices
    private Matrix4x4[] _renderMatrices = new Matrix4x4[27];
    // The mesh used to draw the precipitation particle effect
    private Mesh _meshToDraw = null;
    // The material and mesh for rendering the effect of snow in the environment
    private Material _snowMaterial = null;

    /// <summary>
    /// The configuration settings for the precipitation (snow) particle effect
    /// </summary>
    [Serializable]
    public class EnvironmentParticlesSettings
    {
        // The amount of snow to apply to individual tiles, as a percentage of the spawned tile faces to apply snow to
        [Range(0, 1)]
        public float Amount = 0.075f;
        // The colour to apply to individual snow particles
        public Color Colour = Color.white;
        // Alpha = variation amount
        [Tooltip("Alpha = variation amount")]
        public Color ColourVariation = Color.blue;
        // The speed that the particles should descend downwards (in units per second)
        public float FallSpeed = 0.0f;

        // The X/Y range of distances from the camera that the snow particles will consider a portion of the 'active' effect range
        // with the X (minimum) component also determining the fade in (onto the snow particles) from the perspective of the camera
        public Vector2 CameraRange = Vector2.zero;
        // Direction frequencies to apply to individual snow particles
        public Vector2 FlutterFrequency = Vector2.zero;
        // Direction speeds to apply to individual snow particles
        public Vector2 FlutterSpeed = Vector2.zero;
        // Direction magnitudes to apply to individual snow particles
        public Vector2 FlutterMagnitude = Vector2.zero;
        // The range of values between which to randomly determine the size of individual snow particles (length/width)
        public Vector2 SizeRange = Vector2.zero;
        // The snow phrase start and end Z position
        public float SnowStart = 1f;
        public float SnowEnd = 0f;
    }

    /// <summary>
    /// A missing shader or a null graphics device disables the component before OnEnable can build
    /// the mesh and material.
    /// </summary>
    private void Awake()
    {
        // Don't bother initialising the below references if this instance is on a server build (or the _shader asset reference is null)
        if (SystemInfo.graphicsDeviceType == UnityEngine.Rendering.GraphicsDeviceType.Null || _shader == null)
        {
            Debug.LogWarning($"{nameof(PrecipitationManager)}.{nameof(Awake)}: Disabling, this is a server build or {nameof(_shader)} is null...");
            enabled = false;
        }
    }

    /// <summary>
    /// Callback sent to all game objects when the behaviour gets enabled
    /// </summary>
    private void OnEnable()
    {
        // Subscribe to when the player's active grid within the GridHandler changes
        _gridHandler = GetComponent<GridHandler>();
        // The grid handler is required by the attribute, but the check still guards the event
        // subscription against a missing reference.
        if (_gridHandler)
            _gridHandler.OnPlayerGridChange += HandlePlayerGridChanged;

        // Initialise the render mesh and material
        _meshToDraw = RebuildPrecipitationMesh();
        // Recreated on every enable and destroyed in OnDisable, so the enable and disable calls
        // must stay paired.
        _snowMaterial = CreateMaterial();
    }

    /// <summary>
    /// Callback sent to all game objects when the behaviour becomes disabled
    /// </summary>
    private void OnDisable()
    {
        // Unsubscribe from when the player's active grid within the GridHandler changes
        if (_gridHandler)
            _gridHandler.OnPlayerGridChange -= HandlePlayerGridChanged;

        // Dispose of the particle material instance (but only if non-null) with behaviours that differ between play/editor-time
        if (_snowMaterial != null)
            if (Application.isPlaying)
                Destroy(_snowMaterial);
            else
                DestroyImmediate(_snowMaterial);

        // Dispose of the precipitation mesh instance (but only if non-null) in the same way
        if (_meshToDraw != null)
            if (Application.isPlaying)
                Destroy(_meshToDraw);
            else
                DestroyImmediate(_meshToDraw);
        _meshToDraw = null;
    }

    /// <summary>
    /// Places one render matrix at the centre of each neighbouring cell, so snow surrounds the
    /// player's cell on every side. Until this first fires, all matrices stay at their zero
    /// default.
    /// </summary>
    private void HandlePlayerGridChanged(Vector3Int playerGrid)
    {
        // Update all render matrices
        for (int i = 0; i < NeighbourCoordinates.Count; i++)
            _renderMatrices[i].SetTRS(_gridHandler.GetGridCenter(playerGrid + NeighbourCoordinates[i]), Quaternion.identity, Vector3.one);
    }

    /// <summary>
    /// Callback sent to all game objects on every frame
    /// </summary>
    private void Update()
    {
        // Apply a wind direction to the particle effect
        float windTilt = Mathf.Lerp(0, 45, _windStrength);
        // Tilt is negated about X, so full strength (1) leans the fall 45 degrees before the Y
        // rotation is applied.
        Vector3 eulerAngles = new Vector3(-windTilt, _windYRotation, 0);
        Matrix4x4 windRotationMatrix = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(eulerAngles), Vector3.one);

        // Use the inverse cos() of the wind rotation components to determine a max travel distance for the particles (i.e. the same
        // as _GridSize, but scaled because of the new direction they need to fall in terms of how far they will travel)
        const float DEG_TO_RAD = Mathf.Deg2Rad;
        // A tilted fall covers a longer path across one cell: at full strength, 45 degrees gives
        // GridSize / cos 45, about 1.414 x GridSize.
        float maxTravelDistance = (_gridHandler.GridSize / Mathf.Cos(windTilt * DEG_TO_RAD));

        // Render the environmental particles a new with updated material properties
        RenderEnvironmentParticles(_config, _snowMaterial, maxTravelDistance, windRotationMatrix);
    }

    /// <summary>
    /// Properties are pushed every frame so inspector edits show at once, including in edit mode.
    /// </summary>
    private void RenderEnvironmentParticles(EnvironmentParticlesSettings settings, Material material, float maxTravelDistance, Matrix4x4 windRotationMatrix)
    {
        // With no material (server build or no shader), or with an Amount of zero, nothing is set
        // or drawn.
        if (material != null && settings.Amount > 0)
        {
            // Apply the snow mask textures to the material:
            material.SetTexture(SnowTexId, _snowTexture);
            material.SetTexture(NoiseTexId, _noiseTexture);
            material.SetFloat(GridSizeId, _gridHandler.GridSize);
            material.SetFloat(AmountId, settings.Amount);
            material.SetColor(ColourId, settings.Colour);
            material.SetColor(ColorVariationId, settings.ColourVariation);
            material.SetFloat(FallSpeedId, settings.FallSpeed);
            material.SetVector(FlutterFrequencyId, settings.FlutterFrequency);
            material.SetVector(FlutterSpeedId, settings.FlutterSpeed);
            material.SetVector(FlutterMagnitudeId, settings.FlutterMagnitude);
            material.SetVector(CameraRangeId, settings.CameraRange);
            material.SetVector(SizeRangeId, settings.SizeRange);
            // These two are looked up by string name each frame, unlike the cached IDs above.
            material.SetFloat("_MaxTravelDistance", maxTravelDistance);
            material.SetMatrix("_WindRotationMatrix", windRotationMatrix);
            material.SetFloat(SnowStartId, settings.SnowStart);
            material.SetFloat(SnowEndId, settings.SnowEnd);

            // Render the below mesh with the above material at each of the render matrices:
            for (int i = 0; i < _renderMatrices.Length; i++)
                Graphics.DrawMesh(
                    mesh: _meshToDraw,
                    matrix: _renderMatrices[i],
                    material: material,
                    layer: 0,
                    camera: null,
                    submeshIndex: 0,
                    properties: null,
                    castShadows: false,
                    receiveShadows: true,
                    useLightProbes: false);
        }
    }

    private Material CreateMaterial()
    {
        if (_shader != null)
            return new Material(_shader)
            {
                hideFlags = HideFlags.HideAndDontSave,
                renderQueue = (int)UnityEngine.Rendering.RenderQueue.Transparent,
                enableInstancing = true
            };
        else
            Debug.LogWarning($"{nameof(PrecipitationManager)}.{nameof(CreateMaterial)}: Failed, {nameof(_shader)} is null...");
        // Null here leaves RenderEnvironmentParticles skipping its draw.
        return null;
    }

    /// <summary>
    /// Rebuild the mesh used for the precipitation particle effect
    /// </summary>
    public Mesh RebuildPrecipitationMesh()
    {
        // Builds a flat point cloud on the XZ plane from -0.5 to 0.5, one point per vertex, for
        // the shader to expand into flakes.
        var mesh = new Mesh();
        var indices = new List<int>();
        var verts = new List<Vector3>();
        var uvs = new List<Vector3>();

        // Step in a 0..100 space; 80 subdivisions give 1.25, which makes 81 x 81 points.
        float increment = (100f / _meshSubdivisions);
        int index = 0;
        // A float loop counter can drift, so the last row at 100 may be dropped when the increment
        // does not divide 100 evenly.
        for (float i = 0; i <= 100f; i += increment)
        {
            for (float k = 0; k <= 100f; k += increment)
            {
                // Account for floating point error in large grids
                float xPos = (float)i / 100f;
                float zPos = (float)k / 100f;
                verts.Add(new Vector3(xPos - 0.5f, 0f, zPos - 0.5f));

                // Repeats 0, 0.25, 0.5, 0.75 every four steps on each axis, and keeps the larger
                // of the two values; stored in the third UV component.
                float noise = Mathf.Max((i / increment % 4f) / 4f, (k / increment % 4f) / 4f);
                uvs.Add(new Vector3(xPos, zPos, noise));
                indices.Add(index++);
            }
        }

        if (verts.Count > ushort.MaxValue)
            mesh.indexFormat = UnityEngine.Rendering.IndexFormat.UInt32;
        mesh.SetVertices(verts);
        mesh.SetUVs(0, uvs);
        // Point topology means each index is its own primitive; there are no triangles.
        mesh.SetIndices(indices.ToArray(), MeshTopology.Points, 0);

        // The bounds are enlarged so the displaced points are never culled by the flat mesh's own
        // extents.
        mesh.bounds = new Bounds(Vector3.zero, new Vector3(500, 500, 500));
        mesh.hideFlags = HideFlags.HideAndDontSave;

        return mesh;
    }
}
