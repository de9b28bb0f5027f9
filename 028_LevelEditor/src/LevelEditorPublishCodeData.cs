/// <summary>
/// All the information necessary to check if a Level Designer is ready to publish.
/// </summary>
public struct LevelEditorPublishCodeData
{
    /// <summary>
    /// IsComplete says whether the publish criteria are met.
    /// </summary>
    public string LevelCode;
    public bool IsComplete;
}
