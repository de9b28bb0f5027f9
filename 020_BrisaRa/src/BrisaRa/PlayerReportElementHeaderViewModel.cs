/*
 * Holds the text for a player report element header, set through Init and passed along with its
 * change notification so bound views update.
 */
using Rennelor.Tools.MVVM;

namespace BrisaRa
{
    public class PlayerReportElementHeaderViewModel : ViewModel
    {
        private string _headerText = null;

        /// <summary>
        /// The text to display in the header.
        /// </summary>
        public string HeaderText
        {
            get
            {
                return _headerText;
            }

            private set
            {
                _headerText = value; 
                RaisePropertyChanged(nameof(HeaderText), _headerText);
            }
        }

        public void Init(string text)
        {
            HeaderText = text;
        }
    }
}
