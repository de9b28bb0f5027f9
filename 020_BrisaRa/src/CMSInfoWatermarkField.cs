/*
 * Builds a dynamic watermark line naming the content branch and content version that were parsed.
 * Start subscribes to the parsed-content event, and OnDestroy deregisters that same handle. Each
 * event rewrites StringValue from three inputs: the event's URL, an optional branch override
 * stored in player prefs, and the content version.
 */
using System;
using FG.Common.CMS;
using BrisaRa;
using Events;

public class CMSInfoWatermarkField: BaseBuildWatermarkField
{
    private EventSystem.Handle? _cmsParsedHandle = null;
    public override BuildWatermarkText.ValueType ValueType => BuildWatermarkText.ValueType.Dynamic;

    /// <summary>
    /// No initial text is supplied, so StringValue is set only by OnUpdateCmsInfo.
    /// </summary>
    protected override string GetInitialStringValue() => null;
    
    private void Start()
    {
        if (ValueType == BuildWatermarkText.ValueType.Dynamic) {
            _cmsParsedHandle = Broadcaster.Instance.Register<CMSDataParsedEvent>(OnUpdateCmsInfo);
        }
    }
    
    private void OnDestroy()
    {
        if (ValueType == BuildWatermarkText.ValueType.Dynamic) {
            Broadcaster.Instance.Deregister(_cmsParsedHandle);
        }
    }

    void OnUpdateCmsInfo(CMSDataParsedEvent cmsDataParsedEvent) {
        string cms;

        if (cmsDataParsedEvent.CMSParsedURL.IsNullOrEmpty()) {
            cms = "Cached";
        }
        else {
            cms = cmsDataParsedEvent.CMSParsedURL;

            // content URL has the form .../fallguys/<branch>/...
            const string FireballMarker = "fallguys/";
            // Takes the path segment after the marker: ".../fallguys/live/data.json" first becomes
            // "live/data.json", then "live". Without the marker, the whole URL is shown.
            int index = cms.IndexOf(FireballMarker);
            if (index >= 0) {
                cms = cms.Substring(index + FireballMarker.Length);
                cms = cms.Substring(0, cms.IndexOf('/'));
            }
        }

        var cmsBranchOverride = PlayerPrefsWrapper.GetString("ContentBranchOverride", null); 
        if (!string.IsNullOrWhiteSpace(cmsBranchOverride))
        {
            // A non-blank override replaces the URL-derived branch entirely.
            cms = $"<b>*{cmsBranchOverride}*</b> (override)";
        }

        var version = cmsDataParsedEvent.CMSData.ContentVersion;
        // Keeps only the first 8 characters; a 40-character version shows just its first 8.
        if (version.Length > 8) {
            version = version.Substring(0, 8);
        }

        StringValue.Value = "CMS: " + cms + " (" + version + ")";
    }
}
