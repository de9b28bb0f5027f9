/*
 * Binds a TMP_Dropdown under the member name "text" and, after the base binding, forwards each
 * selected option index through SendValue.
 */
using TMPro;
using UnityEngine.Events;

namespace Rennelor.Tools.MVVM {
    public class TMPDropDownFieldBinding : SpecialisedBinding<TMP_Dropdown> {
        protected override string MemberName { get { return "text"; } }

        protected override void BindImpl() {
            base.BindImpl();
            DestinationInstance.onValueChanged.AddListener(HandleStringChanged);
        }

        private void HandleStringChanged(int selected) { SendValue(selected); }
    }
}
