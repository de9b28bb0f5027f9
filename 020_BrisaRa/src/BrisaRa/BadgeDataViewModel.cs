using Rennelor.Tools.MVVM;

namespace BrisaRa
{
    /// <summary>
    /// Shows one round badge: its id, the level's badge art name, its description and whether the
    /// badge is drawn from the level info. Every property is raised again when new data is set.
    /// </summary>
    public class BadgeDataViewModel : ViewModel
    {
        private BadgeData _badgeData;

        public string BadgeId => _badgeData?.BadgeId ?? "";
        public string LevelBadgeName => _badgeData?.LevelBadgeName ?? "";
        public string Description => _badgeData?.Description ?? "";
        public bool UseLevelInfo => _badgeData?.UseLevelInfo ?? true;

        public void SetBadgeData(BadgeData badgeData)
        {
            _badgeData = badgeData;
            RaisePropertyChanged(nameof(BadgeId), BadgeId, true);
            RaisePropertyChanged(nameof(LevelBadgeName), LevelBadgeName, true);
            RaisePropertyChanged(nameof(Description), Description, true);
            RaisePropertyChanged(nameof(UseLevelInfo), UseLevelInfo, true);
        }
    }
}
