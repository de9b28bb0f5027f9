/*
 * View model for one section of a show selector. SetData takes a ShowSelectorSection and
 * republishes its show list and title through private setters that raise property-changed
 * notifications. Any other data is ignored, and the previous values stay. RowInputHandler exposes
 * the serialized row input handler to outside code.
 */
using System.Collections.Generic;
using Rennelor.Tools.MVVM;
using BrisaRa;
using BrisaRa.UI;

public class ShowSelectorSectionViewModel : ViewModel
{
    [UnityEngine.SerializeField]
    private MultiRowMenuInputHandlerRow _rowInputHandler;
    public MultiRowMenuInputHandlerRow RowInputHandler => _rowInputHandler;

    private List<ShowData> _shows = default;
    public List<ShowData> Shows
    {
        get { return _shows; }
        private set
        {
            _shows = value;
            // The section's list object is passed through as-is, so this view model and the
            // section share the same list.
            RaisePropertyChanged(nameof(Shows), value);
        }
    }

    private string _sectionTitle = default;
    public string SectionTitle
    {
        get { return _sectionTitle; }
        private set
        {
            _sectionTitle = value;
            RaisePropertyChanged(nameof(SectionTitle), value);
        }
    }

    public override void SetData(object data)
    {
        // Shows is set before SectionTitle, so listeners are notified in that order.
        if (data is ShowSelectorSection section)
        {
            Shows = section.Shows;
            SectionTitle = section.SectionTitle;
        }
    }
}
