/*
 * Binds a view-model value to the fillAmount of the Image required on this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Rennelor.Tools.MVVM
{
    [RequireComponent(typeof(Image))]
    public class ImageFillBinding : SpecialisedBinding<Image>
    {
        protected override string MemberName
        {
            get { return "fillAmount"; }
        }
    }
}
