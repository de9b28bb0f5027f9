namespace FG.Common.CMS
{
    /// <summary>
    /// Sent after downloading, unzipping, reading the json into a class
    /// </summary>
    public struct CMSDataParsedEvent : Events.IEvent
    {
        public FallGuysCMSData CMSData { get; private set; }
        public string CMSParsedURL { get; private set; }

        public CMSDataParsedEvent(FallGuysCMSData cmsData, string cmsParsedURL)
        {
            CMSData = cmsData;
            CMSParsedURL = cmsParsedURL;
        }
    }
}
