/*
 * Binds a view-model value to the sprite of the required Image, and on destroy disposes of the
 * sprite it last held when that sprite is a runtime copy.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Rennelor.Tools.MVVM
{
    [RequireComponent(typeof(Image))]
    public class ImageBinding : SpecialisedBinding<Image>
    {
        protected override string MemberName
        {
            get { return "sprite"; }
        }

        protected override void OnDestroy()
        {
            if (_propertyInfoCache != null)
            {
                var image = _propertyInfoCache.GetValue(_destination.instance, null) as Sprite;

                if (image != null)
                {
                    if (image.packed)
                    {
                        // Only a packed sprite whose name carries the clone marker is destroyed;
                        // any other sprite is left alone.
                        if (image.name.Contains("(Clone)"))
                        {
                            GameObject.Destroy(image);
                        }
                    }
                }
            }

            base.OnDestroy();
        }        
    }
}
