/*
 * Publish popup contents: level image, name, description, and flags for completion and thumbnail
 * upload.
 */
using UnityEngine;

public struct LevelEditorPublishPopupData
{
    public Texture LevelImage;
    public string LevelName;
    public string LevelDescription;
    public bool ShouldCompleteLevel;
    public bool ShouldAskThumbnailUpload;
    public bool ShouldUploadThumbnailDirectly;
}
