using UnityEngine;

using static FG.Common.CharacterStateRecorder;

namespace ImGuiNET
{
	public static class ImGuiColors
	{
		//not sure if we expect to be seeing sRGB or linear colours inside ImGui, but we'll use sRGB in the meantime.
		public const uint Red = 0xFF0000FF;
		public const uint Green = 0xFF00FF00;
		public const uint Blue = 0xFFFF0000;
		public const uint Aqua = 0xFFFFFF00;
		public const uint Purple = 0xFFFF00FF;
		public const uint Yellow = 0xFF00FFFF;
		public const uint White = 0xFFFFFFFF;
		public const uint Black = 0xFF000000;
		public const uint MidGrey = 0xFF7F7F7F; //used mostly in bkg toolip


		//replaces alpha bt
		public static uint WithAlpha( uint color, byte alpha )
		{
			// Keeps the RGB bits and swaps in the new alpha. Example: White with alpha 0x80 gives
			// 0x80FFFFFF.
			return ( color & 0x00FFFFFF ) | ( ( uint )alpha << 24 ); 
		}
	}
}
