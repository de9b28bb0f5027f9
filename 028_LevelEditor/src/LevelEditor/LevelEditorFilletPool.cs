/*
 * Wraps a GameObjectPool for one fillet prefab and angle. Callers give it the prefab, growth
 * settings and AngleDegrees, take LevelEditorFillet components out with GetFillet and give them
 * back with ReturnFillet. Each fillet handed out records this pool as its ReturnPool, and each
 * object prepared for use gets a mode-change listener on its LevelEditorPlaceableObject.
 */
using DG.Tweening;
using FG.Common;
using FG.Common.LevelEditor;
using MIVAREX.Utility;
using ScriptableObjects;
using UnityEngine;
using FG.Common.VFX;
using Albenia.Framework;

namespace LevelEditor
{
    public class LevelEditorFilletPool : GameObjectPool
    {
        /// <summary>
        /// Hides the base AutoGrow with a write-only setter that forwards to SetAutoGrow.
        /// </summary>
        public new bool AutoGrow
        {
            set => SetAutoGrow( value );
        }

        public int PreAllocateCount
        {
            get => _preAllocateCount;
            set => _preAllocateCount = value;
        }

        public GameObject Object
        {
            set => _object = value;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Dropping the prefab reference after base cleanup makes GetFillet return null from
            // then on.
            _object = null;
        }

        public LevelEditorFillet GetFillet()
        {
            // Returns null without touching the pool when no prefab has been assigned through
            // Object.
            if ( Helpers.IsNotNull( _object ) )
            {
                GameObject fillet = Get();
                if ( Helpers.IsNotNull( fillet ) )
                {
                    if ( fillet.TryGetComponent( out LevelEditorFillet levelEditorFilletComponent ) )
                    {
                        // Recording the source pool lets ReturnFillet in the settings send the
                        // fillet back to the pool it came from.
                        levelEditorFilletComponent.ReturnPool = this;
                        return levelEditorFilletComponent;
                    }
                    
                    GDbg.DebugLogError( $"LevelEditorFilletPool.GetFillet(): Could not find LevelEditorFillet component on \"{_object.name}\"" );
                }
            }

            return null;
        }

        protected override void PrepareObjectForUse( GameObject go )
        {
            base.PrepareObjectForUse( go );

            if ( go.TryGetComponent( out LevelEditorPlaceableObject filletLevelEditorPlaceableObject ) )
            {
                filletLevelEditorPlaceableObject.AddModeChangeListener();    
            }
            else
            {
                GDbg.DebugLogError( $"LevelEditorFilletPool.PrepareObjectForUse(): Could not find LevelEditorPlaceableObject component on \"{_object.name}\"" );
            }
        }

        public float AngleDegrees { get; set; }

        public void ReturnFillet( LevelEditorFillet fillet )
        {
            if ( Helpers.IsNotNull( fillet ) )
            {
                Return( fillet.gameObject );
            }
        }
    }
}
