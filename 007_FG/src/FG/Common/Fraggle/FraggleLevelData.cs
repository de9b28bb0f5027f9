/*
 * Pairs a level's LevelInfoDto with its optional CMS DlcLevelsSchema. CreatePlaceholderData builds
 * one from both types' own placeholder factories.
 */
using FG.Common;
using FG.Common.CMS;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.Fraggle
{
public class FraggleLevelData
{
    public LevelInfoDto LevelInfoDto { get; private set; }
    public DlcLevelsSchema LevelCMSData { get; private set; }

    /// <summary>
    /// levelCMSData may be omitted and then stays null. Both properties can only be set here.
    /// </summary>
    public FraggleLevelData(LevelInfoDto levelInfoDto, DlcLevelsSchema levelCMSData = null)
    {
        LevelInfoDto = levelInfoDto;
        LevelCMSData = levelCMSData;
    }

    public static FraggleLevelData CreatePlaceholderData()
    {
        return new FraggleLevelData(LevelInfoDto.CreatePlaceholderData(), DlcLevelsSchema.CreatePlaceholderData());
    }
}
}
