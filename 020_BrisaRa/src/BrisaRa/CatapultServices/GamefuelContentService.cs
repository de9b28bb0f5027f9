using System;
using System.Threading;
using Catapult.Network.Content;
using UniRx;

namespace BrisaRa.CatapultServices
{
    /// <summary>
    /// The content side of the login: downloads the content the services name, keeps it until it
    /// has been parsed (and in the cache folder, as long as its stored content tag names it, so a
    /// later login that skips the download finds it), and forgets both when parsing fails so the
    /// next login downloads it again.
    /// </summary>
    public class GamefuelContentService : IContentService
    {
        public class DownloadCancelledException : Exception
        {
            public DownloadCancelledException(string url) : base($"Content download from '{url}' was cancelled")
            {
            }
        }

        private readonly IContentDetailsStore _contentDetailsStore;
        private readonly GamefuelContentDownloader _downloader = new GamefuelContentDownloader();
        private string _cachedContent;
        private const string ContentFileName = "content";

        public string ContentVersion { get; private set; }
        public string ContentUrl { get; private set; }

        public GamefuelContentService(IContentDetailsStore contentDetailsStore)
        {
            _contentDetailsStore = contentDetailsStore;
        }

        public IObservable<Unit> DownloadContent(string url, string contentVersion, CancellationToken token = default)
        {
            return Observable.Create<Unit>(observer =>
            {
                // A cancelled download ends the login's wait with an error rather than leaving it
                // waiting.
                CancellationTokenRegistration cancelled = token.Register(() => observer.OnError(new DownloadCancelledException(url)));
                IDisposable download = _downloader.Download(url, token).Subscribe(content =>
                {
                    _cachedContent = content;
                    FileIO.WriteAllBytes(FileIO.StorageType.Cache, ContentFileName, System.Text.Encoding.UTF8.GetBytes(content));
                    ContentUrl = url;
                    ContentVersion = contentVersion;
                    observer.OnNext(Unit.Default);
                    observer.OnCompleted();
                }, observer.OnError);
                return Disposable.Create(() =>
                {
                    cancelled.Dispose();
                    download.Dispose();
                });
            });
        }

        /// <summary>
        /// The content downloaded at the last login, or else the one kept in the cache folder; an
        /// error when none is held.
        /// </summary>
        public IObservable<string> LoadCachedContent()
        {
            byte[] stored = null;
            if (_cachedContent == null && FileIO.FileExists(FileIO.StorageType.Cache, ContentFileName) && FileIO.ReadAllBytes(FileIO.StorageType.Cache, ContentFileName, ref stored) > 0)
            {
                _cachedContent = System.Text.Encoding.UTF8.GetString(stored);
            }
            return _cachedContent != null
                ? Observable.Return(_cachedContent)
                : Observable.Throw<string>(new InvalidOperationException("No content has been downloaded from " + (ContentUrl ?? "the services")));
        }

        public void ClearCachedContent()
        {
            _cachedContent = null;
        }

        public void OnParseCmsFailed()
        {
            ClearCachedContent();
            FileIO.DeleteFile(FileIO.StorageType.Cache, ContentFileName);
            _contentDetailsStore.ClearAllDetails();
        }
    }
}
