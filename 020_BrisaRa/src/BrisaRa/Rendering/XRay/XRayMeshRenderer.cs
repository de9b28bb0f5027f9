using UnityEngine;

using FG.Common;

namespace BrisaRa.Rendering.XRay
{
    public class XRayMeshRenderer : MonoBehaviour
    {
        /// <summary>
        /// Classification depends only on the GameObject name. A costume tag only counts when the
        /// name also contains _LOD.
        /// </summary>
        private static string _lodTag = "_LOD";
        private static string _lwTag = "_LW_";
        private static string _upTag = "_UP_";

        private int _lodLevel = 0;
        private bool _isLodded = false;
        private bool _isLw = false;
        private bool _isUp = false;

        private Renderer _renderer;
        private bool _xrayRenderingEnabled = false;

        public Renderer Renderer => _renderer;
        public bool IsLodded => _isLodded;
        public bool IsLwCostume => _isLw;
        public bool IsUpCostume => _isUp;

        private void Awake()
        {
            // Destroy is deferred until the end of the frame, so the rest of Awake still runs.
            if (!GameStateView.Instance.HasGameClient)
            {
                Destroy(this);
            }

            if (gameObject.name.Contains(_lodTag))
            {
                if (gameObject.name.Contains(_lwTag))
                {
                    _isLw = true;
                }
                else if (gameObject.name.Contains(_upTag))
                {
                    _isUp = true;
                }
            }

            _renderer = gameObject.GetComponent<Renderer>();

            // If a component has a LOD number at the end of its name, it's a LOD renderer.
            if (int.TryParse(gameObject.name[name.Length - 1].ToString(), out _lodLevel))
            {
                _isLodded = true;
            }
        }

        private void OnEnable()
        {
            TrySetXRayRenderingEnabled(true);
        }

        private void OnDisable()
        {
            TrySetXRayRenderingEnabled(false);
        }

        private void TrySetXRayRenderingEnabled(bool enabledXray)
        {
            // The early return keeps registration and deregistration paired. If no tracker exists
            // yet, nothing is recorded, and the next enable tries again. A disable always clears
            // the flag, so the next enable registers with whichever tracker exists then.
            if (_xrayRenderingEnabled == enabledXray || (enabledXray && XRayMeshRendererTracker.Instance == null))
            {
                return;
            }
            _xrayRenderingEnabled = enabledXray;
            if (_xrayRenderingEnabled)
            {
                XRayMeshRendererTracker.Instance.RegisterMeshRenderer(this);
            }
            else if (XRayMeshRendererTracker.Instance != null)
            {
                XRayMeshRendererTracker.Instance.DeregisterMeshRenderer(this);
            }
        }
    }
}
