/*
 * Fetches the CMS JSON with an HTTP GET inside a Unity coroutine and hands the body back through a
 * caller-supplied Result object, because an iterator cannot return a value; the caller must run
 * DownloadCMSDataRoutine to completion before reading JsonContent.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace FG.Common.CMS
{
    public class CMSDownloader
    {
        /// <summary>
        /// Shared holder that the caller creates and keeps so it can read the downloaded text after
        /// the coroutine ends.
        /// </summary>
        public class Result
        {
            public string JsonContent = null;
        }

        public delegate void OnContentDownloadedDelegate(string content, string version);

        public IEnumerator DownloadCMSDataRoutine(string url, Result resultRef)
        {
            // The using block disposes the request when the iterator finishes, including the early
            // yield break on error.
            using (UnityWebRequest request = UnityWebRequest.Get(url))
            {
                Debug.Log("Fetching Gamefuel data from " + url);

                yield return request.SendWebRequest();
                // The body text is stored only for a successful request; on failure JsonContent stays null.
                if (!string.IsNullOrEmpty(request.error))
                {
                    Debug.LogError("Failed to fetch Gamefuel data from " + url + ": " + request.error);
                    yield break;
                }
                resultRef.JsonContent = request.downloadHandler.text;
            }
        }
    }
}
