using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
	/// <summary>
	/// Static and readonly: one type table shared by every instance.
	/// </summary>
	private static readonly Dictionary<Type, int> knownTypes;

	/// <summary>
	/// Empty: the shared static table needs no per-instance setup.
	/// </summary>
	public ClientGeneratedProtoSerializer()
	{
	}
}
