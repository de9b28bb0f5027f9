/*
 * Holds localised display strings keyed by lower-cased id and serves them on request. Init fills
 * or refills the table from CMS LocalisedString values, then runs and clears any callbacks queued
 * through AssignWhenReady and broadcasts StringsChangedEvent. Lookups lower-case the id, so they
 * ignore case, and an unknown id comes back wrapped in square brackets.
 */
using System;
using System.Collections.Generic;
using Events;
using FG.Common.CMS;
using UnityEngine;

[CreateAssetMenu]
public class LocalisedStrings : ScriptableObject
{
    // Keys of the popup shown when a player name cannot be generated or confirmed.
    public const string ErrorTitleGenerateName = "generate_name_error_title";
    public const string ErrorMessageGenerateName = "generate_name_error_message";

    private Dictionary<string, string> _localisedStrings;

    public bool IsReady => _localisedStrings != null;

    public void Init(Dictionary<string, LocalisedString> localisedStrings)
    {
        if (_localisedStrings != null)
        {
            // Refilling the existing dictionary on a later Init keeps IsReady true throughout.
            _localisedStrings.Clear();
        }
        else
        {
            _localisedStrings = new Dictionary<string, string>(localisedStrings.Count);
        }

        foreach (var pair in localisedStrings)
        {
            var displayText = string.Empty;
            if (pair.Value?.Text != null)
            {
                // Turns literal backslash-n sequences in the data into real newlines; an entry
                // with null text is stored as an empty string.
                displayText = pair.Value.Text.Replace("\\n", Environment.NewLine);
            }

            // Add throws on duplicate keys, including ids that differ only by case, such as
            // "Title" and "title".
            _localisedStrings.Add(pair.Key.ToLower(), displayText);
        }

        if (_localisedStrings == null)
        {
            throw new NullReferenceException("No localised strings found.");

        }

        // Queued callbacks fire once after the table is filled; the event is reset so a later Init
        // does not run them again.
        _whenReady();
        _whenReady = () => { };

        Broadcaster.Instance.Broadcast(new StringsChangedEvent(this));
    }

    public string GetString(string id)
    {
        if (String.IsNullOrEmpty(id))
        {
            return string.Empty;
        }

        if (_localisedStrings != null && _localisedStrings.TryGetValue(id.ToLower(), out string localisedString))
        {
            return localisedString;
        }

        MIVAREX.Utility.GDbg.DebugLogWarning(nameof(GetString) + " " + id + " not found!");
        // e.g. GetString("play") with no entry logs a warning and returns "[play]".
        return "[" + id + "]";
    }

    public string GetString(string id, params object[] parameters)
    {
        var format = GetString(id);
        if (format != null)
        {
            // A missing id yields "[id]", which Format returns unchanged; a placeholder index
            // beyond the parameters given throws a FormatException.
            return string.Format(format, parameters);
        }
        return null;
    }

    public bool ContainsString(string id)
    {
        if (string.IsNullOrEmpty(id))
        {
            return false;
        }

        return _localisedStrings?.ContainsKey(id.ToLower()) ?? false;
    }

    private event Action _whenReady = () => { };

    public void AssignWhenReady(WhenReady callback, string id)
    {
        // When ready the callback runs immediately; otherwise it is queued and runs during the
        // next Init with the string looked up then.
        if (IsReady == true)
        {
            callback(GetString(id));
        }
        else
        {
            _whenReady += () => callback(GetString(id));
        }
    }

    public delegate void WhenReady(string s);

    public struct StringsChangedEvent : IEvent
    {
        public LocalisedStrings Strings;

        public StringsChangedEvent(LocalisedStrings localisedStrings)
        {
            this = default(StringsChangedEvent);
            Strings = localisedStrings;
        }
    }
}
