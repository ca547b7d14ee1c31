/*
 * Fetches the turntable info endpoint with the app and user ids and turns a successful reply into
 * an InfoDataModel. A reply counts as successful only with no transport error, HTTP 200 and an
 * errCode of "0"; the model then holds the wheel slots, the free and ad spin counts, the milestone
 * rewards and the goods progress. A notification type of "INIT" marks the first run. That flag
 * lives in a field through the asynchronous request, then clears the proxy's pending reward and is
 * stored in the proxy. The proxy is filled before "MSG_REFRESH_INFO" goes out, and a failed
 * request is only logged or toasted, leaving the proxy as it was.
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
    /// Loads wheel prizes, chest milestones and fragment goods, then refreshes the proxy and the
    /// view.
    /// </summary>
    public class InfoCommand : SimpleCommand
    {
        /// <summary>
        /// Set in Execute and read only in HandelData once the reply arrives, so it must survive
        /// the request; any type other than "INIT" makes it false.
        /// </summary>
        bool isFrist;
        TurntableDataProxy proxy;
        public override void Execute(INotification notification)
        {
            proxy = (TurntableDataProxy)Facade.RetrieveProxy("TurntableDataProxy");
            /**
             判断是不是第一次执行 'INIT'就是第一次
             */
            if (notification.Type == "INIT") isFrist = true;else isFrist = false;
            // The request is asynchronous: Execute returns before the reply, the proxy update and
            // the refresh notification.
            Send();
        }
        private void Send()
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("appId", NativeDataManager.GetInstance().getAppid());
            param.Add("userId", LoginDataManager.GetInstance().getUserId());

            // 60 is the timeout argument; the callback runs only when the request completes.
            Request.GetObj().send(TurntableURL.Info, "GET", param, 60, (UWebResponse<string> response) =>
            {
                if (response.isError)
                {
                    Debug.LogFormat("{0} request error({1}): {2}", response.RequestURL, response.ResponseCode, response.ErrorMsg);
                    return;
                }
                // A request without a transport error can still come back with a non-200 status;
                // both cases are only logged, with no toast to the user.
                if (response.ResponseCode != 200)
                {
                    Debug.LogFormat("{0} request error({1}): {2}", response.RequestURL, response.ResponseCode, response.ErrorMsg);
                    return;
                }
                JObject jb = JObject.Parse(response.GetResponseData());
                // The cast to string lets a numeric 0 in the JSON compare equal to "0" as well as
                // a string "0".
                if ((string)jb["errCode"] != "0")
                {
                    CasualOpenPop.OpenToast((string)jb["errDesc"]);
                    return;
                }
                JObject jbdata = (JObject)jb["data"];
                Debug.Log("==========>接收到:psactivity/v1/leisure/turntable/info");
                Debug.Log(jbdata);
                HandelData(jbdata);
            });
        }

        void HandelData(JObject obj)
        {
            proxy = (TurntableDataProxy)Facade.RetrieveProxy("TurntableDataProxy");
            // Clears the pending reward when the panel opens; later refreshes, sent right after a
            // spin or claim, keep it for the reward popup that reads it.
            if (isFrist) proxy.CleanRewar();

            InfoDataModel infoData = new InfoDataModel();
            infoData.activityTime = (string)obj["activityTime"];
            JObject tempTurntable = (JObject) obj["turntable"];
            JObject tempExtra = (JObject) obj["extra"];
            JArray tempGoods = (JArray) obj["goods"];
            Turntable turntable = new Turntable();
            JArray tempTable = (JArray) tempTurntable["table"];
            List<TableItem> tableItemList = new List<TableItem>();
            // Slots keep the server's order, and an empty "table" gives an empty list. Each (int)
            // cast below throws if its key is missing or not numeric.
            foreach (JToken item in tempTable) {
                TableItem tableItem = new TableItem();
                tableItem.title = (string)item["title"];
                tableItem.icon = (string)item["icon"];
                tableItemList.Add(tableItem);
            }
            turntable.table = tableItemList;
            turntable.freeChance = (int)tempTurntable["freeChance"];
            turntable.adChance = (int)tempTurntable["adChance"];
            Extra extra = new Extra();
            extra.progress = (int)tempExtra["progress"];
            JArray tempRewards = (JArray) tempExtra["rewards"];
            List<RewardsItem> rewardsItemList = new List<RewardsItem>();
            // Each milestone keeps the progress it requires and its claim status, in server order.
            foreach (JToken item in tempRewards) {
                RewardsItem rewardsItem = new RewardsItem();
                rewardsItem.require = (int)item["require"];
                rewardsItem.status = (int)item["status"];
                rewardsItemList.Add(rewardsItem);
            }
            extra.rewards = rewardsItemList;
            List<GoodsItem> goodsItemList = new List<GoodsItem>();
            // Each fragment good carries its own progress and total, e.g. progress 3, total 10.
            foreach (JToken item in tempGoods) {
                GoodsItem goodsItem = new GoodsItem();
                goodsItem.title = (string)item["title"];
                goodsItem.icon = (string)item["icon"];
                goodsItem.progress = (int)item["progress"];
                goodsItem.total = (int)item["total"];
                goodsItemList.Add(goodsItem);
            }
            infoData.turntable = turntable;
            infoData.extra = extra;
            infoData.goods = goodsItemList;
            // The proxy is filled before the view refreshes, since the mediator reads the counts
            // and the first-time flag from it.
            proxy.SetInfo(infoData);
            proxy.SetFrist(isFrist);
            // The body is whatever proxy.GetInfo returns right after SetInfo, so listeners see the
            // state just stored.
            SendNotification("MSG_REFRESH_INFO", proxy.GetInfo());
        }
    }
}
