/*
 * Binds a view-model value to the Button's interactable member through the specialised binding
 * base.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Rennelor.Tools.MVVM
{
    public class EnableButtonBinding : SpecialisedBinding<Button>
    {
        protected override string MemberName
        {
            get { return "interactable"; }
        }
    }
}
