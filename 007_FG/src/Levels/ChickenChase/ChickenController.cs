/*
 * Chicken NPC that caches its ScoreValue and CarryObject for the chase controller's scoring, and
 * warns in the editor when ScoreValue is absent.
 */
using FG.Common;
using UnityEngine;

namespace Levels.ChickenChase
{
    [RequireComponent(typeof(CarryObject))]
    public class ChickenController : NPCController
    {
        public ScoreValue scoreValue { get; private set; }
        public CarryObject carryObject { get; private set; }

        protected override void Start()
        {
            // ScoreValue is optional and may be null. The chase controller checks for that before
            // awarding points.
            scoreValue = GetComponent<ScoreValue>();
            carryObject = GetComponent<CarryObject>();
            
            base.Start();
        }
        
        void OnValidate()
        {
            if (GetComponent<ScoreValue>() == null)
            {
                Debug.LogWarning($"[Missing Required Component][{nameof(ChickenController)}][ScoreValue] {gameObject.name} is missing component. Add manually if needed.", gameObject);
            }
        }
    }
}
