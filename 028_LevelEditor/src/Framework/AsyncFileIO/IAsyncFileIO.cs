/*
 * Describes asynchronous file operations through a shared status and error interface. Enumerate
 * and read operations extend it with their results, Entries and Data. An error enum and a mount
 * point enum complete the file.
 */
namespace Framework.AsyncFileIO
{
    public enum IAsyncFileIOError
    {
        NoError = 0,
        CannotOpenFile = 1,
        CannotDeleteFile = 2,
        CannotEnumerateDirectory = 3,
        CannotReadFile = 4,
        CannotWriteFile = 5,
        CannotCommitFile = 6,
        OutOfSpace = 7,
        SaveCorrupted = 8
    }

    public interface IAsyncFileIOOperation
    {
        bool Finished { get; }
        bool Success { get; }
        IAsyncFileIOError ErrorCode { get; }
    }

    public interface IFileEnumerateAsync : IAsyncFileIOOperation
    {
        string[] Entries { get; }
    }

    public interface IFileReadAsync : IAsyncFileIOOperation
    {
        byte[] Data { get; }
    }

    public enum MountPoint
    {
        SaveData = 0,
        Download = 1,
        Temp = 2,
        /// <summary>
        /// Count equals the number of mount points above it, three, so it can size an array indexed
        /// by MountPoint.
        /// </summary>
        Count = 3
    }
}
