/*
 * Part of a sealed protobuf-net TypeModel, given a public parameterless constructor.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
	public ClientGeneratedProtoSerializer()
	{
	}
}
