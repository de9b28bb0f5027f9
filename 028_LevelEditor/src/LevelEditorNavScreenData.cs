using UnityEngine;

/// <summary>
/// The navigation screen's data, a value: the manager changes fields of its copy and pushes it again, and sets the
/// reticle type and colour even before the build navigation screen is first shown.
/// </summary>
public struct LevelEditorNavScreenData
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
