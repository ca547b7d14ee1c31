using System.Collections.Generic;
using PureMVC.Patterns.Command;
using PureMVC.Interfaces;
using UWebRequest;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace Casual{
    /// <summary>
    /// Loads wheel prizes, chest milestones and fragment goods, then refreshes the view and the
    /// proxy.
    /// </summary>
    public class InfoCommand : SimpleCommand{
        public override void Execute(INotification notification) {
            SendInfo();
            
        }
        private void SendInfo() {
            Dictionary<string, string> pData = new Dictionary<string, string>();
            pData.Add("appId", NativeDataManager.GetInstance().getAppid());
            pData.Add("userId", LoginDataManager.GetInstance().getUserId());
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
                Debug.Log(JsonConvert.SerializeObject(dataJson));
                if ((string)dataJson["errCode"] != "0") {
                    CasualOpenPop.OpenToast((string)dataJson["errDesc"]);
                    return;
                }
                JObject bodyDataJson = (JObject)dataJson["data"];
                HandelData(bodyDataJson);
            });
        }
        private void HandelData(JObject obj) {
            TurntableDataProxy proxy = (TurntableDataProxy)Facade.RetrieveProxy("TurntableDataProxy");
            // Clears the pending reward held in the proxy on every refresh.
            proxy.CleanRewar();

            InfoDataModel infoData = new InfoDataModel();
            infoData.activityTime = (string)obj["activityTime"];
            JObject tempTurntable = (JObject) obj["turntable"];
            JObject tempExtra = (JObject) obj["extra"];
            JArray tempGoods = (JArray) obj["goods"];
            Turntable turntable = new Turntable();
            // Each field cast assumes the key exists; a missing "turntable", "extra" or "goods"
            // throws.
            JArray tempTable = (JArray) tempTurntable["table"];
            List<TableItem> tableItemList = new List<TableItem>();
            foreach (JToken item in tempTable) {
                TableItem tableItem = new TableItem();
                tableItem.title = (string)item["title"];
                tableItem.icon = (string)item["icon"];
                tableItemList.Add(tableItem);
            }
            turntable.table = tableItemList;
            // freeChance and adChance drive the spin checks in RotateCommand through the proxy.
            turntable.freeChance = (int)tempTurntable["freeChance"];
            turntable.adChance = (int)tempTurntable["adChance"];
            Extra extra = new Extra();
            // progress counts spins toward the chests; the view maps it to the bar as progress /
            // 10.
            extra.progress = (int)tempExtra["progress"];
            JArray tempRewards = (JArray) tempExtra["rewards"];
            List<RewardsItem> rewardsItemList = new List<RewardsItem>();
            foreach (JToken item in tempRewards) {
                RewardsItem rewardsItem = new RewardsItem();
                rewardsItem.require = (int)item["require"];
                // status: 0 locked, 1 openable, 2 or 3 already claimed, going by how
                // OpenBoxCommand and the view treat it.
                rewardsItem.status = (int)item["status"];
                rewardsItemList.Add(rewardsItem);
            }
            extra.rewards = rewardsItemList;
            List<GoodsItem> goodsItemList = new List<GoodsItem>();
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
            // The view refreshes before the proxy stores the data, so mediator code reading
            // proxy.GetInfo() during this notification still sees the previous info.
            SendNotification("MSG_REFRESH_INFO", infoData, null);
            proxy.SetInfo(infoData);
        }
    }
}
