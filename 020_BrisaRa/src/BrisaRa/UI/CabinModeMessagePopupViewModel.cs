/*
 * A modal message popup type that adds no members to ModalMessagePopupViewModel.
 */
using UnityEngine;

namespace BrisaRa.UI
{
    public class CabinModeMessagePopupViewModel : ModalMessagePopupViewModel
    {
    }
}
