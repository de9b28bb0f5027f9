/*
 * Reads typed values out of Json.NET tokens, logging a warning instead of throwing on failure, and
 * converts GUIDs between uint arrays and byte arrays element by element.
 */
using MIVAREX.Utility;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace FG.Common.LevelEditor.Serialization {
	public static class UGCSchemaExtensions {

		public static T GetTokenParameter<T>(this JToken data, T defaultValue = default) {
			T value;
			try {
				value = data.ToObject<T>();
			} catch (System.Exception e) {
				// Any conversion failure is logged as a warning and the caller's default is
				// returned instead.
				GDbg.DebugLogWarning($"[UGCSchemaExtensions] {e.Message}.");
				value = defaultValue;
			}
			return value;
		}

		public static IEnumerable<T> GetTokenParameterArray<T>(this JToken data) {
			try {
				if (data.Type == JTokenType.Array) {
					// Values<T> is evaluated lazily, so a bad element throws while the caller
					// enumerates, outside this try.
					return data.Values<T>();
				} else {
					GDbg.DebugLogWarning("[UGCSchemaExtensions] Trying to get an array from a single parameter. Use GetTokenParameter.");
				}
			} catch (System.Exception e) {
				GDbg.DebugLogWarning($"[UGCSchemaExtensions] {e.Message}.");
			}
			// Both a non-array token and an exception end here, so callers must handle null.
			return null;
		}

		public static byte[] ToGuidBytes(this uint[] guid) {
			if (guid.IsNullOrEmpty()) {
				return null;
			}

			byte[] bytes = new byte[guid.Length];
			for (int i = 0; i < bytes.Length; ++i) {
				// The cast keeps only the low 8 bits, so 300 becomes 44 and 256 becomes 0; the
				// length is unchanged.
				bytes[i] = (byte)guid[i];
			}
			return bytes;
		}

		public static uint[] ToGuidUInt(this byte[] guidBytes) {
			if (guidBytes.IsNullOrEmpty()) {
				return null;
			}

			uint[] guid = new uint[guidBytes.Length];
			for (int i = 0; i < guid.Length; ++i) {
				guid[i] = guidBytes[i];
			}
			return guid;
		}
	}
}
