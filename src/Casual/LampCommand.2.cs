using System.Collections.Generic;
using System;
using PureMVC.Patterns.Command;
using PureMVC.Interfaces;
using UWebRequest;
using UnityEngine;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace Casual{
    /// <summary>
    /// Fetches broadcast lamp messages and shows the first one.
    /// </summary>
    public class LampCommand : SimpleCommand{
        public override void Execute(INotification notification) {
            // On INIT the body is null, so this return comes before the body is read.
            if (notification.Type == "INIT") {
                SendDialog();
                return;
            }
            // Any other sender must pass a body whose text is "true"; a null body would throw
            // here.
            if(notification.Body.ToString() =="true"){
                SendDialog();
            }
        }
        private void SendDialog() {
            Dictionary<string, string> pData = new Dictionary<string, string>();
            pData.Add("appId", NativeDataManager.GetInstance().getAppid());
            pData.Add("userId", LoginDataManager.GetInstance().getUserId());
            // Uses the same info endpoint as InfoCommand and reads only its "lamps" array.
            Request.GetObj().send(UrlConst.TURNTABLE_INFO, "GET", pData, 60, (UWebResponse<string> response) => {
                if (response.isError == true) {
                    Debug.LogFormat("{0} request error({1}): {2}", response.RequestURL, response.ResponseCode, response.ErrorMsg);
                    return;
                }
                if (response.ResponseCode != 200) {
                    Debug.LogFormat("{0} request error({1}): {2}", response.RequestURL, response.ResponseCode, response.ErrorMsg);
                    return;
                }
                JObject dataJson = JObject.Parse(response.GetResponseData());
                // The server reports failure in errCode even with HTTP 200; anything but "0" shows
                // errDesc.
                if ((string)dataJson["errCode"] != "0") {
                    CasualOpenPop.OpenToast((string)dataJson["errDesc"]);
                    return;
                }
                JObject bodyDataJson = (JObject)dataJson["data"];
                HandelData(bodyDataJson);
            });
        }
        private void HandelData(JObject obj) {
            JArray temps = (JArray) obj["lamps"];
            List<string> list = new List<string>();
            foreach (JToken item in temps) {
                list.Add(item.ToObject<string>());
            }
            // Only the first lamp is broadcast; an empty "lamps" array throws here.
            SendNotification("MSG_REFRESH_RADIO", list[0], null);
        }
    }
}
