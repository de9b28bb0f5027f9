/*
 * Asset describing one world space UI marker type, with sprites for valid, invalid and highlighted
 * states, a line renderer flag, and hover and select audio.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace ScriptableObjects
{
    [CreateAssetMenu(fileName = "World Space UI Marker", menuName = "Albenia/Scriptable Objects/World Space UI Marker")]
    public class LevelEditorWorldSpaceUIData : ScriptableObject
    {
        public LevelEditorWorldSpaceUI.WorldSpaceUIType Type;
        public Sprite UIValid;
        /// <summary>
        /// FormerlySerializedAs keeps values saved under the old field names.
        /// </summary>
        [FormerlySerializedAs("UIInValid")]
        public Sprite UIInvalid;
        [FormerlySerializedAs("UIHighlighted")]
        public Sprite UIValidHighlighted;
        public Sprite UIInvalidHighlighted;

        public bool AffectLineRenderer;

        [AudioEvent]
        public string HoverAudioEvent;
        [AudioEvent]
        public string SelectAudioEvent;
    }
}
