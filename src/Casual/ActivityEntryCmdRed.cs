/*
 * Fetches red-dot state for the activity entries. It sends a GET to the entrance endpoint with
 * appId and userId. On HTTP 200 the reply is stored in ActivityEntryRedProxy and broadcast as
 * FRESH_ACTIVITYENTRYRED_CMD to the button mediators. The switch command triggers it after its own
 * reply arrives, and network or HTTP failures are only logged, with no retry.
 */
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns.Command;
using PureMVC.Interfaces;

namespace Casual
{
    public class ActivityEntryCmdRed : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            ReqActivityRed();
        }

        public void ReqActivityRed()
        {
            // 接口路径
            string path = "psactivity/v1/leisure/entrance";
            // 参数
            var paramap = new Dictionary<string, string>();
            paramap.Add("appId", NativeDataManager.GetInstance().getAppid());
            // Needs a logged-in user id; CasualLogin.LoginSucc asks again once login data is filled.
            paramap.Add("userId", LoginDataManager.GetInstance().getUserId());

            //发送请求 
            int timeOut = 10;
            // The callback runs later and looks up the proxy itself; ActivityEntryCmdStartup must
            // have registered it by then.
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
                        Debug.Log("ReqActivityRed:" + response.GetResponseData());

                        ActivityEntryRedProxy proxy = (ActivityEntryRedProxy)Facade.RetrieveProxy(ActivityEntryRedProxy.NAME);
                        proxy.FreshData(response.GetResponseData());
                        // The body is the parsed object, not the raw string; mediators cast it
                        // back to ActivityEntryRedData.
                        SendNotification(EventsEnum.FRESH_ACTIVITYENTRYRED_CMD, proxy.GetData());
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
