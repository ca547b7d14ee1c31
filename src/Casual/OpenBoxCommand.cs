/*
 * Handles a tap on a box. Execute takes the box number from the notification type ("1" or "2", as
 * sent by the main mediator). DoCheck gates the tap on the proxy's box state, and SendOpen asks
 * the server to claim the box with reward type 2. On a successful reply, HandelData replaces the
 * proxy's current reward with the box prize and tags it so the double-reward command can tell it
 * from a wheel prize. The award popup then opens and CMD_SEND_INFO reloads the page data. Network
 * and HTTP failures are only logged; a nonzero errCode is shown as a toast.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns.Command;
using UWebRequest;
using UnityEngine;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;


namespace Casual{
    public class OpenBoxCommand : SimpleCommand{
        private string boxIdx;
        private TurntableDataProxy proxy;
        public override void Execute(INotification notification) {
            proxy = (TurntableDataProxy)Facade.RetrieveProxy("TurntableDataProxy");
            boxIdx = notification.Type;
            DoCheck(boxIdx);
        }
        /// <summary>
        /// Box numbers are 1-based, while GetBoxState and extra.rewards are 0-based, so box "2"
        /// reads slot 1. State 0 shows a toast with that box's require count. States 2 and 3 show
        /// an already-claimed toast. Any other state goes on to the request.
        /// </summary>
        private void DoCheck(string index) {
            boxIdx = index;
            int idx = System.Convert.ToInt32(boxIdx);
            int state = proxy.GetBoxState(idx-1);
            if (state == 0) {
                int rule = proxy.GetInfo().extra.rewards[idx-1].require;
                CasualOpenPop.OpenToast("累计抽奖次数达到" + rule + "次即可开启宝箱");
                return;
            }
            if (state == 2 || state == 3) {
                CasualOpenPop.OpenToast("您已成功领取宝箱奖励，不能重复领取哟");
                return;
            }
            SendOpen();
        }
        private void SendOpen() {
            Dictionary<string, string> pData = new Dictionary<string, string>();
            pData.Add("appId", NativeDataManager.GetInstance().getAppid());
            pData.Add("userId", LoginDataManager.GetInstance().getUserId());
            pData.Add("rwdType","2");
            pData.Add("index", boxIdx);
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
                JObject bodyDataJson = (JObject)dataJson["data"];
                HandelData(bodyDataJson);
                PopBridge.OpenActivityAward();
                SendNotification("CMD_SEND_INFO");
            });
        }
        private void HandelData(JObject obj) {
            proxy = (TurntableDataProxy)Facade.RetrieveProxy("TurntableDataProxy");
            // CleanRewar empties the shared reward first, so no key from an earlier wheel or box
            // result survives; the (int) cast on count throws if the field is missing.
            proxy.CleanRewar();

            proxy.PushReward("count", (int)obj["count"]);
            proxy.PushReward("icon", (string)obj["icon"]);
            proxy.PushReward("title", (string)obj["title"]);
            proxy.PushReward("type", (string)obj["piece"]);
            proxy.PushReward("progress", (string)obj["progress"]);
            proxy.PushReward("total", (string)obj["total"]);
            // opt is set to box here, and boxIdx keeps the tapped number, so RewardDoubleCommand
            // can resend the same index with reward type 3.
            proxy.PushReward("opt", "box");//为了与转盘做区分
            proxy.PushReward("boxIdx", boxIdx);//领取的宝箱ID
        }
    }
}
