using UnityEngine;

using FG.Common;

namespace Levels
{
	/// <summary>
	/// Pixel i shows bit i of the value. The bit string is sized to the pixel count in Awake, so
	/// Value and SetBinaryValue must not be used before Awake.
	/// </summary>
	public class BinaryPixelArray : MonoBehaviour
	{
		// Binary bits
		private BitString _value;

		// Bind references
		[SerializeField]
		private BinaryPixel[] _pixels = null;

		public BitString Value
		{
			get { return _value; }
			set
			{
				_value = value;
				Draw();
			}
		}

		private void Awake()
		{
			// Index each zone from Left to Right (starting with 0 at the very left).
			for (int i = 0, n = _pixels.Length; i < n; i++)
			{
				_pixels[i].Index = i;
			}

			_value = new BitString(_pixels.Length);
		}

		public void SetBinaryValue(string bits)
		{
			_value.Overwrite(bits);
			Draw();
		}

		private void Draw()
		{
			// A full redraw passes false for duringGameplay; only TogglePixel passes true.
			for (int i = 0, n = _pixels.Length; i < n; i++)
			{
				// Modifies each pixel with the proper colors.
				_pixels[i].SetState(_value.ReadBitAsBoolAtPosition(i), false);
			}
		}

		// Manipulating the display changes the binary value.
		public void TogglePixel(int pixelIndex)
		{
			// Modifies the binary value alone.
			_value.ToggleBitAtPosition(pixelIndex);

			// Only modifies the desired pixel.
			_pixels[pixelIndex].SetState(_value.ReadBitAsBoolAtPosition(pixelIndex), true);
		}
	}
}
