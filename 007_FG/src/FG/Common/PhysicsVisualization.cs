/*
 * Draws temporary debug shapes in the scene for physics queries: line renderers for rays and line
 * casts, and unlit primitive meshes for spheres, points, boxes and capsules. Each public draw
 * method first filters on an optional tag, then hands off to a private overload. That overload
 * takes a marker from a per-type pool or creates one, then positions and colours it and appends it
 * to the active list. UpdateMarkers has to be called repeatedly, for example once per frame, to
 * expire markers whose duration has passed and return them to the pool; apart from that, only the
 * size cap and Clear remove markers. The public methods carry Conditional attributes, so calls to
 * them compile away unless FORCESRDEBUGGER, DEBUG or SHOW is defined where they are called.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

namespace FG.Common
{
    public static class PhysicsVisualization
    {
        /// <summary>
        /// Each value is its own bit so callers can combine tags; _activeTags holds the set
        /// currently switched on.
        /// </summary>
        [Flags]
        public enum VisualizationTag
        {
            None = 0,
            Mantle = 1 << 0,
            Swing = 1 << 1,
            Slide = 1 << 2,
            Dive = 1 << 3,
            Carry = 1 << 4,
            Collision = 1 << 5,
            ConveyorPhysics = 1 << 6,
            RollingBall = 1 << 7
        }

        /// <summary>
        /// Sets or clears the given bits in _activeTags; passing a combined value toggles every bit
        /// it contains at once.
        /// </summary>
        public static void EnableTag(VisualizationTag tag, bool enabled)
        {
            if (enabled) _activeTags |= tag;
            else _activeTags &= ~tag;
        }

        /// <summary>
        /// True if any bit of tag is enabled, not all of them: with only Swing on, Mantle | Swing
        /// returns true. None always gives false, which is why the draw methods test for None
        /// before calling this.
        /// </summary>
        public static bool IsTagEnabled(VisualizationTag tag)
        {
            return (_activeTags & tag) != 0;
        }

        [Conditional("FORCESRDEBUGGER"), Conditional("DEBUG"), Conditional("SHOW")]
        public static void DrawRaycast(
            Ray ray,
            float length,
            float duration = 0,
            Color? color = null,
            VisualizationTag tag = VisualizationTag.None)
        {
            // Untagged draws (None) are always shown; tagged ones are shown only when their tag is
            // enabled.
            if (tag != VisualizationTag.None && !IsTagEnabled(tag)) return;
            // Six arguments ending in a plain Color bind to the private overload, which takes an
            // explicit line width; this public overload cannot accept a Color in its tag position.
            DrawRaycast(ray.origin, ray.direction, length, DefaultLineWidth, duration, color ?? DefaultRaycastColor);
        }

        [Conditional("FORCESRDEBUGGER"), Conditional("DEBUG"), Conditional("SHOW")]
        public static void DrawRaycast(
            Vector3 origin,
            Vector3 direction,
            float length,
            float duration = 0,
            Color? color = null,
            VisualizationTag tag = VisualizationTag.None)
        {
            if (tag != VisualizationTag.None && !IsTagEnabled(tag)) return;
            DrawRaycast(origin, direction, length, DefaultLineWidth, duration, color ?? DefaultRaycastColor);
        }

        [Conditional("FORCESRDEBUGGER"), Conditional("DEBUG"), Conditional("SHOW")]
        public static void DrawLineCast(
            Vector3 origin,
            Vector3 end,
            float duration = 0,
            Color? color = null,
            VisualizationTag tag = VisualizationTag.None)
        {
            if (tag != VisualizationTag.None && !IsTagEnabled(tag)) return;
            // The vector from origin to end supplies both the unit direction and the length, so
            // the line ends exactly at end; if the two points coincide the line has zero length.
            var direction = end - origin;
            DrawRaycast(
                origin,
                direction.normalized,
                direction.magnitude,
                DefaultLineWidth,
                duration,
                color ?? DefaultRaycastColor);
        }

        [Conditional("FORCESRDEBUGGER"), Conditional("DEBUG"), Conditional("SHOW")]
        public static void DrawSphereCastNoHit(
            Ray ray,
            float length,
            float radius,
            float duration = 0,
            Color? color = null,
            VisualizationTag tag = VisualizationTag.None)
        {
            if (tag != VisualizationTag.None && !IsTagEnabled(tag)) return;
            // The tag is forwarded too, so the other overload repeats the same check with the same
            // result.
            DrawSphereCastNoHit(
                ray.origin,
                ray.direction,
                length,
                radius,
                duration,
                color ?? DefaultRaycastColor,
                tag);
        }

        [Conditional("FORCESRDEBUGGER"), Conditional("DEBUG"), Conditional("SHOW")]
        public static void DrawSphereCastNoHit(
            Vector3 origin,
            Vector3 direction,
            float length,
            float radius,
            float duration = 0,
            Color? color = null,
            VisualizationTag tag = VisualizationTag.None)
        {
            if (tag != VisualizationTag.None && !IsTagEnabled(tag)) return;
            // The sphere sits at the far end of the cast path. With no explicit colour both the
            // line and the sphere use the no-hit colour rather than the raycast colour.
            DrawRaycast(origin, direction, length, DefaultLineWidth, duration, color ?? DefaultSphereCastNoHitColor);
            DrawSphere(origin + direction * length, radius, duration, color ?? DefaultSphereCastNoHitColor);
        }

        [Conditional("FORCESRDEBUGGER"), Conditional("DEBUG"), Conditional("SHOW")]
        public static void DrawSphereCastHit(
            Vector3 origin,
            Vector3 direction,
            float radius,
            RaycastHit hit,
            bool drawHitPoint,
            float duration = 0,
            Color? color = null,
            VisualizationTag tag = VisualizationTag.None)
        {
            if (tag != VisualizationTag.None && !IsTagEnabled(tag)) return;
            // The line runs along direction for the distance to the contact point, so it ends at
            // hit.point only when direction points straight at it.
            var length = Vector3.Distance(origin, hit.point);

            DrawRaycast(origin, direction, length, DefaultLineWidth, duration, color ?? DefaultSphereCastHitColor);
            // Offsetting the contact point by radius along the surface normal gives the sphere's
            // centre at contact, so the drawn sphere touches the surface at hit.point.
            DrawSphere(hit.point + hit.normal * radius, radius, duration, color ?? DefaultSphereCastHitColor);

            if (drawHitPoint)
            {
                // Passing null makes DrawPoint use the point colour, so the contact stands out
                // from the cast colour.
                DrawPoint(hit.point, DefaultPointRadius, duration, null, tag);
            }
        }

        [Conditional("FORCESRDEBUGGER"), Conditional("DEBUG"), Conditional("SHOW")]
        public static void DrawPoint(
            Vector3 center,
            float pointRadius,
            float duration = 0,
            Color? color = null,
            VisualizationTag tag = VisualizationTag.None)
        {
            if (tag != VisualizationTag.None && !IsTagEnabled(tag)) return;
            // A point is a small sphere; pointRadius is a radius, so DefaultPointRadius 0.35 gives
            // a sphere 0.7 units across.
            DrawSphere(center, pointRadius, duration, color ?? DefaultPointColor);
        }

        [Conditional("FORCESRDEBUGGER"), Conditional("DEBUG"), Conditional("SHOW")]
        public static void DrawBox(
            Vector3 size,
            Vector3 position,
            Quaternion rotation,
            float duration = 0,
            Color? color = null,
            VisualizationTag tag = VisualizationTag.None)
        {
            if (tag != VisualizationTag.None && !IsTagEnabled(tag)) return;
            // This binds to the private overload because a Color matches its last parameter
            // exactly, while this public one would need a conversion to Color?. If the parameter
            // types changed so that both matched equally, the call could resolve to this method
            // and recurse.
            DrawBox(size, position, rotation, duration, color ?? DefaultBoxColor);
        }

        [Conditional("FORCESRDEBUGGER"), Conditional("DEBUG"), Conditional("SHOW")]
        public static void DrawCapsule(
            Vector3 position, 
            Vector3 point0, 
            Vector3 point1, 
            float radius,
            float duration = 0,
            Color? color = null,
            VisualizationTag tag = VisualizationTag.None)
        {
            if (tag != VisualizationTag.None && !IsTagEnabled(tag)) return;
            // As with DrawBox, the exact Color match selects the private overload rather than this
            // method.
            DrawCapsule(position, point0, point1, radius, duration, color ?? DefaultCapsuleColor);
        }

        [Conditional("FORCESRDEBUGGER"), Conditional("DEBUG"), Conditional("SHOW")]
        public static void UpdateMarkers()
        {
            // Skips the loop entirely when nothing is active.
            if (!ShouldUpdateMarkers) return;
            // Walks backwards so that RemoveAt only shifts entries already visited.
            for (int i = _activeMarkers.Count - 1; i >= 0; i--)
            {
                // A marker expires when strictly more than Duration seconds have passed since it
                // was taken or created. With the default duration 0, a marker drawn this frame
                // survives a call in the same frame, since 0 > 0 is false, and is removed on the
                // first call after Time.time advances.
                if (Time.time - _activeMarkers[i].CreationTime > _activeMarkers[i].Duration)
                {
                    RemoveRaycastMarker(i);
                }
            }
        }

        [Conditional("FORCESRDEBUGGER"), Conditional("DEBUG"), Conditional("SHOW")]
        public static void Clear()
        {
            // Empties both the pools and the active list; the markers' GameObjects are left as
            // they are, and later draws create new ones.
            foreach (var markerContainer in _markersPool)
                markerContainer.Value.Clear();
            _activeMarkers.Clear();
        }

        /// <summary>
        /// Removes one active marker by index, hiding its GameObject and pushing it onto the pool
        /// stack for its concrete type; out-of-range indices are ignored.
        /// </summary>
        private static void RemoveRaycastMarker(int index)
        {
            if (!(index >= 0)) return;
            if (!(index < _activeMarkers.Count)) return;
            var marker = _activeMarkers[index];
            // A marker without a Transform is still dropped from the active list but is not
            // pooled.
            if (marker.Transform != null)
            {
                marker.Transform.gameObject.SetActive(false);
                //Recycle the marker back into the pool
                Type objectType = marker.GetType();
                // Pools are created on first use, one stack per marker type.
                if (!_markersPool.TryGetValue(objectType, out var _))
                {
                    _markersPool.Add(objectType, new Stack<IMarker>());
                }

                _markersPool[objectType].Push(marker);
            }
            // Runs whether or not the marker was pooled.
            _activeMarkers.RemoveAt(index);
        }

        /// <summary>
        /// Shared by all line-drawing public methods. It sets the two world-space ends from start
        /// plus direction times length: start (0,0,0), direction (0,1,0) and length 2 put the end
        /// at (0,2,0).
        /// </summary>
        private static void DrawRaycast(Vector3 start, Vector3 direction, float length, float width, float duration, Color color)
        {
            if (!TryGetMarker(out RaycastMarker marker))
            {
                marker = CreateRaycastMarker();
            }
            var markerLine = marker.LineRenderer;
            var end = start + direction * length;
            markerLine.SetPosition(0, start);
            markerLine.SetPosition(1, end);
            // Reading LineRenderer.material gives this renderer its own material instance, so
            // setting the colour does not recolour other markers that share MarkerMaterial.
            markerLine.material.color = color;
            // CreationTime was already set in TryGetMarker or at creation, so only the lifetime is
            // set here.
            marker.Duration = duration;
            // RaycastMarker is a struct, so the list stores a boxed copy that holds the same
            // LineRenderer and Transform references.
            _activeMarkers.Add(marker);
        }

        private static void DrawSphere(Vector3 center, float radius, float duration, Color color)
        {
            if (!TryGetMarker(out SphereMarker marker))
            {
                marker = CreatePrimitiveMarker<SphereMarker>(PrimitiveType.Sphere);
            }
            // Unity's sphere primitive is one unit across, so the scale is the diameter: a radius
            // of 0.5 gives a scale of 1.
            var scale = new Vector3(radius, radius, radius) * 2;

            marker.Transform.position = center;
            marker.Transform.localScale = scale;

            marker.MeshRenderer.material.color = color;

            marker.Duration = duration;
            _activeMarkers.Add(marker);
        }

        private static void DrawBox(Vector3 size, Vector3 position, Quaternion rotation, float duration, Color color)
        {
            if (!TryGetMarker(out BoxMarker marker))
            {
                marker = CreatePrimitiveMarker<BoxMarker>(PrimitiveType.Cube);
            }
            
            // The cube primitive is one unit per side, so size is applied directly as the scale.
            marker.Transform.position = position;
            marker.Transform.rotation = rotation;
            marker.Transform.localScale = size;
            marker.MeshRenderer.material.color = color;
            marker.Duration = duration;
            _activeMarkers.Add(marker);
        }

        /// <summary>
        /// Builds a capsule from two spheres and a cylinder under one parent. Only the parent
        /// marker is tracked, and hiding it hides its children too.
        /// </summary>
        private static void DrawCapsule(Vector3 position, Vector3 point0, Vector3 point1, float radius, float duration, Color color)
        {
            if (!TryGetMarker(out CapsuleMarker marker))
            {
                marker = CreateCapsuleMarker();
            }

            var capsuleTransform = marker.Transform;
            // The parent and the cylinder are placed at position while the spheres go to point0
            // and point1, so position has to lie midway between the two points for the parts to
            // meet.
            capsuleTransform.position = position;

            var spherePoint0Marker = marker.SphereUp;
            var spherePointTransform = spherePoint0Marker.Transform;
            spherePointTransform.position = point0;
            spherePointTransform.localScale = new Vector3(radius, radius, radius) * 2;
            spherePoint0Marker.MeshRenderer.material.color = color;

            var spherePoint1Marker = marker.SphereDown;
            var sphere2Transform = spherePoint1Marker.Transform;
            sphere2Transform.position = point1;
            sphere2Transform.localScale = new Vector3(radius, radius, radius) * 2;
            spherePoint1Marker.MeshRenderer.material.color = color;

            var line = point1 - point0;

            const float markerCenterOffset = 0.5f;
            var cylinderMarker = marker.Cylinder;
            var cylinderTransform = cylinderMarker.Transform;
            var diameter = radius * 2;
            var cylinderLength = line.magnitude;
            // Unity's cylinder primitive is two units tall, so halving the end-to-end length gives
            // the right height: points 3 apart give a y scale of 1.5, which is a 3-unit cylinder.
            var cylinderScale = cylinderLength * markerCenterOffset;
            cylinderTransform.position = position;
            cylinderTransform.localScale = new Vector3(diameter, cylinderScale, diameter);
            // Aligning up with point0→point1 turns the cylinder's long axis along the capsule.
            cylinderTransform.up = line.normalized;
            cylinderMarker.MeshRenderer.material.color = color;

            marker.Duration = duration;
            _activeMarkers.Add(marker);
        }

        /// <summary>
        /// Looks for a pooled marker of exactly type T. It returns false when none is free, and the
        /// caller then creates one.
        /// </summary>
        private static bool TryGetMarker<T>(out T marker) where T : IMarker
        {
            // Evicts the oldest marker (index 0, since draws append) only once more than
            // MaxNumOfMarkers are active. The caller then adds one, so the list can peak at 31
            // entries.
            if (_activeMarkers.Count > MaxNumOfMarkers)
            {
                RemoveRaycastMarker(0);
            }
            if (_markersPool.TryGetValue(typeof(T), out var markerContainer) && markerContainer.Count > 0)
            {
                // For RaycastMarker this unboxes a copy; that works because the caller adds this
                // copy, not the pooled box, to the active list.
                marker = (T)markerContainer.Pop();
                // Restarts the lifetime clock and shows the object again, since pooling hid it.
                marker.CreationTime = Time.time;
                marker.Transform.gameObject.SetActive(true);
                return true;
            }

            marker = default;
            return false;
        }

        private static RaycastMarker CreateRaycastMarker()
        {
            var lineGameObject = new GameObject();
            LineRenderer line = lineGameObject.AddComponent<LineRenderer>();
            var positions = new[] { Vector3.zero, Vector3.zero };
            // World-space positions mean the ends set later do not depend on the new GameObject's
            // transform.
            line.useWorldSpace = true;
            line.SetPositions(positions);
            line.SetWidth(DefaultLineWidth, DefaultLineWidth);
            line.material = MarkerMaterial;
            line.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            line.receiveShadows = false;
            return new RaycastMarker
            {
                LineRenderer = line,
                Transform = lineGameObject.transform,
                CreationTime = Time.time
            };
        }

        /// <summary>
        /// Creates a Unity primitive mesh, strips its collider and wraps it in a new marker of type
        /// T.
        /// </summary>
        private static T CreatePrimitiveMarker<T>(PrimitiveType primitiveType) where T : PrimitiveMarker
        {
            var markerGameObject = GameObject.CreatePrimitive(primitiveType);

            SetPrimitiveProperties(markerGameObject, out Transform pointTransform, out MeshRenderer pointRenderer);

            // Activator.CreateInstance needs the public parameterless constructors that
            // SphereMarker, BoxMarker and CylinderMarker declare.
            var marker = (T)Activator.CreateInstance(typeof(T));
            marker.Transform = pointTransform;
            marker.MeshRenderer = pointRenderer;
            marker.CreationTime = Time.time;
            return marker;
        }

        /// <summary>
        /// The parent is an empty GameObject. The three parts are separate primitives parented to
        /// it, and their own markers never enter the active list or a pool.
        /// </summary>
        private static CapsuleMarker CreateCapsuleMarker()
        {
            var capsuleMarkerGameObject = new GameObject(CapsulePrimitiveName);
            var capsuleTransform = capsuleMarkerGameObject.transform;
            var spherePoint0Marker = CreatePrimitiveMarker<SphereMarker>(PrimitiveType.Sphere);
            var cylinderMarker = CreatePrimitiveMarker<CylinderMarker>(PrimitiveType.Cylinder);
            var spherePoint1Marker = CreatePrimitiveMarker<SphereMarker>(PrimitiveType.Sphere);
            spherePoint0Marker.Transform.parent = capsuleTransform;
            cylinderMarker.Transform.parent = capsuleTransform;
            spherePoint1Marker.Transform.parent = capsuleTransform;
            return new CapsuleMarker
            {
                SphereUp = spherePoint0Marker,
                Cylinder = cylinderMarker,
                SphereDown = spherePoint1Marker,
                Transform = capsuleTransform,
                CreationTime = Time.time
            };
        }

        private static void SetPrimitiveProperties(
            GameObject primitiveMarkerGameObject,
            out Transform markerTransform,
            out MeshRenderer markerRenderer)
        {
            markerTransform = primitiveMarkerGameObject.transform;
            markerRenderer = markerTransform.GetComponent<MeshRenderer>();
            // Removing the collider keeps debug shapes out of physics queries and collisions;
            // Unity carries out the Destroy later in the frame.
            UnityEngine.Object.Destroy(markerTransform.GetComponent<Collider>());
            markerRenderer.material = MarkerMaterial;
            markerRenderer.allowOcclusionWhenDynamic = false;
            markerRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            markerRenderer.receiveShadows = false;
        }

        private static bool ShouldUpdateMarkers => _activeMarkers.Count > 0;
        /// <summary>
        /// Created once, on first use, from the named unlit shader, and then shared as the base
        /// material of every marker.
        /// </summary>
        private static Material MarkerMaterial
        {
            get
            {
                if (_markerMaterial == null)
                {
                    _markerMaterial = new Material(Shader.Find(UnlitShaderName));
                }

                return _markerMaterial;
            }
        }

        private const string UnlitShaderName = "Unlit/Transparent_Colored";
        private const string CapsulePrimitiveName = "Capsule";
        private const float DefaultLineWidth = 0.075f;
        private const float DefaultPointRadius = 0.35f;
        /// <summary>
        /// Cap on active markers, checked in TryGetMarker.
        /// </summary>
        private const int MaxNumOfMarkers = 30;

        /// <summary>
        /// Inactive markers, keyed by concrete marker type.
        /// </summary>
        private static readonly Dictionary<Type, Stack<IMarker>> _markersPool = new Dictionary<Type, Stack<IMarker>>();
        /// <summary>
        /// Markers currently shown, oldest first, because draws append and removals never reorder.
        /// </summary>
        private static readonly List<IMarker> _activeMarkers = new List<IMarker>();

        private static readonly Color DefaultRaycastColor = Color.cyan;
        private static readonly Color DefaultPointColor = new Color(0.56f, 0f, 1f, 0.8f);
        private static readonly Color DefaultBoxColor = new Color(0.41f, 1f, 0.29f, 0.75f);
        private static readonly Color DefaultCapsuleColor = new Color(1f, 0.94f, 0f, 0.75f);
        private static readonly Color DefaultSphereCastHitColor = new Color(0f, 1f, 0.08f, 0.8f);
        private static readonly Color DefaultSphereCastNoHitColor = new Color(1f, 0.16f, 0.16f, 0.8f);

        /// <summary>
        /// Starts empty, so every tagged draw is skipped until EnableTag turns its tag on.
        /// </summary>
        private static VisualizationTag _activeTags = VisualizationTag.None;
#pragma warning disable IDE1006
        private static Material _markerMaterial = null;
#pragma warning restore  IDE1006

        /// <summary>
        /// Copied on each pass through the pool and the list, but the copies still refer to the
        /// same renderer and transform.
        /// </summary>
        private struct RaycastMarker : IMarker
        {
            public LineRenderer LineRenderer { get; set; }
            public Transform Transform { get; set; }
            public float CreationTime { get; set; }
            public float Duration { get; set; }
        }

        /// <summary>
        /// Base for marker types backed by a single mesh primitive, holding its renderer so the
        /// draw methods can colour it.
        /// </summary>
        private abstract class PrimitiveMarker : IMarker
        {
            public MeshRenderer MeshRenderer { get; set; }
            public Transform Transform { get; set; }
            public float CreationTime { get; set; }
            public float Duration { get; set; }

            protected PrimitiveMarker()
            {
                
            }
        }

        private class SphereMarker : PrimitiveMarker
        {
            public SphereMarker()
            {
            }
        }

        private class BoxMarker : PrimitiveMarker
        {
            public BoxMarker()
            {
            }
        }

        private class CylinderMarker : PrimitiveMarker
        {
            public CylinderMarker()
            {
            }
        }

        /// <summary>
        /// Its Transform is the empty parent; the three part markers are kept only so DrawCapsule
        /// can position and colour them.
        /// </summary>
        private class CapsuleMarker : IMarker
        {
            public PrimitiveMarker SphereUp;
            public PrimitiveMarker Cylinder;
            public PrimitiveMarker SphereDown;
            public Transform Transform { get; set; }
            public float CreationTime { get; set; }
            public float Duration { get; set; }
        }

        /// <summary>
        /// Common shape for everything in the pool and the active list: the object to show or hide,
        /// when it was taken, and how long it lives.
        /// </summary>
        private interface IMarker
        {
            Transform Transform { get; set; }
            float CreationTime { get; set; }
            float Duration { get; set; }
        }
    }
}
