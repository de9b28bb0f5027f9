/*
 * Binds a view-model value to a Transform's localScale through the specialised binding base.
 */
using UnityEngine;

namespace Rennelor.Tools.MVVM
{
    public class ScaleBinding : SpecialisedBinding<Transform>
    {
        protected override string MemberName
        {
            get { return "localScale"; }
        }
    }
}
