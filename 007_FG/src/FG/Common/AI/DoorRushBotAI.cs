/*
 * Drives a bot across navigation zones toward door waypoints using a NavMeshAgent that only plans
 * paths while the character body is moved separately. Think runs on a repeating timer to pick
 * waypoints and set agent paths: first toward a waypoint's approach point, then, once close,
 * toward the waypoint itself. FixedUpdate runs Navigate, which steers the body by the gap between
 * the agent's desired velocity and the body's velocity, casts rays to decide on jumps, and
 * abandons waypoints whose deadline has passed. Update runs Act, which carries out the grab and
 * jump requests that Navigate leaves in _doJump and _doGrab and sets the agent's speed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;

namespace FG.Common.AI
{
	public class DoorRushBotAI : BotController
	{
		/// <summary>
		/// Set when the bot enters a NavigationZone trigger and cleared when it leaves that same
		/// zone.
		/// </summary>
		[SerializeField]
		[ReadOnly]
		private NavigationZone _currentNavigationZone = null;

		/// <summary>
		/// Keeps the last zone that was left, so a waypoint can still be chosen while the bot is
		/// between zones.
		/// </summary>
		[SerializeField]
		[ReadOnly]
		private NavigationZone _previousNavigationZone = null;

		[ReadOnly]
		[SerializeField]
		private Transform _waypointTarget = null;
		
		[ReadOnly]
		[SerializeField]
		private float           _waypointStartTime       = Single.PositiveInfinity;

		/// <summary>
		/// Approach aims at the waypoint's approach point, its first child or itself; Jump aims at
		/// the waypoint's own position.
		/// </summary>
		enum WaypointNavigationState
		{
			Approach,
			Jump
		}
		
		[ReadOnly]
		[SerializeField]
		private WaypointNavigationState _waypointNavigationState = WaypointNavigationState.Approach;

		/// <summary>
		/// Start time plus _maxTimeToSpendOnWaypoint plus 0–1 s of jitter; with start 10 and the
		/// default 7, the deadline falls between 17 and 18.
		/// </summary>
		private float _waypointArrivalDeadline = Single.PositiveInfinity;
		
		/// <summary>
		/// Set only in Think on reaching a zone tagged BotEndZone; from then on Navigate just stops
		/// the agent.
		/// </summary>
		[ReadOnly]
		[SerializeField]
		private bool _hasReachedEnd = false;
		
		[SerializeField]
		[Header("General Settings")]
		private float _collisionRadius = 0.75f;

		[SerializeField]
		private float _thinkPeriod = 0.5f;

		[SerializeField]
		private float _grabDistance = 1.5f;

		
		/// <summary>
		/// Minimum seconds between two jumps in Act; a request made sooner stays pending in
		/// _doJump.
		/// </summary>
		[SerializeField]
		private float _jumpTimeout = 0.2f;

		[SerializeField]
		private float _headHeight = 1.9f;

		[SerializeField]
		private float _progressScale = 0.5f;

		[SerializeField]
		private bool _bypassGrabToSteal = true;

		[SerializeField] 
		private bool _displaySteering = false;

		[SerializeField] 
		private bool _debugDrawTarget = true;

		[SerializeField] 
		private bool _debugDrawNavMeshAgent = true;
		
		/// <summary>
		/// The four fields below copy agent state every Update so it shows in the inspector.
		/// </summary>
		[SerializeField]
		private bool _isOnNavmesh;
		
		[SerializeField]
		private bool _hasPath;
		
		[SerializeField]
		private bool _pathPending;
		
		[SerializeField]
		private Vector3 _pathDestination;
		
		[SerializeField]
		[Header("Navigation")]
		private float _navMeshAgentMaxSpeed = 10f;
		
		/// <summary>
		/// Compared squared: the default 5 gives 25 against the squared distance between agent and
		/// body.
		/// </summary>
		[SerializeField]
		private float _navMeshAgentDistanceTolerance = 5f;
		
		[SerializeField]
		private float _navigationArrivalTolerance = 0.5f;
		
		[SerializeField]
		private float _airborneSteerMultiplier = 0.5f;
		
		[SerializeField]
		private float _anticipationTime = 0.75f;

		[SerializeField]
		[Header("Navigation Jumping")] 
		private float _maxStepHeight = 1.2f;

		[SerializeField]
		private float _minStepHeight = 0.3f;

		[SerializeField]
		private float _jumpLookAheadTimeSeconds = 0.25f;

		[SerializeField]
		private float _minJumpSpeed = 2f;
		
		[SerializeField]
		[Header("Navigation Choices")] 
		private float _repathDistance = 2f;
		
		[SerializeField]
		private float _targetSwitchingTolerance = 1.2f;

		[SerializeField]
		private float _maxTimeToSpendOnWaypoint = 7f;

		[ReadOnly] [SerializeField]
		private bool          _doGrab          = false;
		/// <summary>
		/// Raised during FixedUpdate by link, step or gap checks and cleared in Act once a jump is
		/// made.
		/// </summary>
		private bool          _doJump          = false;
		private bool          WeHaveATail => _characterController != null && _characterController.IsTagged;
		private float         _lastJumpTime    = Single.NegativeInfinity;

		[SerializeField]
		[ReadOnly]
		private float _mantleAttemptStartTime = Single.NegativeInfinity;
		private bool          _wantsToMantle            = false;

		private int _allLayersExceptPlayers;
		private int _grabbableLayers;

		private Rigidbody _rigidBody;

		private NavMeshAgent _navMeshAgent;

		/// <summary>
		/// Waypoints abandoned after their deadline. PickRandomWaypointForZone avoids them, and
		/// this class never removes entries.
		/// </summary>
		private List<Transform> _permanentlyInvalidWaypoints = new List<Transform>(100);
		
		private void Awake()
		{
			// Every waypoint in the scene must give a finite approach point.
			foreach (var navigationZone in FindObjectsOfType<NavigationZone>())
			{
				foreach (Transform waypoint in navigationZone.Waypoints)
				{
					GDbg.assert(!Single.IsInfinity(GetApproachPointForDoorWaypoint(waypoint).x));
				}
			}
				
			// Raycasts use every layer except Player and NotGrabbable, so other bots never count
			// as steps or ground.
			_allLayersExceptPlayers = ~(LayerMask.GetMask("Player") | LayerMask.GetMask("NotGrabbable"));
			_grabbableLayers        = LayerMask.GetMask("Player") | LayerMask.GetMask("Default");
			_characterController = GetComponent<FallGuysCharacterController>();
			_navMeshAgent        = GetComponent<NavMeshAgent>();
			_rigidBody           = GetComponent<Rigidbody>();
			
			// An agent is only added when the bot is near a navmesh; otherwise VerifyNavmesh
			// throws and no agent is created here.
			if (_navMeshAgent == null)
			{
				VerifyNavmesh();

				_navMeshAgent = CachedGameObject.AddComponent<NavMeshAgent>();
				InitialiseNavMeshAgent();
			}
			else
			{
				LogWarning($"{name} had pre-existing NavMeshAgent, which may not have the correct values");
			}
		}

		/// <summary>
		/// updatePosition, updateRotation and updateUpAxis are off, so the agent only plans and
		/// Steer moves the body. autoRepath is off because Think decides when to repath.
		/// </summary>
		private void InitialiseNavMeshAgent()
		{
			_navMeshAgent.radius                      = _collisionRadius;
			_navMeshAgent.height                      = 2f;
			_navMeshAgent.baseOffset                  = 0.05f;
			_navMeshAgent.speed                       = 10f;
			_navMeshAgent.angularSpeed                = 180f;
			_navMeshAgent.acceleration                = 5f;
			_navMeshAgent.stoppingDistance            = 1f;
			_navMeshAgent.autoTraverseOffMeshLink     = false;
			_navMeshAgent.autoRepath                  = false;
			_navMeshAgent.autoBraking                 = true;
			_navMeshAgent.obstacleAvoidanceType       = ObstacleAvoidanceType.MedQualityObstacleAvoidance;
			_navMeshAgent.avoidancePriority           = 50;
			_navMeshAgent.updatePosition              = false;
			_navMeshAgent.updateRotation              = false;
			_navMeshAgent.updateUpAxis                = false;
			_navMeshAgent.Warp(CachedTransform.position);
		}
		
		/// <summary>
		/// Think runs once now, then every _thinkPeriod after a random 0–1 s delay, so bots don't
		/// all think on the same frame.
		/// </summary>
		private void OnEnable()
		{
			Think();
			logLevel = LogLevel.Warning;
			float initialDelay = Random.value;
			InvokeRepeating(Think, initialDelay, _thinkPeriod);
		}
		
		private void OnTriggerEnter(Collider other)
		{
			var nav = other.GetComponent<NavigationZone>();
			if (nav != null)
			{
				LogDebug($"{name} entering {nameof(NavigationZone)} {other.name}");
				_currentNavigationZone = nav;
			}
		}

		private void OnTriggerExit(Collider other)
		{
			var nav = other.GetComponent<NavigationZone>();
			// Only the zone being tracked is cleared, so leaving an older overlapping zone keeps
			// the current one.
			if (nav != null && nav == _currentNavigationZone)
			{
				_previousNavigationZone = _currentNavigationZone;
				LogDebug($"{name} leaving {nameof(NavigationZone)} {other.name}");
				_currentNavigationZone = null;
			}
		}

		private void OnDisable()
		{
			// Stops the repeating Think started in OnEnable.
			CancelInvoke();
		}

		private void Update()
		{
			//debug
			_isOnNavmesh = _navMeshAgent.isOnNavMesh;
			_hasPath = _navMeshAgent.hasPath;
			_pathPending = _navMeshAgent.pathPending;
			_pathDestination = _navMeshAgent.destination;
			
			// The debug copy above runs before these returns so the inspector still updates when
			// play is paused.
			if (!GameState.IsGamePlaying) return;
			if (!_characterController.MotorAgent.IsActive) return;

			RetrieveErrantNavMeshAgents();
			Act();
		}

		private void RetrieveErrantNavMeshAgents()
		{
			// If the agent's simulated position drifts beyond tolerance, for example 6 m away (36
			// > 25), it is warped back onto the navmesh near the body.
			float             distSqr = (_navMeshAgent.nextPosition - CachedTransform.position).sqrMagnitude;
			float maxDist = _navMeshAgentDistanceTolerance * _navMeshAgentDistanceTolerance;
			if (distSqr > maxDist)
			{
				LogDebug($"[TailTagBotAI] Resetting NavMeshAgent position for {name} as it was too distant");
				_navMeshAgent.isStopped = true;
				_navMeshAgent.Warp(SceneQuery.FindNavmeshNearPosition(CachedTransform.position, 8.01f));
			}
		}

		private void FixedUpdate()
		{
			Navigate();
		}

		private void Think()
		{
			// Exceptions are logged rather than thrown, so one failing tick does not stop the
			// timer.
			if (!GameState.IsGamePlaying) return;
			try
			{
				// Reaching the end zone stops all further waypoint and path work.
				if (_currentNavigationZone != null && _currentNavigationZone.CompareTag("BotEndZone"))
				{
					_hasReachedEnd = true;
					return;
				}

				if (_currentNavigationZone != null && _waypointTarget == null)
				{
					SwitchToNewWaypoint();
				}

				// Also replaces a target that belongs to a zone the bot has since moved out of.
				if (_currentNavigationZone != null && !_currentNavigationZone.Waypoints.Contains(_waypointTarget))
				{
					SwitchToNewWaypoint();
				}

				// Covers the path being cleared by CheckForWaypointArrival or StopNavigation.
				if (_waypointTarget != null && _navMeshAgent.isOnNavMesh && !_navMeshAgent.hasPath && !_navMeshAgent.pathPending)
				{
					SetPathToWaypoint();
				}
				
				// Repaths when the agent's destination is more than _navigationArrivalTolerance
				// from the point the current state aims at.
				if (!_navMeshAgent.pathPending && _waypointTarget != null && _navMeshAgent.isOnNavMesh)
				{
					Vector3 approachPoint = GetApproachPointForDoorWaypoint(_waypointTarget);
					if (_waypointNavigationState == WaypointNavigationState.Approach
					    && !FollowingPathToDestination(approachPoint))
					    
					{
						SetPathToWaypoint();
					}
					else if (_waypointNavigationState == WaypointNavigationState.Jump 
					         && !FollowingPathToDestination(_waypointTarget.position))
					{
						SetPathToWaypoint();
					}
				}

				if (_waypointTarget != null && _waypointNavigationState == WaypointNavigationState.Approach && _navMeshAgent.isOnNavMesh)
				{
					Vector3 approachPoint = GetApproachPointForDoorWaypoint(_waypointTarget);

					// Within 2.5 m of the approach point the bot switches to Jump and paths to the
					// waypoint itself.
					if (Vector3.Distance(approachPoint, CachedTransform.position) < 2.5f)
					{
						_waypointNavigationState = WaypointNavigationState.Jump;
						SetPathToWaypoint();
					}
				}

				// A grounded body that the agent has lost is snapped to the navmesh within 0.5 m.
				if (!_navMeshAgent.isOnNavMesh && _characterController.IsTouchingGround)
				{
					LogWarning($"{name} was on floor but not on navmesh - attempting to move navmeshagent onto navmesh");
					_navMeshAgent.Warp(SceneQuery.FindNavmeshNearPosition(CachedTransform.position, 0.5f));
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e, this);
			}
		}

		/// <summary>
		/// A waypoint's first child marks where to line up before going through; without a child
		/// the waypoint itself is used.
		/// </summary>
		Vector3 GetApproachPointForDoorWaypoint(Transform waypoint)
		{
			if (waypoint.childCount > 0)
			{
				return waypoint.GetChild(0).position;
			}
			else
			{
				return waypoint.position;
			}
		}

		/// <summary>
		/// True only while a path exists whose destination lies within the arrival tolerance of the
		/// given point.
		/// </summary>
		private bool FollowingPathToDestination(Vector3 position)
		{
			return _navMeshAgent.hasPath 
			       && Vector3.Distance(_navMeshAgent.destination, position) <= _navigationArrivalTolerance;
		}

		private void AssignNewWaypoint()
		{
			// Each new waypoint restarts in Approach with a fresh deadline.
			_waypointTarget         = PickRandomWaypointForZone();
			_waypointNavigationState = WaypointNavigationState.Approach;
			_waypointStartTime      = Time.time;
			_waypointArrivalDeadline = _waypointStartTime + _maxTimeToSpendOnWaypoint + Random.Range(0f, 1f);
		}

		private void Act()
		{
			if (!GameState.IsGamePlaying) return;

			TryGrab(_doGrab);

			// With a 0.2 s timeout and a jump at 3.0 s, a request at 3.1 s waits until after 3.2
			// s.
			if (_doJump && Time.time > _lastJumpTime + _jumpTimeout)
			{
				TryJump();
				_lastJumpTime = Time.time;
				_doJump       = false;
			}
			
			// Off-mesh links are traversed automatically only while grounded.
			_navMeshAgent.autoTraverseOffMeshLink = _characterController.IsTouchingGround;
				
			if (_characterController.CanMove)
			{
				_navMeshAgent.speed = _navMeshAgentMaxSpeed;
			}
			else
			{
				_navMeshAgent.speed = 0f;
			}
		}

		private void Navigate()
		{
			if (!_hasReachedEnd)
			{
				// Steps run in this order each physics tick; jump checks come before Steer so a
				// jump requested this tick is made in the next Update.
				FollowOffMeshLinks();
				NavigateConsiderJumping();
				Steer();
				CheckForWaypointArrival();
				CheckForBlockage();
			}
			else
			{
				StopNavigation();
			}
		}
		
		private void CheckForWaypointArrival()
		{
			float distance = Vector3.Distance(CachedTransform.position, _navMeshAgent.destination);
			// Clearing the path lets Think's no-path check set the next path.
			if (distance <= _navigationArrivalTolerance)
			{
				_navMeshAgent.ResetPath();
			}
		}

		/// <summary>
		/// Once the deadline has passed, the waypoint is blacklisted and a new one is chosen, which
		/// also resets the deadline.
		/// </summary>
		private void CheckForBlockage()
		{
			if (_waypointTarget != null
			    && Time.time > _waypointArrivalDeadline)
			{
				Transform oldWaypoint = _waypointTarget;
				_permanentlyInvalidWaypoints.Add(oldWaypoint);
				SwitchToNewWaypoint();
				LogDebug($"{name} abandoning waypoint {oldWaypoint.name}, switching to {_waypointTarget.name}");
			}
		}

		private void SwitchToNewWaypoint()
		{
			// The agent is stopped and synced to the body before the new target is set.
			StopNavigation();
			AssignNewWaypoint();

			if (_waypointTarget == null)
			{
				LogWarning($"{name} failed to select a waypoint, and will not be navigating.");
			}
		}

		private void StopNavigation()
		{
			if (_navMeshAgent.hasPath)
			{
				_navMeshAgent.ResetPath();
			}

			if (_navMeshAgent.isOnNavMesh && !_navMeshAgent.isStopped)
			{
				_navMeshAgent.isStopped = true;
			}

			// Syncs the agent to the body so the next path starts where the bot actually stands.
			_navMeshAgent.Warp(CachedTransform.position);
		}
		
		private void FollowOffMeshLinks()
		{
			if (_navMeshAgent.isOnOffMeshLink)
			{
				OffMeshLinkData linkData     = _navMeshAgent.currentOffMeshLinkData;
				Vector3         toEndOfLink  = linkData.endPos - linkData.startPos;
				// The link vector is not normalised, so a link 2 m straight ahead gives a dot
				// product of 2 and a long link passes more easily than a short one.
				if (Vector3.Dot(toEndOfLink, CachedTransform.forward) > 0.5f)
				{
					_doJump = true;
				}
			}
		}

		private void Steer()
		{
			// Steering is skipped while the character can't move, though the agent keeps its path.
			if (!_characterController.CanMove) return;
			if (_navMeshAgent.hasPath)
			{
				Vector3 botCenter = CachedTransform.position;
				
				Vector3 steeringVector = GetSteeringVector();
				if (_displaySteering)
				{
					DebugExtensions.DrawArrow(botCenter, steeringVector, Color.red, 0f, 0.25f, 20f);
				}

				if (steeringVector.sqrMagnitude > 0f)
				{
					// Clamped so that a large velocity gap gives at most a full-strength input.
					Vector3 move = Vector3.ClampMagnitude(steeringVector, 1f);

					if (!_characterController.IsTouchingGround)
					{
						move *= _airborneSteerMultiplier;
					}

					TryMove(move);
				}
				
				// With fixedDeltaTime 0.02 and _progressScale 0.5 the threshold is 0.01 m; beyond
				// it the agent is set to the body plus steering × 0.01.
				float distanceBetweenBotAndProjectedVector = Vector3.Distance(_navMeshAgent.nextPosition, CachedTransform.position);
				float fixedUpdateProgressScalar     = Time.fixedDeltaTime   * _progressScale;
				if (distanceBetweenBotAndProjectedVector > fixedUpdateProgressScalar)
				{
					Vector3 towardNaxMeshAgentsTarget = steeringVector * Time.fixedDeltaTime * _progressScale;
					
					// _navMeshAgent.nextPosition never seems to move, so manually keeping it synced with the bot
					_navMeshAgent.nextPosition = botCenter + towardNaxMeshAgentsTarget;
				}
			}
		}

		/// <summary>
		/// Takes the change in velocity needed to match the agent and turns it horizontal while
		/// keeping its full length. A delta of (3, −4, 0) has length 5 and becomes (5, 0, 0).
		/// </summary>
		private Vector3 GetSteeringVector()
		{
			Vector3 desiredVelocity = _navMeshAgent.desiredVelocity;
			Vector3 deltaVelocity = desiredVelocity - _rigidBody.velocity; // assume no RB mass
			Vector3 ignoreVertical = new Vector3(deltaVelocity.x, 0, deltaVelocity.z);
			
			float magnitude = deltaVelocity.magnitude;
			deltaVelocity = ignoreVertical.normalized * magnitude; 	// use the magnitude, but adjust 
																	// just the horizontal direction
			return deltaVelocity;
		}
		
		private void NavigateConsiderJumping()
		{
			if (_characterController.CanJump)
			{
				Transform botTransform = CachedTransform;
				Vector3   botCenter    = botTransform.position;
				Vector3   botForward   = botTransform.forward;
				Vector3 botVelocity = _rigidBody.velocity;
				Vector3   velocityLookAhead = botVelocity * _jumpLookAheadTimeSeconds;
				// When look-ahead travel exceeds 0.5 m (squared 0.25), the ray starts ahead by
				// radius plus look-ahead; otherwise just past the radius.
				Vector3 rayStartPos =
					velocityLookAhead.sqrMagnitude > 0.25f
						? botCenter + _collisionRadius * botForward + velocityLookAhead
						: botCenter + (_collisionRadius + 0.15f) * botForward;

                DebugExtensions.DrawArrow(rayStartPos + Vector3.up * _headHeight, Vector3.down * (_headHeight - _minStepHeight), Color.cyan, 0f, 0.25f, 20f);

				
                if (Physics.Raycast(rayStartPos + Vector3.up * _headHeight, 
                                    Vector3.down, 
                                    out var hit, 
                                    _headHeight - _minStepHeight, 
                                    _allLayersExceptPlayers, 
                                    QueryTriggerInteraction.Ignore))
                {
                    // With defaults the ray runs down from 1.9 m above the start to 0.3 m above
                    // it, so any hit is a 0.3–1.9 m step, and only steps up to 1.2 m trigger a
                    // jump.
                    float stepHeight = hit.point.y - rayStartPos.y;
                    if (stepHeight <= _maxStepHeight)
                    {
                        LogDebug($"{this} jumping to attempt to climb a step");
                        _doJump = true;
                        return;
                    }
                }

				// Only runs when speed exceeds _minJumpSpeed (2 m/s, compared as 4 squared) and
				// compares ground just ahead with ground one second of travel away.
				bool  isMovingSoCheckForGap = botVelocity.sqrMagnitude > _minJumpSpeed * _minJumpSpeed;
				Vector3 projectedPosition   = botTransform.position + botVelocity * 1f;
				if (isMovingSoCheckForGap)
				{
					bool obstacleFound = Physics.Raycast(rayStartPos + Vector3.up, 
					                    Vector3.down, 
					                    out hit, 
					                    2f, 
					                    _allLayersExceptPlayers, 
					                    QueryTriggerInteraction.Ignore);
					
					bool gapFound = Physics.Raycast(projectedPosition + Vector3.up, 
					                    Vector3.down, 
					                    out hit, 
					                    2f, 
					                    _allLayersExceptPlayers, 
					                    QueryTriggerInteraction.Ignore);

					// Nothing under the near ray but ground under the far one means a gap lies
					// ahead with a landing beyond it.
					if (!obstacleFound && gapFound)
					{
						LogDebug($"{this} jumping to attempt to clear a gap");
						_doJump = true;
					}
				}
			}
		}
		
		private void SetPathToWaypoint()
		{
			GDbg.assert(_waypointTarget != null, "SetPathToWaypoint didn't have a valid waypoint");
			
			// The aim point follows the navigation state, which matches what Think checks with
			// FollowingPathToDestination.
			Vector3 aimPoint = _waypointNavigationState == WaypointNavigationState.Approach 
				? GetApproachPointForDoorWaypoint(_waypointTarget)
				: _waypointTarget.position;
			
			LogDebug($"{name} setting NMA path towards target {_waypointTarget}");
			if (_navMeshAgent.isOnNavMesh)
			{
				_navMeshAgent.SetDestination(aimPoint);
				_navMeshAgent.isStopped = false;
			}
			else
			{
				LogError($"{name} was not on NavMesh, can't navigate to {_waypointTarget}");
			}
		}

		private Transform PickRandomWaypointForZone()
		{
			// Falls back to the previous zone when the bot is currently outside every zone.
			NavigationZone navigationZone = _currentNavigationZone;
			if (_currentNavigationZone == null)
			{
				navigationZone = _previousNavigationZone;
			}
			
			GDbg.assert(navigationZone != null,$"{this} had no navigation zone from which to choose a waypoint");

			Transform waypoint = null;
			// Up to 10 draws are made; if every draw is blacklisted, the last one is still
			// returned.
			for (int attempts = 0; attempts < 10; attempts++)
			{
				waypoint = navigationZone.Waypoints.Choice();
				if (!_permanentlyInvalidWaypoints.Contains(waypoint))
				{
					break;
				}
			}
			return waypoint;
		}
		
		private void VerifyNavmesh()
		{
			// Only checks that some navmesh edge can be found from the bot's position; the hit is
			// not used.
			bool foundNavmesh = NavMesh.FindClosestEdge(CachedTransform.position, 
			                                            out NavMeshHit initialPositionOnMesh, 
			                                            NavMesh.AllAreas);

			if (!foundNavmesh)
			{
				throw new Exception("Bot " + name + " could not find Navmesh near position");
			}
		}
		
		private void OnDrawGizmos()
		{
			if (_debugDrawTarget)
			{
				// With no target, the line and sphere are drawn at the bot itself.
				Vector3 target = _waypointTarget?.position ?? CachedTransform.position;
				Gizmos.color = new Color(0, 1, 0, 1);
				Gizmos.DrawLine(CachedTransform.position, target);
				
				Gizmos.color = new Color(0, 0, 0, 0.5f);
				Gizmos.DrawSphere(target, 1);
			}
				
			if (_debugDrawNavMeshAgent)
			{
				Gizmos.color = Color.blue;
				// Draws the agent's simulated capsule and a line from it to its destination.
				Gizmos.DrawWireSphere(_navMeshAgent.nextPosition, _navMeshAgent.radius);
				Gizmos.DrawLine(_navMeshAgent.nextPosition, _navMeshAgent.nextPosition + Vector3.up * _navMeshAgent.height);
				Gizmos.DrawWireSphere(_navMeshAgent.nextPosition + Vector3.up * _navMeshAgent.height, _navMeshAgent.radius);
				
				Gizmos.DrawLine(_navMeshAgent.nextPosition, _navMeshAgent.destination);
			}
		}
	}
}
