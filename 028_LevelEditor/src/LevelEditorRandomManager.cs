/*
 * Holds one seed and builds FGRandom streams from it; Awake registers the most recently awakened
 * component as Instance and seeds it at once.
 */
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;

public class LevelEditorRandomManager : FGBehaviour
{
	private static LevelEditorRandomManager _instance;

	public bool IsInitialized = false;

	private int _randomSeed;

	public static LevelEditorRandomManager Instance => _instance;

	private bool IsPrimeGame
	{
		get
		{
			if (Singleton<global::FG.Common.Fraggle.FraggleCommonManager>.HasInstance)
			{
				return !Singleton<global::FG.Common.Fraggle.FraggleCommonManager>.Instance.IsInLevelEditor;
			}
			return false;
		}
	}

	private void Awake()
	{
		_instance = this;
		Init();
	}

	private void Init()
	{
		// Outside the level editor the round's shared seed is reused; in the editor a fresh one is
		// drawn.
		if (IsPrimeGame)
		{
			_randomSeed = base.GameState.RoundRandomSeed;
		}
		else
		{
			GenerateNewSeed();
		}
		IsInitialized = true;
	}

	public void GenerateNewSeed()
	{
		_randomSeed = UnityEngine.Random.Range(0, int.MaxValue);
	}

	public FGRandom CreateNewFGRandom(uint uniqueID)
	{
		// In the editor the seed is XORed with the hash of Time.time, so the same ID gives
		// different streams at different times.
		return FGRandom.Create(uniqueID, IsPrimeGame ? _randomSeed : (_randomSeed ^ Time.time.GetHashCode()));
	}
}
