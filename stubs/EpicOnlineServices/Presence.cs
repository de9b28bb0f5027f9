// Stand-in for Epic Online Services' Presence service: holds each account's status and data records.
using System.Collections.Generic;

namespace Epic.OnlineServices.Presence
{
    public enum Status
    {
        Offline,
        Online,
        Away,
        ExtendedAway,
        DoNotDisturb,
    }

    public struct DataRecord
    {
        public Utf8String Key { get; set; }
        public Utf8String Value { get; set; }
    }

    public struct Info
    {
        public Status Status { get; set; }
        public EpicAccountId UserId { get; set; }
        public DataRecord[] Records { get; set; }
    }

    public struct QueryPresenceOptions
    {
        public EpicAccountId LocalUserId { get; set; }
        public EpicAccountId TargetUserId { get; set; }
    }

    public struct QueryPresenceCallbackInfo
    {
        public Result ResultCode { get; set; }
        public object ClientData { get; set; }
        public EpicAccountId LocalUserId { get; set; }
        public EpicAccountId TargetUserId { get; set; }
    }

    public struct CopyPresenceOptions
    {
        public EpicAccountId LocalUserId { get; set; }
        public EpicAccountId TargetUserId { get; set; }
    }

    public struct AddNotifyOnPresenceChangedOptions { }

    public struct PresenceChangedCallbackInfo
    {
        public object ClientData { get; set; }
        public EpicAccountId LocalUserId { get; set; }
        public EpicAccountId PresenceUserId { get; set; }
    }

    public struct CreatePresenceModificationOptions
    {
        public EpicAccountId LocalUserId { get; set; }
    }

    public struct PresenceModificationSetDataOptions
    {
        public DataRecord[] Records { get; set; }
    }

    public struct PresenceModificationSetStatusOptions
    {
        public Status Status { get; set; }
    }

    public struct SetPresenceOptions
    {
        public EpicAccountId LocalUserId { get; set; }
        public PresenceModification PresenceModificationHandle { get; set; }
    }

    public struct SetPresenceCallbackInfo
    {
        public Result ResultCode { get; set; }
        public object ClientData { get; set; }
        public EpicAccountId LocalUserId { get; set; }
    }

    public delegate void OnQueryPresenceCompleteCallback(ref QueryPresenceCallbackInfo data);
    public delegate void OnPresenceChangedCallback(ref PresenceChangedCallbackInfo data);
    public delegate void SetPresenceCompleteCallback(ref SetPresenceCallbackInfo data);

    /// <summary>The changes to make to the local user's presence.</summary>
    public sealed class PresenceModification
    {
        internal readonly Dictionary<string, string> Records = new Dictionary<string, string>();
        internal Status? Status;

        public Result SetData(ref PresenceModificationSetDataOptions options)
        {
            if (options.Records == null) return Result.InvalidParameters;
            foreach (DataRecord record in options.Records)
            {
                Records[record.Key] = record.Value;
            }
            return Result.Success;
        }

        public Result SetStatus(ref PresenceModificationSetStatusOptions options)
        {
            Status = options.Status;
            return Result.Success;
        }

        /// <summary>
        /// Release does nothing in this stub, so the handle keeps working afterwards; in the SDK it
        /// frees the handle, which must not be used again.
        /// </summary>
        public void Release() { }
    }

    /// <summary>
    /// Every account is offline with no records until its presence is set (SetPresence for the local
    /// user, SetPresenceOf for a test's own accounts); changes are told to the listeners.
    /// </summary>
    public sealed class PresenceInterface
    {
        private readonly Dictionary<EpicAccountId, (Status Status, Dictionary<string, string> Records)> _presence =
            new Dictionary<EpicAccountId, (Status, Dictionary<string, string>)>();
        private readonly List<(object, OnPresenceChangedCallback)> _listeners = new List<(object, OnPresenceChangedCallback)>();
        private ulong _nextId = 1;

        /// <summary>Stand-in only: sets another account's presence.</summary>
        public void SetPresenceOf(EpicAccountId userId, Status status, Dictionary<string, string> records = null)
        {
            _presence[userId] = (status, records ?? new Dictionary<string, string>());
            // Listeners are called at once and with LocalUserId left null, unlike the SDK, which
            // fills in the local user and calls back only during the platform's tick.
            foreach (var (clientData, callback) in new List<(object, OnPresenceChangedCallback)>(_listeners))
            {
                var info = new PresenceChangedCallbackInfo { ClientData = clientData, PresenceUserId = userId };
                callback?.Invoke(ref info);
            }
        }

        public void QueryPresence(ref QueryPresenceOptions options, object clientData, OnQueryPresenceCompleteCallback completionDelegate)
        {
            var info = new QueryPresenceCallbackInfo { ResultCode = Result.Success, ClientData = clientData, LocalUserId = options.LocalUserId, TargetUserId = options.TargetUserId };
            // The callback runs before QueryPresence returns and always with Success, even for a
            // null or unknown target; the SDK calls back during the platform's tick instead.
            completionDelegate?.Invoke(ref info);
        }

        public Result CopyPresence(ref CopyPresenceOptions options, out Info? outPresence)
        {
            // No prior QueryPresence is needed here: any account set through SetPresence or
            // SetPresenceOf is found, where the SDK copies only presence it has already cached.
            if (options.TargetUserId == null || !_presence.TryGetValue(options.TargetUserId, out var presence))
            {
                outPresence = null;
                return Result.NotFound;
            }
            var records = new List<DataRecord>();
            foreach (var pair in presence.Records)
            {
                records.Add(new DataRecord { Key = pair.Key, Value = pair.Value });
            }
            outPresence = new Info { Status = presence.Status, UserId = options.TargetUserId, Records = records.ToArray() };
            return Result.Success;
        }

        public ulong AddNotifyOnPresenceChanged(ref AddNotifyOnPresenceChangedOptions options, object clientData, OnPresenceChangedCallback notificationHandler)
        {
            _listeners.Add((clientData, notificationHandler));
            return _nextId++;
        }

        public Result CreatePresenceModification(ref CreatePresenceModificationOptions options, out PresenceModification outPresenceModificationHandle)
        {
            outPresenceModificationHandle = options.LocalUserId == null ? null : new PresenceModification();
            return options.LocalUserId == null ? Result.InvalidUser : Result.Success;
        }

        public void SetPresence(ref SetPresenceOptions options, object clientData, SetPresenceCompleteCallback completionDelegate)
        {
            var info = new SetPresenceCallbackInfo { ClientData = clientData, LocalUserId = options.LocalUserId };
            PresenceModification modification = options.PresenceModificationHandle;
            if (options.LocalUserId == null || modification == null)
            {
                info.ResultCode = Result.InvalidParameters;
            }
            else
            {
                _presence.TryGetValue(options.LocalUserId, out var current);
                var records = current.Records ?? new Dictionary<string, string>();
                foreach (var pair in modification.Records) records[pair.Key] = pair.Value;
                _presence[options.LocalUserId] = (modification.Status ?? (current.Records == null ? Status.Online : current.Status), records);
                info.ResultCode = Result.Success;
            }
            completionDelegate?.Invoke(ref info);
        }
    }
}
