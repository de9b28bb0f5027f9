using Rennelor.Tools.MVVM;

/// <summary>
/// Shows an amount of one currency (a price or a bundle's contents), set from a CurrencyPanelData.
/// </summary>
public class CurrencyPanelViewModel : ViewModel
{
    public class CurrencyPanelData
    {
        public string CurrencyId;
        public string Amount;

        public CurrencyPanelData(string currencyId, string amount)
        {
            CurrencyId = currencyId;
            Amount = amount;
        }
    }

    public string CurrencyId { get; private set; }
    public string Amount { get; private set; }

    /// <summary>
    /// Anything other than CurrencyPanelData is ignored and keeps the old values.
    /// </summary>
    public override void SetData(object data)
    {
        if (data is CurrencyPanelData panelData)
        {
            CurrencyId = panelData.CurrencyId;
            Amount = panelData.Amount;
            this.RaisePropertyChanged(nameof(CurrencyId));
            this.RaisePropertyChanged(nameof(Amount));
        }
    }
}
