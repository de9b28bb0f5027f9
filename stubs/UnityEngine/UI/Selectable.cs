// Stand-in for the engine's UI Selectable: interactable state, navigation (explicit links, or else the nearest
// selectable in that direction by position), and being the selected object; a move event selects the neighbour.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class Selectable : UIBehaviour, IMoveHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler,
        IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        public bool interactable { get; set; } = true;
        public Navigation navigation { get; set; } = new Navigation { mode = Navigation.Mode.Automatic };
        public Graphic targetGraphic { get; set; }

        /// <summary>
        /// Only the interactable flag counts here; Unity also treats a selectable as not
        /// interactable when a parent CanvasGroup has interactable off.
        /// </summary>
        public virtual bool IsInteractable() => interactable;

        public virtual void Select() => EventSystem.current?.SetSelectedGameObject(gameObject);

        private Selectable Find(Selectable explicitTarget, Vector3 localDir, bool horizontal)
        {
            var nav = navigation;
            if (nav.mode == Navigation.Mode.Explicit) return explicitTarget;
            if (nav.mode == Navigation.Mode.None) return null;
            if (nav.mode == (horizontal ? Navigation.Mode.Vertical : Navigation.Mode.Horizontal)) return null;
            return FindSelectable(transform.rotation * localDir);
        }

        public virtual Selectable FindSelectableOnUp() => Find(navigation.selectOnUp, Vector3.up, false);
        public virtual Selectable FindSelectableOnDown() => Find(navigation.selectOnDown, Vector3.down, false);
        public virtual Selectable FindSelectableOnLeft() => Find(navigation.selectOnLeft, Vector3.left, true);
        public virtual Selectable FindSelectableOnRight() => Find(navigation.selectOnRight, Vector3.right, true);

        /// <summary>The active, navigable selectable that lies most nearly in the direction, nearer ones first.</summary>
        public Selectable FindSelectable(Vector3 dir)
        {
            dir = dir.normalized;
            // The search starts from the pivot and measures to each candidate's pivot, where Unity
            // starts from this object's rectangle edge that faces the direction and measures to
            // each candidate's rectangle centre.
            Vector3 from = transform.position;
            float bestScore = float.NegativeInfinity;
            Selectable best = null;
            foreach (var other in FindObjectsOfType<Selectable>())
            {
                if (other == this || !other.IsActive() || !other.IsInteractable() || other.navigation.mode == Navigation.Mode.None) continue;
                Vector3 to = other.transform.position - from;
                float dot = Vector3.Dot(dir, to);
                if (dot <= 0f) continue;
                float score = dot / to.sqrMagnitude;
                if (score > bestScore) { bestScore = score; best = other; }
            }
            return best;
        }

        public virtual void OnMove(AxisEventData eventData)
        {
            Selectable next = eventData.moveDir switch
            {
                MoveDirection.Up => FindSelectableOnUp(),
                MoveDirection.Down => FindSelectableOnDown(),
                MoveDirection.Left => FindSelectableOnLeft(),
                MoveDirection.Right => FindSelectableOnRight(),
                _ => null
            };
            if (next != null && next.IsActive())
            {
                eventData.Use();
                next.Select();
            }
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsInteractable() && navigation.mode != Navigation.Mode.None)
                EventSystem.current?.SetSelectedGameObject(gameObject, eventData);
        }

        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }
}
