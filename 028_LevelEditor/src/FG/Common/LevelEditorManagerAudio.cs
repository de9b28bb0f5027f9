/*
 * Sends audio requests for the level editor's build and gameplay phases without playing any sound
 * itself. Each public method creates one new event object and raises it on the shared
 * `Events.Broadcaster` singleton, so whatever listens for that event type does the work. The class
 * holds no state, and none of the events carries data. The methods form load/unload, start/stop
 * and pause/unpause pairs for build music, gameplay music, preparation music and ambiences, plus a
 * skybox ambience refresh.
 */
using UnityEngine;

namespace FG.Common
{
    public class LevelEditorManagerAudio : MonoBehaviour
    {
        /// <summary>
        /// Raises one event that covers both build music and build ambience, so a single call
        /// prepares the whole build-phase soundscape.
        /// </summary>
        public void LoadBuildMusicAndAmbience()
        {
            Events.Broadcaster.Instance.RaiseEvent(new LoadBuildMusicAndAmbience());
        }

        public void UnloadBuildMusicAndAmbience()
        {
            Events.Broadcaster.Instance.RaiseEvent(new UnloadBuildMusicAndAmbience());
        }

        public void StartBuildMusic()
        {
            Events.Broadcaster.Instance.RaiseEvent(new StartBuildMusic());
        }

        public void StopBuildMusic()
        {
            Events.Broadcaster.Instance.RaiseEvent(new StopBuildMusic());
        }

        public void PauseBuildMusic()
        {
            Events.Broadcaster.Instance.RaiseEvent(new PauseBuildMusic());
        }

        public void UnpauseBuildMusic()
        {
            Events.Broadcaster.Instance.RaiseEvent(new UnpauseBuildMusic());
        }

        public void StartBuildAmbiences()
        {
            Events.Broadcaster.Instance.RaiseEvent(new StartBuildAmbiences());
        }

        /// <summary>
        /// There is no build-only or gameplay-only variant, so this one event is the stop
        /// counterpart for both `StartBuildAmbiences` and `StartGameplayAmbiences`.
        /// </summary>
        public void StopAllAmbiences()
        {
            Events.Broadcaster.Instance.RaiseEvent(new StopAllAmbiences());
        }

        /// <summary>
        /// One event loads the gameplay music, the gameplay ambience and the preparation-phase
        /// music together; `UnloadGameplayMusicAmbienceAndPreparationPhaseMusic` is its matching
        /// release.
        /// </summary>
        public void LoadGameplayMusicAmbienceAndPreparationPhaseMusic()
        {
            Events.Broadcaster.Instance.RaiseEvent(new LoadGameplayMusicAmbienceAndPreparationPhaseMusic());
        }

        public void UnloadGameplayMusicAmbienceAndPreparationPhaseMusic()
        {
            Events.Broadcaster.Instance.RaiseEvent(new UnloadGameplayMusicAmbienceAndPreparationPhaseMusic());
        }

        public void StartGameplayMusic()
        {
            Events.Broadcaster.Instance.RaiseEvent(new StartGameplayMusic());
        }

        public void StopGameplayMusic()
        {
            Events.Broadcaster.Instance.RaiseEvent(new StopGameplayMusic());
        }

        public void StartGameplayAmbiences()
        {
            Events.Broadcaster.Instance.RaiseEvent(new StartGameplayAmbiences());
        }

        public void StartPreparationMusic()
        {
            Events.Broadcaster.Instance.RaiseEvent(new StartPreparationMusic());
        }

        public void StopPreparationMusic()
        {
            Events.Broadcaster.Instance.RaiseEvent(new StopPreparationMusic());
        }

        /// <summary>
        /// Unlike the other methods, this one is a refresh rather than part of a start/stop pair,
        /// so it can be raised whenever the skybox changes.
        /// </summary>
        public void UpdateSkyboxAmbience()
        {
            Events.Broadcaster.Instance.RaiseEvent(new UpdateSkyboxAmbienceEvent());
        }
    }
}
