/*
 * Keeps a grid shader centred on what the user is looking at. In the reticle state the centre
 * follows the reticle, and in the explore state it follows the player; the position goes into each
 * material slot's _CentrePoint through a property block. Start disables the component when there
 * is no editor manager or no MeshRenderer. SetBoundsVisibility shows or hides the mesh and pauses
 * or resumes the updates together.
 */
using System.Collections.Generic;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;

using FG.Common;
using FG.Common.Fraggle;

using BrisaRa;

public class LevelEditorUserGrid : MonoBehaviour
{
    private static readonly int CentrePoint = Shader.PropertyToID("_CentrePoint");
    /// <summary>
    /// One static list is shared by all grids, so GetSharedMaterials fills it without allocating
    /// each frame; it is cleared after every use.
    /// </summary>
    private static readonly List<Material> _sharedMaterials = new List<Material>(8);

    private Vector3 _reticlePosition = Vector3.zero;
    [SerializeField]
    private MeshRenderer _meshRenderer = null;

    private MaterialPropertyBlock _materialPropertyBlock;

    void Start()
    {
        _meshRenderer = _meshRenderer.IsNull() ? GetComponent<MeshRenderer>() : _meshRenderer;
        _materialPropertyBlock = new MaterialPropertyBlock();

        // A missing manager is expected outside the level editor, so the error is logged only
        // inside it. In both cases the component turns off and Update stops running.
        if (LevelEditorManager.Instance.IsNull())
        {
            if (FraggleCommonManager.Instance.IsInLevelEditor)
            {
                GDbg.DebugLogError("LevelEditorUserGrid.Start - no LevelEditorManager.Instance found - disabling LevelEditorUserGrid component.", this);
            }
            enabled = false;
        }

        if (_meshRenderer.IsNull())
        {
            GDbg.DebugLogError("LevelEditorUserGrid.Start - no MeshRenderer found - disabling LevelEditorUserGrid component.", this);
            enabled = false;
        }
    }

    public void SetBoundsVisibility(bool visible)
    {
        if (_meshRenderer.IsNotNull())
        {
            _meshRenderer.enabled = visible;
            // Enabling the component together with the mesh means the shader centre is updated
            // only while the grid is visible.
            enabled = visible;
        }
    }

    void Update()
    {
        if (LevelEditorManager.Instance.IsInLevelEditorState<LevelEditorStateReticle>()
        || LevelEditorManager.Instance.IsInLevelEditorState<LevelEditorStateExplore>())
        {
            SetGridShaderCentre();
        }
    }

    private void SetGridShaderCentre()
    {
        _meshRenderer.GetSharedMaterials(_sharedMaterials);
        int numMaterials = _sharedMaterials.Count;
        if(numMaterials > 0)
        {
            GameObject toCentreOnGO = null;
            LevelEditorManager levelEditorManager = LevelEditorManager.Instance;
            if (levelEditorManager.IsInLevelEditorState<LevelEditorStateReticle>())
            {
                toCentreOnGO = levelEditorManager.GetReticleGameObject();
            }
            else if (levelEditorManager.IsInLevelEditorState<LevelEditorStateExplore>())
            {
                toCentreOnGO = levelEditorManager.GetPlayerGameObject();
            }

            if (toCentreOnGO.IsNotNull())
            {
                Vector3 reticlePos = toCentreOnGO.transform.position;
                // The implicit Vector3-to-Vector4 conversion sets w to 0.
                Vector4 vectorToPassToShader = reticlePos;

                for (int materialIndex = 0; materialIndex < numMaterials; materialIndex++)
                {
                    // Read-modify-write for each slot, so other overrides in the block survive;
                    // each slot is addressed by its material index.
                    _meshRenderer.GetPropertyBlock(_materialPropertyBlock, materialIndex);
                    _materialPropertyBlock.SetVector(CentrePoint, vectorToPassToShader);
                    _meshRenderer.SetPropertyBlock(_materialPropertyBlock, materialIndex);
                }
            }
        }
        _sharedMaterials.Clear();
    }
}
