using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace FG.Common.CMS
{
    public class CMSDownloader
    {
        public class Result
        {
            public string JsonContent = null;
        }

        public delegate void OnContentDownloadedDelegate(string content, string version);

        /// <summary>
        /// Writes into resultRef because a coroutine cannot return a value; JsonContent stays null
        /// until the request completes.
        /// </summary>
        public IEnumerator DownloadCMSDataRoutine(string url, Result resultRef)
        {
            using (UnityWebRequest request = UnityWebRequest.Get(url))
            {
                Debug.Log("Fetching Gamefuel data from " + url);

                yield return request.SendWebRequest();
                // The body text is stored even for a failed request, since no result check is made
                // before reading it.
                resultRef.JsonContent = request.downloadHandler.text;
            }
        }
    }
}
