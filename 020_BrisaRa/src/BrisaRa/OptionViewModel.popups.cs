using UnityEngine;

namespace BrisaRa
{
    public abstract partial class OptionViewModel
    {
        // Localisation ids of the "on" and "off" value labels that on/off options show; set on the
        // settings page.
        [SerializeField]
        private string _onLocalisationKey = null;

        [SerializeField]
        private string _offLocalisationKey = null;

        protected string OnLocalisationKey => _onLocalisationKey;
        protected string OffLocalisationKey => _offLocalisationKey;
    }
}
