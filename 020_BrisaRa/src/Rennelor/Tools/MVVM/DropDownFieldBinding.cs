/*
 * Binds a Dropdown under the member name "text" and, after the base binding, forwards each
 * selected option index through SendValue.
 */
using UnityEngine.Events;
using UnityEngine.UI;

namespace Rennelor.Tools.MVVM {
    public class DropDownFieldBinding : SpecialisedBinding<Dropdown> {
        protected override string MemberName { get { return "text"; } }

        protected override void BindImpl() {
            base.BindImpl();
            DestinationInstance.onValueChanged.AddListener(HandleStringChanged);
        }

        private void HandleStringChanged(int selected) { SendValue(selected); }
    }
}
