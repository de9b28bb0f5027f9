using System;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;

namespace Framework.AsyncFileIO
{
    public interface IFileWriteAsync : IAsyncFileIOOperation
    {
    }

    public interface IFileDeleteAsync : IAsyncFileIOOperation
    {
    }

    public static class MountPointHelpers
    {
        /// <summary>
        /// SaveData is the application's persistent data folder; Download is a folder inside it and
        /// Temp the system's temporary folder.
        /// </summary>
        public static string GetMountPointDirectory(MountPoint mountPoint)
        {
            switch (mountPoint)
            {
                case MountPoint.SaveData:
                    return Application.persistentDataPath;
                case MountPoint.Download:
                    return Path.Combine(Application.persistentDataPath, "Download");
                case MountPoint.Temp:
                    return Path.GetTempPath();
                default:
                    throw new ArgumentOutOfRangeException(nameof(mountPoint), mountPoint, null);
            }
        }

        /// <summary>
        /// The file's path under the mount point's directory; an absolute file name (as the
        /// enumerations hand out) is used as it is.
        /// </summary>
        internal static string GetPath(MountPoint mountPoint, string directory, string file)
        {
            return Path.Combine(GetMountPointDirectory(mountPoint), directory ?? string.Empty, file ?? string.Empty);
        }
    }

    /// <summary>
    /// Runs its work on a worker thread; Finished turns true once the work is done, after Success,
    /// ErrorCode and the results are set.
    /// </summary>
    public abstract class AsyncFileIOOperation : IAsyncFileIOOperation
    {
        private volatile bool _finished;

        public bool Finished => _finished;
        public bool Success { get; private set; }
        public IAsyncFileIOError ErrorCode { get; private set; }

        protected void Run(Func<IAsyncFileIOError> work, IAsyncFileIOError failure)
        {
            Task.Run(() =>
            {
                try
                {
                    ErrorCode = work();
                }
                catch (Exception e)
                {
                    Debug.LogWarning($"[AsyncFileIO] {GetType().Name} failed: {e.Message}");
                    ErrorCode = failure;
                }
                Success = ErrorCode == IAsyncFileIOError.NoError;
                _finished = true;
            });
        }
    }

    public sealed class FileEnumerateAsync : AsyncFileIOOperation, IFileEnumerateAsync
    {
        /// <summary>Absolute paths of the matching files; empty when the directory does not exist.</summary>
        public string[] Entries { get; private set; } = Array.Empty<string>();

        /// <summary>
        /// Lists the files in the directory matching the pattern (a file name or a wildcard such
        /// as "*.json").
        /// </summary>
        public static IFileEnumerateAsync Create(MountPoint mountPoint, string directory, string searchPattern, bool includeSubdirectories = false)
        {
            var op = new FileEnumerateAsync();
            string path = MountPointHelpers.GetPath(mountPoint, directory, string.Empty);
            op.Run(() =>
            {
                if (Directory.Exists(path))
                {
                    op.Entries = Directory.GetFiles(path, searchPattern,
                        includeSubdirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
                }
                return IAsyncFileIOError.NoError;
            }, IAsyncFileIOError.CannotEnumerateDirectory);
            return op;
        }
    }

    public sealed class FileReadAsync : AsyncFileIOOperation, IFileReadAsync
    {
        public byte[] Data { get; private set; }

        public static IFileReadAsync Create(MountPoint mountPoint, string directory, string file)
        {
            var op = new FileReadAsync();
            string path = MountPointHelpers.GetPath(mountPoint, directory, file);
            op.Run(() =>
            {
                if (!File.Exists(path))
                {
                    return IAsyncFileIOError.CannotOpenFile;
                }
                op.Data = File.ReadAllBytes(path);
                return IAsyncFileIOError.NoError;
            }, IAsyncFileIOError.CannotReadFile);
            return op;
        }
    }

    public sealed class FileWriteAsync : AsyncFileIOOperation, IFileWriteAsync
    {
        /// <summary>
        /// Writes the bytes beside the target first and then moves them over it, so a failed write
        /// leaves any earlier file whole. The directory is created when missing.
        /// </summary>
        public static IFileWriteAsync Create(MountPoint mountPoint, string directory, string file, byte[] data)
        {
            var op = new FileWriteAsync();
            string path = MountPointHelpers.GetPath(mountPoint, directory, file);
            op.Run(() =>
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                string temp = path + ".tmp";
                File.WriteAllBytes(temp, data ?? Array.Empty<byte>());
                try
                {
                    File.Move(temp, path, true);
                }
                catch (IOException)
                {
                    return IAsyncFileIOError.CannotCommitFile;
                }
                return IAsyncFileIOError.NoError;
            }, IAsyncFileIOError.CannotWriteFile);
            return op;
        }
    }

    public sealed class FileDeleteAsync : AsyncFileIOOperation, IFileDeleteAsync
    {
        public static IFileDeleteAsync Create(MountPoint mountPoint, string directory, string file)
        {
            var op = new FileDeleteAsync();
            string path = MountPointHelpers.GetPath(mountPoint, directory, file);
            op.Run(() =>
            {
                if (!File.Exists(path))
                {
                    return IAsyncFileIOError.CannotDeleteFile;
                }
                File.Delete(path);
                return IAsyncFileIOError.NoError;
            }, IAsyncFileIOError.CannotDeleteFile);
            return op;
        }
    }
}
