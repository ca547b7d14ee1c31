/*
 * Swaps the stored refresh token for new credentials by sending the gid and refresh token to the
 * token endpoint. The response callback either writes the new access token, refresh token and
 * expiry into LoginDataManager or shows the expired-login notice. Transport errors, non-200 codes
 * and a non-"0" errCode all end at that notice without calling back. The supplied callback runs
 * only on success, and only after the new values are stored.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;
using Casual;
namespace Casual
{
    public class FreshToken
    {
        public delegate void Suscc_CallBack();
        //刷新token
        public static void refreshToken(Suscc_CallBack callBack)
        {

            string url = "uc/v1/token";
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("gid", LoginDataManager.GetInstance().getGId());
            param.Add("refreshToken", LoginDataManager.GetInstance().getRefreshToken());
            int timeOut = 10;
            // 使用UWebrequest请求服务器数据 开始===========================================
            Request.GetObj().send(url, "GET", param, timeOut, (UWebRequest.UWebResponse<string> response) =>
            {
                Debug.LogFormat("{0} response({1})", response.RequestURL, response.ResponseCode);
                if (response.isError)
                {
                    // UWebrequest组件的统一处理逻辑
                    Debug.LogFormat("{0} request error({1}): {2}", response.RequestURL, response.ResponseCode, response.ErrorMsg);
                    CasualOpenPop.OpenCommonNotice("登录信息已失效，请重新登录");
                }
                else
                {
                    if (response.ResponseCode != 200)
                    {
                        // UWebrequest组件的统一处理逻辑
                        Debug.LogFormat("{0} request fail({1}): {2}", response.RequestURL, response.ResponseCode, response.ErrorMsg);
                        CasualOpenPop.OpenCommonNotice("登录信息已失效，请重新登录");
                    }
                    else
                    {
                        // The body is parsed only for a 200 response; errCode "0" marks success,
                        // and any other value, including a missing errCode, takes the failure
                        // branch.
                        JObject obj = JObject.Parse(response.GetResponseData());
                        if ((string)obj["errCode"] == "0")
                        {
                            Debug.Log("+++++++++++++++++++++FreshToken成功++++++++++++++++++++++++++");
                            JObject user = (JObject)obj["data"];
                            LoginDataManager.GetInstance().accessToken = (string)user["accessToken"];
                            LoginDataManager.GetInstance().refreshToken = (string)user["refreshToken"];
                            // expiresIn is cast to int, so the data object must carry it as a
                            // number; an absent or non-numeric value throws inside this callback
                            // before callBack runs.
                            LoginDataManager.GetInstance().expiresIn = (int)user["expiresIn"];
                            // Runs after all three fields are written, so whatever callBack does
                            // reads the refreshed access token through LoginDataManager.
                            callBack();
                        }
                        else
                        {
                            Debug.LogFormat("VisitorLogin request fail({0})", obj["errCode"]);
                            CasualOpenPop.OpenCommonNotice("登录信息已失效，请重新登录"); ;
                        }
                    }
                }
            });
        }
    }
}
