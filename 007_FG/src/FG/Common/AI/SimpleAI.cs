using UnityEngine;

namespace FG.Common.AI
{
	/// <summary>
	/// Moves in a new random direction on every physics step, with no target.
	/// </summary>
	public class SimpleAI : BotController
	{
		private Vector3 _move;
		// Use this for initialization
		void Start()
		{
			_characterController = GetComponentInChildren<FallGuysCharacterController>();
		}
		
		// Update is called once per physics loop
		void FixedUpdate()
		{
			// Each axis is random in [-1, 1], so length may reach about 1.41.
			_move.x = UnityEngine.Random.Range(-1f, 1f);
			_move.z = UnityEngine.Random.Range(-1f, 1f);
			TryMove(_move);
		}
	}
}
