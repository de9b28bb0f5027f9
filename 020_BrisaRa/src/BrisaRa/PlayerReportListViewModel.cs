using BrisaRa.UI.Core;

namespace BrisaRa
{
    /// <summary>
    /// Popup listing the players that can be reported; opened by ReportManager and the victory
    /// screen with the players as PlayerReportListData[].
    /// </summary>
    public class PlayerReportListViewModel : ScreenViewModel
    {
    }
}
