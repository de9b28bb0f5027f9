using System;
using System.Threading;
using UniRx;

namespace Catapult.Network.Content
{
    /// <summary>
    /// A content service that asynchronously downloads content.
    /// </summary>
    public interface IContentService
    {
        /// <summary>
        /// Download a unity asset bundle from a url.
        /// </summary>
        /// <param name="url">The url of the asset bundle.</param>
        /// <param name="contentVersion">The version of the asset bundle.</param>
        /// <param name="token">The cancellation token to cancel downloading.</param>
        /// <returns>An observable that emits when downloading is complete or has failed.</returns>
        IObservable<Unit> DownloadContent(string url, string contentVersion, CancellationToken token = default);
    }
}
