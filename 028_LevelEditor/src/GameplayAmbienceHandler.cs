/*
 * Ambience handler that explicitly selects the skybox definition's gameplay bank and event, the
 * same fields the base class reads.
 */
using MIVAREX.Utility;
using UnityEngine;
using Events;
using Albenia.Framework;
using FMODUnity;
using Debug = UnityEngine.Debug;

public class GameplayAmbienceHandler : AmbienceHandler
{
	protected override string GetAmbienceBank()
	{
		return GetCurrentSkyboxDefinition().GameplayAmbienceBank;
	}

	protected override string GetAmbience()
	{
		return GetCurrentSkyboxDefinition().GameplayAmbience;
	}
}
