// Stand-in for Epic Online Services' common types: result codes, ids, strings.
using System;

namespace Epic.OnlineServices
{
    public enum Result
    {
        Success = 0,
        /// <summary>
        /// These codes are numbered one after another from Success = 0. The Epic Online Services
        /// SDK has many more codes and gives these ones other numbers, so only compare them by
        /// name.
        /// </summary>
        NoConnection,
        InvalidUser,
        AlreadyPending,
        InvalidParameters,
        Canceled,
        NotFound,
        OperationWillRetry,
        NoChange,
        TimedOut,
        AuthExchangeCodeNotFound,
        AuthOriginatingExchangeCodeSessionExpired,
        AuthNoRealId,
        LobbyTooManyPlayers,
        ServerError,
        UnexpectedError,
    }

    public static class Common
    {
        /// <summary>A result that will not be retried by the services.</summary>
        public static bool IsOperationComplete(this Result result) => result != Result.OperationWillRetry;
    }

    /// <summary>A string the services hand over as UTF-8.</summary>
    public sealed class Utf8String : IEquatable<Utf8String>
    {
        private readonly string _value;

        public Utf8String(string value) { _value = value; }

        public int Length => _value?.Length ?? 0;

        public static implicit operator Utf8String(string value) => value == null ? null : new Utf8String(value);
        public static implicit operator string(Utf8String value) => value?._value;

        public bool Equals(Utf8String other) => other is not null && _value == other._value;
        public override bool Equals(object obj) => obj is Utf8String u ? Equals(u) : obj is string s && s == _value;
        public override int GetHashCode() => _value?.GetHashCode() ?? 0;
        public static bool operator ==(Utf8String a, Utf8String b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(Utf8String a, Utf8String b) => !(a == b);
        public override string ToString() => _value;
    }

    /// <summary>A reference the services hand out; ids compare by their string form.</summary>
    public abstract class Handle : IEquatable<Handle>
    {
        protected readonly string Value;

        protected Handle(string value) { Value = value; }

        public bool IsValid() => !string.IsNullOrEmpty(Value);

        public bool Equals(Handle other) => other is not null && other.GetType() == GetType() && other.Value == Value;
        public override bool Equals(object obj) => obj is Handle h && Equals(h);
        public override int GetHashCode() => Value?.GetHashCode() ?? 0;
        public static bool operator ==(Handle a, Handle b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(Handle a, Handle b) => !(a == b);
        public override string ToString() => Value;
    }

    /// <summary>The id of a player across platforms (the Connect service's id).</summary>
    public sealed class ProductUserId : Handle
    {
        public ProductUserId(string value) : base(value) { }

        public static ProductUserId FromString(Utf8String value) => value == null ? null : new ProductUserId(value);

        public Result ToString(out Utf8String outBuffer)
        {
            outBuffer = Value;
            return IsValid() ? Result.Success : Result.InvalidParameters;
        }
    }

    /// <summary>The id of an Epic account (the Auth service's id).</summary>
    public sealed partial class EpicAccountId : Handle
    {
        public EpicAccountId(string value) : base(value) { }

        public static EpicAccountId FromString(Utf8String value) => value == null ? null : new EpicAccountId(value);

        public Result ToString(out Utf8String outBuffer)
        {
            outBuffer = Value;
            return IsValid() ? Result.Success : Result.InvalidParameters;
        }
    }

    public sealed class ContinuanceToken : Handle
    {
        public ContinuanceToken(string value) : base(value) { }
    }

    public enum LoginStatus
    {
        NotLoggedIn,
        UsingLocalProfile,
        LoggedIn,
    }

    public enum ExternalAccountType
    {
        Epic,
        Psn,
        Xbl,
    }

    public enum ExternalCredentialType
    {
        Epic,
    }

}
