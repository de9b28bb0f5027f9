/*
 * Produces a Base64 SHA-512 digest of serialized level JSON, mixed with an object count called the
 * inset.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace FG.Common.LevelEditor.Serialization.Versioning {
	public static class UGCHashUtils {

		internal static string GetHashFromString(string jsonString, int inset) {
			// With a positive inset the text is cut at the last "GUIDs" and the count is appended.
			// With an inset of 0 the index is 0, so Remove drops the whole string and only "0" is
			// hashed. If "GUIDs" is absent, LastIndexOf gives -1 and Remove throws.
			int GUIDsIndex = inset > 0 ? jsonString.LastIndexOf("GUIDs") : 0;
			byte[] data = Encoding.ASCII.GetBytes(jsonString.Remove(GUIDsIndex, jsonString.Length - GUIDsIndex) + inset.ToString());

			SHA512Managed sha512Hashing = new SHA512Managed();
			byte[] hash = sha512Hashing.ComputeHash(data);

			return SerialiseBytesToBase64String(hash);
		}

		private static string SerialiseBytesToBase64String(byte[] bytes) {
			return Convert.ToBase64String(bytes);
		}

		public static int CalculateHashInset(UGCLevelDataSchema schema) {
			int floorsCount = schema.Floors.IsNullOrEmpty() ? 0 : schema.Floors.Length;
			int separateTriggersCount = schema.SeparateTriggers.IsNullOrEmpty() ? 0 : schema.SeparateTriggers.Length;
			int otherCount = schema.OtherObjects.IsNullOrEmpty() ? 0 : schema.OtherObjects.Length;
			// For example, 3 floors, no separate triggers and 2 other objects give 5; null or
			// empty arrays count as 0.
			return floorsCount + separateTriggersCount + otherCount;
		}
	}
}
