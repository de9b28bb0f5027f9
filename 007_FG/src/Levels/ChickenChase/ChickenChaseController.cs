/*
 * Runs only on the server and awards points at intervals to every player carrying a chicken. The
 * interval moves between minimum and maximum along a curve of elapsed gameplay time, capped at
 * maxTime. Clients remove the component in Start.
 */
using FG.Common;
using UnityEngine;

namespace Levels.ChickenChase
{
    public class ChickenChaseController : FGBehaviour
    {
        public bool IsServer => GameState.IsGameServer;
        [Header("Configuration")]
        public float maxTimePerTick = 1f;
        public float minTimePerTick = 0.25f;
        
        public float maxTime = 120f;
        [Space]
        public AnimationCurve ticksOverTime;

        private float _currentTimer;

        private void Start()
        {
            if (!IsServer)
            {
                Destroy(this);
            }
        }
        
        private void FixedUpdate()
        {
            // Inside FixedUpdate, Unity returns the fixed timestep from Time.deltaTime.
            _currentTimer += Time.deltaTime;
            
            float targetTimerPerTick = GetCurrentTimePerTick();
            // Catches up several ticks in one step when the interval is shorter than the step,
            // carrying the remainder forward. Example: a 0.6 timer with a 0.25 interval runs two
            // ticks and leaves 0.1.
            while (_currentTimer >= targetTimerPerTick)
            {
                PerformTickLogic();
                _currentTimer -= targetTimerPerTick;   
            }
        }

        private float GetCurrentTimePerTick()
        {
            // 60 s of 120 gives 0.5. A curve value of 0 there yields 0.25 s per tick, and 1 yields
            // 1 s.
            float progress = Mathf.Clamp01(GameState.GameplayTimeElapsed / maxTime);

            return Mathf.Lerp(minTimePerTick, maxTimePerTick, ticksOverTime.Evaluate(progress));
        }

        private void PerformTickLogic()
        {
            // After the game ends, ticks are still consumed but award nothing.
            if(GameState.IsGameEnded) return;
            
            foreach (NPCController npcController in NPCController.currentNPCs)
            {
                if (npcController is ChickenController chickenController)
                {
                    FallGuysCharacterController carrier = chickenController.carryObject.CarriedByCharacter;

                    if (carrier != null && chickenController.scoreValue != null)
                    {
                        GameStateServerActioner.AwardPoints(carrier.NetObject, chickenController.scoreValue.PointsAmount);
                    }
                }
            }
        }
    }
}
