using FG.Common.AI;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Plain bot placed by BotAISpawner. The agent lives on a separate dummy object and only plans the
/// path to the finish; the character controller does the moving, steered along the agent's path.
/// </summary>
public class BotAI : BotController
{
    private NavMeshAgent _agent;
    private Vector3 _target;

    /// <summary>
    /// Needs an object tagged "Finish" in the scene; without one the bot holds its place.
    /// </summary>
    public void Init(NavMeshAgent agent)
    {
        _characterController = GetComponent<FallGuysCharacterController>();
        _agent = agent;
        _agent.updatePosition = false;
        _agent.updateRotation = false;

        GameObject finish = GameObject.FindGameObjectWithTag("Finish");
        _target = finish != null ? finish.transform.position : transform.position;
        _agent.SetDestination(_target);
    }

    private void FixedUpdate()
    {
        if (_agent == null || _characterController == null)
            return;

        // Before the round starts, the agent is kept on the body so the path starts from there.
        if (!GameState.IsGamePlaying)
        {
            _agent.Warp(transform.position);
            return;
        }

        if (!_characterController.CanMove)
            return;

        if (!_agent.pathPending && _agent.desiredVelocity.magnitude > 0)
        {
            TryMove(_agent.desiredVelocity.normalized);
        }
        else
        {
            // Without a usable path the agent is snapped back to the body and the bot heads
            // straight for the target.
            _agent.Warp(transform.position);
            TryMove((_target - transform.position).normalized);
        }
    }
}
