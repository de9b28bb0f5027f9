using FG.Common;
using MIVAREX.Utility;
using UnityEngine;

/// <summary>
/// Physics Simulator will tell the physics engine to simulate or not after entering "Play mode"
/// </summary>
public class PhysicsSimulator : MonoBehaviour
{
	public bool RunAutomatically
	{
		get
		{
			return RunPhysicsAutomatically;
		}

		set
		{
			RunPhysicsAutomatically = value;
		}
	}
	
	[SerializeField]
	private bool RunPhysicsAutomatically = true;

	private void Awake()
	{
		Events.Broadcaster.Instance.Broadcast(new OnAwake<PhysicsSimulator> { obj = this });
	}

	private void Start()
	{
		// The serialized flag decides the starting mode when play begins.
		Physics.autoSimulation = RunPhysicsAutomatically;
	}

	private void Update()
	{
		// Re-applies the flag each frame so edits to the field, or outside changes to
		// Physics.autoSimulation, are overridden by this component.
		if (RunPhysicsAutomatically != Physics.autoSimulation)
		{
			Physics.autoSimulation = RunPhysicsAutomatically;
		}
		
		// check
		GDbg.assert(RunPhysicsAutomatically == Physics.autoSimulation, null, null);
	}
	
	/// <summary>
	/// Toggle if the simulation runs automatically, or needs to be manually stepped.
	/// </summary>
	public void ToggleRunningPhysicsAutomatically()
	{
		Physics.autoSimulation = !Physics.autoSimulation;
		// Flip the engine setting first and copy it back, so the field matches and Update does not
		// undo the toggle.
		RunPhysicsAutomatically = Physics.autoSimulation;
		GDbg.DebugLog("Toggled automatic physics simulation to " + (Physics.autoSimulation ? "ON" : "OFF"));
	}
	
	/// <summary>
	/// Set if the simulation runs automatically, or needs to be manually stepped.
	/// </summary>
	
	public void SetRunningPhysicsAutomatically(bool enabled)
	{
		Physics.autoSimulation = enabled;
		RunPhysicsAutomatically = enabled;
		GDbg.DebugLog("Setting automatic physics simulation to " + (Physics.autoSimulation ? "ON" : "OFF"));
	}

	/// <summary>
	/// Tell Unity to simulate as many times as is needed for the given time step
	/// </summary>
	public void StepPhysics(int iterations = 1)
	{
		// Manual steps are refused while Unity simulates on its own, so physics is never advanced
		// twice in a frame.
		if (!Physics.autoSimulation)
		{
			for (var i = 0; i < iterations; i++)
			{
				// Each step uses the fixed timestep, so 3 iterations at 0.02s cover 0.06s; zero or
				// negative iterations simulate nothing.
				Physics.Simulate(Time.fixedDeltaTime);
			}
			GDbg.DebugLog($"Simulated {iterations} steps of physics, covering time of {Time.fixedDeltaTime * iterations}s.");
		}
		else
		{
			GDbg.DebugLogWarning("PhysicsSimulator was asked to step the physics, but Unity says the physics is running automatically");
		}
	}
	
	/// <summary>
	/// Simulate the physics for the specified time
	/// </summary>
	public void StepPhysicsDuration(float duration)
	{
		if (!Physics.autoSimulation)
		{
			// Rounded to whole fixed steps: 0.05s at 0.02s per step gives 2 steps, covering 0.04s.
			var iters = Mathf.RoundToInt(duration / Time.fixedDeltaTime);
			StepPhysics(iters);
		}
		else
		{
			GDbg.DebugLogWarning("PhysicsSimulator was asked to step the physics, but Unity says the physics is running automatically");
		}
	}
}
