/*
 * Commands for the seven-day sign-in. SevenSignCommand, run through the macro, registers the info
 * and claim commands, both proxies and the mediator for the view in its body. It then sends
 * "Reg_SevenSignCommand" to load the data. SevenSignReqCommandInfo fetches sign/info, and
 * SevenSignProxy.InitData parses the reply and notifies the mediator, which redraws.
 * SevenSignCommandReqAward posts the chosen day to sign/do, then reloads the info, sends
 * "Req_ActivityEntryRed_Cmd" and opens the award popup. Both requests offer a retry on network
 * failure and hand themselves to FreshToken.refreshToken on errCode 80003.
 */
using Newtonsoft.Json;
using PureMVC.Patterns.Command;
using PureMVC.Interfaces;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UWebRequest;
using Newtonsoft.Json.Linq;

namespace Casual
{

    public class SevenSignCommand : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            Debug.Log("SevenSignStartupCommand.Execute()");
            // The proxies and the mediator are registered before "Reg_SevenSignCommand" is sent,
            // so the info reply finds SevenSignProxy and the mediator is listening for its update.
            Facade.RegisterCommand("Reg_SevenSignCommand", () => new SevenSignReqCommandInfo());
            Facade.RegisterCommand("Reg_SevenSign_GetAward_Command", () => new SevenSignCommandReqAward());
            Facade.RegisterProxy(new SevenSignProxy());
            Facade.RegisterProxy(new SevenSignGetAwardProxy());
            // A body that is not a SevenSign becomes null, and the mediator constructor then fails
            // on viewComponent.gameObject.
            var view = notification.Body as SevenSign;
            Facade.RegisterMediator(new SevenSignMediator(view));
            SendNotification("Reg_SevenSignCommand");
            
        }
    }

    public class SevenSignCommandMacro : MacroCommand
    {
        protected override void InitializeMacroCommand()
        {
            AddSubCommand(() => new SevenSignCommand());
        }
    }

    public class SevenSignCommandReqAward : SimpleCommand
    {
        /// <summary>
        /// Overwritten in Execute; RequestAward reads the field on every retry, so retries claim
        /// the same day.
        /// </summary>
        int indexPara = 1;
        public override void Execute(INotification notification)
        {
            //走接口获取数
            Hashtable dataObj = notification.Body as Hashtable;
            // The body must be a Hashtable holding a boxed int under "index"; SevenSignMediator
            // builds it with a 1-based day number.
            indexPara = (int)dataObj["index"];
            RequestAward();
        }

        public void RequestAward()
        {

            string url = "psactivity/v1/leisure/sign/do";//构建URL连接
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("appId", NativeDataManager.GetInstance().getAppid());
            param.Add("userId", LoginDataManager.GetInstance().getUserId());
            param.Add("index",indexPara.ToString());

            // Ten-second timeout, shorter than the 60 used by the turntable commands.
            int timeout = 10;

            Request.GetObj().send(url, "GET", param, timeout, (UWebResponse<string> response) =>
            {
                if (response.isError)
                {
                    Debug.LogFormat("{0} request error({1}): {2}", response.RequestURL, response.ResponseCode, response.ErrorMsg);
                    // RequestAward is passed as the notice's action, so the same request can be
                    // sent again.
                    CasualOpenPop.OpenCommonNotice("网络异常，登录失败，请检查网络重试", RequestAward, true);
                    return;
                }
                if (response.ResponseCode != 200)
                {
                    Debug.LogFormat("{0} request fail({1}): {2}", response.RequestURL, response.ResponseCode, response.ErrorMsg);
                    CasualOpenPop.OpenCommonNotice(response.ErrorMsg + response.ResponseCode, RequestAward, true);
                    return;
                }
                Debug.Log("RequestAwardRequestAward" + response.GetResponseData());
                SevenSignGetAwardProxy sevenSignProxy = (SevenSignGetAwardProxy)Facade.RetrieveProxy(SevenSignGetAwardProxy.NAME);
                // This proxy only stores the parsed reply and sends nothing, so the popup must
                // read it through GetData.
                sevenSignProxy.InitData(response.GetResponseData());
                SevenSignGetAwardData.SevenSignGetAwardRoot data = sevenSignProxy.GetData();
                if (data.errCode == 0)
                {
                    // The award proxy already holds this reply when the popup opens;
                    // SevenSignGetAwardMediator reads it when it is constructed.
                    SendNotification("Reg_SevenSignCommand");
                    SendNotification("Req_ActivityEntryRed_Cmd");
                    PopBridge.OpenSevenSignGetAwardMainView();
                }
                else if (data.errCode == 80003)
                {
                    // RequestAward is handed to the token refresh as its callback.
                    FreshToken.refreshToken(RequestAward);
                }
                else
                {
                    // Other error codes show errDesc and the code with no action, unlike the info
                    // request, which passes RequestInfo.
                    CasualOpenPop.OpenCommonNotice(data.errDesc + data.errCode, null, true);
                    Debug.LogFormat("RequestInfo request fail({0})", data.errCode);
                }
            });


        }
    }




    public class SevenSignReqCommandInfo : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            // Execute ignores the notification body; the request takes only the app and user ids.
            RequestInfo();
        }

        public void RequestInfo()
        {

            string url = "psactivity/v1/leisure/sign/info";//构建URL连接
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("appId", NativeDataManager.GetInstance().getAppid());
            param.Add("userId", LoginDataManager.GetInstance().getUserId());
            
            int timeout = 10;

            Request.GetObj().send(url, "GET", param, timeout, (UWebResponse<string> response) =>
            {
                if (response.isError)
                {
                    Debug.LogFormat("{0} request error({1}): {2}", response.RequestURL, response.ResponseCode, response.ErrorMsg);
                    CasualOpenPop.OpenCommonNotice("网络异常，登录失败，请检查网络重试", RequestInfo, true);
                    return;
                }
                if (response.ResponseCode != 200)
                {
                    Debug.LogFormat("{0} request fail({1}): {2}", response.RequestURL, response.ResponseCode, response.ErrorMsg);
                    CasualOpenPop.OpenCommonNotice(response.ErrorMsg + response.ResponseCode, RequestInfo, true);
                    return;
                }
                Debug.Log("mmmmmmmmmmmmmmm" + response.GetResponseData());
                SevenSignProxy sevenSignProxy = (SevenSignProxy)Facade.RetrieveProxy(SevenSignProxy.NAME);
                sevenSignProxy.InitData(response.GetResponseData());
                SevenSignData data = sevenSignProxy.GetData();
                // By this point InitData has already sent "Msg_UpdateSevenSignView", whatever the
                // errCode.
                if (data.errCode == 0)
                {
                    Debug.Log("+++++++++++++++++++++SevenSignCommand请求++++++++++++++++++++++++++");
                }
                else if (data.errCode == 80003)
                {
                    FreshToken.refreshToken(RequestInfo);
                }
                else
                {
                    CasualOpenPop.OpenCommonNotice(data.errDesc + data.errCode, RequestInfo,false);
                    Debug.LogFormat("RequestInfo request fail({0})", data.errCode);
                }
            });


        }
    }

    public class SevenSignGetAwardCommand : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            var view = notification.Body as SevenSignGetAward;
            // Registers the popup's mediator for the SevenSignGetAward view carried in the body.
            Facade.RegisterMediator(new SevenSignGetAwardMediator(view));
        }
    }
}
