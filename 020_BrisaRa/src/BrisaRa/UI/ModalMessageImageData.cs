/*
 * Data for an image popup: an optional sprite, icon override fields and which serialized layout to
 * use.
 */
using UnityEngine;

namespace BrisaRa.UI
{
    public class ModalMessageImageData : ModalMessageData
    {
        public Sprite IconSprite;
        public bool ImageOverrideFound = false;
        
        public string IconOverride;
        
        public ModalMessageImagePopupViewModel.ImageType ImageType;
    }
}
