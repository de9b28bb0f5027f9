/*
 * Wraps an Epic Online Services ProductUserId as a lobby member identity and captures its string
 * form once, at construction. Ordering, equality and ToString all use that captured identifier. As
 * a result, two separate instances built from the same user compare equal.
 */
using System;
using Epic.OnlineServices;

public class EOSLobbyMemberId : IComparable<EOSLobbyMemberId>, IEquatable<EOSLobbyMemberId>
{
	public readonly ProductUserId ProductUserId;

	public readonly CrossPlatformMemberID CrossPlatformMemberId;

	public EOSLobbyMemberId(ProductUserId productUserId)
	{
		ProductUserId = productUserId;
		Utf8String utf8String;
		// The id is converted to text only here, and every later comparison reads this cached
		// value instead of the ProductUserId.
		ProductUserId.ToString(out utf8String);
		CrossPlatformMemberId = utf8String;
	}

	public bool IsValid()
	{
		// A null id counts as invalid instead of throwing.
		ProductUserId productUserId = ProductUserId;
		if (productUserId == null)
		{
			return false;
		}
		return productUserId.IsValid();
	}

	public override string ToString()
	{
		return CrossPlatformMemberId;
	}

	public int CompareTo(EOSLobbyMemberId other)
	{
		// Ordinal comparison orders by raw character codes, so the result does not depend on
		// culture.
		return string.Compare(CrossPlatformMemberId, other.CrossPlatformMemberId, StringComparison.Ordinal);
	}

	public bool Equals(EOSLobbyMemberId other)
	{
		if ((object)other == null)
		{
			return false;
		}
		if ((object)this == (object)other)
		{
			return true;
		}
		return this.CrossPlatformMemberId == other.CrossPlatformMemberId;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		EOSLobbyMemberId other = obj as EOSLobbyMemberId;
		if ((object)other == null)
		{
			return false;
		}
		return other.CrossPlatformMemberId == this.CrossPlatformMemberId;
	}

	public static bool operator ==(EOSLobbyMemberId lhs, EOSLobbyMemberId rhs)
	{
		// Two nulls are equal, and a null left side never equals a non-null right side.
		if ((object)lhs == null)
		{
			return (object)rhs == null;
		}
		return lhs.Equals(rhs);
	}

	public static bool operator !=(EOSLobbyMemberId lhs, EOSLobbyMemberId rhs)
	{
		return !(lhs == rhs);
	}
}
