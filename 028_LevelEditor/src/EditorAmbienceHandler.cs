/*
 * Ambience handler that reads the skybox definition's editor bank and editor ambience event
 * instead of the gameplay ones.
 */
using MIVAREX.Utility;
using UnityEngine;
using Events;
using Albenia.Framework;
using FMODUnity;
using Debug = UnityEngine.Debug;

public class EditorAmbienceHandler : AmbienceHandler
{
	protected override string GetAmbienceBank()
	{
		return GetCurrentSkyboxDefinition().EditorAmbienceBank;
	}

	protected override string GetAmbience()
	{
		return GetCurrentSkyboxDefinition().EditorAmbience;
	}
}
