/*
 * Holds a designer-authored list of HUD message definitions for the level editor and hands them
 * out either by a case-insensitive lookup or as a dictionary of copies. Each definition carries
 * display settings, a platform tag and a set of Rewired action and category ids for button
 * prompts. GetMessage returns the asset's own entries, while IntializeDictionary returns separate
 * instances that can be changed at runtime without touching the asset.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[CreateAssetMenu]
public class LevelEditorMessageData : ScriptableObject
{
    public HudMessageData[] messageDatas;
    /// <summary>
    /// Linear scan that returns the first entry whose key matches ignoring case, so with duplicate
    /// keys only the earliest entry is found; returns null when nothing matches.
    /// </summary>
    public HudMessageData GetMessage(string key)
    {
        HudMessageData returnValue = null;
        foreach (var messageData in messageDatas)
        {
            if(string.Compare(messageData.key, key, StringComparison.OrdinalIgnoreCase) == 0)
            {
                returnValue = messageData;
                break;
            }
        }
        return returnValue;
    }

    /// <summary>
    /// Keys here use the default case-sensitive string comparer, unlike GetMessage. Null entries
    /// are skipped, and Add throws if two entries share the same key.
    /// </summary>
    public Dictionary<string, HudMessageData> IntializeDictionary()
    {
        var returnValue = new Dictionary<string, HudMessageData>(messageDatas.Length);

        foreach (var messageData in messageDatas)
        {
            if (messageData != null)
            {
                var newMessageData = new HudMessageData();
                newMessageData.CopyFrom(messageData);
                returnValue.Add(newMessageData.key, newMessageData);
            }
        }

        return returnValue;
    }

    public enum platform
    {
        Xbox,
        PS4,
        PC,
        Switch
    }
    
    [Serializable]
    public class HudMessageData
    {
        public LevelEditor_HUDMessageController.HUD_MessageType type;
        public string key;
        public string localisedKey;
        public string message;
        public bool includesPrompt;
        
        public platform platform;

        [Header("Rewired Actions")] 
        public MessageActions[] ButtonActions;

        [Space(10f)]
        public bool CanHaveMultiple = false;
        public int  MaxMultiples = 3;
        public bool IsTopMessage = true;
        public bool IsTimed = false;
        public float StayTimer = 5.0f;

        public void CopyFrom(HudMessageData other)
        {
            type = other.type;
            key = other.key;
            localisedKey = other.localisedKey;
            message = other.message;
            includesPrompt = other.includesPrompt;
            platform = other.platform;

            CanHaveMultiple = other.CanHaveMultiple;
            MaxMultiples = other.MaxMultiples;
            IsTopMessage = other.IsTopMessage;
            IsTimed = other.IsTimed;
            StayTimer = other.StayTimer;

            // Assigns the array reference, so the copy and its source share one ButtonActions
            // array.
            ButtonActions = other.ButtonActions;
        }
    }

    [Serializable]
    public struct MessageActions
    {
        [Rewired.ActionIdProperty(typeof(RewiredConsts.Action))]
        public int RewiredAction;
        [Rewired.ActionIdProperty(typeof(RewiredConsts.Category))]
        public int RewiredCategory;
    }
}
