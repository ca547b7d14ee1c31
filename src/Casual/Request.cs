/*
 * Sends HTTP requests through UnityWebRequest coroutines on a single persistent Request object,
 * found by GetObj. Each send overload picks a coroutine by body type and method: a string
 * dictionary with GET becomes a query string, a Hashtable with POST becomes a JSON body, and a
 * WWWForm with POST is posted as a form. Every coroutine prefixes the debug or release base
 * address, adds headers from Header.addHeader and waits for the reply. It then wraps the reply in
 * a UWebResponse and passes it to the callback, error or not, so callers check isError and
 * ResponseCode themselves.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace Casual
{
    /// <summary>
    /// HTTP 请求类
    /// 发送 GET和POST请求
    /// </summary>
    public class Request : MonoBehaviour
    {

        public string DEBUG_URL = "https://apitest.gameservice.example/";
        public string RELEASE_URL = "https://api.gameservice.example/";

        private void Awake()
        {
            // Keeps the object across scene loads, so the FindObjectOfType check in
            // CasualLogin.Awake finds it on later visits and does not add another.
            DontDestroyOnLoad(gameObject);
        }

        public string GetUrl(string url)
        {
            // Chosen on each call from the native isDebug flag, so a relative path such as
            // pszbt/v1/login is joined to one of the two base strings.
            if (NativeDataManager.GetInstance().getIsDebug())
            {
                return DEBUG_URL + url;
            }
            else
            {
                return RELEASE_URL + url;
            }
        }

        public static Request GetObj()
        {
            // Searches the scene on each call and returns null when no Request exists, so
            // CasualLogin must have created one first.
            return FindObjectOfType<Request>();
        }

        public void send(string url, string reqType, Dictionary<String, String> bodys, int timeout, UWebRequest.UWebRequestCallback<string> callback)
        {

            if (reqType == "GET")
            {
                string getUrl = this.getFormatGetUrl(GetUrl(url), bodys);

                StartCoroutine(SendGetRequest(getUrl, timeout, callback));

            }
            else if (reqType == "POST")
            {

            }
        }

        public void send(string url, string reqType, Hashtable bodys, int timeout, UWebRequest.UWebRequestCallback<string> callback)
        {

            if (reqType == "GET")
            {


            }
            else if (reqType == "POST")
            {
                string jsonStr = JsonConvert.SerializeObject(bodys);
                StartCoroutine(SendJsonRequest(GetUrl(url), jsonStr, timeout, callback));
            }
        }

        public void send(string url, string reqType, WWWForm form, int timeout, UWebRequest.UWebRequestCallback<string> callback)
        {

            if (reqType == "GET")
            {

            }
            else if (reqType == "POST")
            {
                StartCoroutine(SendPostFormRequest(GetUrl(url), form, timeout, callback));

            }
        }

        /// <summary>
        /// 拼接GET请求URL
        /// </summary>
        /// <param name="url">http://www.baidu.com/api/login? </param>
        /// <param name="bodys">userName=xx&userPwd=123</param>
        /// <returns></returns>
        private string getFormatGetUrl(string url, Dictionary<String, String> bodys)
        {

            // Pairs are sorted by key before they are joined. For example, {userId: 5, appId:
            // 77923} gives "appId=77923&userId=5", which is appended after a ? to the base address
            // and path.
            IOrderedEnumerable<KeyValuePair<string, string>> elements = bodys.OrderBy(delegate (KeyValuePair<string, string> objDic)
            {
                return objDic.Key;
            });

            string oparams = "";
            foreach (KeyValuePair<string, string> elem in elements)
            {
                oparams += elem.Key + "=" + elem.Value + "&";
            }
            // Drops the trailing & added after the last pair.
            oparams = oparams.Substring(0, oparams.Length - 1);

            url = url + "?" + oparams;

            return url;
        }

        /// <summary>
        /// GET请求
        /// </summary>
        /// <param name="url">请求路径</param>
        /// <param name="timeout">超时时间</param>
        /// <returns></returns>
        private IEnumerator SendGetRequest(string url, int timeout, UWebRequest.UWebRequestCallback<string> callback)
        {
            Debug.LogFormat("SendGetRequest url = {0}", url);
            var request = UWebRequest.UWebRequestCreator.GetRequest(url, new DownloadHandlerBuffer());
            UWebRequest.UWebRequestCreator.SetupRequestHeaders(request, Header.addHeader("GET", url));
            // A timeout of 0 leaves UnityWebRequest's own default in place.
            if (timeout != 0)
            {
                request.timeout = timeout;
            }

            yield return request.SendWebRequest();

            // The body bytes are decoded as UTF-8 before Dispose, since Dispose also releases the
            // download handler.
            string rs = Encoding.UTF8.GetString(request.downloadHandler.data);

            UWebRequest.UWebResponse<string> response = new UWebRequest.UWebResponse<string>(
                        request.url, request.responseCode, request.error, rs);
            request.Dispose();

            // Runs on the main thread after the coroutine resumes, so callbacks can touch scene
            // objects.
            callback(response);

        }

        /// <summary>
        /// post表单提交
        /// </summary>
        /// <param name="url"></param>
        /// <param name="form"></param>
        /// <returns></returns>
        private IEnumerator SendPostFormRequest(string url, WWWForm form, int timeout, UWebRequest.UWebRequestCallback<string> onResponse)
        {

            var req = UWebRequest.UWebRequestCreator.PostRequest(url, form, new DownloadHandlerBuffer());
            UWebRequest.UWebRequestCreator.SetupRequestHeaders(req, Header.addHeader("POST", url));
            if (timeout != 0)
            {
                req.timeout = timeout;
            }

            yield return req.SendWebRequest();

            // Reads the text through the handler and reports the url as it was passed in, where
            // the GET and JSON paths report request.url.
            string rs = req.downloadHandler.text;

            UWebRequest.UWebResponse<string> response = new UWebRequest.UWebResponse<string>(
                url, req.responseCode, req.error, rs);
            req.Dispose();

            Debug.LogFormat("Web request {0} succes.\nResponse: {1}", url, rs);
            onResponse(response);

        }


        /// <summary>
        /// post Json提交
        /// </summary>
        /// <param name="url"></param>
        /// <param name="json"></param>
        /// <returns></returns>
        IEnumerator SendJsonRequest(string url, string json, int timeout, UWebRequest.UWebRequestCallback<string> callback)
        {

            var request = UWebRequest.UWebRequestCreator.PostJson(url, json, new DownloadHandlerBuffer());
            UWebRequest.UWebRequestCreator.SetupRequestHeaders(request, Header.addHeader("POST", url));

            if (timeout != 0)
            {
                request.timeout = timeout;
            }

            yield return request.SendWebRequest();

            string rs = Encoding.UTF8.GetString(request.downloadHandler.data);

            UWebRequest.UWebResponse<string> response = new UWebRequest.UWebResponse<string>(
                        request.url, request.responseCode, request.error, rs);
            request.Dispose();

            callback(response);
        }

        //更新本地玩家头像
        public void WWWDownloadImage(string url, Action<Texture2D> action)
        {

            StartCoroutine(GetWWWImage(url, action));
        }
        //获取玩家自定义的图片头像
        private IEnumerator GetWWWImage(string url, Action<Texture2D> action)
        {

            // Uses the legacy WWW class, waited on by yielding it directly.
            WWW www = new WWW(url);

            yield return www;

            Debug.Log("www.errorwww.errorwww.error");
            Debug.Log(www.error);
            Debug.Log(url);
            // The callback runs only when there is no error; on failure the caller hears nothing.
            if (string.IsNullOrEmpty(www.error))
            {

                action(www.texture);
            }
            www.Dispose();

        }
    }
}
