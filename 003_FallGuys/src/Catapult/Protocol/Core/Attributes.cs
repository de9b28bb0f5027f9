using System;

namespace Catapult.Protocol
{
    /// <summary>Names a message type and its numeric id on the wire.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum, Inherited = false)]
    public sealed class MessageAttribute : Attribute
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }

    /// <summary>The roles a caller needs to send this message.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class AuthorizeAttribute : Attribute
    {
        public string[] Roles { get; set; }
    }

    public static class RoleNames
    {
        public const string User = "User";
    }
}
