// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Catapult.Services.Login.Protocol.Client.Responses.Admin
{
    [ProtoContract]
    public class AdminMigrateDeviceIdsResponse
    {
    }

    [ProtoContract]
    public class AdminRemoveIdentityResponse
    {
    }
}
