/*
 * Downloads a text document from a given URL with UnityWebRequest, wrapped as an observable. The
 * work starts on subscription and runs as a coroutine on the main-thread dispatcher.
 */
using System;
using System.Collections;
using System.Threading;
using UniRx;
using UnityEngine.Networking;

namespace BrisaRa.CatapultServices
{
    /// <summary>
    /// Fetches the content document the game services point the client at.
    /// </summary>
    public class GamefuelContentDownloader
    {
        /// <summary>
        /// The message carries the URL, the HTTP response code and the request's error text.
        /// </summary>
        public class DownloadFailedException : Exception
        {
            public DownloadFailedException(string url, long responseCode, string error)
                : base($"Content download from '{url}' failed ({responseCode}): {error}")
            {
            }
        }

        /// <summary>
        /// Emits the downloaded text once and completes; a failed request ends in a
        /// DownloadFailedException, a cancelled one ends silently.
        /// </summary>
        public IObservable<string> Download(string url, CancellationToken token)
        {
            return Observable.Create<string>(observer =>
            {
                var request = UnityWebRequest.Get(url);
                var routine = MainThreadDispatcher.StartCoroutine(DownloadRoutine(request, observer, token));
                // Disposing the subscription stops the coroutine and releases the request, even
                // while it is still in flight.
                return Disposable.Create(() =>
                {
                    MainThreadDispatcher.StopCoroutine(routine);
                    request.Dispose();
                });
            });
        }

        private static IEnumerator DownloadRoutine(UnityWebRequest request, IObserver<string> observer, CancellationToken token)
        {
            yield return request.SendWebRequest();

            // Cancellation is checked only after the request has finished, so a cancelled download
            // still runs to its end before its result is dropped.
            if (token.IsCancellationRequested)
            {
                yield break;
            }

            if (request.result != UnityWebRequest.Result.Success)
            {
                observer.OnError(new DownloadFailedException(request.url, request.responseCode, request.error));
                yield break;
            }

            observer.OnNext(request.downloadHandler.text);
            observer.OnCompleted();
        }
    }
}
