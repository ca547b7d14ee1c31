/*
 * Feeds the winner announcement from two endpoints. DoSendLamp stores the lamp list in the proxy,
 * and SendDialog reads the "lamps" array from the info reply and broadcasts its first entry.
 * "INIT" starts both requests. "UPDATE6" pops the next stored entry, or refetches when the proxy
 * reports none. Any other type whose body text is "true" repeats SendDialog. Each reply is dropped
 * on a transport error or a non-200 status, and an errCode other than "0" shows errDesc as a
 * toast.
 */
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
    /// <summary>
    /// Fills the winner announcement: "INIT" fetches the list and shows the first lamp of the info
    /// reply at once, and "UPDATE6" shows the next entry, or fetches again once the list is used
    /// up.
    /// </summary>
    public class LampCommand : SimpleCommand
    {
        /// <summary>
        /// Fetched at the start of every Execute and fetched again in HandelData before the list is
        /// stored.
        /// </summary>
        TurntableDataProxy proxy;
        public override void Execute(INotification notification)
        {

            proxy = (TurntableDataProxy)Facade.RetrieveProxy("TurntableDataProxy");
            // On INIT the body is null, so this branch comes before the body is read.
            if (notification.Type == "INIT")
            {
                DoSendLamp();
                SendDialog();
            }
            else if (notification.Type == "UPDATE6")
            {
                DoUpdate6();
            }
            else if (notification.Body.ToString() == "true")
            {
                SendDialog();
            }
        }

        void DoUpdate6()
        {
            // When the stored list is empty this tick broadcasts nothing: the new list is only
            // stored, so its entries appear on later UPDATE6 notifications.
            if (proxy.LampIsNull())
            {
                DoSendLamp();
                return;
            }
            string str = proxy.PopLamp();
            SendNotification("MSG_REFRESH_RADIO", str);
        }

        void DoSendLamp()
        {

            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("appId", NativeDataManager.GetInstance().getAppid());
            param.Add("userId", LoginDataManager.GetInstance().getUserId());

            // This endpoint's "data" is a plain array of announcements, unlike the info reply's
            // object.
            Request.GetObj().send("psactivity/v1/leisure/turntable/lamp", "GET", param, 60, (UWebResponse<string> response) =>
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
                if ((string)jb["errCode"] != "0")
                {
                    CasualOpenPop.OpenToast((string)jb["errDesc"]);
                    return;
                }
                // The cast needs "data" to be an array; every element is kept as its ToString
                // text, so string entries stay plain text.
                JArray jbdata = (JArray)jb["data"];
                HandelData(jbdata);
            });
        }

        void HandelData(JArray data)
        {
            List<string> list = new List<string>();
            for (int i = 0; i < data.Count; i++)
            {
                list.Add(data[i].ToString());
            }
            proxy = (TurntableDataProxy)Facade.RetrieveProxy("TurntableDataProxy");
            // This stored list is the one DoUpdate6 pops from, one entry per UPDATE6.
            proxy.SetLamp(list);

        }

        /// <summary>
        /// Fetches broadcast lamp messages from the info reply and shows the first one.
        /// </summary>
        private void SendDialog() {
            Dictionary<string, string> pData = new Dictionary<string, string>();
            pData.Add("appId", NativeDataManager.GetInstance().getAppid());
            pData.Add("userId", LoginDataManager.GetInstance().getUserId());
            // The same info endpoint that InfoCommand calls; only its "lamps" array is used here.
            Request.GetObj().send(TurntableURL.Info, "GET", pData, 60, (UWebResponse<string> response) => {
                if (response.isError == true) {
                    Debug.LogFormat("{0} request error({1}): {2}", response.RequestURL, response.ResponseCode, response.ErrorMsg);
                    return;
                }
                if (response.ResponseCode != 200) {
                    Debug.LogFormat("{0} request error({1}): {2}", response.RequestURL, response.ResponseCode, response.ErrorMsg);
                    return;
                }
                JObject dataJson = JObject.Parse(response.GetResponseData());
                if ((string)dataJson["errCode"] != "0") {
                    CasualOpenPop.OpenToast((string)dataJson["errDesc"]);
                    return;
                }
                JObject bodyDataJson = (JObject)dataJson["data"];
                HandelDialog(bodyDataJson);
            });
        }
        private void HandelDialog(JObject obj) {
            JArray temps = (JArray) obj["lamps"];
            List<string> list = new List<string>();
            foreach (JToken item in temps) {
                // ToObject<string> expects each lamp to be a plain JSON string.
                list.Add(item.ToObject<string>());
            }
            // Only the first lamp is broadcast; an empty "lamps" array shows nothing.
            if (list.Count > 0) {
                SendNotification("MSG_REFRESH_RADIO", list[0], null);
            }
        }
    }
}
