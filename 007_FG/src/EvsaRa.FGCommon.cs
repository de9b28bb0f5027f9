using System;
using Epic.OnlineServices;

/// <summary>
/// <see cref="CrossPlatformMemberID"/> is a way to uniquely identify a player across different platform types.
/// Epic is normally the platform that issues a MemberID as a <see cref="Utf8String"/>.
///
/// <p>
/// <see cref="CrossPlatformMemberID"/> has implicit conversion operators to and from <see cref="string"/>, <see cref="ushort"/>, <see cref="uint"/>, <see cref="ulong"/> and <see cref="Utf8String"/>
/// so it can be used to avoid needlessly converting to and from the original ID type form. Each item does try and uphold a panel-principal that the id will always be equal to and serialize to the exact
/// value of how it was constructed in the first place. E.G. If constructed with ulong, the result <see cref="ToString"/> will represent the ulong value, but not constructed from a string buffer directly.
/// </p>
/// <p>
/// Normally, the idea behind <see cref="CrossPlatformMemberID"/> is it only really matters (or even can be identified) when it's sent to the backend server that can deal with numerous platform types,
/// so implicit conversion helps to facilitate this.
/// </p>
/// 
/// Note: There is <see cref="CompareTo(CrossPlatformMemberID)"/> that is designed to help with sorting players by their memberID.
/// </summary>
public readonly struct CrossPlatformMemberID : IComparable<CrossPlatformMemberID>, IEquatable<CrossPlatformMemberID>
{
	/// <summary>
	/// Unknown uses the ulong constructor, which never reads UnknownUlongIdAsString. That field is
	/// declared later, so it is still null while Unknown is initialised.
	/// </summary>
	public static readonly CrossPlatformMemberID Unknown = new CrossPlatformMemberID(UnknownIdUlong);
	private const ulong UnknownIdUlong = 0;
	private const string UnknownIdString = null;
	
	private static readonly string UnknownUlongIdAsString = UnknownIdUlong.ToString();
	
	private readonly string _memberID;
	private readonly ulong _memberIDAsUlong;
	
	/// <summary>Whether the member ID is considered a numerical value or a string. </summary>
	public bool IsNumber => _memberIDAsUlong != 0 || _memberID is null;

	/// <summary>
	/// Constructs a new <see cref="CrossPlatformMemberID"/> from a string value.
	/// It will construct the <see cref="IsNumber"/> property if it can be parsed as a ulong.
	/// </summary>
	/// <param name="memberID">
	///	The member ID string.
	/// If this is null, whitespace or equal to <see cref="UnknownUlongIdAsString"/> it's considered a special case 'unknown' type.
	/// </param>
	private CrossPlatformMemberID(string memberID)
	{
		// Blank text and "0" collapse to null, so they equal Unknown and print the same way
		// Unknown does.
		if (string.IsNullOrWhiteSpace(memberID) || memberID == UnknownUlongIdAsString) memberID = null; // Treat the Unknown ulong as a string one back to the null string.

		_memberID = memberID;
		// A null, non-numeric or out-of-range string fails to parse and leaves 0, which makes
		// IsNumber false for text ids. "007" parses to 7, but the stored text stays "007".
		if (!ulong.TryParse(memberID, out _memberIDAsUlong)) _memberIDAsUlong = UnknownIdUlong;
	}

	/// <summary>
	/// Constructs a new <see cref="CrossPlatformMemberID"/> from a ulong value.
	/// It will implicitly convert the <see cref="_memberIDAsUlong"/> into the <see cref="_memberID"/> string value. 
	/// </summary>
	/// <param name="memberID">
	///	The member ID value.
	/// If this is 0 it's considered a special case 'unknown' type.
	/// </param>
	private CrossPlatformMemberID(ulong memberID)
	{
		// Zero keeps a null string, so Unknown.ToString() returns null, not "0".
		_memberID = memberID == UnknownIdUlong ? null : memberID.ToString();
		_memberIDAsUlong = memberID;
	}

	public override string ToString() => _memberID;
	
	#region CompareTo and Equals

	public int CompareTo(CrossPlatformMemberID other)
	{
		// Two numbers compare by value, so 9 sorts before 10, while ordinal text would put "10"
		// first. Mixed or text ids compare ordinally, and Unknown's null sorts before any text.
		if (IsNumber && other.IsNumber) return _memberIDAsUlong.CompareTo(other._memberIDAsUlong);
		return string.Compare(_memberID, other._memberID, StringComparison.Ordinal);
	}

	/// <summary>
	/// The hash comes only from the stored text, and Unknown falls back to the hash of 0.
	/// </summary>
	public override int GetHashCode() => _memberID?.GetHashCode() ?? UnknownIdUlong.GetHashCode();

	public bool Equals(CrossPlatformMemberID other) => this == other;

	public override bool Equals(object obj) => base.Equals(obj);

	#endregion

	#region Operator Overrides

	#region CrossPlatformMemberID Operators

	public static bool operator ==(CrossPlatformMemberID lhs, CrossPlatformMemberID rhs)
	{
		// Numbers match by value, so "007" equals 7. Otherwise the stored text decides, and
		// Unknown never equals a text id.
		if (lhs.IsNumber && rhs.IsNumber) return lhs._memberIDAsUlong == rhs._memberIDAsUlong;
		return lhs._memberID == rhs._memberID;
	}

	public static bool operator !=(CrossPlatformMemberID lhs, CrossPlatformMemberID rhs) => !(lhs == rhs);

	#endregion

	#region String Operators

	public static implicit operator CrossPlatformMemberID(string memberID) =>
		// Will still complicitly convert from the LocalUser.ProductUserID, think this is ok. since the result is the same either way.
		// With some non null checking to enforce the Unknown IDs.
		string.IsNullOrWhiteSpace(memberID) || memberID == UnknownUlongIdAsString ? Unknown : new CrossPlatformMemberID(memberID);
	public static implicit operator string(CrossPlatformMemberID memberID) => memberID._memberID;

	/// <summary>
	/// This compares the stored text only, so Unknown == null is true and Unknown == "0" is false.
	/// </summary>
	public static bool operator ==(CrossPlatformMemberID lhs, string rhs) => lhs._memberID == rhs;
	public static bool operator !=(CrossPlatformMemberID lhs, string rhs) => !(lhs == rhs);

	public static bool operator ==(string lhs, CrossPlatformMemberID rhs) => lhs == rhs._memberID;
	public static bool operator !=(string lhs, CrossPlatformMemberID rhs) => !(lhs == rhs);

	#endregion

	#region ushort Operators

	public static implicit operator CrossPlatformMemberID(ushort memberID) => new CrossPlatformMemberID((ulong)memberID);
	public static implicit operator ushort(CrossPlatformMemberID memberID)
	{
		// Text ids throw here. Unknown counts as a number, so it casts to 0.
		if (!memberID.IsNumber) throw new NotSupportedException("Only a number id can be cast to a ushort!");
		// The cast keeps only the low 16 bits, so 65537 becomes 1.
		return (ushort)memberID._memberIDAsUlong;
	}

	// NOTE: they takeCrossPlatformMemberID typed params for ==, != so the comparison takes into account the IsNumber property before doing a conversion.
	
	public static bool operator ==(CrossPlatformMemberID lhs, ushort rhs) => lhs._memberIDAsUlong == rhs && lhs.IsNumber;
	public static bool operator !=(CrossPlatformMemberID lhs, ushort rhs) => !(lhs == rhs);

	public static bool operator ==(ushort lhs, CrossPlatformMemberID rhs) => rhs._memberIDAsUlong == lhs && rhs.IsNumber;
	public static bool operator !=(ushort lhs, CrossPlatformMemberID rhs) => !(lhs == rhs);

	#endregion

	#region uint Operators

	public static implicit operator CrossPlatformMemberID(uint memberID) => new CrossPlatformMemberID((ulong)memberID);
	public static implicit operator uint(CrossPlatformMemberID memberID)
	{
		if (!memberID.IsNumber) throw new NotSupportedException("Only a number id can be cast to a uint!");
		return (uint)memberID._memberIDAsUlong;
	}

	/// <summary>
	/// IsNumber is required because text ids also hold 0. "abc" == 0u is false, while Unknown == 0u
	/// is true.
	/// </summary>
	public static bool operator ==(CrossPlatformMemberID lhs, uint rhs) => lhs._memberIDAsUlong == rhs && lhs.IsNumber;
	public static bool operator !=(CrossPlatformMemberID lhs, uint rhs) => !(lhs == rhs);

	public static bool operator ==(uint lhs, CrossPlatformMemberID rhs) => rhs._memberIDAsUlong == lhs && rhs.IsNumber;
	public static bool operator !=(uint lhs, CrossPlatformMemberID rhs) => !(lhs == rhs);

	#endregion

	#region ulong Operators

	public static implicit operator CrossPlatformMemberID(ulong memberID) => new CrossPlatformMemberID(memberID);
	public static implicit operator ulong(CrossPlatformMemberID memberID)
	{
		if (!memberID.IsNumber) throw new NotSupportedException("Only a number id can be cast to a ulong!");
		return memberID._memberIDAsUlong;
	}

	public static bool operator ==(CrossPlatformMemberID lhs, ulong rhs) => lhs._memberIDAsUlong == rhs && lhs.IsNumber;
	public static bool operator !=(CrossPlatformMemberID lhs, ulong rhs) => !(lhs == rhs);

	public static bool operator ==(ulong lhs, CrossPlatformMemberID rhs) => rhs._memberIDAsUlong == lhs && rhs.IsNumber;
	public static bool operator !=(ulong lhs, CrossPlatformMemberID rhs) => !(lhs == rhs);

	#endregion

	#region UTF8String Operators

	/// <summary>
	/// This goes through the string conversion, so blank or "0" text becomes Unknown here too.
	/// </summary>
	public static implicit operator CrossPlatformMemberID(Utf8String memberID) => (CrossPlatformMemberID)(memberID.ToString());
	public static implicit operator Utf8String(CrossPlatformMemberID memberID) => memberID._memberID;

	#endregion

	#endregion
}
