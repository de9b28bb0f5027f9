/*
 * Holds the parameters of a fillet construction (a shared edge given by two points, a radius, an
 * angle, an up vector, a metric and an optional prevent record) and exposes them read-only.
 * Writing them into a UGCFilletConstructionDataSchema is left to subclasses. Clone makes a copy
 * that owns its own metric and prevent objects instead of sharing them with the original.
 */
using System;
using FG.Common.LevelEditor.Serialization;
using LevelEditor;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace LevelEditor
{
    public abstract partial class LevelEditorFilletConstruction :  ICloneable
    {
        // INTERFACES ======================================================================================================
        public interface IConstructionFilletPrevent : IComparable, ICloneable, IEquatable<IConstructionFilletPrevent>
        {
            void Swap();

            void WriteDataSchema(UGCPreventedFilletDataSchema schema);
        }

        /// <summary>
        /// -1 marks a construction whose type has not been set, and _constructionType starts with
        /// it.
        /// </summary>
        private const int _ConstructionTypeInvalid = -1;
        // CONSTRUCTION PARAMS ======================================================================================================
        protected int _constructionType = _ConstructionTypeInvalid;
        protected Vector3 _sharedEdgeStart;
        protected Vector3 _sharedEdgeEnd;
        protected float _radius;
        protected float _angle;
        protected Vector3 _up;
        protected IConstructionMetric _metric;
        protected IConstructionFilletPrevent _prevent;

        /// <summary>
        /// Starts false, so IsValid reports false until a subclass sets it.
        /// </summary>
        protected bool _isValid = false;

        // INTERFACE =====================================================================================================================
        public Vector3 SharedEdgeStart => _sharedEdgeStart;
        public Vector3 SharedEdgeEnd => _sharedEdgeEnd;
        public float Radius => _radius;
        public float Angle => _angle;
        public Vector3 Up => _up;
        public IConstructionMetric Metric => _metric;
        public IConstructionFilletPrevent Prevent => _prevent;
        public bool IsValid => _isValid;
        public int ConstructionType => _constructionType;

        // SERIALIZATION ===========================================================================================================================
        public abstract void WriteDataSchema(UGCFilletConstructionDataSchema schema);

        // UTILITY =========================================================================================================================
        public object Clone()
        {
            // MemberwiseClone copies every field. The Vector3 and float values are structs and are
            // copied outright, but the two interface references would still point at the
            // original's objects, so the next two lines replace them with clones.
            var clone = (LevelEditorFilletConstruction)MemberwiseClone();
            clone._metric = ( IConstructionMetric ) ( ( ICloneable ) _metric ).Clone();
            // A null prevent stays null in the clone because of the ?. operator, whereas _metric
            // is always cloned.
            clone._prevent = ( IConstructionFilletPrevent ) _prevent?.Clone();
            return clone;
        }
    }
}
