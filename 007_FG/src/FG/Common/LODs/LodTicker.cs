/*
 * Throttles per-frame work by LOD: each level maps to a period N, and Tick returns true on every
 * Nth call. A period of 0 makes Tick always return false. SetLod swaps in the period for the new
 * level and raises OnLodChanged, while Reset restarts the count.
 */
using System;
using FG.Common.Providers;
using UnityEngine;

namespace FG.Common.LODs
{
    public sealed class LodTicker : ILODProvider, ILODSetter, ILastTickResultProvider
    {
        /// <summary>
        /// A period of 0 stops ticking at that LOD.
        /// </summary>
        public const uint NoUpdatesRate = 0;

        private LodLevel _lod;
        private LodLevel _logicalLod;

        private uint _highTick;
        private uint _mediumTick;
        private uint _lowTick;
        private uint _offTick;

        /// <summary>
        /// Period for the current LOD, chosen by UpdateCurrentTick.
        /// </summary>
        private uint _currentTick;
        /// <summary>
        /// Counts calls to Tick since it last returned true.
        /// </summary>
        private uint _ticksCount = 0;
        private bool _lastTickResult = false;

        public LodLevel Lod
        {
            get => _lod;
            set => SetLod(value);
        }

        public bool LastTickResult => _lastTickResult;

        /// <summary>
        /// Callback triggered when the Lod Level changes in this ILOD object
        /// This is triggered after all the listeners in the system have been
        /// triggered
        /// </summary>
        public event Action<LodLevel> OnLodChanged;

        public LodTicker(LodLevel lod, uint highTick, uint mediumTick, uint lowTick = 0, uint offTick = 0)
        {
            _lod = lod;
            _highTick = highTick;
            _mediumTick = mediumTick;
            _lowTick = lowTick;
            _offTick = offTick;

            UpdateCurrentTick();
        }

        public void SetTickerValues(uint highTick, uint mediumTick, uint lowTick = 0, uint offTick = 0)
        {
            _highTick = highTick;
            _mediumTick = mediumTick;
            _lowTick = lowTick;
            _offTick = offTick;

            UpdateCurrentTick();
        }

        public LodTicker(uint highTick, uint mediumTick, uint lowTick = 0, uint offTick = 0)
            : this(LodLevel.High, highTick, mediumTick, lowTick, offTick)
        {
        }

        public void SetLod(LodLevel value)
        {
            // The call count is not reset on a LOD change, so switching to a shorter period that
            // the count already meets fires on the very next Tick.
            if (_lod != value)
            {
                _lod = value;

                UpdateCurrentTick();
                OnLodChanged?.Invoke(_lod);
            }
        }

        public void SetLogicalLod(LodLevel value)
        {
            if (_logicalLod != value)
            {
                _logicalLod = value;

            }
        }

        /// <summary>
        /// Updates the state of the ticker
        /// </summary>
        /// <returns>Is ticking in this frame or not?</returns>
        public bool Tick()
        {
            // Saturates instead of wrapping, so a long idle stretch cannot reset the count to
            // zero.
            if (_ticksCount < uint.MaxValue)
                ++_ticksCount;

            if (_currentTick == 0)
            {
                return false;
            }

            // Example: with a period of 3, calls 1 and 2 return false and call 3 returns true and
            // resets the count. A period of 1 returns true on every call.
            if (_ticksCount >= _currentTick)
            {
                _ticksCount = 0;
                _lastTickResult = true;
            }
            else if (_lastTickResult)
            {
                // A true result lasts for only one call.
                _lastTickResult = false;
            }

            return _lastTickResult;
        }

        public void Reset()
        {
            _ticksCount = 0;
        }

        private void UpdateCurrentTick()
        {
            switch (_lod)
            {
                case LodLevel.High:
                    _currentTick = _highTick;
                    break;
                case LodLevel.Medium:
                    _currentTick = _mediumTick;
                    break;
                case LodLevel.Low:
                    _currentTick = _lowTick;
                    break;
                case LodLevel.Off:
                    _currentTick = _offTick;
                    break;
                default:
                    // Only the four distance levels have periods. Any other value, Default
                    // included, throws, whether it comes from the constructor or from SetLod.
                    throw new NotImplementedException($"LodLevel.{_lod} is not supported!");
            }

            // Clears the last result, so LastTickResult reads false as soon as ticking stops.
            if (_currentTick == 0)
                _lastTickResult = false;
        }
    }
}
