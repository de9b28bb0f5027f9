/*
 * Binds a TMP_Text's text member; it adds no change listener, so it sends nothing back.
 */
using TMPro;

namespace Rennelor.Tools.MVVM {
    public sealed class TMPTextBinding : SpecialisedBinding<TMP_Text> {
        protected override string MemberName { get { return "text"; } }
    }
}
