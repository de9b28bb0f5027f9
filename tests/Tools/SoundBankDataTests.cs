/*
 * Reads the sound bank changelist and GUID files from streaming assets through Utils' async
 * loaders, then writes the changelist back. The test stores JSON scrambled with the same byte
 * transform the loaders undo. It checks that absent files give nulls rather than errors, and that
 * parsed fields and type flags come through. Both files are deleted in a finally so no other test
 * sees them.
 */
using System.IO;
using System.Text;
using System.Threading.Tasks;
using SelvaLio;
using UnityEngine;
using Xunit;

namespace Tests.Tools
{
    public class SoundBankDataTests
    {
        // XOR is its own inverse, so the part's own unscrambling call also scrambles.
        static void WriteScrambled(string name, string json)
        {
            // JSON is encoded as UTF-8 before scrambling, so the loaders must decode the same
            // encoding.
            byte[] bytes = Encoding.UTF8.GetBytes(json);
            // The bytes are transformed in place through the ref argument; the returned string is
            // not used.
            Utils.GetStringFromByteArray(ref bytes, null);
            // Written where the loaders read, under the file name they expect.
            File.WriteAllBytes(Path.Combine(Application.streamingAssetsPath, name), bytes);
        }

        [Fact]
        public async Task ChangelistAndGuids_ReadFromScrambledJson_AndWriteBack()
        {
            string changelistPath = Path.Combine(Application.streamingAssetsPath, "fmodchangelist");
            string guidsPath = Path.Combine(Application.streamingAssetsPath, "fmodguids");
            // Creates the folder so the writes below don't fail when streaming assets doesn't
            // exist yet.
            Directory.CreateDirectory(Application.streamingAssetsPath);
            try
            {
                // Removes any file left over so the absent-file check sees no data; File.Delete
                // does not throw when the file is missing.
                File.Delete(changelistPath);
                // A missing changelist yields a result whose changelist field is null rather than
                // an exception.
                Assert.Null((await Utils.LoadChangelistData()).changelist);
                Assert.Null(await Utils.LoadGuids());

                WriteScrambled("fmodchangelist", "{\"stream\":\"main\",\"changelist\":\"1234\"}");
                // The second entry's type is spelled "Bus" with a capital B, and the assertion
                // below expects IsBus to be false for it.
                WriteScrambled("fmodguids", "{\"guids\":[{\"guid\":\"{0a}\",\"type\":\"event\",\"name\":\"jump\",\"path\":\"event:/jump\"},{\"guid\":\"{0b}\",\"type\":\"Bus\",\"name\":\"m\",\"path\":\"bus:/m\"}]}");

                var changelist = await Utils.LoadChangelistData();
                Assert.Equal(("main", "1234"), (changelist.stream, changelist.changelist));
                var guids = await Utils.LoadGuids();
                Assert.Equal("event:/jump", guids[0].path);
                Assert.True(guids[0].IsEvent);
                Assert.False(guids[1].IsBus);

                // The changelist object is reused: its field is changed, serialized with
                // JsonUtility, scrambled again and read back fresh.
                changelist.changelist = "1235";
                WriteScrambled("fmodchangelist", JsonUtility.ToJson(changelist));
                Assert.Equal("1235", (await Utils.LoadChangelistData()).changelist);
            }
            finally
            {
                // Cleanup runs even when an assertion fails.
                File.Delete(changelistPath);
                File.Delete(guidsPath);
            }
        }
    }
}
