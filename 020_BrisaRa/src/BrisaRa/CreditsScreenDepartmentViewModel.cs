/*
 * Builds the display data for one credits department from CMS credit strings. `InitWithCMSData`
 * switches to CMS mode, stores the department id, subscribes to `CMSDataParsedEvent` and builds at
 * once. Each later parsed event rebuilds the data with the same id. A build resets the data to
 * empty strings, fills the roles and names columns one line per person, and shows the
 * extra-strings object only when extra text exists. `OnDestroy` drops the subscription.
 */
using Events;
using System.Text;
using FG.Common.CMS;
using TMPro;
using UnityEngine;

namespace BrisaRa
{
    public class CreditsScreenDepartmentViewModel : Rennelor.Tools.MVVM.ViewModel
    {
        [SerializeField] private bool _populateViaCMS = false;
        [SerializeField] private string _departmentItemID; 
        [SerializeField] private bool _debugMissingStringsInEditor = false;
        [SerializeField] private GameObject _extraStringsGameObejct;
        
        private CreditsDepartmentData _departmentData;
        private CMSCreditsStringsSchema _departmentItem;
        private StringBuilder _departmentRolesStringBuilder = new StringBuilder();
        private StringBuilder _departmentPeopleNamesStringBuilder = new StringBuilder();
        private string _departmentExtraStrings = string.Empty;
        private Events.EventSystem.Handle? _cmsDataParsedHandle;
        
        /// <summary>
        /// Null when no department name is set, for example on the default struct before any build.
        /// </summary>
        public string DepartmentName => _departmentData.DepartmentName?.ToUpper();
        public string AllRoles => _departmentData.Roles ?? null;
        public string AllPeopleNames => _departmentData.PeopleNames ?? null;
        public string ExtraStrings => _departmentData.ExtraStrings;
        /// <summary>
        /// A null string counts as present only outside CMS mode. A default struct therefore
        /// reports true when `_populateViaCMS` is false and false once CMS mode is on.
        /// </summary>
        public bool  HasPeople => _departmentData.PeopleNames != null ? _departmentData.PeopleNames.Length > 0 : !_populateViaCMS;
        public bool  HasRoles => _departmentData.Roles != null ? _departmentData.Roles.Length > 0 : !_populateViaCMS;
        public bool HasExtraStrings => _departmentData.ExtraStrings != null ? _departmentData.ExtraStrings.Length > 0 : !_populateViaCMS;
        /// <summary>
        /// Justified text is top-aligned; otherwise the text is centred.
        /// </summary>
        public TextAlignmentOptions ExtraStringsAlignment => _departmentData.JustifyExtraStrings ? TextAlignmentOptions.TopJustified : TextAlignmentOptions.Center;

        protected override void OnDestroy()
        {
            base.OnDestroy();
            
            // The handle is set only by `InitWithCMSData`, so instances never initialised from CMS
            // have nothing to deregister.
            if(_cmsDataParsedHandle != null)
                Broadcaster.Instance.Deregister(_cmsDataParsedHandle);
        }

        public void InitWithCMSData(string departmentID)
        {
            _populateViaCMS = true;
            _departmentItemID = departmentID;
            _cmsDataParsedHandle = Broadcaster.Instance.Register<CMSDataParsedEvent>(OnCMSDataParsed);
            GetCreditsDataFromCMS();
        }
        
        private void GetCreditsDataFromCMS()
        {
            // With no id, nothing is reset or built, and the extra-strings object keeps its
            // current state.
            if (string.IsNullOrEmpty(_departmentItemID))
                return;
            
            // Resetting first means an id missing from CMS leaves empty strings rather than the
            // previous build's text, so each Has property becomes false.
            _departmentData = new CreditsDepartmentData(string.Empty, string.Empty, string.Empty, string.Empty, false);
            _departmentRolesStringBuilder.Clear();
            _departmentPeopleNamesStringBuilder.Clear();

            // The `out` writes straight into `_departmentItem`, which keeps the last item found.
            if (CMSLoader.Instance.CMSData.CreditsStrings.TryGetValue(_departmentItemID, out _departmentItem))
            {
                _departmentData.DepartmentName = _departmentItem.DepartmentName.DepartmentName;
                bool anyRole = false;

                foreach (CreditsString_DepartmentPerson_Item departmentPerson in _departmentItem.DepartmentPeople)
                {
                    // People without a role add an empty roles line, so the roles column keeps
                    // the same lines as the names column.
                    if (departmentPerson.PersonRole.Role != null)
                    {
                        _departmentRolesStringBuilder.AppendLine(departmentPerson.PersonRole.Role);
                        anyRole = true;
                    }
                    else
                    {
                        _departmentRolesStringBuilder.AppendLine();
                    }

                    // Every person adds one name line. For example, two people give "A\nB\n",
                    // matching the two roles lines.
                    _departmentPeopleNamesStringBuilder.AppendLine(departmentPerson.PersonName);
                }

                // A department where nobody has a role keeps an empty roles column, so HasRoles
                // stays false.
                _departmentData.Roles = anyRole ? _departmentRolesStringBuilder.ToString() : string.Empty;
                _departmentData.PeopleNames = _departmentPeopleNamesStringBuilder.ToString();
                _departmentData.ExtraStrings = _departmentItem.ExtraStrings;
                _departmentData.JustifyExtraStrings = _departmentItem.JustifyExtraStrings;
            }
            
            // This also hides the object when the lookup failed, since the reset left
            // `ExtraStrings` empty.
            _extraStringsGameObejct.SetActive(!_departmentData.ExtraStrings.IsNullOrEmpty());
        }
        
        private void OnCMSDataParsed(CMSDataParsedEvent evt) 
        {
            GetCreditsDataFromCMS();
        }        
    }
}
