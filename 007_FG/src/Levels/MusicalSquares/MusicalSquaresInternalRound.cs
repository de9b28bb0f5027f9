/*
 * Serializable settings for one internal round: pulses before lock-in, lock-in time, and the
 * proportion that is lit.
 */
using System;
using UnityEngine;

namespace Levels.MusicalSquares
{
	[Serializable]
	public struct MusicalSquaresInternalRound
	{
		public int                         pulsesBeforeLockIn;
		public int                         decisionLockInTime;
		/// <summary>
		/// Range draws a 0 to 1 slider in Unity's Inspector but does not clamp values set from
		/// code.
		/// </summary>
		[Range(0f, 1f)]
		public float                       litProportion;
	}
}
