/*
 * Shakes fake tiles at random, on the server only; other instances remove this component in Start.
 * While the game is playing, a countdown drawn from _delayBetweenPlatformShake (3 to 6 seconds by
 * default) asks a random row to shake one of its fake tiles when it runs out.
 */
using FG.Common;
using UnityEngine;
using Util;

namespace Levels.TipToe
{
    public class TipToe_PlatformShakeController : FGBehaviour
    {
        [SerializeField]
        [Header("Shake")] 
        private FloatRange _delayBetweenPlatformShake = new FloatRange(3f, 6f);
        
        [Header("References")]
        [SerializeField]
        private TipToe_RowController[] _rows;
        private float _shakeTimer;

        private void Start()
        {
            if (!GameState.IsGameServer)
            {
                Destroy(this);
            }
            else _shakeTimer = _delayBetweenPlatformShake.RandomValueInRange;
        }

        private void Update()
        {
            if (!GameState.IsGamePlaying) return;

            _shakeTimer -= Time.deltaTime;

            if (_shakeTimer <= 0)
            {
                // Adding rather than assigning carries any overshoot into the next delay.
                _shakeTimer += _delayBetweenPlatformShake.RandomValueInRange;

                _rows[Random.Range(0, _rows.Length)].ShakeRandomFakePlatform();
            }
        }
    }
}
