using FG.Common;
using FG.Common.Fraggle;
using FG.Common.LevelEditor.Serialization;
using MIVAREX.Utility;
using UnityEngine;

/// <summary>
/// Editor side of the split flipper: holds the flipper's parameters (start delay, random direction,
/// fixed or random cooldown) and the state LevelEditorCommonFlipperRuntime drives from them, and
/// saves the random-direction choice with the level.
/// </summary>
public class LevelEditorCommonFlipperEditor : LevelEditorActiveObjectBase, IParameterStartDelayResponder, IParameterRandomDirection, IParameterCooldownResponder
{
	[SerializeField] private bool _randomDirection;
	[SerializeField] private bool _randomCooldown;
	[SerializeField] private float _timeBetweenFlips;

	private float _timeBetweenFlipsMin;
	private float _timeBetweenFlipsMax;
	private float _startDelay;

	public CardinalDirection NextFlipDirection { get; set; } = CardinalDirection.North;
	/// <summary>A field, so the runtime's draws advance this generator rather than a copy.</summary>
	public FGRandom FgRandom;

	public float StartDelay => _startDelay;
	public bool RandomCooldown => _randomCooldown;
	public float TimeBetweenFlips { get => _timeBetweenFlips; set => _timeBetweenFlips = value; }
	public float TimeBetweenFlipsMin => _timeBetweenFlipsMin;
	public float TimeBetweenFlipsMax => _timeBetweenFlipsMax;

	public bool IsFlipDirectionRandom()
	{
		return _randomDirection;
	}

	public void SetStartDelay(float startDelay)
	{
		_startDelay = startDelay;
	}

	public void SetRandomDirectionBool(bool value)
	{
		_randomDirection = value;
	}

	public void SetCooldown(float cooldown)
	{
		_randomCooldown = false;
		_timeBetweenFlips = cooldown;
		_timeBetweenFlipsMin = cooldown;
		_timeBetweenFlipsMax = cooldown;
	}

	/// <summary>
	/// The draws come from a generator seeded from this instance and the time; the level's own
	/// seeded generator replaces it through the runtime's SetFGRandom.
	/// </summary>
	public void SetRandomCooldown(float minCooldown, float maxCooldown)
	{
		FgRandom = LevelEditorRandomManager.Instance.CreateNewFGRandom((uint)(GetHashCode() ^ Time.time.GetHashCode()));
		_randomCooldown = true;
		_timeBetweenFlips = minCooldown;
		_timeBetweenFlipsMin = minCooldown;
		_timeBetweenFlipsMax = maxCooldown;
	}

	public override void Write(UGCObjectDataSchema schema)
	{
		base.Write(schema);
		schema.RandomDirection = _randomDirection;
	}

	public override void Read(UGCObjectDataSchema schema)
	{
		base.Read(schema);
		if (schema != null && schema.RandomDirection != null)
		{
			SetRandomDirectionBool((bool)schema.RandomDirection);
		}
	}
}
