// Stand-in for the engine's UnityWebRequest (continued): the request factories (GET/HEAD/POST/PUT, multipart forms),
// the state and progress the callers read, and the texture request, whose texture holds the downloaded bytes as
// they came (nothing is decoded).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public partial class UnityWebRequest
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbHEAD = "HEAD";
        public const string kHttpVerbPOST = "POST";
        public const string kHttpVerbPUT = "PUT";

        private bool m_Sent;

        public UnityWebRequest(string url) : this(url, kHttpVerbGET) { }
        public UnityWebRequest(Uri uri) : this(uri.AbsoluteUri, kHttpVerbGET) { }
        public UnityWebRequest(Uri uri, string method) : this(uri.AbsoluteUri, method) { }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }
        public UnityWebRequest(Uri uri, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(uri.AbsoluteUri, method, downloadHandler, uploadHandler) { }

        public Uri uri { get => new Uri(url); set => url = value.AbsoluteUri; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;
        public bool disposeCertificateHandlerOnDispose { get; set; } = true;
        public CertificateHandler certificateHandler { get; set; }
        public bool useHttpContinue { get; set; } = true;
        public int redirectLimit { get; set; } = 32;
        public bool isModifiable => !m_Sent;
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;
        /// <summary>
        /// Progress here goes straight from 0 to 1 when the request is done, and uploadedBytes
        /// stays 0 until then. The engine reports the fraction and byte count as the upload
        /// proceeds.
        /// </summary>
        public float uploadProgress => !m_Sent ? -1f : isDone ? 1f : 0f;
        public ulong uploadedBytes => isDone ? (ulong)(uploadHandler?.data?.Length ?? 0) : 0UL;
        public ulong downloadedBytes => (ulong)(downloadHandler?.data?.Length ?? 0);

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        public static UnityWebRequest Head(string uri) => new UnityWebRequest(uri, kHttpVerbHEAD);

        /// <summary>A form post: the string is URL-encoded into the body.</summary>
        public static UnityWebRequest Post(string uri, string postData)
        {
            byte[] body = string.IsNullOrEmpty(postData) ? null : Encoding.UTF8.GetBytes(Uri.EscapeDataString(postData));
            var upload = new UploadHandlerRaw(body) { contentType = "application/x-www-form-urlencoded" };
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), upload);
        }

        public static UnityWebRequest Post(string uri, List<IMultipartFormSection> multipartFormSections)
        {
            byte[] boundary = GenerateBoundary();
            byte[] body = multipartFormSections != null && multipartFormSections.Count > 0 ? SerializeFormSections(multipartFormSections, boundary) : null;
            var upload = new UploadHandlerRaw(body) { contentType = "multipart/form-data; boundary=" + Encoding.UTF8.GetString(boundary) };
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), upload);
        }

        public static UnityWebRequest Put(string uri, byte[] bodyData) => new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));

        /// <summary>A random 40-character boundary of ASCII letters and digits.</summary>
        public static byte[] GenerateBoundary()
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            var rng = new System.Random();
            var boundary = new byte[40];
            for (int i = 0; i < boundary.Length; i++) boundary[i] = (byte)chars[rng.Next(chars.Length)];
            return boundary;
        }

        /// <summary>Writes the sections as a multipart/form-data body with the given boundary.</summary>
        public static byte[] SerializeFormSections(List<IMultipartFormSection> multipartFormSections, byte[] boundary)
        {
            if (multipartFormSections == null || multipartFormSections.Count == 0) return null;
            string b = Encoding.UTF8.GetString(boundary);
            using var body = new MemoryStream();
            void Text(string s) { byte[] bytes = Encoding.UTF8.GetBytes(s); body.Write(bytes, 0, bytes.Length); }
            foreach (IMultipartFormSection section in multipartFormSections)
            {
                Text("\r\n--" + b + "\r\n");
                string disposition = "Content-Disposition: form-data";
                if (!string.IsNullOrEmpty(section.sectionName)) disposition += "; name=\"" + section.sectionName + "\"";
                if (!string.IsNullOrEmpty(section.fileName)) disposition += "; filename=\"" + section.fileName + "\"";
                Text(disposition + "\r\n");
                if (!string.IsNullOrEmpty(section.contentType)) Text("Content-Type: " + section.contentType + "\r\n");
                Text("\r\n");
                byte[] data = section.sectionData ?? Array.Empty<byte>();
                body.Write(data, 0, data.Length);
            }
            Text("\r\n--" + b + "--\r\n");
            return body.ToArray();
        }
    }

    public class CertificateHandler : IDisposable
    {
        public void Dispose() { }
    }

    public interface IMultipartFormSection
    {
        string sectionName { get; }
        byte[] sectionData { get; }
        string fileName { get; }
        string contentType { get; }
    }

    public class MultipartFormDataSection : IMultipartFormSection
    {
        public MultipartFormDataSection(string name, byte[] data, string contentType)
        {
            // Null or empty data is kept with no check, and SerializeFormSections writes it as an
            // empty part, where the engine's constructor throws an ArgumentException.
            sectionName = name;
            sectionData = data;
            this.contentType = contentType;
        }
        public string sectionName { get; }
        public byte[] sectionData { get; }
        public string fileName => null;
        public string contentType { get; }
    }

    public class MultipartFormFileSection : IMultipartFormSection
    {
        public MultipartFormFileSection(string name, byte[] data, string fileName, string contentType)
        {
            sectionName = name;
            sectionData = data;
            this.fileName = string.IsNullOrEmpty(fileName) ? "file.dat" : fileName;
            this.contentType = string.IsNullOrEmpty(contentType) ? "application/octet-stream" : contentType;
        }
        public string sectionName { get; }
        public byte[] sectionData { get; }
        public string fileName { get; }
        public string contentType { get; }
    }

    /// <summary>Holds the downloaded bytes in a texture as they came; nothing is decoded.</summary>
    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        private Texture2D m_Texture;

        public Texture2D texture => m_Texture;

        internal override void SetData(byte[] bytes)
        {
            base.SetData(bytes);
            m_Texture = new Texture2D(1, 1);
            m_Texture.LoadImage(bytes);
        }

        public static Texture2D GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerTexture)?.texture;
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(), null);
    }
}
