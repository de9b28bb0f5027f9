/*
 * Image popup view model that copies the sprite and override fields from ModalMessageImageData. It
 * takes its position and size from the serialized layout whose ImageType matches the data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BrisaRa.UI
{
	public class ModalMessageImagePopupViewModel : ModalMessagePopupViewModel
	{
		[Serializable]
		public struct ImageLayout
		{
			public ImageType ImageType;
			public Vector2 Position;
			public Vector2 Size;
			public Sprite DefaultImage;
		}

		public enum ImageType
		{
			LeaveMatchCollectable,
			LevelEditorFallGuy
		}

		[SerializeField] private List<ImageLayout> _imageLayouts;

		public Sprite IconSprite { get; private set; }
		public bool ImageOverrideFound { get; private set; } = false;
		public string IconOverride { get; private set; }
		public Vector2 ImagePosition { get; private set; }
		public Vector2 ImageSize { get; private set; }

		public override void SetData(object data)
		{
			base.SetData(data);

			var modalMessageImageData = data as ModalMessageImageData;

			// Data of any other type leaves every image property at its previous value.
			if (modalMessageImageData != null)
			{
				IconSprite = modalMessageImageData.IconSprite;
				ImageOverrideFound = modalMessageImageData.ImageOverrideFound;
				IconOverride = modalMessageImageData.IconOverride;

				// The first matching layout wins. With no match, ImagePosition and ImageSize keep
				// their previous values, while the sprite still comes from the data.
				for (int i = 0; i < _imageLayouts.Count; i++)
				{
					var layout = _imageLayouts[i];
					if (layout.ImageType == modalMessageImageData.ImageType)
					{
						ImagePosition = layout.Position;
						ImageSize = layout.Size;

						// A layout's default image is used when the data passes no sprite.
						if (IconSprite == null && layout.DefaultImage != null)
						{
							IconSprite = layout.DefaultImage;
						}

						break;
					}
				}
			}
		}
	}
}
