/*
 * Binds a view-model value to the color of the Graphic required on this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Rennelor.Tools.MVVM
{
    [RequireComponent(typeof(Graphic))]
    public class GraphicColorBinding : SpecialisedBinding<Graphic>
    {
        protected override string MemberName
        {
            get { return "color"; }
        }
    }
}
