/*
 * Extends Toggle with per-direction navigation modes that decide how each arrow direction picks
 * its neighbour, and removes the built-in click and submit toggling. Awake promotes directions
 * with an explicit target to Explicit, and the FindSelectableOn overrides read those modes.
 * GetNavigationModesForCache and SetNavigationModesFromCache move the overall mode plus the up,
 * down, left and right modes through a five-slot array in that order, which lets DisableNavigation
 * turn everything off and a caller restore a saved array later.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UICustomToggle : Toggle
{
    [SerializeField] private Navigation.Mode _navigationModeUp;
    [SerializeField] private Navigation.Mode _navigationModeDown;
    [SerializeField] private Navigation.Mode _navigationModeLeft;
    [SerializeField] private Navigation.Mode _navigationModeRight;

	protected override void Awake()
	{
        base.Awake();
        // This applies only when the overall mode is Explicit: a direction with an assigned target
        // becomes Explicit, while one without keeps its serialized mode.
        if(navigation.mode == Navigation.Mode.Explicit)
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

	public Navigation.Mode[] GetNavigationModesForCache()
	{
        return new Navigation.Mode[] { navigation.mode, _navigationModeUp, _navigationModeDown, _navigationModeLeft, _navigationModeRight};
	}

    public void SetNavigationModesFromCache(Navigation.Mode[] modes)
	{
        // The struct is copied, edited and written back through the property; an array with fewer
        // than five entries throws on indexing.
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
        // Every slot of a new array is Navigation.Mode.None, so all directions then resolve to
        // null.
        SetNavigationModesFromCache(new Navigation.Mode[5]);
    }

    /// <summary>
    /// These empty overrides stop clicks and submit from flipping isOn through the base Toggle
    /// handling.
    /// </summary>
    public override void OnPointerClick(PointerEventData eventData)
    {
    }

    public override void OnSubmit(BaseEventData eventData)
    {
    }

    public override Selectable FindSelectableOnUp()
    {
        // An active explicit target wins for Vertical, Automatic and Explicit; only Vertical and
        // Automatic fall back to a spatial search along the rotated up axis, and any other mode
        // yields null.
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
        // Horizontal and Automatic allow the spatial fallback to the right. A target that exists
        // but is inactive in the hierarchy is skipped, so Explicit then returns null.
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
}
