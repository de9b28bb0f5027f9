/*
 * Serializable bundle of per-platform settings: a target platform name, a flag to apply overrides,
 * LOD settings, and a playable animation graph mode with its graph info. Each property reads or
 * writes its private SerializeField backing field, so inspector values and code share one storage.
 */
using System;
using UnityEngine;
using FG.Common.LODs;

[Serializable]
public class PerLevelPlatformSettingsOverride
{
	public string TargetPlatform { get => _targetPlatform; set => _targetPlatform = value;}
	
	public bool ApplyOverrides { get => _applyOverrides; set => _applyOverrides = value;}

    public LodManager.LodSettings LodSettings { get => _lodSettings; set => _lodSettings = value;}

	public PlayableGraphAnimationManager.PlayableMode PlayableAnimGraphMode { get => _playableGraphMode; set => _playableGraphMode = value;}

	/// <summary>
	/// Returns the stored array itself, so callers who edit its entries change the serialized data
	/// in place.
	/// </summary>
	public PlayableGraphAnimationManager.AnimGraphInfo[] PlayableAnimGraphInfo { get => _playableGraphInfo; set => _playableGraphInfo = value;}

	[SerializeField]
    private string _targetPlatform;

	[SerializeField]
    private bool _applyOverrides;

    [SerializeField]
    private LodManager.LodSettings _lodSettings;

	[SerializeField]
	private PlayableGraphAnimationManager.PlayableMode _playableGraphMode;

	[SerializeField]
	private PlayableGraphAnimationManager.AnimGraphInfo[] _playableGraphInfo;
}
