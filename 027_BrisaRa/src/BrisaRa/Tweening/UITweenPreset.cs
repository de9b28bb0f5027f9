/*
 * Asset describing an animation shared by UITween instances: timed triggers, property layers and
 * the total duration in seconds. When Loop is set the tween repeats without end using LoopType.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace BrisaRa.Tweening
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "New_UITweenPreset", menuName = "UI Tween/New Preset", order = 99)]
    public class UITweenPreset : ScriptableObject
    {
        public List<UITweenTrigger> Triggers;
        public List<UITweenLayer> Layers;
        public bool Loop = false;
        public bool ScreenSpacePreset = false;
        public LoopType LoopType = LoopType.Restart;
        public float DurationInSeconds = 5;
        
        public UITweenPreset()
        {
            Triggers = new List<UITweenTrigger>();
            Layers = new List<UITweenLayer>();
        }
    }
}
