// Stand-in for the engine's UI Selectable: interactable state, navigation, and being the selected object.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public Navigation navigation { get; set; } = new Navigation { mode = Navigation.Mode.Automatic };

        public virtual void Select() => EventSystem.current?.SetSelectedGameObject(gameObject);
    }
}
