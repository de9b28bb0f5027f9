using System.IO;
using System.Reflection;
using System.Text;
using FG.Common.Audio;
using FMOD.Studio;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    public class AudioTests
    {
        // The manager starts, reads the sound-bank GUID table from streaming assets, and an emote sound for the UI
        // (no character) goes to FMOD as a started 2D event carrying the game's bool and visibility parameters.
        [Fact]
        public void EmoteSoundGoesToFmodWithItsParameters()
        {
            const string guid = "{0a1b2c3d-0000-4000-8000-00000000e401}";
            byte[] table = Encoding.UTF8.GetBytes("{\"guids\":[{\"guid\":\"" + guid + "\",\"type\":\"event\",\"name\":\"emote_wave\",\"path\":\"event:/emote_wave\"}]}");
            SelvaLio.Utils.GetStringFromByteArray(ref table, null);
            Directory.CreateDirectory(Application.streamingAssetsPath);
            string path = Path.Combine(Application.streamingAssetsPath, "fmodguids");
            File.WriteAllBytes(path, table);
            try
            {
                var data = ScriptableObject.CreateInstance<AudioEventMasterData>();
                data.BaseMasterSoundBank = "Master";
                data.InvisibeansVisibilityParam = "Visibility";
                data.VibrationVolumeParam = "Vibration";
                var manager = new GameObject("audio").AddComponent<AudioManager>();
                typeof(AudioManager).GetField("_eventMasterData", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, data);

                // The table is read off the main thread; the parse goes on, and tells its subscribers, in a later frame
                // on the thread running the frames.
                int notifiedOn = 0;
                System.Action notified = () => notifiedOn = System.Environment.CurrentManagedThreadId;
                AudioManager.OnGuidsParsed += notified;
                Assert.True(ServicesSession.RunFramesUntil(() => notifiedOn != 0));
                AudioManager.OnGuidsParsed -= notified;
                Assert.Equal(System.Environment.CurrentManagedThreadId, notifiedOn);
                Assert.True(AudioManager.GuidsParsed);
                Assert.True(FMODUnity.RuntimeManager.HasBankLoaded("Master.strings"));

                EventInstance emote = default;
                AudioManager.PlayCharacterEmoteAudio(ref emote, "emote_wave", null);

                emote.getDescription(out var description);
                description.getID(out var id);
                Assert.Equal(FMOD.GUID.Parse(guid), id);
                emote.getPlaybackState(out var state);
                Assert.Equal(PLAYBACK_STATE.PLAYING, state);
                emote.getParameterByName("GP_Bool_0", out float isLocal);
                emote.getParameterByName("Visibility", out float visibility);
                Assert.Equal((1f, 1f), (isLocal, visibility));

                // A name the table does not hold plays nothing and leaves the caller's handle alone.
                EventInstance unknown = default;
                AudioManager.PlayCharacterEmoteAudio(ref unknown, "no_such_event", null);
                Assert.False(unknown.isValid());
                Object.Destroy(manager.gameObject);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
