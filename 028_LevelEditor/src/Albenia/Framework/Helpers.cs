/*
 * Static extension helpers for Unity code: null checks that notice destroyed Unity objects,
 * destruction that works in both play and edit mode, tolerance comparisons for floats and vectors,
 * a cached end-of-frame yield, shifting bounds back inside a map, and dotted version comparison.
 * The cached WaitForEndOfFrame is the only shared state.
 */
using System;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Albenia.Framework {
public static class Helpers {
    // A version that caches the wait for better GC performance
    static WaitForEndOfFrame _waitForEndOfFrame;

    /// <summary>
    /// ReferenceEquals catches a true null cheaply; the implicit bool conversion of a Unity Object
    /// is false for destroyed objects too, so both cases count as null.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [ContractAnnotation("o:null=>true")]
    public static bool IsNull(this Object o) => ReferenceEquals(o, null) || !o;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [ContractAnnotation("o:null=>false")]
    public static bool IsNotNull(this Object o) => !ReferenceEquals(o, null) && o;

    /// <summary>
    /// This overload uses plain reference equality with no destroyed check; it is chosen whenever
    /// the argument's static type is object.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [ContractAnnotation("o:null=>true")]
    public static bool IsNull(this object o) => o == null;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [ContractAnnotation("o:null=>false")]
    public static bool IsNotNull(this object o) => o != null;

    public static void Swap<T>(ref T a, ref T b) {
        var temp = a;
        a = b;
        b = temp;
    }

    public static void SafeDestroy(this Object obj) {
        if (IsNotNull(obj)) {
            // In play mode Destroy defers removal to later in the frame; outside play mode
            // DestroyImmediate is used instead.
            if (Application.isPlaying) {
                UnityEngine.Object.Destroy(obj);
            }
            else {
                UnityEngine.Object.DestroyImmediate(obj);
            }
        }
    }

    /// <summary>
    /// An empty string also counts as whitespace only.
    /// </summary>
    public static bool StringOnlyWhitespace(string text) => text.Trim().Length == 0;

    /// <summary>
    /// The comparison is inclusive: a=1.0, b=1.25, threshold=0.25 gives true.
    /// </summary>
    public static bool FastApproximately(float a, float b, float threshold) {
        float sub = a - b;
        float absSub = sub < 0 ? -sub : sub;
        return absSub <= threshold;
    }

    public static bool FastApproximately(Vector3 a, Vector3 b, float threshold) => FastApproximately(a.x, b.x, threshold) && FastApproximately(a.y, b.y, threshold) && FastApproximately(a.z, b.z, threshold);
    
    public static YieldInstruction SafeWaitForEndOfFrame() {
        // In batch mode null is returned, and yielding null from a coroutine resumes on the next
        // frame instead.
        if (Application.isBatchMode) {
            return null;
        }

        // The cast picks the object overload, since WaitForEndOfFrame is not a Unity Object.
        if (IsNull((object)_waitForEndOfFrame)) {
            _waitForEndOfFrame = new WaitForEndOfFrame();
        }

        return _waitForEndOfFrame;
    }

    /// <summary>
    /// The comparison is strict, so with the default tolerance only a zero difference passes.
    /// </summary>
    public static bool CompareFloatsWithinTolerance(float lhs, float rhs, float tolerance = float.Epsilon)
        => Math.Abs(lhs - rhs) < tolerance;
    
    /// <summary>
    /// The bounds parameter is a copy, so the caller's bounds stay unchanged; only the returned
    /// flag and the out vector report the shift.
    /// </summary>
    public static bool KeepObjectBoundsInMapBounds(Bounds mapPlacementBounds, Bounds objectBounds, out Vector3 adjustmentVector) {
        adjustmentVector = Vector3.zero;
        var adjustedPosition = false;
        var oldCenter = objectBounds.center;
        
        // The max corner is corrected first, then the min corner. Example on one axis: map 0..10
        // and object center 11 with extent 1 give max 12, so the object shifts by -2 to center 9,
        // span 8..10.
        if (!mapPlacementBounds.Contains(objectBounds.max)) {
            var closestPoint = mapPlacementBounds.ClosestPoint(objectBounds.max);
            var adjustmentVectorLocal = closestPoint - objectBounds.max;
            objectBounds.center += adjustmentVectorLocal;
            adjustedPosition = true;
        }
        
        if (!mapPlacementBounds.Contains(objectBounds.min)) {
            var closestPoint = mapPlacementBounds.ClosestPoint(objectBounds.min);
            var adjustmentVectorLocal = closestPoint - objectBounds.min;
            objectBounds.center += adjustmentVectorLocal;
            adjustedPosition = true;
        }
        
        if (adjustedPosition) {
            // This is the total of both corrections.
            adjustmentVector = objectBounds.center - oldCenter;
        }

        return adjustedPosition;
    }
    
    /// <summary>
    /// Compares two version numbers that are integers separated by periods.
    /// Compares each integer index, treating missing indices as 0. E.g. 2.0.0 > 1.9.9.
    /// </summary>
    /// <param name="levelApplicationVersion"></param>
    /// <param name="applicationVersion"></param>
    /// <returns>0 if the levelApplicationVersion is equal to the applicationVersion. 1 if the first is greater, and -1 if the second is greater.</returns>
    public static int CompareVersionsByString(string levelApplicationVersion, string applicationVersion) {
        // Any part that fails to parse becomes 0, since TryParse sets its out value to 0 on
        // failure. For example "1.2" equals "1.2.0", and "1.10" is greater than "1.9".
        var levelVersionNumbers = Deserialize(levelApplicationVersion);
        var appVersionNumbers = Deserialize(applicationVersion);
        var maxLength = Mathf.Max(levelVersionNumbers.Length, appVersionNumbers.Length);
        for (var i = 0; i < maxLength; ++i) {
            var version1 = i < levelVersionNumbers.Length ? levelVersionNumbers[i] : 0;
            var version2 = i < appVersionNumbers.Length ? appVersionNumbers[i] : 0;
            var comparison = version1.CompareTo(version2);
            if (comparison != 0) {
                return comparison;
            }
        }

        return 0;

        static int[] Deserialize(string version) {
            var parsed = version.Split(new char[]{ '.' });
            var parsedInts = new int[parsed.Length];
            for (var i = 0; i < parsed.Length; ++i) {
                int.TryParse(parsed[i], out var temp);
                parsedInts[i] = temp;
            }

            return parsedInts;
        }
    }
}
}
