/*
 * Static helpers that build UnityWebRequests, plus one that copies a dictionary onto a request's
 * headers. GET and form POST come from UnityWebRequest's own factories, and the JSON POST is put
 * together by hand. Each builder swaps in the caller's download handler and returns the request
 * without sending it, so the caller can add headers before sending.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace UWebRequest
{
    /// <summary>
    /// Builds UnityWebRequests for GET, form POST and JSON POST, and sets their headers.
    /// </summary>
    public class UWebRequestCreator
    {
        public static UnityWebRequest GetRequest(string url, DownloadHandler downloadHandler)
        {
            UnityWebRequest request = UnityWebRequest.Get(url);
            // Replaces the download handler that UnityWebRequest.Get attached, so the caller's
            // handler receives the body.
            request.downloadHandler = downloadHandler;
            return request;
        }

        public static UnityWebRequest PostRequest(string url, WWWForm form, DownloadHandler downloadHandler)
        {
            UnityWebRequest request = UnityWebRequest.Post(url, form);
            request.downloadHandler = downloadHandler;
            return request;
        }

        /// <summary>
        /// POST with the JSON text as the raw body.
        /// </summary>
        public static UnityWebRequest PostJson(string url, string json, DownloadHandler downloadHandler)
        {
            UnityWebRequest request = new UnityWebRequest(url, "POST");
            // The JSON text goes out as raw UTF-8 bytes, not form-encoded as a string body passed
            // to Post would be.
            request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(json));
            request.downloadHandler = downloadHandler;
            request.SetRequestHeader("Content-Type", "application/json");
            return request;
        }

        public static void SetupRequestHeaders(UnityWebRequest request, Dictionary<string, string> headers)
        {
            // Pairs are applied in order, and a name that is already set gets its value replaced,
            // so a "Content-Type" entry here overrides the JSON one; a null dictionary throws.
            foreach (KeyValuePair<string, string> header in headers)
            {
                request.SetRequestHeader(header.Key, header.Value);
            }
        }
    }
}
