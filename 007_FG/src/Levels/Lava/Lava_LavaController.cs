/*
 * Moves the lava visuals, with the kill zone as their child, up over gameplay time along a path
 * built from sections. Each section adds its deltaHeight by its targetTime, eased by its curve,
 * measured from this object's own y. FixedUpdate applies the height every physics step, and the
 * gizmo draws the section endpoints and the height at _debugT.
 */
using System.Collections.Generic;
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;

namespace Levels.Lava
{
    public class Lava_LavaController : FGBehaviour
    {
        [System.Serializable]
        public class LavaSection
        {
            /// <summary>
            /// deltaHeight is relative to where the previous section ended; targetTime is the
            /// absolute gameplay time at which this section ends.
            /// </summary>
            public float deltaHeight;
            public float targetTime;
            public AnimationCurve movementCurve;
        }

        [Header("References")]
        public Transform lavaVisuals;
        public Transform lavaKillZone;

        [Header("Configuration")]
        public List<LavaSection> sections = new List<LavaSection>();

        [SerializeField]
        [Header("Debug")]
        private float _sphereRadius = 1f;
        [SerializeField]
        private float _debugT;

        private void Start()
        {
            GDbg.assert(lavaVisuals != null, "lavaVisuals is null!", null);
            GDbg.assert(lavaKillZone != null, "lavaKillZone is null!", null);
            // The kill zone must be a child of the visuals so it moves with them.
            GDbg.assert(lavaKillZone.parent == lavaVisuals, "lavaKillZone must be children of lavaVisuals", null);
        }

        protected virtual void FixedUpdate()
        {
            if (!GameState.IsGamePlaying || lavaVisuals == null)
                return;

            float height = CalculateHeight(GameState.GameplayTimeElapsed);
            lavaVisuals.position = lavaVisuals.position.ReplaceComponents(y: height);
        }

        private void OnDrawGizmosSelected()
        {
            Vector3 previousPoint = CachedTransform.position;
            Gizmos.color = Color.HSVToRGB(0f, 1f, 1f);
            Gizmos.DrawSphere(previousPoint, 0.25f);

            for (int i = 0; i < sections.Count; i++)
            {
                // Each sphere marks the height reached at the end of one section, stacked from
                // this object's position.
                Vector3 nextPoint = previousPoint + Vector3.up * sections[i].deltaHeight;
                Gizmos.DrawLine(previousPoint, nextPoint);
                Gizmos.color = Color.HSVToRGB((float)(i + 1) / (sections.Count + 1), 1f, 1f);
                Gizmos.DrawSphere(nextPoint, _sphereRadius);
                previousPoint = nextPoint;
            }

            Gizmos.color = Color.white;
            Gizmos.DrawSphere(CachedTransform.position.ReplaceComponents(y: CalculateHeight(_debugT)), _sphereRadius);
        }

        private float CalculateHeight(float time)
        {
            // With sections (+2 by 10 s) and (+3 by 20 s), time 15 picks index 1 with a start of
            // 2, an end of 5 and t = 0.5, so a linear curve gives base y + 3.5.
            int sectionIndex = GetSectionByTime(time);
            LavaSection section = sections[sectionIndex];
            LavaSection previousSection = GetPreviousSection(sectionIndex);

            float endHeight = GetAccumulativeHeight(sectionIndex);
            float startHeight = GetAccumulativeHeight(sectionIndex - 1);

            // InverseLerp clamps t to 0..1, so once the last targetTime has passed, the lava holds
            // at the end of the last section.
            float t = Mathf.InverseLerp(previousSection.targetTime, section.targetTime, time);
            t = section.movementCurve.Evaluate(t);

            return CachedTransform.position.y + Mathf.Lerp(startHeight, endHeight, t);
        }

        private int GetSectionByTime(float targetTime)
        {
            for (int i = 0; i < sections.Count; i++)
            {
                if (targetTime < sections[i].targetTime)
                    return i;
            }

            // After the last targetTime, the last section keeps being used.
            return sections.Count - 1;
        }

        private LavaSection GetPreviousSection(int sectionIndex)
        {
            if (sectionIndex > 0)
                return sections[sectionIndex - 1];

            return new LavaSection { deltaHeight = 0f, targetTime = 0f };
        }

        private float GetAccumulativeHeight(int sectionIndex)
        {
            float height = 0f;
            // Sums the deltas of sections 0 through sectionIndex, so the result is the height at
            // the end of that section.
            for (int i = 0; i <= sectionIndex; i++)
            {
                height += sections[i].deltaHeight;
            }

            return height;
        }
    }
}
