/*
 * Factory helpers that build UGCUnityWebRequest objects for PATCH and multipart PUT calls, in the
 * style of UnityWebRequest's static constructors. The PATCH overloads take a string or Uri target
 * and a body given as bytes or as a string encoded to UTF-8, each with a buffer download handler.
 * Put serializes the form sections with a freshly generated boundary and sets up the upload and
 * download handlers through SetupPut.
 */
using System.Collections.Generic;
using FG.Common.UGCNetworking;
using Newtonsoft.Json;

namespace UnityEngine.Networking
{
    public static class UGCUnityWebRequestStaticExtensions
    {
        public static UGCUnityWebRequest Patch(string uri, byte[] bodyData)
        {
            return new UGCUnityWebRequest(uri, "PATCH", new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));
        }

        public static UGCUnityWebRequest Patch(System.Uri uri, byte[] bodyData)
        {
            return new UGCUnityWebRequest(uri, "PATCH", new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));
        }

        public static UGCUnityWebRequest Patch(string uri, string bodyData)
        {
            return new UGCUnityWebRequest(uri, "PATCH", new DownloadHandlerBuffer(), new UploadHandlerRaw(System.Text.Encoding.UTF8.GetBytes(bodyData)));
        }

        public static UGCUnityWebRequest Patch(System.Uri uri, string bodyData)
        {
            return new UGCUnityWebRequest(uri, "PATCH", new DownloadHandlerBuffer(), new UploadHandlerRaw(System.Text.Encoding.UTF8.GetBytes(bodyData)));
        }

        public static UGCUnityWebRequest Put(string uri, List<IMultipartFormSection> multipartFormSections)
        {
            // One boundary is used both to serialize the sections and in the Content-Type header,
            // so the two always match.
            byte[] boundary = UnityWebRequest.GenerateBoundary();
            UGCUnityWebRequest request = new UGCUnityWebRequest(uri, UnityWebRequest.kHttpVerbPUT);
            SetupPut(request, multipartFormSections, boundary);
            return request;
        }

        static void SetupPut(UGCUnityWebRequest request, List<IMultipartFormSection> multipartFormSections, byte[] boundary)
        {
            byte[] formData = null;
            // With null or empty sections formData stays null, so the upload handler is given no
            // body.
            if (multipartFormSections != null && multipartFormSections.Count > 0)
            {
                formData = UnityWebRequest.SerializeFormSections(multipartFormSections, boundary);
            }

            UploadHandler uploader = new UploadHandlerRaw(formData);
            // The boundary bytes are decoded back to text for the header value.
            uploader.contentType = "multipart/form-data; boundary=" + System.Text.Encoding.UTF8.GetString(boundary, 0, boundary.Length);
            request.uploadHandler = uploader;
            request.downloadHandler = new DownloadHandlerBuffer();
        }

    }
}
