/*
 * Extends the TextMeshPro input field with per-direction navigation modes, a selection flag and a
 * pointer-enter event. Awake promotes directions that have an explicit target to Explicit, and the
 * four FindSelectableOn overrides then pick a neighbour per direction from those modes instead of
 * the single Navigation mode. GetNavigationModesForCache and SetNavigationModesFromCache pack the
 * overall mode and the four direction modes into a five-slot array, so a caller can switch
 * navigation off with DisableNavigation and later restore it. The field also hides its placeholder
 * while focused and empty, and forwards selected-update processing only when IMGUI events are
 * queued.
 */
using Rennelor.Tools.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UICustomTMP_InputField : TMP_InputField
{
    public delegate void OnPointerEnterDelegate(PointerEventData evt);

    public event OnPointerEnterDelegate OnPointerEnterEvent;

    public bool InputFieldSelected { get; private set; } = false;

    [SerializeField] private Navigation.Mode _navigationModeUp;
    [SerializeField] private Navigation.Mode _navigationModeDown;
    [SerializeField] private Navigation.Mode _navigationModeLeft;
    [SerializeField] private Navigation.Mode _navigationModeRight;

    protected override void Awake()
    {
        base.Awake();
        // When the overall mode is Explicit, each direction that has a target assigned is forced
        // to Explicit, overriding its serialized value; directions without a target keep whatever
        // was serialized.
        if (navigation.mode == Navigation.Mode.Explicit)
        {
            if (navigation.selectOnDown != null)
            {
                _navigationModeDown = Navigation.Mode.Explicit;
            }

            if (navigation.selectOnUp != null)
            {
                _navigationModeUp = Navigation.Mode.Explicit;
            }

            if (navigation.selectOnLeft != null)
            {
                _navigationModeLeft = Navigation.Mode.Explicit;
            }

            if (navigation.selectOnRight != null)
            {
                _navigationModeRight = Navigation.Mode.Explicit;
            }
        }
    }

    /// <summary>
    /// Slot 0 is the overall mode, then up, down, left and right; SetNavigationModesFromCache reads
    /// the same order.
    /// </summary>
    public Navigation.Mode[] GetNavigationModesForCache()
    {
        return new Navigation.Mode[]
        {
            navigation.mode,
            _navigationModeUp,
            _navigationModeDown,
            _navigationModeLeft,
            _navigationModeRight
        };
    }

    public void SetNavigationModesFromCache(Navigation.Mode[] modes)
    {
        // Navigation is a struct, so it is copied, changed and assigned back; the array needs at
        // least five entries or indexing throws.
        Navigation nav = navigation;
        nav.mode = modes[0];
        navigation = nav;
        _navigationModeUp = modes[1];
        _navigationModeDown = modes[2];
        _navigationModeLeft = modes[3];
        _navigationModeRight = modes[4];
    }

    public void DisableNavigation()
    {
        // A fresh array holds the enum default, Navigation.Mode.None, in every slot, so the
        // overall mode and all four directions become None and every FindSelectableOn override
        // returns null.
        SetNavigationModesFromCache(new Navigation.Mode[5]);
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        // Subscribers are raised through ExecuteOnTheNextFrame rather than inline, after the base
        // pointer handling has run.
        this.ExecuteOnTheNextFrame(() =>
        {
            if (OnPointerEnterEvent != null)
            {
                OnPointerEnterEvent(eventData);
            }
        });
    }

    protected override void LateUpdate()
    {
        base.LateUpdate();

        // Keeps the placeholder hidden while the field is focused over empty text; nothing here
        // turns it back on.
        if (isFocused && placeholder.enabled && string.IsNullOrEmpty(m_Text))
        {
            placeholder.enabled = false;
        }
    }

    public override Selectable FindSelectableOnUp()
    {
        // Vertical and Automatic prefer an active explicit target and otherwise search spatially
        // along the rotated up vector; Explicit returns only an active target; None and Horizontal
        // give null. The other three directions follow the same rule with their own axes.
        switch (_navigationModeUp)
        {
            case Navigation.Mode.Vertical:
            case Navigation.Mode.Automatic:
                if (navigation.selectOnUp != null && navigation.selectOnUp.gameObject.activeInHierarchy)
                {
                    return navigation.selectOnUp;
                }

                return FindSelectable(transform.rotation * Vector3.up);

            case Navigation.Mode.Explicit:
                if (navigation.selectOnUp != null && navigation.selectOnUp.gameObject.activeInHierarchy)
                {
                    return navigation.selectOnUp;
                }

                break;
        }

        return null;
    }

    public override Selectable FindSelectableOnDown()
    {
        switch (_navigationModeDown)
        {
            case Navigation.Mode.Vertical:
            case Navigation.Mode.Automatic:
                if (navigation.selectOnDown != null && navigation.selectOnDown.gameObject.activeInHierarchy)
                {
                    return navigation.selectOnDown;
                }

                return FindSelectable(transform.rotation * Vector3.down);

            case Navigation.Mode.Explicit:
                if (navigation.selectOnDown != null && navigation.selectOnDown.gameObject.activeInHierarchy)
                {
                    return navigation.selectOnDown;
                }

                break;
        }

        return null;
    }

    public override Selectable FindSelectableOnLeft()
    {
        switch (_navigationModeLeft)
        {
            case Navigation.Mode.Horizontal:
            case Navigation.Mode.Automatic:
                if (navigation.selectOnLeft != null && navigation.selectOnLeft.gameObject.activeInHierarchy)
                {
                    return navigation.selectOnLeft;
                }

                return FindSelectable(transform.rotation * Vector3.left);

            case Navigation.Mode.Explicit:
                if (navigation.selectOnLeft != null && navigation.selectOnLeft.gameObject.activeInHierarchy)
                {
                    return navigation.selectOnLeft;
                }

                break;
        }

        return null;
    }

    public override Selectable FindSelectableOnRight()
    {
        switch (_navigationModeRight)
        {
            case Navigation.Mode.Horizontal:
            case Navigation.Mode.Automatic:
                if (navigation.selectOnRight != null && navigation.selectOnRight.gameObject.activeInHierarchy)
                {
                    return navigation.selectOnRight;
                }

                return FindSelectable(transform.rotation * Vector3.right);

            case Navigation.Mode.Explicit:
                if (navigation.selectOnRight != null && navigation.selectOnRight.gameObject.activeInHierarchy)
                {
                    return navigation.selectOnRight;
                }

                break;
        }

        return null;
    }

    public override void OnSelect(BaseEventData eventData)
    {
        base.OnSelect(eventData);
        InputFieldSelected = true;
    }

    public override void OnDeselect(BaseEventData eventData)
    {
        base.OnDeselect(eventData);
        InputFieldSelected = false;
    }
    
    public override void OnUpdateSelected(BaseEventData eventData)
    {
        // Base processing runs only when Event.GetEventCount reports queued IMGUI events, so
        // frames with no pending events skip it.
        if (Event.GetEventCount() > 0)
        {
            base.OnUpdateSelected(eventData);
        }
    }
}
