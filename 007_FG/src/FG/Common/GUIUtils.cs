/*
 * Draws a solid coloured rectangle in immediate-mode GUI by recolouring one shared 1x1 texture and
 * using it as a box background.
 */
using UnityEngine;

namespace FG.Common
{
	public static class GUIUtils
	{
		// Note: this will be super slow. Use as a fallback only.
		public static void GUIDrawRect(Rect position, Color color)
		{
			if (_staticRectTexture == null)
			{
				_staticRectTexture = new Texture2D(1, 1);
			}

			if (_staticRectStyle == null)
			{
				_staticRectStyle = new GUIStyle();
			}

			// Every call rewrites and re-uploads the single pixel, so the last colour set wins.
			_staticRectTexture.SetPixel(0, 0, color);
			_staticRectTexture.Apply();

			_staticRectStyle.normal.background = _staticRectTexture;

			GUI.Box(position, GUIContent.none, _staticRectStyle);
		}

		private static Texture2D _staticRectTexture;
		private static GUIStyle  _staticRectStyle;
	}
}
