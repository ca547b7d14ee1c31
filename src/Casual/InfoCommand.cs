using System;
using System.Collections.Generic;
using UWebRequest;
using PureMVC.Interfaces;
using PureMVC.Patterns.Command;
using UnityEngine;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace Casual
{
    public class InfoCommand : SimpleCommand
    {
        bool isFrist;
        TurntableDataProxy proxy;
        public override void Execute(INotification notification)
        {
            proxy = (TurntableDataProxy)Facade.RetrieveProxy("TurntableDataProxy");
            /**
             判断是不是第一次执行 'INIT'就是第一次
             */
            if (notification.Type == "INIT") isFrist = true;else isFrist = false;
            Send();
        }
        private void Send()
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("appId", NativeDataManager.GetInstance().getAppid());
            param.Add("userId", LoginDataManager.GetInstance().getUserId());

            // Failures here are only logged, with no retry, unlike the sign-in requests.
            Request.GetObj().send("psactivity/v1/leisure/turntable/info", "GET", param, 60, (UWebResponse<string> response) =>
            {
                if (response.isError)
                {
                    Debug.LogFormat("{0} request error({1}): {2}", response.RequestURL, response.ResponseCode, response.ErrorMsg);
                    return;
                }
                if (response.ResponseCode != 200)
                {
                    Debug.LogFormat("{0} request error({1}): {2}", response.RequestURL, response.ResponseCode, response.ErrorMsg);
                    return;
                }
                JObject jb = JObject.Parse(response.GetResponseData());
                // errCode is compared as a string, so the numeric value 0 in the JSON also matches
                // "0".
                if ((string)jb["errCode"] != "0")
                {
                    CasualOpenPop.OpenToast((string)jb["errDesc"]);
                    return;
                }
                JObject jbdata = (JObject)jb["data"];
                Debug.Log("==========>接收到:psactivity/v1/leisure/turntable/info");
                JsonConvert.SerializeObject(jbdata);
                Debug.Log(jbdata);
                proxy = (TurntableDataProxy)Facade.RetrieveProxy("TurntableDataProxy");
                // The data object is re-serialised to a string for the proxy; the SerializeObject
                // call on the line above has its result discarded.
                proxy.SetInfo(JsonConvert.SerializeObject(jbdata));
                proxy.SetFrist(isFrist);
                SendNotification("MSG_REFRESH_INFO", proxy.GetInfo());
            });
        }

        void HandelData(JObject obj)
        {

        }
    }
}
