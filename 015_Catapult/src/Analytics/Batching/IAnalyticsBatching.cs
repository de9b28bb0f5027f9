namespace Catapult.Analytics.Batching
{
    /// <summary>
    /// Handles sending analytic batches at the correct time.
    /// </summary>
    public interface IAnalyticsBatching
    {
        /// <param name="deltaTime">The time passed since the last update.</param>
        /// <param name="currentBatchCount">The number of events currently in the batch.</param>
        /// <param name="shouldSend">True if the batch should be sent during this update, otherwise false.</param>
        void Update(float deltaTime, int currentBatchCount, out bool shouldSend);

        /// <param name="currentBatchCount">The number of events currently in the batch.</param>
        /// <returns>True if the current batch should be sent, otherwise false.</returns>
        bool ShouldSendBatch(int currentBatchCount);

        /// <param name="currentBatchCount">The number of events currently in the batch.</param>
        /// <returns>True if there is room for at least one more event in the batch, otherwise false.</returns>
        bool CanAddAnotherEvent(int currentBatchCount);

        /// <param name="currentBatchCount">The number of events currently in the batch.</param>
        /// <returns>Invoked after an event has been successfully added to the batch.</returns>
        void OnEventAdded(int currentBatchCount);

        /// <returns>Invoked after the batch has been sent to the server.</returns>
        void OnBatchSent();
    }
}
