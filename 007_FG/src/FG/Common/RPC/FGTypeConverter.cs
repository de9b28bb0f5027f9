using System.Runtime.InteropServices;

namespace FG.Common.RPC
{
	/// <summary>
	///  used to convert storage formats to floats/ints etc
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	struct FGTypeConverter
	{
		/// <summary>
		/// All four bytes overlay floatValue, so writing the float and reading byte0 to byte3, or
		/// the reverse, reinterprets the bits without any conversion. The byte order follows the
		/// machine's endianness.
		/// </summary>
		[FieldOffset(0)] public float floatValue;
		[FieldOffset(0)] public byte byte0;
		[FieldOffset(1)] public byte byte1;
		[FieldOffset(2)] public byte byte2;
		[FieldOffset(3)] public byte byte3;
	}
}
