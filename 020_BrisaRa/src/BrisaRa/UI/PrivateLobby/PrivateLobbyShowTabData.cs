namespace BrisaRa.UI.PrivateLobby
{
    /// <summary>
    /// One show tab of the private lobby screen, taken from the CMS tab data; the tabs are listed by Order.
    /// </summary>
    public class PrivateLobbyShowTabData
    {
        public string Id;
        public string Name;
        public int Order;
        public bool IsFavourite;
        public bool IsFraggle;
    }
}
