/*
 * Uploads the texture without regenerating mipmaps and releases its CPU-side copy, so it can no
 * longer be read from script.
 */
using UnityEngine;

namespace FG.Common.ExtensionMethods {
	public static class Texture2DExtensions {
		public static void MakeUnreadable(this Texture2D t2D) => t2D.Apply(false, true);
	}
}
