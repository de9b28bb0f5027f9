using Events;
using Rennelor.Tools.MVVM;

namespace BrisaRa.ShowSelector
{
    /// <summary>
    /// A show's tile in a row of the show selector's shows tab; confirming it raises ShowConfirmedEvent
    /// with its show.
    /// </summary>
    public class ShowSelectorShowTileViewModel : ViewModel
    {
        public ShowData Show { get; private set; }

        public override void SetData(object data)
        {
            if (data is ShowData show)
            {
                Show = show;
            }
        }

        public void ConfirmShow()
        {
            Broadcaster.Instance.Broadcast(new ShowConfirmedEvent { confirmedShow = Show });
        }
    }
}
