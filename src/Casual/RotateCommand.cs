/*
 * Runs one wheel spin. Execute marks the request as video-backed when the notification type is
 * "VIDEO". DoCheck chooses between free spins, ad spins and a no-spins toast, and SendStart calls
 * the draw endpoint. A successful reply is stored in the proxy as the current reward, tagged
 * turntable, together with the landing segment. MSG_TURN_RUN then carries that segment to the main
 * mediator's animation, followed by CMD_SEND_INFO and Req_ActivityEntryRed_Cmd. Failures are
 * logged, or toasted when errCode is not 0.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns.Command;
using UWebRequest;
using UnityEngine;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace Casual{
    public class RotateCommand : SimpleCommand{
        private TurntableDataProxy proxy;
        public override void Execute(INotification notification) {
            proxy = (TurntableDataProxy)Facade.RetrieveProxy("TurntableDataProxy");
            bool isVideo = notification.Type =="VIDEO";
            DoCheck(isVideo);
            
        }
        /// <summary>
        /// Free spins take priority. With 0 free and 2 ad spins, a plain tap opens the video view,
        /// and only a "VIDEO" notification starts the draw. With neither kind left, a toast is
        /// shown.
        /// </summary>
        private void DoCheck(bool isVideo) {
            if (proxy.GetFreeCount() >0) {
                SendStart();
                return;
            }
            if (proxy.GetAddCount() >0) {
                if (isVideo) {
                    SendStart();
                    return;
                }
                PopBridge.OpenTurntableVideoView();
                return;
            }
            CasualOpenPop.OpenToast("次数已用完、明日再来吧！");
        }
        private void SendStart() {
            Dictionary<string, string> pData = new Dictionary<string, string>();
            pData.Add("appId", NativeDataManager.GetInstance().getAppid());
            pData.Add("userId", LoginDataManager.GetInstance().getUserId());
            Request.GetObj().send("psactivity/v1/leisure/turntable/do", "GET", pData, 60, (UWebResponse<string> response) => {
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
                Debug.Log("==========>接收到:psactivity/v1/leisure/turntable/do");
                Debug.Log(bodyDataJson);
                HandelData(bodyDataJson);

                // HandelData has already called SetTurnResult, so the turn result is read back
                // only after it.
                proxy = (TurntableDataProxy)this.Facade.RetrieveProxy("TurntableDataProxy");
                
                SendNotification("MSG_TURN_RUN", proxy.GetTurnResult());
                SendNotification("CMD_SEND_INFO");
                SendNotification("Req_ActivityEntryRed_Cmd");
            });
        }
        private void HandelData(JObject obj) {
            proxy = (TurntableDataProxy)Facade.RetrieveProxy("TurntableDataProxy");
            proxy.CleanRewar();
            proxy.PushReward("goods", (int)obj["goods"]);
            proxy.PushReward("count", (int)obj["count"]);
            proxy.PushReward("icon", (string)obj["icon"]);
            proxy.PushReward("title", (string)obj["title"]);
            proxy.PushReward("type", (string)obj["piece"]);
            proxy.PushReward("progress", (string)obj["progress"]);
            proxy.PushReward("total", (string)obj["total"]);
            proxy.PushReward("opt", "turntable");//为了与宝箱做区分
            // index is the 1-based landing segment; the main mediator turns it into a stop angle
            // of (index - 1) * 60 degrees past five full turns.
            proxy.SetTurnResult((int)obj["index"]);//指针支持
        }
    }
}
