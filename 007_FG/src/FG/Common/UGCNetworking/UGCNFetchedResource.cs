using System;
using System.Collections;
using System.Text;
using JetBrains.Annotations;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.UGCNetworking
{
    public class UGCNFetchedString : UGCNFetchedResource<string>
    {
        /// <summary>
        /// Lets a URL string be used wherever a fetched string is expected; the result is unfetched
        /// until FetchResourceFromURL is called.
        /// </summary>
        public static implicit operator UGCNFetchedString(string url) => new UGCNFetchedString(url);

        public UGCNFetchedString(string url) : base(url, UGCNetworkRequests.CreateDownloadStringRequest)
        {
        }

        /// <summary>
        /// Has no URL, so it can only be filled through pre-fetching or SetResource_TEMP.
        /// </summary>
        public UGCNFetchedString() : this(null)
        { }

        protected override string ConvertByteArrayToT(byte[] byteArray) => Encoding.UTF8.GetString(byteArray);

        public static UGCNFetchedString CreatePreFetchedResource([NotNull]string resource) => CreatePreFetchedResourceImpl<UGCNFetchedString>(resource);
    }

    public abstract class UGCNFetchedUnityResource<TResourceType> : UGCNFetchedResource<TResourceType>, IDisposable where TResourceType : UnityEngine.Object
    {
        protected UGCNFetchedUnityResource(string url, Func<URLParameter, IEnumerator> fetchRequest) : base(url, fetchRequest) { }
        /// <summary>
        /// Destroys the Unity object this wrapper holds, so it must not be used elsewhere after
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            if (this.Resource != null)
            {
                UnityEngine.Object.Destroy(this.Resource);
            }
        }
    }

    /// <summary>
    /// Class is to provide a stateful wrapper around a fetched resource (e.g : Texture, Level). Equality tests will return equality the resource. In Addition the
    /// Resource field can be read but not set.
    /// </summary>
    /// <typeparam name="TResourceType"></typeparam>
    public abstract class UGCNFetchedResource<TResourceType> where TResourceType : class
    {
        private readonly string _url;
        private ResponseHandler _customFetchHandler;

        private bool _fetching;

        /// <summary>
        /// Not really necessary. I think the intention was that whilst this class is pretty generic, some types require specific requests to get the data. This provides a great space for those customisations.
        /// </summary>
        [NotNull]
        protected Func<URLParameter, IEnumerator> _fetchRequestDelegate;

        /// <summary>
        /// Depends only on Resource, so a fetch whose conversion returned null can be attempted
        /// again.
        /// </summary>
        public bool Fetched => Resource != null;

        public TResourceType Resource { get; protected set; }

        // This function is so that passing this container around its usable as a wrapper but we can do funcs / equates like its as if its the resource.
        public static implicit operator TResourceType(UGCNFetchedResource<TResourceType> fR) => fR.Resource;

        protected UGCNFetchedResource(string url, Func<URLParameter, IEnumerator> fetchRequest)
        {
            _url = url;
            _fetching = false;
            Resource = default(TResourceType);
            _fetchRequestDelegate = fetchRequest;
        }

        /// <summary>
        /// Creates a wrapper that already holds its resource and has no URL, so it reports Fetched
        /// and never fetches.
        /// </summary>
        protected static TChildType CreatePreFetchedResourceImpl<TChildType>([NotNull] TResourceType resource) where TChildType : UGCNFetchedResource<TResourceType>, new()
        {
            TChildType ugcnFetchedResource = new TChildType { Resource = resource };
            return ugcnFetchedResource;
        }

        public void SetResource_TEMP([NotNull] TResourceType resource)
        {
            // Blocked while fetching so the download handler does not overwrite a value set by
            // hand.
            if (_fetching)
            {
                GDbg.DebugLogError("Cannot set resource, resource is in the process of fetching");
                return;
            }
            this.Resource = resource;
        }

        public void FetchResourceFromURL(ResponseHandler customFetchHandler = null)
        {
            if (string.IsNullOrEmpty(_url))
            {
                GDbg.DebugLogError("Cannot Fetch a resource, no url is set.");
                return;
            }

            // Only one fetch at a time, and none once a resource is present.
            if (Fetched || _fetching)
            {
                GDbg.DebugLogError("Cannot fetch, resource is in the process of fetching or has fetched already.");
                return;
            }

            // Set before the request is queued. It is cleared only by DownloadResourceHandler.
            _fetching = true;

            URLParameter parameter = new URLParameter(_url);
            _customFetchHandler = customFetchHandler;
            Singleton<UGCNRequestManager>.Instance.CreateManagedUGCNRequest(this, urlParameter => _fetchRequestDelegate?.Invoke(urlParameter), parameter, DownloadResourceHandler, true, true);
        }

        private void DownloadResourceHandler(ResponseHandlerObject response)
        {
            // Cleared first so that an early return below still allows a new fetch.
            _fetching = false;
            // A response that is not a WebResponse is dropped silently without calling the custom
            // handler.
            if (!(response.Response is UGCNetworkAzure.WebResponse webResponse))
                return;

            if (webResponse.success)
            {
                Resource = ConvertByteArrayToT(webResponse.data);

                if (Resource != null)
                {
                    GDbg.DebugLog("Resource Fetched");
                }
                else
                {
                    GDbg.DebugLogError("Fetched Resource data is null.");
                }

                _customFetchHandler?.Invoke(response);
            }
            else
            {
                // Even though this has failed, the custom fetch needs to be called to finish delayed loading.
                _customFetchHandler?.Invoke(response);
                // Reset it to null as it will cause an infinite loop of the retry loads.
                _customFetchHandler = null;
                GDbg.DebugLogError($"Failed to fetch resource: {webResponse.text}.");
            }
        }

        protected abstract TResourceType ConvertByteArrayToT(byte[] byteArray);
    }
}
