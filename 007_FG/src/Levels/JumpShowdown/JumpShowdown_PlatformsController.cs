/*
 * Server-side scheduler that makes platforms fall one at a time. It picks a random standing
 * platform, waits a random delay, tells it to shake, waits a random shake time, tells it to fall,
 * then picks again. It stops once all but PlatformsToLeaveStanding platforms have fallen; for
 * example, 8 platforms leaving 2 finish after 6 falls. Fallen platforms are nulled out of the
 * array, which is how later picks skip them.
 */
using System;
using FG.Common;
using FG.Common.Network;
using UnityEngine;
using Util;

namespace Levels.JumpShowdown
{
    public class JumpShowdown_PlatformsController : FGBehaviour
    {
        [Header("Fall")]
        [SerializeField]
        private FloatRange _shakeTimeBeforeFall = new FloatRange(3f, 6f);
        [SerializeField]
        private FloatRange _delayBetweenPlatformStartShake = new FloatRange(3f, 6f);
        [SerializeField]
        private int PlatformsToLeaveStanding = 2;

        [Header("References")]
        [SerializeField]
        private JumpShowdown_Platform[] _platforms;

        private int _nextPlatformIndex;
        private float _fallTimer;
        private float _shakeTimer;
        private State _state;

        //state vars
        private int _platformsFallen = 0;

        public enum State
        {
            Picking,
            Ticking,
            Shaking,
            Falling,
            Finished
        }

        private void Start()
        {
            // Clients remove the component, since only the server sends the shake and fall
            // actions.
            if (!GameState.IsGameServer)
                Destroy(this);
            else
                _state = State.Picking;
        }

        private void Update()
        {
            // Timers advance only while the game is playing.
            if (!GameState.IsGamePlaying || _state == State.Finished)
                return;

            switch (_state)
            {
                case State.Ticking:
                    TickBeforeShake();
                    break;
                case State.Shaking:
                    ShakeBeforeFall();
                    break;
                case State.Picking:
                    // The finish check runs before each pick, so no platform is picked once enough
                    // have fallen.
                    if (CheckIfFinished())
                        break;

                    PickNextPlatform();
                    break;
            }
        }

        private void TickBeforeShake()
        {
            _fallTimer -= Time.deltaTime;
            //Shake time!
            if (_fallTimer <= 0)
            {
                _shakeTimer = _shakeTimeBeforeFall.RandomValueInRange;
                _platforms[_nextPlatformIndex].RaiseShakeNetworkAction();
                _state = State.Shaking;
            }
        }

        private void ShakeBeforeFall()
        {
            _shakeTimer -= Time.deltaTime;
            //Fall time!
            if (_shakeTimer <= 0)
            {
                _platforms[_nextPlatformIndex].RaisePlatformFallNetworkAction();
                // Nulling marks the platform as fallen for FindRandomStandingPlatform.
                _platforms[_nextPlatformIndex] = null;
                _platformsFallen++;
                _state = State.Picking;
            }
        }

        private bool CheckIfFinished()
        {
            // Uses equality, so it relies on exactly one increment per fall.
            if (_platformsFallen == _platforms.Length - PlatformsToLeaveStanding)
            {
                _state = State.Finished;
                return true;
            }

            return false;
        }

        private void PickNextPlatform()
        {
            _nextPlatformIndex = FindRandomStandingPlatform();
            _fallTimer = _delayBetweenPlatformStartShake.RandomValueInRange;
            _state = State.Ticking;
        }

        private int FindRandomStandingPlatform()
        {
            int iterationCount = 0;
            // Random start, then a linear probe with wrap-around. For example, with 5 platforms, a
            // start at 3 and indices 3 and 4 fallen, it wraps and returns 0; it returns -1 only
            // when every entry is null.
            int platformIndex = UnityEngine.Random.Range(0, _platforms.Length);

            while (iterationCount < _platforms.Length)
            {
                if (_platforms[platformIndex] != null)
                {
                    return platformIndex;
                }
                else
                {
                    iterationCount++;
                    platformIndex++;
                    if (platformIndex == _platforms.Length)
                    {
                        platformIndex = 0;
                    }
                }
            }

            return (-1);
        }
    }
}
