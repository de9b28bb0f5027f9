using BrisaRa.UI.Core;
using MIVAREX.Utility;

/// <summary>
/// Popup asking to publish the tested level; its screen data is a LevelEditorPublishPopupData.
/// Confirming raises LevelEditorConfirmPublishEvent (with the thumbnail choice), cancelling raises
/// LevelEditorCancelPublishEvent; the editor manager hides the popup.
/// </summary>
public class LevelEditorPublishPopupViewModel : ScreenViewModel
{
    public LevelEditorPublishPopupData Data { get; private set; }
    public bool UploadThumbnail { get; private set; }

    public override void SetData(object data)
    {
        if (!(data is LevelEditorPublishPopupData popupData))
        {
            GDbg.DebugLogError("LevelEditorPublishPopupViewModel data was not LevelEditorPublishPopupData");
            return;
        }

        Data = popupData;
        UploadThumbnail = popupData.ShouldUploadThumbnailDirectly;
        RaiseAllPropertiesChanged();
    }

    public void SetUploadThumbnail(bool upload)
    {
        UploadThumbnail = Data.ShouldAskThumbnailUpload && upload || Data.ShouldUploadThumbnailDirectly;
        RaisePropertyChanged(nameof(UploadThumbnail), UploadThumbnail);
    }

    public void Confirm()
    {
        Events.Broadcaster.Instance.Broadcast(new LevelEditorConfirmPublishEvent(UploadThumbnail));
    }

    public void Cancel()
    {
        Events.Broadcaster.Instance.Broadcast(new LevelEditorCancelPublishEvent());
    }
}
