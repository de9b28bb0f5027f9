/*
 * Scriptable singleton that holds global fillet tuning values and manages one
 * LevelEditorFilletPool per fillet variant of a PlaceableObjectData. Pools are built lazily:
 * GetFillet or GetLevelThemeFillet loads them on first use, picks the pool whose angle is the
 * smallest at or above the requested one, takes a fillet from it and applies a material.
 * ReturnFillet sends a fillet back through the pool recorded on it, and LoadFilletPool() and
 * Cleanup destroy the current pools. All pool GameObjects sit under a static root transform,
 * parented to the editor's PoolRoot when one exists.
 */
using System.Collections.Generic;
using FG.Common;
using MIVAREX.Utility;
using ScriptableObjects;
using UnityEngine;
using UnityEngine.Serialization;
using Albenia.Framework;

namespace LevelEditor
{
    [CreateAssetMenu(fileName = "FilletSettings", menuName = "Albenia/Scriptable Objects/FilletSettings", order = 0)]
    public class LevelEditorFilletSettings : UGCSingletonScriptableObject<LevelEditorFilletSettings>
    {
        /// <summary>
        /// Null means not loaded, and LoadFilletPool(PlaceableObjectData) only builds pools while
        /// this is null.
        /// </summary>
        private List<LevelEditorFilletPool> _filletPools;
        /// <summary>
        /// Static, so every instance shares it; each load creates a new root and overwrites this
        /// reference.
        /// </summary>
        private static Transform _poolRoot;
        private const string _FilletPoolName = "LevelEditorFilletPool";

        [SerializeField] private PlaceableObjectData _filletPod;

        [Header( "Global fillet settings:" )]
        [SerializeField] private float _range = 0.1f;
        [SerializeField] private float _minFilletLength = 0.75f;
        [SerializeField] private float _zFightingOffsetEdge = 0.01f;
        [SerializeField] private float _zFightingOffsetRadius = 0.01f;
        [SerializeField] private float _collisionSharedEdgeLengthScalar = 1f;
        
        [Header( "Metric Heuristics:" )]
        [SerializeField, Tooltip( "If true, compare angles first then area, else compare area first then angles" )]
        private bool _metricCompareAngleFirst;
        [SerializeField, Tooltip( "Tolerance when comparing angles, angles that differ by less than this amount are considered equal" )]
        private float _metricAngleEpsilon = 0.1f;
        [SerializeField, Tooltip( "If true, favour larger angles over smaller ones" )]
        private bool _metricPrioritiseLargerAngle;
        [SerializeField, Tooltip( "Tolerance when comparing area, areas that differ by less than this amount are considered equal" )]
        [FormerlySerializedAs("_metricEpsilon")]
        private float _metricAreaEpsilon = 0.1f;
        [SerializeField, Tooltip( "If true, favour larger areas over smaller ones" )]
        private bool _metricPrioritiseLargerArea;
        [SerializeField, Tooltip( "If true, use full face width when computing area, else use just the shared edge length" )]
        private bool _metricAreaUseFullFaceWidth;
        
        public float Range => _range;
        public float ZFightingOffsetEdge => _zFightingOffsetEdge;
        public float ZFightingOffsetRadius => _zFightingOffsetRadius;
        public float MinFilletLength => _minFilletLength;
        public float MetricAreaEpsilon => _metricAreaEpsilon;
        public float MetricAngleEpsilon => _metricAngleEpsilon;
        public float CollisionSharedEdgeLengthScalar => _collisionSharedEdgeLengthScalar;
        
        public bool MetricPrioritiseLargerAngle => _metricPrioritiseLargerAngle;
        public bool MetricCompareAngleFirst => _metricCompareAngleFirst;
        public bool MetricAreaUseFullFaceWidth => _metricAreaUseFullFaceWidth;
        public bool MetricPrioritiseLargerArea => _metricPrioritiseLargerArea;


        public LevelEditorFillet GetLevelThemeFillet( float angle )
        {
            // Passes the asset's own _filletPod, so if nothing is loaded yet the pools are built
            // from it, and applies the current theme's fillet material.
            return GetFillet( _filletPod, angle, ThemeManager.CurrentThemeData.FilletMaterial );
        }

        public void LoadFilletPool()
        {
            // Cleaning up first sets _filletPools to null, which the overload below needs before
            // it will rebuild; without it a second load would do nothing.
            CleanupFilletPools();
            LoadFilletPool( _filletPod );
        }

        public void LoadFilletPool( PlaceableObjectData filletPod )
        {
            // Does nothing when pools already exist, even if filletPod is a different asset from
            // the one they were built from, and also does nothing for a null filletPod.
            if ( Helpers.IsNull( _filletPools ) && Helpers.IsNotNull( filletPod ) )
            {
                List<PlaceableVariant_Fillet> filletVariants =
                    filletPod.GetVariants<PlaceableVariant_Fillet>();
                if ( Helpers.IsNull( filletVariants ) )
                {
                    GDbg.DebugLogError(
                        $"LevelEditor.LevelEditorFilletTheme.LoadFilletPool(): Could not find variants for {filletPod.name}" );
                    return;
                }

                _poolRoot = new GameObject( _FilletPoolName ).transform;
                Transform parent = LevelEditorManager.Instance.PoolRoot;
                
                if ( Helpers.IsNotNull( parent ) )
                {
                    _poolRoot.SetParent( parent, true );
                }

                // One pool per variant, in the order GetVariants returns them; that order decides
                // which pool is first and therefore the fallback in FindMostAppropriatePool.
                _filletPools = new List<LevelEditorFilletPool>( filletVariants.Count );
                
                foreach ( PlaceableVariant_Fillet filletVariant in filletVariants )
                {
                    // For a 90 degree variant the name ends in "_filletPool_90", prefixed with
                    // this asset's name.
                    GameObject gameObject = new GameObject(
                        $"{this.name}_filletPool_{filletVariant.AngleDegrees}" );

                    LevelEditorFilletPool filletPool = gameObject.AddComponent<LevelEditorFilletPool>();
                    filletPool.transform.parent = _poolRoot;
                    filletPool.Object = filletVariant.Prefab;
                    filletPool.AutoGrow = filletVariant.AutoGrow;
                    filletPool.PreAllocateCount = filletVariant.PreAllocateCount;
                    filletPool.AngleDegrees = filletVariant.AngleDegrees;
                    _filletPools.Add( filletPool );
                }
            }
        }

        public LevelEditorFillet GetFillet( PlaceableObjectData filletPod, float angle, Material mat )
        {
            if ( Helpers.IsNull( _filletPools ) )
            {
                LoadFilletPool( filletPod );
            }

            // Pools are still null or empty here when the load above had no pod or found no
            // variants, and the method then returns null.
            if ( !_filletPools.IsNullOrEmpty() )
            {
                var mostAppropriate = FindMostAppropriatePool( angle );

                if ( Helpers.IsNotNull( mostAppropriate ) )
                {
                    LevelEditorFillet fillet = mostAppropriate.GetFillet();

                    if ( Helpers.IsNotNull( fillet ) )
                    {
                        // set the fillet material
                        if ( Helpers.IsNotNull( mat ) )
                        {
                            // A null material keeps whatever material the fillet already carries,
                            // which for a reused pooled fillet may be one set by an earlier call.
                            fillet.SetMaterial( mat );
                        }

                        return fillet;
                    }
                }
            }

            return null;
        }

        private LevelEditorFilletPool FindMostAppropriatePool( float angle )
        {
            // Negative angles are matched by size, so -60 picks the same pool as 60.
            angle = Mathf.Abs( angle );
            var result = _filletPools[0];
            var alpha = result.AngleDegrees - angle;
            // Only pools with an angle at or above the requested one count as a fit. If the
            // first pool does not fit, its delta starts at MaxValue so any fitting pool replaces
            // it.
            var delta = alpha >= 0 ? result.AngleDegrees - angle : float.MaxValue;
            for ( int i = 1; i < _filletPools.Count; ++i )
            {
                var candidate = _filletPools[i];
                alpha = candidate.AngleDegrees - angle;
                // Picks the smallest angle at or above the request. With pools of 45, 90
                // and 135 and a request of 60, alpha values are -15, 30 and 75, so the 90 pool
                // wins. An exact match gives alpha 0 and is chosen. If no pool is larger, the
                // first pool is kept.
                if ( alpha >= 0 && alpha < delta )
                {
                    delta = alpha;
                    result = candidate;
                }
            }

            return result;
        }
        
        public void ReturnFillet( LevelEditorFillet fillet )
        {
            // Fillets with no ReturnPool recorded are ignored rather than returned anywhere.
            if ( Helpers.IsNotNull( fillet ) && Helpers.IsNotNull( fillet.ReturnPool ) )
            {
                fillet.ReturnPool.ReturnFillet( fillet );
            }
        }

        private void CleanupFilletPools()
        {
            if ( Helpers.IsNotNull( _filletPools ) )
            {
                foreach ( LevelEditorFilletPool filletPool in _filletPools )
                {
                    Helpers.SafeDestroy(filletPool);
                }

                _filletPools = null;
            }
        }

        public override void Cleanup()
        {
            CleanupFilletPools();
            // Empties the base class's _singletonScriptableObjectsByType collection after the
            // pools are destroyed and before base.Cleanup runs.
            _singletonScriptableObjectsByType.Clear();
            _filletPools = null;
            base.Cleanup();
        }

        public bool IsMostAppropriateFillet( LevelEditorFillet fillet, float angle )
        {
            // True only when the fillet came from the pool that would be chosen for this angle
            // now. With pools of 45, 90 and 135, a fillet from the 90 pool matches an angle of 60
            // but not 100, which selects the 135 pool.
            return Helpers.IsNotNull( fillet ) && fillet.ReturnPool == FindMostAppropriatePool( angle );
        }
    }
}
