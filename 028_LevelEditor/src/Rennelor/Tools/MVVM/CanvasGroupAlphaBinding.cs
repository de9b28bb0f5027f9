/*
 * Binds the alpha member of a CanvasGroup through SpecialisedBinding.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Rennelor.Tools.MVVM
{
    public class CanvasGroupAlphaBinding : SpecialisedBinding<CanvasGroup>
    {
        protected override string MemberName => "alpha";
    }
}
