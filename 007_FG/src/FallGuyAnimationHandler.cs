/*
 * Loads emote animation clips through the loadable asset manager, tracks their sound banks, and
 * swaps loaded clips into an animator's placeholder emote slots. LoadEmotes queues one request for
 * each clip not yet loaded or requested, and it broadcasts sound bank loads. Each finished request
 * stores its clip and fires _onEmoteLoaded, which re-runs pending completion checks until the
 * caller's onLoaded can run. OverrideEmoteClips reads _loadedAnimClips. ClearLoadedEmotes, which
 * also runs on destroy, cancels requests, releases references and unloads the tracked banks.
 */
using FG.Common.Loadables;
using FMODUnity;
using MIVAREX.Utility;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

/// <summary>
/// Handles the loading of animations for Fall Guys. 
/// Allow us to override the avatar visual animations based on the current player equipped animation.
/// </summary>
public class FallGuyAnimationHandler : Singleton<FallGuyAnimationHandler>
{
	/// <summary>
	/// A list of original-clip and override-clip pairs that can be addressed by the original clip's
	/// name.
	/// </summary>
	private class AnimationClipOverrides : List<KeyValuePair<AnimationClip, AnimationClip>>
	{
		public AnimationClipOverrides(int capacity) : base(capacity) { }

		public AnimationClip this[string name]
		{
			// An unknown name finds the default pair, so the getter returns null.
			get {return Find(x => x.Key.name.Equals(name)).Value; }
			set
			{
				Debug.Assert(value != null);

				// Setting a name that is not in the list changes nothing.
				int index = FindIndex(x => x.Key.name.Equals(name));
				if (index != -1)
				    this[index] = new KeyValuePair<AnimationClip, AnimationClip>(this[index].Key, value);
			}
		}
	}

	/// <summary>
	/// Placeholder clip names by slot; in OverrideEmoteClips, slot i takes the clip for
	/// emoteOptions[i].
	/// </summary>
	static readonly string[] _emotePlaceholderAnimClipNames = {
		"FG_Emote_Chicken_A",
		"FG_Emote_Wave_A",
		"FG_Emote_Neener_A",
		"FG_Emote_ThumbsUp_A"
	};

	AnimationClipOverrides _clipOverrides;

	/// <summary>
	/// _requestedClips holds animator state ids that already have a queued request, so a later call
	/// waits instead of requesting again. _loadedAnimClips maps ids to clips whose loads succeeded.
	/// </summary>
	HashSet<int> _requestedClips;
	Dictionary<int, AnimationClip> _loadedAnimClips;

	List<GenericLoadAssetRequest> _animLoadRequests; 
	List<LoadableReference> _animLoadableReference;

	/// <summary>
	/// Limited loads keep at most this many sound banks in a ring, and new banks overwrite slots
	/// starting at _emoteLoadingLimitedCyclingIndex.
	/// </summary>
	const int MaxLoadedEmotesWhenLimited = 10;
	int _emoteLoadingLimitedCyclingIndex = 0;
	string[] _emoteLimitedSoundBanksCollection = new string [MaxLoadedEmotesWhenLimited];
	List<string> _emoteUnlimitedSoundBanksCollection = new List<string>();
	List<string> _emotesBunchToLoad = new List<string>();

	/// <summary>
	/// Each entry is keyed by a caller's onLoaded and holds the check closure subscribed to
	/// _onEmoteLoaded for that caller.
	/// </summary>
	Dictionary<System.Action, System.Action> _onLoadedToWaitingFunc;
	System.Action _onEmoteLoaded;

	void Awake()
	{
		_animLoadRequests = new List<GenericLoadAssetRequest>();
		_animLoadableReference = new List<LoadableReference>();

		_loadedAnimClips = new Dictionary<int, AnimationClip>();
		_requestedClips = new HashSet<int>();

		_onLoadedToWaitingFunc = new Dictionary<System.Action, System.Action>();

		// Only the first instance registers itself as the singleton.
		if (!HasInstance)
		{
			RegisterInstance(this);
		}
	}

	protected sealed override  void OnDestroy()
	{
		ClearLoadedEmotes();
	}

	public void ClearLoadedEmotes()
	{
		Events.Broadcaster broadcaster = Events.Broadcaster.Instance;

		// We take care right away of the options that doesn't have any restriction on emote count
		broadcaster?.Broadcast(new UnloadSoundBanksEvent(_emoteUnlimitedSoundBanksCollection.ToArray()));
		// The limited array is broadcast whole, including slots that are still null.
		broadcaster?.Broadcast(new UnloadSoundBanksEvent(_emoteLimitedSoundBanksCollection));
		
		_emoteUnlimitedSoundBanksCollection.Clear();
		for (int i = 0; i < _emoteLimitedSoundBanksCollection.Length; i++)
		{
			_emoteLimitedSoundBanksCollection[i] = null; 
		}

		_emoteLoadingLimitedCyclingIndex = 0;

		LoadableAssetManager loadableManager = LoadableAssetManager.Instance;
		if (LoadableAssetManager.HasInstance)
		{
			foreach (GenericLoadAssetRequest req in _animLoadRequests)
			{
				loadableManager.CancelRequest(req);
			}


			foreach (LoadableReference reference in _animLoadableReference)
			{
				loadableManager.RemoveLoadableReference(reference);
			}
		}

		_requestedClips.Clear();
		_animLoadableReference.Clear();
		_animLoadRequests.Clear();
		_loadedAnimClips.Clear();
		_onLoadedToWaitingFunc.Clear();
	}

	public void LoadEmote(EmotesOption emotesOption, System.Action onLoaded)
	{
		// A single emote goes through the limited ring of sound banks.
		LoadEmotes(new EmotesOption[] { emotesOption }, onLoaded, true);
	}

	private bool IsEmoteAlreadyLoaded(string emote, bool limited)
	{
		if (limited)
		{
			for (int i = 0; i < _emoteLimitedSoundBanksCollection.Length; i++)
			{
				if (_emoteLimitedSoundBanksCollection[i] == emote)
				{
					return true;
				}
			}
			return false;
		}
		else
		{
			return _emoteUnlimitedSoundBanksCollection.Contains(emote);
		}
	}

	public void LoadEmotes(EmotesOption[] emotesOptions, System.Action onLoaded, bool limited = false)
	{
		AudioManager.CacheEmoteIndexAudioEvents(emotesOptions);
		_emotesBunchToLoad.Clear();

		bool needWaitForLoadCompletion = onLoaded != null;

		int alreadyAssigned = 0;
		int requestedCount = 0;
		for (int i = 0; i < emotesOptions.Length; i++)
		{
			EmotesOption chosenOption = emotesOptions[i];

			// Every option adds one to either alreadyAssigned or requestedCount, so the two always
			// sum to the number of options.
			if (chosenOption == null)
			{
				alreadyAssigned++;
				continue;
			}

			// The sound bank is queued even when the clip below turns out to be invalid or already
			// loaded.
			if (!IsEmoteAlreadyLoaded(emotesOptions[i].AudioBank, limited))
			{
				_emotesBunchToLoad.Add(emotesOptions[i].AudioBank);
			}

			if (chosenOption.AnimationClipLoadable == null || !chosenOption.AnimationClipLoadable.RuntimeKeyIsValid())
			{
				LogError("Emote " + chosenOption.DisplayName + " does not have a valid loadable animation clip");
				alreadyAssigned++;
				continue;
			}
			else if (_loadedAnimClips.ContainsKey(chosenOption.AnimatorStateId))
			{
				alreadyAssigned++;
				continue;
			}
			else if (_requestedClips.Contains(chosenOption.AnimatorStateId))
			{
				requestedCount++;
				continue;
			}

			// For a new request, the callback runs when the load ends, whether it succeeds or
			// fails.
			GenericAddressableLoadableAsset<AnimationClip> emoteRequest = LoadableProvider<AnimationClip>.GetOrCreateLoadable(chosenOption.AnimationClipLoadable);
			_animLoadRequests.Add(new GenericLoadAssetRequest(this, emoteRequest, 
				(ILoadableAsset loaded) =>
				{
					if (loaded.IsLoaded)
					{
						LoadableReference reference = new LoadableReference(this, loaded);
						_animLoadableReference.Add(reference);
						LoadableAssetManager.Instance.AddLoadableReference(reference);

						if (!_loadedAnimClips.ContainsKey(chosenOption.AnimatorStateId))
						{
							_loadedAnimClips.Add(chosenOption.AnimatorStateId, (loaded as GenericAddressableLoadableAsset<AnimationClip>).LoadedAsset); ;
						}
					}
					else
					{
						GDbg.DebugLogError("Failed to load " + loaded.Name);
					}

					// This fires on both success and failure, so every pending completion check
					// counts again.
					_onEmoteLoaded?.Invoke();
				}));
			_requestedClips.Add(chosenOption.AnimatorStateId);
			requestedCount++;

			LoadableAssetManager.Instance.EnqueueRequest(_animLoadRequests[_animLoadRequests.Count-1]);
		}

		if (_emotesBunchToLoad.Count > 0)
		{
			if (limited)
			{
				string[] emoteSoundBankToRemove = new string[_emotesBunchToLoad.Count];
				for (int i = 0; i < _emotesBunchToLoad.Count; i++) 
				{
					// This picks the banks in the slots about to be overwritten. With index 8 and
					// three new banks, i = 0, 1, 2 read slots 0, 9 and 8. The loop below fills
					// slots 8, 9 and 0 in order and leaves the index at 1.
					emoteSoundBankToRemove[i] = _emoteLimitedSoundBanksCollection[(_emoteLoadingLimitedCyclingIndex + (_emotesBunchToLoad.Count - 1) - i) % MaxLoadedEmotesWhenLimited];
				}

				Events.Broadcaster.Instance.Broadcast(new UnloadSoundBanksEvent(emoteSoundBankToRemove));
				for (int i = 0; i < _emotesBunchToLoad.Count; i++)
				{
					_emoteLimitedSoundBanksCollection[_emoteLoadingLimitedCyclingIndex] = _emotesBunchToLoad[i];
					_emoteLoadingLimitedCyclingIndex = (_emoteLoadingLimitedCyclingIndex + 1) % MaxLoadedEmotesWhenLimited;
				}
			}
			else
			{
				for (int i = 0; i < _emotesBunchToLoad.Count; i++)
				{
					_emoteUnlimitedSoundBanksCollection.Add(_emotesBunchToLoad[i]);
				}
			}

			// Only banks that were not already tracked are loaded.
			Events.Broadcaster.Instance.Broadcast(new LoadSoundBanksEvent(_emotesBunchToLoad.ToArray()));
		}



		// Null or clipless options count as assigned, since they have no clip to wait for.
		if (alreadyAssigned == emotesOptions.Length)
		{
			onLoaded?.Invoke();
		}
		else if (needWaitForLoadCompletion && requestedCount > 0)
		{
			System.Action checkForFinishedLoading = null;
			checkForFinishedLoading = () =>
			{
				int count = 0;
				for (int i = 0; i < emotesOptions.Length; i++)
				{
					// Null or clipless options have no clip to wait for.
					EmotesOption option = emotesOptions[i];
					// This runs after every finished load. Once every option is loaded or has no
					// clip, onLoaded runs and the closure removes its map entry and unsubscribes
					// itself.
					if (option == null || option.AnimationClipLoadable == null || !option.AnimationClipLoadable.RuntimeKeyIsValid() || _loadedAnimClips.ContainsKey(option.AnimatorStateId))
						count++;
				}

				if (count == emotesOptions.Length)
				{
					onLoaded();
					_onLoadedToWaitingFunc.Remove(onLoaded);
					_onEmoteLoaded -= checkForFinishedLoading;
				}
			};

			// The same onLoaded given again before it completes replaces the entry; each call's
			// check still waits for its own emotes.
			_onLoadedToWaitingFunc[onLoaded] = checkForFinishedLoading;
			_onEmoteLoaded += checkForFinishedLoading;
		}
	}



	public void OverrideEmoteClips(ref AnimatorOverrideController overrideController, EmotesOption[] emoteOptions)
	{
		// The override list is reused unless it is missing or its capacity is below the
		// controller's override count.
		if (_clipOverrides == null || _clipOverrides.Capacity < overrideController.overridesCount)
		{ 
			if (_clipOverrides != null)
			{
				_clipOverrides.Clear();
			}

			_clipOverrides = new AnimationClipOverrides(overrideController.overridesCount);
		}

		overrideController.GetOverrides(_clipOverrides);

		AnimationClip anim;
		// emoteOptions needs at least as many entries as there are placeholder names. A slot with
		// no loaded clip keeps the override the controller already had.
		for (int i = 0; i < _emotePlaceholderAnimClipNames.Length;i++)
		{ 
			if (emoteOptions[i] != null)
			{
				if (_loadedAnimClips.TryGetValue(emoteOptions[i].AnimatorStateId, out anim))
				{
					_clipOverrides[_emotePlaceholderAnimClipNames[i]] = anim;
				}
			}
		}

		overrideController.ApplyOverrides(_clipOverrides);
	}

	public bool GetLoadedEmoteAnimation(EmotesOption option, out AnimationClip clip)
	{
		// Returns false with a null clip for a null option or for an option whose clip has not
		// loaded.
		if (option == null || _loadedAnimClips == null || !_loadedAnimClips.TryGetValue(option.AnimatorStateId, out clip))
		{
			clip = null;
			return false;
		}

		return true;
	}
}
