/*
 * Shows its GameObject only when a remote key-value config marks the Android diversion link as
 * enabled, and stores that link in OpenUrl. Awake hides the object first, then sends a GET for
 * ConfigKey; the response callback may reactivate it later. Until the response arrives, and after
 * an error, a non-zero errCode or a disabled status, the object stays inactive.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Casual
{
    public class DiversionH5Switch : MonoBehaviour
    {
        [SerializeField] private string ConfigKey = "";

        [NonSerialized] public string OpenUrl = "";

        private void Awake()
        {
            // Hidden before the request goes out, so the response callback alone decides whether
            // the object becomes visible.
            this.gameObject.SetActive(false);
            RequestConfigByKey(ConfigKey);
        }

        private void RequestConfigByKey(string key)
        {
            string url = "psconfig/v1/lua/kv";

            Dictionary<string, string> formPost = new Dictionary<string, string>();
            formPost.Add("key", key);
            int timeout = 10;
            Request.GetObj().send(url, "GET", formPost, timeout, (UWebRequest.UWebResponse<string> response) =>
            {
                Debug.Log("DiversionH5Switch RequestConfigByKey:" + response.GetResponseData());
                if (response.isError)
                {
                    Debug.LogFormat("{0} request error({1}): {2}",
                                        response.RequestURL, response.ResponseCode, response.ErrorMsg);
                    return; // 这里应该是个错误码说明，不认定请求结果返回
                }

                if (response.ResponseCode != 200)
                {
                    Debug.LogFormat("{0} request error({1}): {2}",
                                    response.RequestURL, response.ResponseCode, response.ErrorMsg);
                    return;
                }

                JObject jsonObject = JObject.Parse(response.GetResponseData());
                if ((string)jsonObject["errCode"] == "0") //成功
                {
                    JObject data = (JObject)jsonObject["data"];
                    if (data != null)
                    {
                        // The val field holds the config as a JSON string, so it is parsed a
                        // second time; it must contain all four keys, each read through ToString.
                        JObject jo = JObject.Parse((string)data["val"]);
                        if (jo != null)
                        {
                            string android_url = jo["androidUrl"].ToString();
                            string android_status = jo["androidstatus"].ToString();
                            string ios_url = jo["iosUrl"].ToString();
                            string ios_status = jo["iosstatus"].ToString();

                            // A JSON boolean true prints as "True" through ToString, so a status
                            // of true with a non-empty URL activates the object; only the Android
                            // pair is tested here.
                            if (android_status == "True" && android_url != "")
                            {
                                OpenUrl = android_url;
                                this.gameObject.SetActive(true);
                            }
                        }
                    }
                }
                return;
            });
        }
    }
}
