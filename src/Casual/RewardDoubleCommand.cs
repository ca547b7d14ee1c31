/*
 * Claims the doubled version of the reward currently held in the proxy. Execute reads the reward's
 * opt key: a box prize is resent with reward type 3 and its saved box index, and anything else
 * uses type 1 with no index. On success, HandelData overwrites the proxy reward with the new
 * totals. MSG_REFRESH_REWARD then lets the reward mediator redraw, and CMD_SEND_INFO reloads the
 * page data. Failures are logged or toasted and leave the proxy unchanged.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns.Command;
using UWebRequest;
using UnityEngine;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace Casual{
    public class RewardDoubleCommand : SimpleCommand{
        private bool isBox;
        private string boxIdx;
        private string rewType;
        private TurntableDataProxy proxy;
        public override void Execute(INotification notification) {
            proxy = (TurntableDataProxy)Facade.RetrieveProxy("TurntableDataProxy");
            Dictionary<string, object> reward = proxy.GetReward();
            // The reward must contain opt, which OpenBoxCommand or RotateCommand writes; if the
            // key is absent, the dictionary indexer throws KeyNotFoundException.
            if (reward["opt"].ToString() == "box") {
                isBox = true;
                boxIdx = reward["boxIdx"].ToString();
                rewType = "3";
            } else {
                rewType = "1";
                isBox = false;
            }
            SendReceive();
        }
        private void SendReceive() {
            Dictionary<string, string> pData = new Dictionary<string, string>();
            pData.Add("appId", NativeDataManager.GetInstance().getAppid());
            pData.Add("userId", LoginDataManager.GetInstance().getUserId());
            pData.Add("rwdType", rewType);
            if (isBox) {
                pData.Add("index", boxIdx);
            }
            Request.GetObj().send("psactivity/v1/leisure/turntable/receive", "GET", pData, 60, (UWebResponse<string> response) => {
                if (response.isError == true) {
                    Debug.LogFormat("{0} request error({1}): {2}", response.RequestURL, response.ResponseCode, response.ErrorMsg);
                    return;
                }
                if (response.ResponseCode != 200) {
                    Debug.LogFormat("{0} request error({1}): {2}", response.RequestURL, response.ResponseCode, response.ErrorMsg);
                    return;
                }
                JObject dataJson = JObject.Parse(response.GetResponseData());
                Debug.Log("==========>接收到:psactivity/v1/leisure/turntable/receive");
                Debug.Log(JsonConvert.SerializeObject(dataJson));
                if ((string)dataJson["errCode"] != "0") {
                    CasualOpenPop.OpenToast((string)dataJson["errDesc"]);
                    return;
                }
                // HandelData runs before MSG_REFRESH_REWARD is sent, so the mediator's Refresh
                // reads the new progress and count.
                JObject bodyDataJson = (JObject)dataJson["data"];
                HandelData(bodyDataJson);
                SendNotification("MSG_REFRESH_REWARD");
                SendNotification("CMD_SEND_INFO");
            });
        }
        private void HandelData(JObject obj) {
            proxy = (TurntableDataProxy)Facade.RetrieveProxy("TurntableDataProxy");
            // Writes the keys TurntableRewardViewMediator.Refresh reads (title, count, progress,
            // total), plus icon and type.
            proxy.CleanRewar();
            proxy.PushReward("count", (int)obj["count"]);
            proxy.PushReward("icon", (string)obj["icon"]);
            proxy.PushReward("title", (string)obj["title"]);
            proxy.PushReward("type", (string)obj["piece"]);
            proxy.PushReward("progress", (string)obj["progress"]);
            proxy.PushReward("total", (string)obj["total"]);
        }
    }
}
