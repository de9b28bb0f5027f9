/*
 * Runs every tween from one shared static list. Tween creates the holder object and component on
 * first use, then queues the instance. Update advances each queued tween using
 * GameState.SimulationTime and removes those that report completion.
 */
using FG.Common;
using MIVAREX.Utility;
using System.Collections.Generic;
using UnityEngine;

namespace Tween_Machine
{
    public class TweenMachine : FGBehaviour
    {
        private static List<TweenInstance> _tweens = new List<TweenInstance>();
        private static TweenMachine _tweenBehaviour;

        private static void InitTweenBehaviour()
        {
            if (_tweenBehaviour != null) return;

            GameObject tweenHolder = new GameObject { isStatic = true };
            _tweenBehaviour = tweenHolder.AddComponent(typeof(TweenMachine)) as TweenMachine;
            GDbg.DebugLog("[TweenMachine] Created new tween holder and behaviour.");
        }

        public static void Tween(TweenInstance tweenInstance)
        {
            // Only warns; a zero-duration instance still runs and snaps to its end on its first
            // update.
            if (tweenInstance.Duration <= 0f) GDbg.DebugLogWarning("[TweenMachine] Starting a tween with duration of zero. Transform will immediately move to the end of the tween.");

            InitTweenBehaviour();
            _tweens.Add(tweenInstance);
        }

        private void Update()
        {
            // Walking backwards lets RemoveAt drop finished tweens without skipping the next
            // entry.
            for (int i = _tweens.Count - 1; i >= 0; i--)
            {
                if (_tweens[i].UpdateAndCheckCompletion(GameState.SimulationTime))
                {
                    _tweens.RemoveAt(i);
                    continue;
                }
            }
        }
    }
}
