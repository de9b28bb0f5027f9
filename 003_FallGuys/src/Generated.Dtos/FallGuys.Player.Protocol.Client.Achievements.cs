// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Player.Protocol.Client.Achievements
{
    /// <summary>
    /// CompletedAt is nullable, so an incomplete achievement can leave it out entirely. Progress is
    /// a plain int, so 0 is omitted and reads back as 0.
    /// </summary>
    [ProtoContract]
    public class AchievementDto
    {
        [ProtoMember(1)]
        public string Id { get; set; }

        [ProtoMember(2)]
        public string AchievementId { get; set; }

        [ProtoMember(3)]
        public DateTime? CompletedAt { get; set; }

        [ProtoMember(4)]
        public int Progress { get; set; }
    }

    /// <summary>
    /// Pairs an achievement id with an amount to add. Nothing in the type limits the sign of
    /// Increment or stops the same id appearing twice in the enclosing list.
    /// </summary>
    [ProtoContract]
    public class AchievementProgressDto
    {
        [ProtoMember(1)]
        public string AchievementId { get; set; }

        [ProtoMember(2)]
        public int Increment { get; set; }
    }

    /// <summary>
    /// The Id at tag 1 sits beside the completed achievements at tag 2; the list getter never
    /// returns null.
    /// </summary>
    [ProtoContract]
    public class AchievementsCompletedNotificationDto
    {
        [ProtoMember(1)]
        public string Id { get; set; }

        private List<global::FallGuys.Player.Protocol.Client.Achievements.AchievementDto> _achievements;
        [ProtoMember(2)]
        public List<global::FallGuys.Player.Protocol.Client.Achievements.AchievementDto> Achievements { get => _achievements ?? (_achievements = new List<global::FallGuys.Player.Protocol.Client.Achievements.AchievementDto>()); set => _achievements = value; }
    }

    /// <summary>
    /// The same AchievementDto list as in the completion notification, but at tag 1 because this
    /// type has no Id.
    /// </summary>
    [ProtoContract]
    public class AchievementsDto
    {
        private List<global::FallGuys.Player.Protocol.Client.Achievements.AchievementDto> _achievements;
        [ProtoMember(1)]
        public List<global::FallGuys.Player.Protocol.Client.Achievements.AchievementDto> Achievements { get => _achievements ?? (_achievements = new List<global::FallGuys.Player.Protocol.Client.Achievements.AchievementDto>()); set => _achievements = value; }
    }

    /// <summary>
    /// Has no members, so it serializes to zero bytes; the same holds for
    /// GetCompletedAchievementsQuery.
    /// </summary>
    [ProtoContract]
    public class GetAchievementsQuery
    {
    }

    [ProtoContract]
    public class GetCompletedAchievementsQuery
    {
    }

    [ProtoContract]
    public class TrackAchievementsProgressionCommand
    {
        private List<global::FallGuys.Player.Protocol.Client.Achievements.AchievementProgressDto> _achievementProgressList;
        /// <summary>
        /// A repeated field, so order is kept and duplicate entries survive the round trip. Reading
        /// never returns null.
        /// </summary>
        [ProtoMember(1)]
        public List<global::FallGuys.Player.Protocol.Client.Achievements.AchievementProgressDto> AchievementProgressList { get => _achievementProgressList ?? (_achievementProgressList = new List<global::FallGuys.Player.Protocol.Client.Achievements.AchievementProgressDto>()); set => _achievementProgressList = value; }
    }
}
