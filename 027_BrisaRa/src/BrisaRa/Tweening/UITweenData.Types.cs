/*
 * Shared serializable types for the UI tween system: a named animation curve, the events that can
 * trigger a tween, and the kinds of property a tween can animate.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Ease = DG.Tweening.Ease;

namespace BrisaRa.Tweening
{
    #region Base
    [Serializable]
    public struct CustomCurve
    {
        public string Name;
        public AnimationCurve Curve;
    }

    /// <summary>
    /// Covers the lifecycle triggers plus one entry per EventSystems handler;
    /// UITweenTriggerComponent routes only some of these to animation lists.
    /// </summary>
    public enum UITweenTriggerType
    {
        None,
        OnActive,
        OnStart,
        OnDemand,
        OnLoop,
        PointerEnter,
        PointerExit,
        PointerDown,
        PointerUp,
        PointerClick,
        BeginDrag,
        InitializePotentialDrag,
        OnDrag,
        EndDrag,
        OnDrop,
        OnScroll,
        OnUpdateSelected,
        OnSelect,
        OnDeselect,
        OnMove, 
        OnSubmit,
        OnCancel,
        PointerMove
    }

    public enum UITweenType
    {
        Move,
        Rotate,
        Scale,
        Fade,
        Color,
        CanvasGroupAlpha,
        GenericAttribute
    }
    #endregion
}
