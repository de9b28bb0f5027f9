using UnityEngine;

/// <summary>
/// The navigation screen's data; the manager changes fields of the same instance and pushes it again.
/// </summary>
public class LevelEditorNavScreenData
{
    public string PlayModeText;
    public ObjectInfoData ObjectInfoData;
    public LevelEditorResourceBarData ResourceBarData;
    public LevelEditorCheckListData CheckListData;
    public AdvancedOptionsMenuConfig AdvancedOptionsData;
    public ReticleType RetType;
    public Color RetColor;

    public LevelEditorNavScreenData(string playModeText, ObjectInfoData objectInfoData, LevelEditorResourceBarData resourceBarData, LevelEditorCheckListData checkListData, AdvancedOptionsMenuConfig advancedOptionsData, ReticleType retType, Color retColor)
    {
        PlayModeText = playModeText;
        ObjectInfoData = objectInfoData;
        ResourceBarData = resourceBarData;
        CheckListData = checkListData;
        AdvancedOptionsData = advancedOptionsData;
        RetType = retType;
        RetColor = retColor;
    }
}
