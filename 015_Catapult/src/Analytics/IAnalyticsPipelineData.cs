/*
 * Contract for pipeline data: a pipeline name plus a user id override string.
 */
namespace Catapult.Analytics
{
    public interface IAnalyticsPipelineData
    {
        string Pipeline { get; }
        string UserIdOverride { get; }
    }
}
