// Stand-in for the engine's EventSystem: the current one and its selected object; selecting tells the old
// object's deselect handlers and the new one's select handlers.
namespace UnityEngine.EventSystems
{
    public partial class EventSystem : UIBehaviour
    {
        private static EventSystem s_Current;
        private bool m_SelectionGuard;

        public static EventSystem current { get => s_Current; set => s_Current = value; }

        public GameObject currentSelectedGameObject { get; private set; }
        public bool alreadySelecting => m_SelectionGuard;

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard || selected == currentSelectedGameObject) return;
            m_SelectionGuard = true;
            ExecuteEvents.Execute(currentSelectedGameObject, pointer, ExecuteEvents.deselectHandler);
            currentSelectedGameObject = selected;
            ExecuteEvents.Execute(currentSelectedGameObject, pointer, ExecuteEvents.selectHandler);
            m_SelectionGuard = false;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (s_Current == null) s_Current = this;
        }

        protected override void OnDisable()
        {
            // Disabling the current one leaves current null in this stub even when another
            // EventSystem is enabled; Unity falls back to another enabled EventSystem.
            if (s_Current == this) s_Current = null;
            base.OnDisable();
        }
    }
}
