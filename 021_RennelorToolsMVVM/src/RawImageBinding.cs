/*
 * Binds a view-model value to a RawImage's texture through the specialised binding base.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Rennelor.Tools.MVVM
{
    public class RawImageBinding : SpecialisedBinding<RawImage>
    {
        protected override string MemberName
        {
            get { return "texture"; }
        }
    }
}
