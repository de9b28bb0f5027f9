/*
 * Shows information about a user-made level. SetData takes a LevelInfoDto and copies its title,
 * creator nickname ID, share code and version into four string properties. Each setter stores the
 * value with a fixed label in front and raises a change for the bound view.
 */
using System;
using BrisaRa.UI.Core;
using Newtonsoft.Json;
using Catapult.Modules.Items.Protocol;
using Rennelor.Tools;
using Rennelor.Tools.MVVM;
using Rennelor.Tools.ParsingUtils;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;
using UnityEngine.Events;
using UnityEngine.Playables;

public class CreatorLevelInfoViewModel : BrisaRa.UI.Core.ScreenViewModel
{
    private string _levelTitle = null;
    private string _creatorAccountID = null;
    private string _levelShareCode = null;
    private string _levelVersion = null;
    
    public string LevelTitle
    {
        get => this._levelTitle;
        set
        {
            // The label is added on write, so the getter returns labelled text. For example,
            // setting "Hill" stores "Title: Hill", and writing the getter's value back would add
            // the label twice.
            this._levelTitle = "Title: " + value;
            this.RaisePropertyChanged();
        }
    }

    public string CreatorAccountID
    {
        get => this._creatorAccountID;
        set
        {
            this._creatorAccountID = "CreatorID: " + value;
            this.RaisePropertyChanged();
        }
    }

    public string LevelShareCode
    {
        get => this._levelShareCode;
        set
        {
            this._levelShareCode = "ShareCode: " + value;
            this.RaisePropertyChanged();
        }
    }

    public string LevelVersion
    {
        get => this._levelVersion;
        set
        {
            this._levelVersion = "Version: " + value;
            this.RaisePropertyChanged();
        }
    }

    public override void SetData(object data)
    {
        base.SetData(data);
        
        // Any other data type leaves all four properties unchanged.
        if (data != null && data is FG.Common.LevelInfoDto UGCData)
        {
            // A null or empty field shows a placeholder instead, giving e.g. "Title: Info data is
            // missing".
            LevelTitle = string.IsNullOrEmpty(UGCData.Title) ? "Info data is missing" : UGCData.Title;
            // Creator is read without a null check, so the DTO must have it set.
            CreatorAccountID = string.IsNullOrEmpty(UGCData.Creator.NicknameId) ? "Info data is missing" : UGCData.Creator.NicknameId;
            LevelShareCode = string.IsNullOrEmpty(UGCData.ShareCode) ? "Info data is missing" : UGCData.ShareCode;
            // Version has no placeholder; its ToString text is used as it is.
            LevelVersion = UGCData.Version.ToString();
        }
    }
}
