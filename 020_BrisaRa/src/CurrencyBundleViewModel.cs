/*
 * Turns a CurrencyBundleData record into bindable display values for one store bundle. SetData
 * stores the record and then raises a change notification for each derived property, so bound
 * views read the new record only after SetData has run. Most getters read the record without a
 * null check, so the record must be set before they are read. The title joins the localised
 * currency name with the localised bundle word. The currency panel receives a new
 * CurrencyPanelData built from the currency code and the culture-formatted amount.
 */
using BrisaRa;
using Localisation;
using MIVAREX.Utility;
using Rennelor.Tools.MVVM;

public class CurrencyBundleViewModel : ViewModel
{
    /// <summary>
    /// These are keys looked up in the bundle's LocalisedStrings, and they differ from the short
    /// codes compared in the Is...Currency properties.
    /// </summary>
    private const string KudosCurrencyID = "currency_kudos";
    private const string CrownsCurrencyID = "currency_crowns";
    private const string GemsCurrencyID = "hard_currency_gems";
    private const string BundleID = "generic_bundle";

    private CurrencyPanelViewModel.CurrencyPanelData _currencyPanelData;
    private CurrencyBundleData _currencyBundleData;

    /// <summary>
    /// For a gems bundle this gives the gems string, a space, then the bundle string. An
    /// unrecognised currency code leaves a leading space before the bundle string.
    /// </summary>
    public string TittleText => GetCurrencyLocalisedText() + " " + _currencyBundleData.LocalisedStrings.GetString(BundleID);
    public string Price => _currencyBundleData.Price;
    /// <summary>
    /// Bonus is a whole percent: a Bonus of 20 makes IsBonusActive true and Bonus read "+20%". Zero
    /// or a negative value turns the bonus display off.
    /// </summary>
    public bool IsBonusActive => _currencyBundleData.Bonus > 0;
    public string Bonus => "+" + _currencyBundleData.Bonus.ToString() + "%";
    public string ImageId => _currencyBundleData.ImageId;
    /// <summary>
    /// Only these three checks guard against a missing record, and they match the lowercase codes
    /// exactly.
    /// </summary>
    public bool IsKudosCurrency => _currencyBundleData != null && _currencyBundleData.Currency == "kudos";
    public bool IsCrownsCurrency => _currencyBundleData != null && _currencyBundleData.Currency == "crowns";
    public bool IsGemsCurrency => _currencyBundleData != null && _currencyBundleData.Currency == "gems";

    public CurrencyPanelViewModel.CurrencyPanelData CurrencyPanelData
    {
        get
        {
            return _currencyPanelData;
        }

        set
        {
            // A value equal by == returns early, so no redundant change event is raised.
            if (_currencyPanelData == value)
            {
                return;
            }

            _currencyPanelData = value;
            RaisePropertyChanged(nameof(CurrencyPanelData), null, false);
        }
    }

    public override void SetData(object data)
    {
        base.SetData(data);

        // Data of any other type goes only to the base class and leaves the current record and
        // properties unchanged.
        if (data is CurrencyBundleData newData)
        {
            _currencyBundleData = newData;
            RefreshAllProperties();
        }
    }

    private void RefreshAllProperties()
    {
        RaisePropertyChanged(nameof(TittleText), null, false);
        RaisePropertyChanged(nameof(Price), null, false);
        RaisePropertyChanged(nameof(IsBonusActive), null, false);
        RaisePropertyChanged(nameof(Bonus), null, false);
        RaisePropertyChanged(nameof(ImageId), null, false);

        // The panel data is replaced through the property, which raises CurrencyPanelData changed
        // so bound views update.
        CurrencyPanelData = new CurrencyPanelViewModel.CurrencyPanelData(_currencyBundleData.Currency, LocalisationUtils.ToLocalizedCultureString(_currencyBundleData.AmountOfCurrency));
    }

    /// <summary>
    /// Tests the three currencies in order. An unknown code returns an empty string rather than
    /// null.
    /// </summary>
    private string GetCurrencyLocalisedText()
    {
        string localisedcurrency = string.Empty;

        if (IsKudosCurrency)
        {
            localisedcurrency = _currencyBundleData.LocalisedStrings.GetString(KudosCurrencyID);
        }
        else if (IsCrownsCurrency)
        {
            localisedcurrency = _currencyBundleData.LocalisedStrings.GetString(CrownsCurrencyID);
        }
        else if (IsGemsCurrency)
        {
            localisedcurrency = _currencyBundleData.LocalisedStrings.GetString(GemsCurrencyID);
        }

        return localisedcurrency;
    }

    public class CurrencyBundleData
    {
        public string Currency;
        public int AmountOfCurrency;
        public string Price;
        public int Bonus;
        public string ImageId;
        public LocalisedStrings LocalisedStrings;
    }
}
