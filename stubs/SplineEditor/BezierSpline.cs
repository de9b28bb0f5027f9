// Stand-in for the SplineEditor package's Bezier spline: control points in local space (each curve is four points, the last shared with the next) and whether the spline loops.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SplineEditor
{
    [Serializable]
    public class BezierPoint
    {
        public Vector3 Position;
    }

    public class BezierSpline : MonoBehaviour
    {
        [SerializeField] private List<BezierPoint> _points = new List<BezierPoint>();
        [SerializeField] private bool _isLoop;

        public List<BezierPoint> Points => _points;

        public bool IsLoop
        {
            get => _isLoop;
            set => _isLoop = value;
        }
    }
}
