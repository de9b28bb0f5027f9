#if FG_UGC_ENABLED || ROBUST_MODE
using UnityEngine;
using UnityEngine.Serialization;
using MIVAREX.Utility;
using FG.Common;
using Albenia.Framework;
using FG.Common.LevelEditor.Serialization;
using FG.Common.Fraggle;

public class LevelEditorMeshSwapParameter : LevelEditorPlaceableParameterHandler, ILevelEditorOnlyComponent
{
    
    public MeshFilter meshFilter, secondaryMeshFilter;
    
    [SerializeField] 
    private int _currentMesh;
    [SerializeField, Tooltip("for ui only, this is the only way to hide a swap")] 
    private string _meshSwapEditorNameLocKey = "wle_param_32";
    public int CurrentMesh { get { return _currentMesh; } }

    [SerializeField] private MeshSwap[] _meshes;
    [SerializeField] private Mesh[] _secondaryMeshes;

    private Sprite[] _meshSprites;

    private const string MESH_SWAP_PARAM_NAME = "MeshSwapParameter";

    [SerializeField]
    private bool _includeDisabledResponders = false;
    private IParameterMeshSwapResponder[] _responders;

    [System.Serializable]
    public struct MeshSwap
    {
        public Sprite meshSprite;
        public Mesh mesh;
    }

    public void SetCurrentMesh(int newMeshValue, bool loadLevel = false)
    {
        _currentMesh = newMeshValue;
        CheckResponders();

        for (int i = 0; i < _responders.Length; i++)
        {
            IParameterMeshSwapResponder responder = _responders[i];
            

            responder.SetMesh(meshFilter, _meshes[_currentMesh].mesh);

            if (secondaryMeshFilter != null)
            {
                responder.SetMesh(secondaryMeshFilter, _secondaryMeshes[_currentMesh]);
            }
        }

        if (FraggleCommonManager.Instance.IsInLevelEditor && !loadLevel)
        {
            if (Helpers.IsNotNull(LevelEditorManager.Instance))
            {
                BrisaRa.LevelEditorStateReticle reticleState = LevelEditorManager.Instance.CurrentState as BrisaRa.LevelEditorStateReticle;
                if (Helpers.IsNotNull(reticleState))
                {
                    reticleState.SnapAfterParameterResize();
                }
            }
        }
    }

    public int MeshSwapLength => _meshes.Length;

    public string MeshSwapEditorName => _meshSwapEditorNameLocKey;

    private void Awake()
    {
        _meshSprites = new Sprite[_meshes.Length];
        for (int i = 0; i < _meshes.Length; i++)
        {
            _meshSprites[i] = _meshes[i].meshSprite;
        }

        if (FraggleCommonManager.Instance.IsInLevelEditor)
        {
            SetCurrentMesh(_currentMesh);
        }
    }

    private void CheckResponders()
    {
        if (_responders == null || _responders.Length == 0)
        {
            _responders = GetComponentsInChildren<IParameterMeshSwapResponder>(_includeDisabledResponders);
        }

        if (_responders == null || _responders.Length == 0)
        {
            GDbg.DebugLogError("LevelEditorMeshSwapParameter object has no responders: " + this);
        }
    }

    public override void Read(UGCObjectDataSchema schema)
    {
        if (!schema.MeshSwap.HasValue) return;

        int meshIndex = schema.MeshSwap.Value;
        if (meshIndex < 0 || meshIndex >= _meshes.Length
            || (secondaryMeshFilter != null && meshIndex >= _secondaryMeshes.Length))
        {
            GDbg.DebugLogError("LevelEditorMeshSwapParameter mesh index out of range: " + meshIndex + " on " + this);
            return;
        }
        
        SetCurrentMesh(meshIndex, true);
    }

    public override void Write(UGCObjectDataSchema schema)
    {
        schema.MeshSwap = CurrentMesh;
    }

    public void CopyFromComponent(LevelEditorPlaceableObject originalObject)
    {
        LevelEditorMeshSwapParameter originalParameter = originalObject.GetComponent<LevelEditorMeshSwapParameter>();

        if (Helpers.IsNull(originalParameter))
        {
            GDbg.DebugLogError("Failed to copy LevelEditorMeshSwapParameter");
            return;
        }
        
        SetCurrentMesh(originalParameter.CurrentMesh);
    }

    public override void CopyActiveParameters(LevelEditorPlaceableObject originalObject)
    {
        CopyFromComponent(originalObject);
    }

    public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(LevelEditorPlaceableObject obj)
    {
        return ParameterUtils.CreateSingleBitmapEntryArray(MeshSwapEditorName, CurrentMesh, _meshSprites, ParameterWrapMode.Wrap, value => SetCurrentMesh(value));
    }
}
#endif
