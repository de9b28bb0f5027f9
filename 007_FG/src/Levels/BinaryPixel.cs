/*
 * Holds one on/off pixel with its position index and forwards each state change to its
 * BinaryStateVFX, showing the off state in Awake.
 */
using System;
using UnityEngine;

using FG.Common;

namespace Levels
{
	public class BinaryPixel : FGBehaviour
	{
		// Visuals reference
		[SerializeField]
		private BinaryStateVFX _vfx = null;

		// Index
		private int _index = 0;
		public int Index
		{
			get { return _index; }
			set { _index = value; }
		}

		// State
		private bool _state = false;

		private void Awake()
		{
			// Modify accordingly to default state.
			ShowState(false);
		}

		public void SetState(bool state, bool duringGameplay)
		{
			// Same-state calls return early, so the visuals replay only on real changes.
			if (_state == state) return;

			_state = state;
			ShowState(duringGameplay);
		}

		private void ShowState(bool duringGameplay)
		{
			_vfx.ShowState(_state, duringGameplay);
		}
	}
}
