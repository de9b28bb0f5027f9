/*
 * Downloads content through an IContentService and, once the download has produced its result on
 * the main thread, records the given ETag in the content details store.
 */
namespace Catapult.Network.Content
{
    using Catapult.Network.RemoteServices.HttpRequests;
    using Catapult.Logging;

    using System;

    using UniRx;

    public class ContentServiceWrapper
    {
        private readonly IContentDetailsStore _contentDetailsStore;

        public IContentService ContentService { get; }

        public ContentServiceWrapper(IContentService contentService, IContentDetailsStore contentDetailsStore)
        {
            _contentDetailsStore = contentDetailsStore;
            ContentService = contentService;
        }

        public IObservable<Unit> DownloadContent(string url, string contentVersion, string eTag)
        {
            // ContinueWith runs UpdateSavedETag only after the download succeeds, so a failed
            // download leaves the stored ETag as it was.
            var download = ContentService.DownloadContent(url, contentVersion)
                .ObserveOnMainThread()
                .ContinueWith(_ => UpdateSavedETag(eTag));

            return download;
        }

        public IObservable<Unit> DownloadContent(HttpLoginResponse loginResponse)
        {
            return DownloadContent(loginResponse.ContentUrl, loginResponse.ContentVersion, loginResponse.ContentETag);
        }

        private IObservable<Unit> UpdateSavedETag(string eTag)
        {
            NetworkLogger.Information("ContentServiceWrapper: ETag updated to: {eTag}", eTag);

            // The ETag is saved as an ETag-type detail, and the returned unit observable lets this
            // step chain after the download.
            var detail = new ContentDetail(DetailType.ETag, eTag);
            _contentDetailsStore.SaveDetail(detail);

            return Observable.ReturnUnit();
        }
    }
}
