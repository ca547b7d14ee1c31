/*
 * Keeps a chain of notice-reminder requests going for the logged-in user. Each successful reply
 * with errCode "0" stores the returned version and a timestamp, then starts the next request at
 * once with that version. A network error or a non-200 status only logs, any other errCode does
 * nothing, and in all three cases the chain stops.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Casual
{
    public class PsNoticeReminders : MonoBehaviour
    {
        public static long tipTime;
        /// <summary>
        /// Starts at 0, so the first request after launch sends version=0.
        /// </summary>
        public static int version;

        public static void SubscribeTips()
        {
            tipTime = Utils.GetTimeStamp(true);
            string url = "psnotice/v2/reminders";

            Dictionary<String, String> bodys = new Dictionary<string, string>
            {
                { "appId", NativeDataManager.GetInstance().getAppid() },
                { "userId", LoginDataManager.GetInstance().getUserId() },
                {"version",version.ToString()}
            };

            // Sixty seconds, longer than the ten used by the login requests.
            int timeout = 60;

            Request.GetObj().send(url, "GET", bodys, timeout, response =>
            {
                if (response.isError)
                {
                    Debug.LogFormat("{0} request error({1}): {2}",
                        response.RequestURL, response.ResponseCode, response.ErrorMsg);
                }
                else if (response.ResponseCode != 200)
                {
                    Debug.LogFormat("{0} request error({1}): {2}",
                        response.RequestURL, response.ResponseCode, response.ErrorMsg);
                }
                else
                {
                    string responseStr = response.GetResponseData();
                    JObject jsonNew = JObject.Parse(responseStr);
                    // Compared as text, so both a JSON 0 and a JSON "0" pass.
                    if ((string)jsonNew["errCode"] == "0")
                    {
                        version = (int)jsonNew["data"]["version"];
                        tipTime = Utils.GetTimeStamp(true);
                        
                        SubscribeTips();
                    }
                }
            });

        }

    }
}
