
/*
 * Represents one asynchronous asset load made on behalf of an owner object, with a single outcome.
 * Complete and Cancel act only while Status is Pending, so the first call wins and any later call
 * returns early. Load-time profiling starts in the constructor and stops on either outcome.
 * Subclasses supply the completion action and may add cancel behaviour.
 */
namespace FG.Common.Loadables
{
    public abstract class BaseLoadAssetRequest : ILoadAssetRequest
    {
        public UnityEngine.Object Owner { get; protected set; }
        public ILoadableAsset LoadableAsset { get; protected set; }
        public RequestStatus Status { get; private set; }

        public BaseLoadAssetRequest(UnityEngine.Object owner, ILoadableAsset loadableAsset)
        {
            Owner = owner;
            LoadableAsset = loadableAsset;
            FG.Benchmarking.RuntimeProfiler.LoadablesHelper.BeginAsyncLoadingTimeTracking(Owner);
        }

        public void Complete()
        {
            if (Status != RequestStatus.Pending)
                return;

            // Status is set before the hook runs, so a hook that calls Complete or Cancel again
            // returns early instead of running twice.
            Status = RequestStatus.Completed;
            CompleteRequestImplementation();

            FG.Benchmarking.RuntimeProfiler.LoadablesHelper.EndAsyncLoadingTimeTracking(Owner);
        }

        public void Cancel()
        {
            if (Status != RequestStatus.Pending)
                return;

            Status = RequestStatus.Cancelled;
            CancelRequestImplementation();

            FG.Benchmarking.RuntimeProfiler.LoadablesHelper.EndAsyncLoadingTimeTracking(Owner);
        }

        protected abstract void CompleteRequestImplementation();

        protected virtual void CancelRequestImplementation()
        {
        }
    }
}
