/*
 * Fetches the activity switch config with a GET to the config endpoint, keyed by gameId and
 * userId. A 200 reply is stored in ActivityEntrySwitchProxy and broadcast to the button mediators,
 * and the red-dot request follows. Failures are only logged, so in that round neither the buttons
 * nor the red dots receive new data.
 */
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns.Command;
using PureMVC.Interfaces;

namespace Casual
{
    public class ActivityEntryCmdSwitch : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            ReqActivitySwitch();
        }

        public void ReqActivitySwitch()
        {
            // 接口路径
            string path = "hall/v1/config/get";
            // 参数
            var paramap = new Dictionary<string, string>();
            // The gameId sent here is the same app id the red-dot request sends as appId.
            paramap.Add("gameId", NativeDataManager.GetInstance().getAppid());
            paramap.Add("userId", LoginDataManager.GetInstance().getUserId());

            //发送请求 
            int timeOut = 10;
            Request.GetObj().send(path, "GET", paramap, timeOut, response =>
            {
                if (response.isError)
                {
                    // 网络相关问题
                    Debug.LogFormat("{0} request error({1}): {2}", response.RequestURL, response.ResponseCode, response.ErrorMsg);
                }
                else
                {
                    // 请求成功，没有网络问题
                    if (response.ResponseCode == 200)
                    {
                        Debug.Log("ReqActivitySwitch:" + response.GetResponseData());

                        ActivityEntrySwitchProxy proxy = (ActivityEntrySwitchProxy)Facade.RetrieveProxy(ActivityEntrySwitchProxy.NAME);
                        proxy.FreshData(response.GetResponseData());
                        // Broadcast first so mediators set button visibility before red-dot data
                        // can arrive; SetRedIconActive shows a dot only on an active button.
                        SendNotification(EventsEnum.FRESH_ACTIVITYENTRYSWITCH_CMD, proxy.GetData());
                        // Red dots are requested only after a successful switch reply; if this
                        // request fails, REQ_ACTIVITYENTRYRED_CMD is never sent.
                        SendNotification(EventsEnum.REQ_ACTIVITYENTRYRED_CMD);
                    }
                    else
                    {
                        // HTTP错误（可能是400，403，404，500等情况）
                        Debug.LogFormat("{0} request fail({1}): {2}", response.RequestURL, response.ResponseCode, response.ErrorMsg);
                    }
                }
            });
        }
    }
}
