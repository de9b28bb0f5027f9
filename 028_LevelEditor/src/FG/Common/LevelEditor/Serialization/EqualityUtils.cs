using System.Collections.Generic;

namespace FG.Common.LevelEditor.Serialization {
	/// <summary>
	/// Null-tolerant equality and hash helpers for lists and arrays, comparing element by element
	/// in order.
	/// </summary>
	public static class EqualityUtils {

		public static bool ObjectEquals(object a, object b) {
			// If values are the same or both null
			if (a == b) {
				return true;
			}
			// If one is null and not the other
			if (a == null || b == null) {
				return false;
			}
			// Return value's equality
			return a.Equals(b);
		}

		public static bool ListEqual<T>(List<T> a1, List<T> a2) {
			// If both are null or the same reference
			if (ReferenceEquals(a1, a2)) {
				return true;
			}

			// If one is null but not the other
			if (a1 == null || a2 == null) {
				return false;
			}

			// If the array lengths are different
			if (a1.Count != a2.Count) {
				return false;
			}

			for (int i = 0; i < a1.Count; i++) {
				// Compare each value
				if (!Equals(a1[i], a2[i])) {
					return false;
				}
			}

			// All tests pass, arrays are equal
			return true;
		}

		public static bool ArraysEqual<T>(T[] a1, T[] a2) {
			// If both are null or the same reference
			if (a1 == a2) {
				return true;
			}

			// If one is null but not the other
			if (a1 == null || a2 == null) {
				return false;
			}

			// If the array lengths are different
			if (a1.Length != a2.Length) {
				return false;
			}

			for (int i = 0; i < a1.Length; i++) {
				// Compare each value
				if (!Equals(a1[i], a2[i])) {
					return false;
				}
			}

			// All tests pass, arrays are equal
			return true;
		}

		/// <summary>
		/// Jagged arrays are compared row by row; a null inner row throws, since only the outer
		/// arrays are null-checked.
		/// </summary>
		public static bool ArraysEqual<T>(T[][] a1, T[][] a2) {
			// If both are null or the same reference
			if (a1 == a2) {
				return true;
			}

			// If one is null but not the other
			if (a1 == null || a2 == null) {
				return false;
			}

			// If the array lengths are different
			if (a1.Length != a2.Length) {
				return false;
			}

			for (int i = 0; i < a1.Length; i++) {
				// Compare each value
				if (a1[i].Length != a2[i].Length) {
					return false;
				}

				for (int j = 0; j < a1[i].Length; j++) {
					if (!Equals(a1[i][j], a2[i][j])) {
						return false;
					}
				}
			}

			// All tests pass, arrays are equal
			return true;
		}

		/// <summary>
		/// Null hashes to 0 and empty to -1, so a null array and an empty array never collide with
		/// each other.
		/// </summary>
		public static int ArrayHashCode<T>(T[] array) {
			if (array == null) return 0;
			if (array.Length == 0) return -1;

			unchecked {
				int hashCode = 17;
				// The length is mixed in first, so arrays that differ only by trailing null
				// elements still tend to hash differently.
				hashCode = hashCode * 397 ^ array.Length;
				for (int i = 0; i < array.Length; ++i)
					hashCode = hashCode * 397 ^ (array[i] != null ? array[i].GetHashCode() : 0);
				return hashCode;
			}
		}

		public static int ArrayHashCode<T>(T[][] array) {
			if (array == null) return 0;
			if (array.Length == 0) return -1;

			unchecked {
				int hashCode = 17;
				// Only the outer length is mixed in, so [[1],[2]] and [[1,2],[]] differ only
				// through later steps; a null inner row throws.
				hashCode = hashCode * 397 ^ array.Length;
				for (int i = 0; i < array.Length; ++i)
					for (int j = 0; j < array[i].Length; j++)
						hashCode = hashCode * 397 ^ (array[i][j] != null ? array[i][j].GetHashCode() : 0);
				return hashCode;
			}
		}

		public static int ListHashCode<T>(List<T> list) {
			if (list == null) return 0;
			if (list.Count == 0) return -1;

			unchecked {
				int hashCode = 17;
				hashCode = hashCode * 397 ^ list.Count;
				for (int i = 0; i < list.Count; ++i)
					hashCode = hashCode * 397 ^ (list[i] != null ? list[i].GetHashCode() : 0);
				return hashCode;
			}
		}
	}
}
