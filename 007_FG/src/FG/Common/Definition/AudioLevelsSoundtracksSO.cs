/*
 * ScriptableObject holding soundtrack data from Init and answering lookups by a linear scan over
 * its entries, returning the first match or null. Calling a lookup before Init makes the foreach
 * throw NullReferenceException.
 */
using FG.Common.CMS;
using UnityEngine;

namespace FG.Common.Definition
{
    [CreateAssetMenu(menuName = "CMSSO/AudioLevelsSoundtracks")]
    public class AudioLevelsSoundtracksSO : ScriptableObject
    {
        public LevelsSoundtracksData AudioLevelsSoundtracks { get; private set; }
        public void Init(LevelsSoundtracksData levelsSoundtracksData)
        {
            AudioLevelsSoundtracks = levelsSoundtracksData;
        }

        /// <summary>
        /// Returns the bank of the first entry whose event name matches exactly, with a
        /// case-sensitive comparison.
        /// </summary>
        public string GetBankFromEventName(string eventName)
        {
            foreach(var soundtrack in AudioLevelsSoundtracks)
            {
                if (soundtrack.Value.AudioData.EventName == eventName)
                {
                    return soundtrack.Value.AudioData.BankName;
                }
            }

            return null;
        }
        
        /// <summary>
        /// Matches on AudioData.Id.
        /// </summary>
        public LevelsSoundtracks GetSoundtrackFromID(string id)
        {
            foreach(var soundtrack in AudioLevelsSoundtracks)
            {
                if (soundtrack.Value.AudioData.Id == id)
                {
                    return soundtrack.Value;
                }
            }

            return null;
        }
        
        /// <summary>
        /// Matches on the event name but returns the entry's own Id, which may differ from the
        /// AudioData.Id that GetSoundtrackFromID matches.
        /// </summary>
        public string GetSoundtrackIDFromEventName(string eventName)
        {
            foreach(var soundtrack in AudioLevelsSoundtracks)
            {
                if (soundtrack.Value.AudioData.EventName == eventName)
                {
                    return soundtrack.Value.Id;
                }
            }

            return null;
        }
    }
}
