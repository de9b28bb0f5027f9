/*
 * Disposable web request contract. It covers the request side (URI, method, content type, payload,
 * headers and timeout), then SendWebRequest returns a CustomYieldInstruction that a coroutine can
 * yield on. The response side offers status, text or bytes, headers and error details.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FG.Common.UGCNetworking
{
	public interface IUGCWebRequest : IDisposable
	{	    
        Uri Uri { get; }
        long StatusCode { get; }
        string Method { get; }
        string ContentType { get; }
        byte[] PayloadContent { get; }

        string TextResponse { get; }
        byte[] ByteArrayResponse { get; }
        bool IsError { get; }
        string ErrorText { get; }

        void SetRequestHeader(string key, string value);
        Dictionary<string, string> Debug_GetRequestHeaders();
        void SetTimeout(int timeoutValue);
        CustomYieldInstruction SendWebRequest();
        Dictionary<string, string> GetResponseHeaders();
        string GetErrorSummary();
	}    
}
