/*
 * Binds a TMP_InputField's text and, after the base binding, sends each value change back through
 * SendValue.
 */
using TMPro;
using UnityEngine.Events;

namespace Rennelor.Tools.MVVM {
    public class TMPInputFieldBinding : SpecialisedBinding<TMP_InputField> {
        protected override string MemberName { get { return "text"; } }

        protected override void BindImpl() {
            base.BindImpl();
            DestinationInstance.onValueChanged.AddListener(HandleStringChanged);
        }

        private void HandleStringChanged(string s) { SendValue(s); }
    }
}
