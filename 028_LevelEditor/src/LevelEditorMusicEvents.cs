/*
 * Declares empty marker structs that implement IEvent, so the type alone carries the signal and no
 * data travels with it.
 */
using Events;

// Music and ambience events the level editor raises (LevelEditorManagerAudio) and its audio listener plays on.

public struct StartMenuMusic : IEvent
{
}

public struct StopMenuMusic : IEvent
{
}

/// <summary>
/// Loading and unloading are events separate from starting and stopping.
/// </summary>
public struct LoadBuildMusicAndAmbience : IEvent
{
}

public struct UnloadBuildMusicAndAmbience : IEvent
{
}

public struct StartBuildMusic : IEvent
{
}

public struct StopBuildMusic : IEvent
{
}

public struct PauseBuildMusic : IEvent
{
}

public struct UnpauseBuildMusic : IEvent
{
}

public struct StartBuildAmbiences : IEvent
{
}

/// <summary>
/// One event stops every ambience; there is no separate stop for build or gameplay ambiences.
/// </summary>
public struct StopAllAmbiences : IEvent
{
}

public struct LoadGameplayMusicAmbienceAndPreparationPhaseMusic : IEvent
{
}

public struct UnloadGameplayMusicAmbienceAndPreparationPhaseMusic : IEvent
{
}

public struct StartGameplayMusic : IEvent
{
}

public struct StopGameplayMusic : IEvent
{
}

public struct StartGameplayAmbiences : IEvent
{
}

public struct StartPreparationMusic : IEvent
{
}

public struct StopPreparationMusic : IEvent
{
}

/// <summary>
/// This is the only event with an Event suffix, and it has no start or stop partner.
/// </summary>
public struct UpdateSkyboxAmbienceEvent : IEvent
{
}
