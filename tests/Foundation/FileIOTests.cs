/*
 * Checks FileIO's storage-typed file access: a Save write lands under
 * Application.persistentDataPath and reads back, while a missing or overlong name gives zero bytes
 * or false rather than an exception.
 */
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

namespace Tests.Foundation
{
    public class FileIOTests
    {
        [Fact]
        public void WritesUnderPersistentDataPathAndReadsBack()
        {
            byte[] data = Encoding.UTF8.GetBytes("level-7");
            Assert.True(FileIO.WriteAllBytes(FileIO.StorageType.Save, "save.bin", data));
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "save.bin")));

            byte[] read = null;
            // ReadAllBytes fills the buffer passed by ref and returns the byte count, so only the
            // first count bytes are decoded.
            int count = FileIO.ReadAllBytes(FileIO.StorageType.Save, "save.bin", ref read);
            Assert.Equal("level-7", Encoding.UTF8.GetString(read, 0, count));
        }

        [Fact]
        public void MissingFileReadsNothingAndCannotBeDeleted()
        {
            byte[] read = null;
            Assert.Equal(0, FileIO.ReadAllBytes(FileIO.StorageType.Cache, "missing.bin", ref read));
            Assert.False(FileIO.DeleteFile(FileIO.StorageType.Cache, "missing.bin"));
            // A 300-character name is expected to report false rather than throw.
            Assert.False(FileIO.FileExists(FileIO.StorageType.Cache, new string('a', 300)));
        }
    }
}
