using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Animations;
using UnityEngine.Playables;
using MIVAREX.Utility;

public class PlayableGraphAnimationManager
{
	//Animation graphs are managed and used according to the playable mode.
	//With several modes we have a number of level of detail groups. Each group will have a series of graphs attached.
	public enum PlayableMode {SingleGraph, GraphPerLod, MultiGraphs};
	PlayableMode _playableMode = PlayableMode.SingleGraph;
	private List<PlayGraphLOD> _playableGraphLODs = new List<PlayGraphLOD>();

	//Offset to camera to calculate the closest objects. Using just the camera distance produces bad results
	//when the camera is really close to a wall or cannot see a lot of objects when they are illuminated
	private const int _maxAnimParams = 50;
	private float _camOffset = 4.0f;
	private int _currentLODIndex = 0;
	private bool _graphsCreated = false;
	private bool _forceOneLODGraph = false;
	private bool _showDebugVisuals = false;

	//Parameter storage (these are kept as static to avoid allocations)
	private static AnimationParameterStore[] _sourceParams = new AnimationParameterStore[_maxAnimParams];
	private static int _numSourceParams = 0; //The number of different animation params
	private static AnimationParameterStore[] _targetParams = new AnimationParameterStore[_maxAnimParams];
	private static int _numTargetParams = 0; //The number of different animation params

	public void Initialise()
	{
	}



	public void CreateAnimationGraphs(AnimGraphInfo[] graphInfo, PlayableMode playableMode)
	{
		// When the new system setting is off, a single fixed LOD is always used, whatever
		// graphInfo and playableMode say. 60 animators at 20 per graph gives 3 graphs.
		if (!CMSGlobalSettings.ClientCharacterPlayableGraphNewSystem) _forceOneLODGraph = true;

		// Calling this a second time rebuilds the LODs from scratch. Animators registered earlier
		// are not carried over.
		if (_graphsCreated)
		{
			GDbg.DebugLogWarning("CreateAnimationGraphs called, but the animation graphs has already been created.");
			Clear();
		}

		_playableMode = playableMode;

		//Force to use one graph from the setting 
		if (_forceOneLODGraph)
		{
			AnimGraphInfo graphInfoTemp = new AnimGraphInfo();
			graphInfoTemp.AnimatorsPerGraph = 20;
			graphInfoTemp.DistChecksPerFrame = 0;
			graphInfoTemp.GraphName = "Forced_Graph";
			graphInfoTemp.MaxAnimators = 60;
			CreateNewPlaygraphLOD(0, graphInfoTemp);
			_playableMode = PlayableMode.SingleGraph;
		}
		else
		{
			//Create all the LOD graphs information
			switch (_playableMode)
			{
				case PlayableMode.SingleGraph:
					// SingleGraph uses only graphInfo[0], so any further entries are ignored.
					CreateNewPlaygraphLOD(0, graphInfo[0]);
					break;
				case PlayableMode.GraphPerLod:
				case PlayableMode.MultiGraphs:
					for (int i = 0; i < graphInfo.Length; i++)
						CreateNewPlaygraphLOD(i, graphInfo[i]);
					break;
			}
		}

		_graphsCreated = true;

		GDbg.DebugLog("Creating Animation Graphs. NumLODGraphs = " + graphInfo.Length);
	}


	public void Clear()
	{
		GDbg.DebugLog("Clearing graph animation manager");
		//Destroy all graphs.
		foreach (PlayGraphLOD playGraph in _playableGraphLODs)
			playGraph.Destroy();
		_playableGraphLODs.Clear();

		_currentLODIndex = 0;
		_graphsCreated = false;
	}


	public void RegisterAnimator(Animator animator)
	{
		if (!_graphsCreated)
		{
			GDbg.DebugLogWarning("Cannot register animator " + animator.name + " as the Animation graphs have not been created. Call CreateAnimationGraphs() first before registering animators");
			return;
		}

		if (_currentLODIndex >= _playableGraphLODs.Count)
		{
			GDbg.DebugLogWarning("Cannot register animator " + animator.name + " with Anim Manager as there are not enough playable graph LODs. Count = " + _currentLODIndex);
			return;
		}

		// An LOD returns true once it is full, and registration then moves on to the next LOD.
		// Nearer LODs are therefore filled first, in registration order, and distance swaps sort
		// them out afterwards.
		if (_playableGraphLODs[_currentLODIndex].RegisterAnimator(animator, _showDebugVisuals))
			_currentLODIndex++;
	}


	/// <summary>
	/// removingObject chooses between stripping the controller (the object is going away) and
	/// giving back the original controller so the Animator can run on its own again.
	/// </summary>
	public void UnregisterAnimator(Animator animator, bool removingObject = true)
	{
		foreach (PlayGraphLOD graphLOD in _playableGraphLODs)
		{
			if (graphLOD.UnregisterAnimator(animator, removingObject))
				return;
		}

		GDbg.DebugLogWarning("Trying to unregister an animator with the playable graph manager but couldn't find animator '" + animator.name + "' in the playable graphs");
	}

	/// <summary>
	/// Keeps the Animator's object alive and strips everything around it, presumably so the
	/// playable output keeps a valid target. Children of both transforms are destroyed, and all
	/// other components are made inert rather than destroyed.
	/// </summary>
	public void SafeDeleteAnimObject(GameObject animObject)
	{
		Animator anim = animObject.GetComponentInChildren<Animator>();
		if (anim)
		{
			// Get Transforms
			var parent = animObject.transform;
			var animTrans = anim.transform;

			// Destroy Children if not anim
			for (int i = 0; i < parent.childCount; i++)
			{
				Transform child = parent.GetChild(i);
				if (!animTrans.IsChildOf(child))
				{
					GameObject.Destroy(child.gameObject);
				}
			}

			for (int i = 0; i < animTrans.childCount; i++)
			{
				Transform child = animTrans.GetChild(i);
				if (child != animTrans)
				{
					GameObject.Destroy(child.gameObject);
				}
			}

			RemoveOtherComponents(animTrans);
			RemoveOtherComponents(parent);

			GDbg.DebugLog("[PlayableGraphAnimationManager] Safely removed animating object: " + animObject.name);
		}
		else
		{
			GameObject.Destroy(animObject);
		}
	}

	/// <summary>
	/// Rigidbodies are made kinematic and stopped, colliders and behaviours are disabled. Transform
	/// and Animator are left untouched.
	/// </summary>
	private void RemoveOtherComponents(Transform transform)
	{
		var components = transform.GetComponents<Component>();
		foreach (var comp in components)
		{
			Type type = comp.GetType();

			// If anim, just ignore
			if (type == typeof(Animator))
			{
				continue;
			}

			if (type == typeof(Transform))
			{
				continue;
			}

			if (comp is Rigidbody rb)
			{
				rb.isKinematic = true;
				rb.velocity = Vector3.zero;
				continue;
			}

			if (comp is Collider col)
			{
				col.enabled = false;
				continue;
			}

			if (comp is Behaviour behaviour)
			{
				if (behaviour != null)
				{
					behaviour.enabled = false;
				}
			}
		}
	}


	private void CreateNewPlaygraphLOD(int LODIndex, AnimGraphInfo graphInfo)
	{
		PlayGraphLOD newGraph = new PlayGraphLOD();
		newGraph.Initialise(LODIndex, graphInfo);
		_playableGraphLODs.Add(newGraph);
	}


	public void Evaluate(Transform camTrans)
	{
		if (camTrans == null)
			return;


		if (_graphsCreated)
		{
			// Distances are only gathered when there is more than one LOD, since SingleGraph has
			// nothing to swap between.
			if (_playableMode != PlayableMode.SingleGraph)
			{
				// Distances are measured from a point 4 units in front of the camera, not from the
				// camera itself. See the note above _camOffset.
				Vector3 camPos = camTrans.position + camTrans.forward * _camOffset;
				foreach (PlayGraphLOD playGraphLOD in _playableGraphLODs)
					playGraphLOD.Process(camPos);
			}

			foreach (var playGraphLOD in _playableGraphLODs)
				playGraphLOD.Evaluate();

			if (_playableMode != PlayableMode.SingleGraph)
			{
				//Go through all the levels of lod and swap animators if necessary
				for (int i = 0; i < _playableGraphLODs.Count - 1; i++)
				{
					PlayGraphLOD currGraph = _playableGraphLODs[i];
					PlayGraphLOD nextGraph = _playableGraphLODs[i + 1];

					PlaygraphAnimator nearestAnim = nextGraph.GetNearestAnimator();
					PlaygraphAnimator furthestAnim = currGraph.GetFurthestAnimator();

					if (nearestAnim != null && furthestAnim != null)
					{
						if (nextGraph.GetNearestAnimatorDistSq() < currGraph.GetFurthestAnimatorDistSq())
						{
							SwapAnimators(nearestAnim, furthestAnim, currGraph, nextGraph, i);
							return;
						}
					}
				}
			}
		}
	}


	/// <summary>
	/// Exchanges which Animator each playable drives, so the nearer animator moves into the finer
	/// LOD and the farther one into the coarser LOD while the graphs, outputs and controller
	/// playables stay where they are. Parameters and the current layer 0 state travel with the
	/// animator.
	/// </summary>
	void SwapAnimators(PlaygraphAnimator source, PlaygraphAnimator target, PlayGraphLOD currGraph, PlayGraphLOD nextGraph, int index)
	{
		bool invalidate = false;
		// A swap mid-transition would lose the blend, and an unregistered entry has no live
		// animator, so the swap is dropped and both LODs restart their distance scan instead.
		if (source.CtrlPlayable.IsInTransition(0))
			invalidate = true;
		if (target.CtrlPlayable.IsInTransition(0))
			invalidate = true;
		if (!source.IsValid)
			invalidate = true;
		if (!target.IsValid)
			invalidate = true;


		if (invalidate)
		{
			currGraph.ResetChecks();
			nextGraph.ResetChecks();
			return;
		}

		int sourceAnimIndex = source.AnimatorIndex;
		int targetAnimIndex = target.AnimatorIndex;

		AnimatorStateInfo sourceInfo = source.CtrlPlayable.GetCurrentAnimatorStateInfo(0);
		AnimatorStateInfo targetInfo = target.CtrlPlayable.GetCurrentAnimatorStateInfo(0);

		AnimatorControllerPlayable sourcePlay = source.CtrlPlayable;
		AnimatorControllerPlayable targetPlay = target.CtrlPlayable;

		//Procedure to copy parameters to other animator
		_numSourceParams = CopyAnimationParams(source, target, ref _sourceParams);
		_numTargetParams = CopyAnimationParams(target, source, ref _targetParams);

		//change graph data
		nextGraph._playgraphAnimators[sourceAnimIndex] = target;
		currGraph._playgraphAnimators[targetAnimIndex] = source;

		source.AnimatorIndex = targetAnimIndex;
		target.AnimatorIndex = sourceAnimIndex;

		AnimationPlayableOutput sourceOutput = source.PlayOutput;
		AnimationPlayableOutput targetOutput = target.PlayOutput;

		// Each output now writes to the other animator, so each PlaygraphAnimator also takes the
		// other's output to stay paired with the animator it describes.
		sourceOutput.SetTarget(target.Animator);
		targetOutput.SetTarget(source.Animator);

		source.PlayOutput = targetOutput;
		target.PlayOutput = sourceOutput;

		ApplyAnimationParams(source, ref _sourceParams, _numSourceParams);
		ApplyAnimationParams(target, ref _targetParams, _numTargetParams);

		//switch the playables on the graphs
		// These just work around the fact that Evaluate isn't called at any point thus the list inside of the graph isn't refreshed to let the CrossFade happen.
		source.CtrlPlayable.CrossFade(targetInfo.shortNameHash, 0.0f);
		target.CtrlPlayable.CrossFade(sourceInfo.shortNameHash, 0.0f);
		source.CtrlPlayable.Play(targetInfo.shortNameHash, 0, targetInfo.normalizedTime);
		target.CtrlPlayable.Play(sourceInfo.shortNameHash, 0, sourceInfo.normalizedTime);

		source.CtrlPlayable = targetPlay;
		target.CtrlPlayable = sourcePlay;

		if (_showDebugVisuals)
		{
			source.Animator.transform.localScale = new Vector3(1f, 1 + index, 1f);
			target.Animator.transform.localScale = new Vector3(1f, 1 + index + 1, 1f);
		}


		// Cached nearest and furthest now point at entries that have moved, so both scans start
		// over and no further swap can use the old results.
		currGraph.ResetChecks();
		nextGraph.ResetChecks();
	}

	public class AnimationParameterStore
	{
		public AnimatorControllerParameterType Type { get; set; }
		public int HashName { get; set; }
		public float DefaultFloat { get; set; }
		public int DefaultInt { get; set; }
		public bool DefaultBool { get; set; }
	}


	//Copy the parameters from the animators ot the target. This is used when swaping
	//animators in the anim graphs
	int CopyAnimationParams(PlaygraphAnimator source, PlaygraphAnimator target, ref AnimationParameterStore[] copyTo)
	{
		Animator sanim = source.Animator;
		Animator targanim = target.Animator;

		var sParam = sanim.parameters;

		//Store the differnt animation parameters
		int animNum = 0;

		//Go through the animation parameters 
		for (int i = 0; i < sParam.Length; i++)
		{
			var param = sParam[i];
			// Store objects are created lazily and then reused, so the arrays fill up over time
			// and never shrink.
			if (copyTo[animNum] == null)
				copyTo[animNum] = new AnimationParameterStore();
			AnimationParameterStore store = copyTo[animNum];

			// Curve-driven parameters are set by the clips themselves, so copying them would be
			// overwritten anyway. Trigger parameters are never copied.
			if (!sanim.IsParameterControlledByCurve(param.nameHash))
			{
				switch (param.type)
				{
					case AnimatorControllerParameterType.Bool:
						{
							bool val = sanim.GetBool(param.nameHash);
							bool differ = val != targanim.GetBool(param.nameHash);
							if (differ)
							{
								store.HashName = param.nameHash;
								store.Type = param.type;
								store.DefaultBool = val;
								copyTo[animNum] = store;
								animNum++;
							}
						}
						break;

					case AnimatorControllerParameterType.Float:
						{
							float val = sanim.GetFloat(param.nameHash);
							bool differ = val != targanim.GetFloat(param.nameHash);
							if (differ)
							{
								store.HashName = param.nameHash;
								store.Type = param.type;
								store.DefaultFloat = val;
								copyTo[animNum] = store;
								animNum++;
							}
						}
						break;

					case AnimatorControllerParameterType.Int:
						{
							int val = sanim.GetInteger(param.nameHash);
							bool differ = val != targanim.GetInteger(param.nameHash);
							if (differ)
							{
								store.HashName = param.nameHash;
								store.Type = param.type;
								store.DefaultInt = val;
								copyTo[animNum] = store;
								animNum++;
							}
						}
						break;
				}
			}
		}

		return animNum;
	}

	void ApplyAnimationParams(PlaygraphAnimator animator, ref AnimationParameterStore[] parameters, int differentParameters)
	{
		Animator anim = animator.Animator;
		if (differentParameters == 0)
			return;

		for (int i = 0; i < differentParameters; i++)
		{
			AnimationParameterStore parameter = parameters[i];

			if (!anim.IsParameterControlledByCurve(parameter.HashName))
			{
				switch (parameter.Type)
				{
					case AnimatorControllerParameterType.Bool:
						animator.Animator.SetBool(parameter.HashName, parameter.DefaultBool);
						break;

					case AnimatorControllerParameterType.Float:
						anim.SetFloat(parameter.HashName, parameter.DefaultFloat);
						break;

					case AnimatorControllerParameterType.Int:
						anim.SetInteger(parameter.HashName, parameter.DefaultInt);
						break;
				}
			}
		}
	}

	void LogGraphStats()
	{
		GDbg.DebugLog("Playable graph stats - LOD graphs:" + _playableGraphLODs.Count);
		GDbg.DebugLog("=============================================================================");
		foreach (var graphLOD in _playableGraphLODs)
			graphLOD.LogStats();
	}


	//======================================================================================
	[Serializable]
	public class AnimGraphInfo
	{
		[SerializeField] string _graphName;
		public string GraphName { get { return _graphName; } set { _graphName = value; } }

		[SerializeField] int _maxAnimators = 10;
		public int MaxAnimators { get { return _maxAnimators; } set { _maxAnimators = value; } }

		[SerializeField] int _animatorsPerGraph = 5;
		public int AnimatorsPerGraph { get { return _animatorsPerGraph; } set { _animatorsPerGraph = value; } }

		[SerializeField] int _distChecksPerFrame = 5;
		public int DistChecksPerFrame { get { return _distChecksPerFrame; } set { _distChecksPerFrame = value; } }
	}

	//A data structure the stores animators that have been registered with the
	//Animator plabyable graph graph
	public class PlaygraphAnimator
	{
		public Animator Animator { get; set; }
		public Transform Transform { get; set; }
		public RuntimeAnimatorController OriginalAnimController { get; set; }
		public AnimationPlayableOutput PlayOutput { get; set; }
		public AnimatorControllerPlayable CtrlPlayable { get; set; }

		public int GraphIndex { get; set; } = 0;
		public int AnimatorIndex { get; set; } = 0;
		public bool IsValid { get; set; } = true;
	}

	//Class that controls a level of detail graph. That is, it has a collection of animators that have been
	//assigned to be a certain distance from the camera. This class will control it's own animator graphs.
	//This class also manages the sorting of animators into the correct buckets (i.e. graphs) based on
	//their distance to the camera
	public class PlayGraphLOD
	{
		List<PlayGraph> _playableGraphs = new List<PlayGraph>();

		private string _lodName;

		private int _maxAnimators = 10;
		private int _maxGraphSize = 5;
		private int _distChecksPerFrame = 5;
		private int _lodIndex = 0;

		private int _currentActiveGraph = 0;
		private int _graphCount = 0;

		private int _currentInsertGraph = 0;
		private int _currentGraphCount = 0;
		private int _registeredAnimatorCount = 0;

		private PlaygraphAnimator _nearestAnimator = null;
		private float _nearestDistSq;
		private PlaygraphAnimator _nearestAnimatorCheck = null;
		private float _nearestDistSqCheck;

		private PlaygraphAnimator _furthestAnimator = null;
		private float _furthestDistSq;
		private PlaygraphAnimator _furthestAnimatorCheck = null;
		private float _furthestDistSqCheck;

		private int _currentDistCheckIndex = 0;

		public List<PlaygraphAnimator> _playgraphAnimators = new List<PlaygraphAnimator>();

		public PlaygraphAnimator GetNearestAnimator()
		{
			return _nearestAnimator;
		}

		public float GetNearestAnimatorDistSq()
		{
			return _nearestDistSq;
		}


		public PlaygraphAnimator GetFurthestAnimator()
		{
			return _furthestAnimator;
		}

		public float GetFurthestAnimatorDistSq()
		{
			return _furthestDistSq;
		}



		/// <summary>
		/// The graph count is rounded up. For example, 11 animators at 5 per graph gives 3 graphs,
		/// and a LOD holds at most numGraphs * AnimatorsPerGraph animators.
		/// </summary>
		public void Initialise(int lodIndex, AnimGraphInfo graphInfo)
		{
			_lodIndex = lodIndex;
			_lodName = graphInfo.GraphName;
			_maxAnimators = graphInfo.MaxAnimators;
			_maxGraphSize = graphInfo.AnimatorsPerGraph;
			_distChecksPerFrame = graphInfo.DistChecksPerFrame;

			int numGraphs = Mathf.CeilToInt((float)_maxAnimators / _maxGraphSize);
			for (int i = 0; i < numGraphs; i++)
				CreateNewPlayableGraph();

			// Nearest starts at infinity and furthest at 0, so the first valid distance replaces
			// both.
			_nearestDistSq = float.PositiveInfinity;
			_nearestDistSqCheck = _nearestDistSq;
			_furthestDistSq = 0f;
			_furthestDistSqCheck = _furthestDistSq;
		}

		public void Destroy()
		{
			//Destroy all graphs.
			foreach (PlayGraph playGraph in _playableGraphs)
				playGraph.Destroy();

			ResetChecks();
			_playableGraphs.Clear();
			_playgraphAnimators.Clear();
			_currentInsertGraph = 0;
			_currentGraphCount = 0;
			_registeredAnimatorCount = 0;
			_graphCount = 0;
			_currentActiveGraph = 0;
			_lodIndex = 0;
		}


		//Reset the nearest and furthest checks
		public void ResetChecks()
		{
			_nearestAnimator = null;
			_nearestDistSq = float.PositiveInfinity;
			_furthestAnimator = null;
			_furthestDistSq = 0;

			_nearestAnimatorCheck = null;
			_nearestDistSqCheck = float.PositiveInfinity;
			_furthestAnimatorCheck = null;
			_furthestDistSqCheck = 0;

			_currentDistCheckIndex = 0;
		}

		//Register an animator to this LOD. it will get assigned to an animator playable later on the Process function.
		//Ideally this should in the music case have been done when the animator has finished spawning in but
		//since the API probably needs wrangling we can't do this easily.
		public bool RegisterAnimator(Animator animator, bool showDebugVisuals)
		{
			// This returns true even though it failed, so the manager stops trying to add to this
			// LOD.
			if (_currentInsertGraph >= _playableGraphs.Count)
			{
				GDbg.DebugLogWarning("Cannot add animator " + animator.name + ", we have ran out of graphs. Name: " + _lodName + ", currentGraphCounter:" + _currentGraphCount + ", Animators:" + _registeredAnimatorCount);

				//Return true even though this has failed so that we stop trying to register any more animators.
				return true;
			}

			PlayableGraph graph = _playableGraphs[_currentInsertGraph].GetGraph();

			//Store the playgraph animator info for tracking and sorting
			PlaygraphAnimator playAnim = new PlaygraphAnimator();
			playAnim.Animator = animator;
			playAnim.Transform = animator.transform;
			playAnim.OriginalAnimController = animator.runtimeAnimatorController;
			playAnim.GraphIndex = _currentInsertGraph;
			// Entries are only ever appended, never removed, so AnimatorIndex stays equal to the
			// list position, and swaps rely on that.
			playAnim.AnimatorIndex = _playgraphAnimators.Count;
			_playgraphAnimators.Add(playAnim);

			//Create the playable animator stuff
			string animName = _lodName + "_" + _registeredAnimatorCount.ToString();
			var playOutput = AnimationPlayableOutput.Create(graph, "Anim" + animName, animator);
			playAnim.PlayOutput = playOutput;
			var ctrlPlayable = UnityEngine.Animations.AnimatorControllerPlayable.Create(graph, animator.runtimeAnimatorController);
			playOutput.SetSourcePlayable(ctrlPlayable);
			playOutput.SetTarget(animator);
			playAnim.CtrlPlayable = ctrlPlayable;

			//Setup the original animator by removing the controller, the graph drives it from now on
			animator.enabled = true;
			// With the controller removed, the Animator has nothing of its own to run. Its pose
			// comes only from the graph output.
			animator.runtimeAnimatorController = null;

			//***DEBUG Stuff 
			if (showDebugVisuals)
				animator.transform.localScale = new Vector3(1f, 1 + _lodIndex, 1f);

			_currentGraphCount++;
			_registeredAnimatorCount++;
			// After _maxGraphSize animators, insertion moves on to the next graph. Once the last
			// graph fills, true is returned so the manager moves to the next LOD.
			if (_currentGraphCount >= _maxGraphSize)
			{
				_currentInsertGraph++;
				_currentGraphCount = 0;
			}

			if (_currentInsertGraph >= _playableGraphs.Count)
				return true;

			return false;
		}

		public bool UnregisterAnimator(Animator animator, bool removingObject)
		{
			foreach (PlaygraphAnimator playAnim in _playgraphAnimators)
			{
				// Not this animator
				if (playAnim.Animator != animator)
				{
					continue;
				}

				GDbg.DebugLog("Removing animator from playable graph. Parent - " + (animator.transform.parent != null ? animator.transform.parent.name : "none"));

				if (removingObject)
				{
					animator.enabled = false;
					animator.runtimeAnimatorController = null;
				}
				else
				{
					animator.runtimeAnimatorController = playAnim.OriginalAnimController;
					playAnim.PlayOutput.SetTarget(null);
				}

				// The entry is marked invalid instead of being removed, which keeps the other
				// indices stable. Process skips it and a swap refuses it.
				playAnim.IsValid = false;

				bool check = false;
				if (ReferenceEquals(_nearestAnimator, playAnim)) check = true;
				if (ReferenceEquals(_furthestAnimator, playAnim)) check = true;

				// If the cached nearest or furthest is this entry, both scans restart so it cannot
				// be offered for a swap.
				if (check) ResetChecks();
				return true;
			}

			return false;
		}


		//Process will calculate the closest object to the camera  and the furhtest away object
		//The data is the index into the graphs and the anim index in the graph.
		//The reason why we don't calculate all the distances in one call is because there are
		//a lot more graph distances that need to be updated and they only happen every n frames.
		//If we did everything together we would be doing and update of each frame which is more work
		//than the render/animating process usually
		public void Process(Vector3 camPos)
		{
			if (_playgraphAnimators.Count == 0)
				return;

			//Number to process this frame
			int processThisFrame = _distChecksPerFrame;
			// Checks per frame are capped at the LOD capacity. The index wraps to the start of the
			// list after each pass.
			if (_maxAnimators < processThisFrame)
				processThisFrame = _maxAnimators;

			//Go round robin fashion. Wrap back if needed
			if (_currentDistCheckIndex >= _playgraphAnimators.Count)
			{
				GDbg.DebugLog("Resetting distance check index");
				_currentDistCheckIndex = 0;
			}

			for (int i = 0; i < processThisFrame; i++)
			{
				PlaygraphAnimator playAnim = _playgraphAnimators[_currentDistCheckIndex];

				//In rare cases some animators can be deleted or unregistered. Those are skipped
				bool skip = playAnim == null || playAnim.Transform == null || playAnim.Animator == null || !playAnim.IsValid;

				if (!skip)
				{
					Vector3 camRelPos = playAnim.Transform.position - camPos;
					float distSq = camRelPos.sqrMagnitude;
					if (distSq < _nearestDistSqCheck)
					{
						_nearestDistSqCheck = distSq;
						_nearestAnimatorCheck = playAnim;
					}

					if (distSq > _furthestDistSqCheck)
					{
						_furthestDistSqCheck = distSq;
						_furthestAnimatorCheck = playAnim;
					}
				}

				_currentDistCheckIndex++;

				//Check if we've finished processing everything
				if (_currentDistCheckIndex >= _playgraphAnimators.Count)
				{
					//Assign the new nearest animator and their distances
					_nearestDistSq = _nearestDistSqCheck;
					_nearestAnimator = _nearestAnimatorCheck;

					//Assign the new furthest animator and their distances
					_furthestDistSq = _furthestDistSqCheck;
					_furthestAnimator = _furthestAnimatorCheck;

					_nearestDistSqCheck = float.PositiveInfinity;
					_furthestDistSqCheck = 0f;
					_currentDistCheckIndex = 0;
				}
			}
		}

		/// <summary>
		/// Only one graph is evaluated per call, in turn. With 3 graphs, each one advances every
		/// third frame, using the time it has skipped.
		/// </summary>
		public void Evaluate()
		{
			if (_playableGraphs.Count > 0)
			{
				//Go round robin evaluate one graph per frame
				if (_playableGraphs[_currentActiveGraph] != null)
					_playableGraphs[_currentActiveGraph].Evaluate();
				_currentActiveGraph++;
				if (_currentActiveGraph >= _playableGraphs.Count)
					_currentActiveGraph = 0;
			}
		}

		public void LogStats()
		{
			if (_nearestAnimator != null && _furthestAnimator != null)
				GDbg.DebugLog("Graph: " + _lodName + ". N-dist:" + _nearestDistSq + " N-anim" + _nearestAnimator.Animator.name + " F-dist:" + _furthestDistSq + " F-Anim:" + _furthestAnimator.Animator.name);
		}

		private void CreateNewPlayableGraph()
		{
			_graphCount++;
			PlayGraph newGraph = new PlayGraph(_lodName, _graphCount);
			_playableGraphs.Add(newGraph);
		}
	}

	//=========================================================================================
	//A data structure that stores a playableGraph so that we can manage it.
	public class PlayGraph
	{
		PlayableGraph _playableGraph;

		public PlayableGraph GetGraph() { return _playableGraph; }


		float _lastUpdateTime = 0;
		int _index = 0;

		public PlayGraph(string name, int index)
		{
			_lastUpdateTime = Time.time;
			_index = index;
			_playableGraph = PlayableGraph.Create(name + "_" + _index);
		}

		/// <summary>
		/// The time step is measured per graph since its own last evaluation, so a graph evaluated
		/// every third frame gets a step three frames long and its animation speed is kept.
		/// </summary>
		public void Evaluate()
		{
			float deltaTime = Time.time - _lastUpdateTime;
			_playableGraph.Evaluate(deltaTime);
			_lastUpdateTime = Time.time;
		}

		public void Destroy()
		{
			if (_playableGraph.IsValid())
				_playableGraph.Destroy();
		}
	}
}
