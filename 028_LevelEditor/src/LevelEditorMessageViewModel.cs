/*
 * Prepares a level-editor message for display. SetData checks the payload type, swaps in localised
 * text when a lookup returns some, derives the plain-text flag, type number and background color,
 * then raises property changes. Its nested data struct also stamps each message with a new id.
 */
using System;
using Rennelor.Tools.MVVM;
using UnityEngine;

public class LevelEditorMessageViewModel : ViewModel
{
    [Serializable]
    public struct MessageViewModelData
    {
        public LevelEditorMessageData.HudMessageData HudMessage;
        public bool AnimateEnter;
        public bool AnimateLeave;
        public int MessageUIId;

        public void SetData(LevelEditorMessageData.HudMessageData message, 
            bool animateEnter, bool animateLeave)
        {
            HudMessage = message;
            AnimateEnter = animateEnter;
            AnimateLeave = animateLeave;

            // Ids come from a static counter shared by all instances, so successive calls get 1,
            // 2, 3 and so on; the view uses the id to match close events.
            MESSAGE_UI_TOKEN++;
            MessageUIId = MESSAGE_UI_TOKEN;
        }
    }
    
    [Serializable]
    private struct HUDMessageVisual
    {
        public LevelEditor_HUDMessageController.HUD_MessageType Type;
        public Color Color;
    }
    
    private static int MESSAGE_UI_TOKEN;
    
    public bool ShowNormalMessage { get; private set; }
    public Color BGColor { get; private set; }
    public int MessageTypeAsInt { get; private set; }

    [DefaultToFirstInstance(typeof(LocalisedStrings))]
    [SerializeField] private LocalisedStrings _localisedStrings;
    [SerializeField] private HUDMessageVisual[] _visuals;
    
    private MessageViewModelData _viewModelData;
    public MessageViewModelData MessageData { get { return _viewModelData; } set { _viewModelData = value; } }
    
    public override void SetData(object data)
    {
        base.SetData(data);
        
        // The exact runtime type must match; otherwise an error is logged and no properties
        // change.
        if (!data.GetType().Equals(typeof(MessageViewModelData)))
        {
            MIVAREX.Utility.GDbg.DebugLogError("LevelEditorMessageViewModel data was not MessageData");
            return;
        }

        _viewModelData = (MessageViewModelData)data;

        var localisedText = _localisedStrings.GetString(_viewModelData.HudMessage.localisedKey);
        // An empty or missing localised result keeps the message's own text.
        _viewModelData.HudMessage.message = string.IsNullOrEmpty(localisedText) ? _viewModelData.HudMessage.message : localisedText;

        var message = _viewModelData.HudMessage;

        MessageTypeAsInt = (int) (message.type);
        
        UpdateLabels(message);
        SetupBGColor(message);

        // Raised once after all properties are set, so bound views see them together.
        RaiseAllPropertiesChanged();
    }

    private void UpdateLabels(LevelEditorMessageData.HudMessageData message)
    {
        ShowNormalMessage = !message.includesPrompt;
    }

    private void SetupBGColor(LevelEditorMessageData.HudMessageData message)
    {
        foreach (var visual in _visuals)
        {
            // The first visual whose type matches wins; with no match, BGColor keeps its previous
            // value.
            if (message.type == visual.Type)
            {
                BGColor = visual.Color;
                break;
            }
        }
    }
}
