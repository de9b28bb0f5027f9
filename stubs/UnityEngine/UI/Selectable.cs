// Stand-in for the engine's UI Selectable: interactable state, navigation (explicit links; automatic navigation
// needs a layout, so it finds nothing), and being the selected object; a move event selects the neighbour.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class Selectable : UIBehaviour, IMoveHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler,
        IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        public bool interactable { get; set; } = true;
        public Navigation navigation { get; set; } = new Navigation { mode = Navigation.Mode.Automatic };
        public Graphic targetGraphic { get; set; }

        public virtual bool IsInteractable() => interactable;

        public virtual void Select() => EventSystem.current?.SetSelectedGameObject(gameObject);

        private Selectable Explicit(Selectable target) => navigation.mode == Navigation.Mode.Explicit ? target : null;
        public virtual Selectable FindSelectableOnUp() => Explicit(navigation.selectOnUp);
        public virtual Selectable FindSelectableOnDown() => Explicit(navigation.selectOnDown);
        public virtual Selectable FindSelectableOnLeft() => Explicit(navigation.selectOnLeft);
        public virtual Selectable FindSelectableOnRight() => Explicit(navigation.selectOnRight);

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
