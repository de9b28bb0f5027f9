namespace Rennelor.RemoteDebugger
{
    /// <summary>
    /// Marks a class whose public parameterless void methods and readable properties are offered
    /// as remote debug commands. CommandParser creates one instance of each such class.
    /// </summary>
    public interface IRemoteDebugger
    {
    }
}
