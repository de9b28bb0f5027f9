// Stand-in for the engine's EventSystem: the current one and its selected object.
namespace UnityEngine.EventSystems
{
    public partial class EventSystem : UIBehaviour
    {
        private static EventSystem s_Current;

        public static EventSystem current { get => s_Current; set => s_Current = value; }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

        protected override void OnEnable()
        {
            base.OnEnable();
            if (s_Current == null) s_Current = this;
        }

        protected override void OnDisable()
        {
            if (s_Current == this) s_Current = null;
            base.OnDisable();
        }
    }
}
