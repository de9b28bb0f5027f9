/*
 * Switches a set of renderers off once this object's LOD reaches a per-platform threshold. On
 * clients with an active threshold it subscribes to LodManager, which sets its LOD based on
 * LODPosition and the fixed extents. Without a game client it never subscribes and its renderers
 * are simply switched off.
 */
using UnityEngine;

namespace FG.Common.LODs
{
    public class LodRendererCulling : FGBehaviour, ILODAware, ILODSetter
    {
        [SerializeField] private PlatformBasedLod _disableRenderersLODThreshold;
        [SerializeField] private Renderer[] _renderers;
        [SerializeField] private Vector3 _bounds;

        LodLevel _currentLodLevel;
        LodLevel _currentLogicalLodLevel;

        private void Awake()
        {
            //Disable from client doesn't make sense
            //Can't find out when to activate it again when there are no available characters
            if (GameState.HasGameClient &&
                _disableRenderersLODThreshold.LodLevel != LodLevel.Disabled)
            {
                LodManager.Instance.Subscribe(this);
            }
            else if (!GameState.HasGameClient)
            {
                // With no game client nothing would ever set the LOD, so the renderers are
                // switched off once and stay off.
                EnableRenderers(false);
            }
        }

        private void OnDestroy()
        {
            // Uses the same condition as Awake, so only a subscribed instance unsubscribes.
            if (GameState.HasGameClient && _disableRenderersLODThreshold.LodLevel != LodLevel.Disabled)
            {
                LodManager.Instance.Unsubscribe(this);
            }
        }

        public void SetLod(LodLevel lod)
        {
            if (_currentLodLevel != lod)
            {
                _currentLodLevel = lod;
                // Renderers stay on only for levels before the threshold in LodLevel order. At the
                // threshold and every level after it, they go off.
                EnableRenderers(_currentLodLevel < _disableRenderersLODThreshold.LodLevel);
            }
        }

        public void SetLogicalLod(LodLevel lod)
        {
            // The logical LOD is recorded but changes nothing here.
            if (_currentLogicalLodLevel != lod)
            {
                _currentLogicalLodLevel = lod;
            }
        }

        /// <summary>
        /// Enable/disable renderers
        /// </summary>
        /// <param name="enable">true to enable; false to disable</param>
        private void EnableRenderers(bool enable)
        {
            if (_renderers != null)
            {
                for (var i = 0; i < _renderers.Length; ++i)
                {
                    _renderers[i].enabled = enable;
                }
            }
        }

        public Vector3 LODPosition => CachedTransform.position;
        public Vector3 LODExtents => _bounds;
        public int LODSubscribeIndex { get; set; } = -1;
    }
}
