/*
 * A ScrollRect that hands every scroll-wheel event, and any drag that mainly runs along an axis it
 * has turned off, to the nearest ScrollRect above it, so nested scroll views can share one
 * gesture. OnBeginDrag picks the target from the first drag delta and stores the choice in
 * _divertToParent. OnDrag and OnEndDrag follow that choice, and OnEndDrag clears it.
 * OnInitializePotentialDrag goes to both rects so either one can take the drag.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollRectDivertScrollToParent : ScrollRect
{
    private bool _divertToParent = false;
    private ScrollRect _parentScrollRect = null;

    void Start()
    {
        base.Start();
        // Starts from the parent transform because GetComponentInParent also checks the object
        // itself, and would otherwise find this ScrollRect.
        _parentScrollRect = gameObject.transform.parent.GetComponentInParent<ScrollRect>();

        if (_parentScrollRect == null)
        {
            Debug.LogError("No parent ScrollRect found to divert scroll event to!", gameObject);
        }
    }

    public override void OnScroll(PointerEventData eventData)
    {
        _parentScrollRect.OnScroll(eventData);
    }

    public override void OnInitializePotentialDrag(PointerEventData eventData)
    {
        _parentScrollRect.OnInitializePotentialDrag(eventData);
        base.OnInitializePotentialDrag(eventData);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (_divertToParent == true)
        {
            _parentScrollRect.OnDrag(eventData);
        }
        else
        {
            base.OnDrag(eventData);
        }
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        // Example: with horizontal off, a first delta of (5, 2) goes to the parent. Equal
        // magnitudes match neither branch, so the drag stays here.
        if ((horizontal == false) &&
            (Math.Abs(eventData.delta.x) > Math.Abs(eventData.delta.y)))
        {
            _divertToParent = true;
        }
        else if ((vertical == false) &&
            (Math.Abs(eventData.delta.x) < Math.Abs(eventData.delta.y)))
        {
            _divertToParent = true;
        }
        else
        {
            _divertToParent = false;
        }

        if (_divertToParent == true)
        {
            _parentScrollRect.OnBeginDrag(eventData);
        }
        else
        {
            base.OnBeginDrag(eventData);
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        if (_divertToParent == true)
        {
            _parentScrollRect.OnEndDrag(eventData);
        }
        else
        {
            base.OnEndDrag(eventData);
        }
        _divertToParent = false;
    }
}
