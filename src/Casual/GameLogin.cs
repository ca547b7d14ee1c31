/*
 * Sends the game-server login request once a user id is known and routes the reply. A network
 * error, a non-200 status or an unknown errCode opens the login notice with ReqGameLogin as its
 * retry action. errCode 80003 hands ReqGameLogin to FreshToken.refreshToken. errCode 0 calls
 * LoginSucc on the CasualLogin component found at LaunchView/CasualLoading.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Casual
{
    public class GameLogin
    {
        public static void ReqGameLogin()
        {
            string url = "pszbt/v1/login";

            // Request.send turns these pairs into a query string sorted by key:
            // appId=...&userId=....
            Dictionary<String, String> bodys = new Dictionary<string, string>
            {
                { "appId", NativeDataManager.GetInstance().getAppid() },
                { "userId", LoginDataManager.GetInstance().getUserId() }
            };

            // Seconds; applied as UnityWebRequest.timeout.
            int timeout = 10;

            Request.GetObj().send(url, "GET", bodys, timeout, response =>
            {
                if (response.isError)
                {
                    Debug.LogFormat("{0} request error({1}): {2}",
                        response.RequestURL, response.ResponseCode, response.ErrorMsg);
                    CasualOpenPop.OpenLoginNotice("网络异常，登录失败，请检查网络重试", ReqGameLogin, true);
                }
                else if (response.ResponseCode != 200)
                {
                    Debug.LogFormat("{0} request fail({1}): {2}", response.RequestURL,
                        response.ResponseCode, response.ErrorMsg);
                    CasualOpenPop.OpenLoginNotice(response.ErrorMsg + response.ResponseCode, ReqGameLogin, true);
                }
                else
                {
                    string responseStr = response.GetResponseData();

                    GameLoginEntityRoot rootObj = JsonConvert.DeserializeObject<GameLoginEntityRoot>(responseStr);

                    if (rootObj.errCode == 0)
                    {
                        Debug.Log("+++++++++++++++++++++Game登录成功++++++++++++++++++++++++++");
                        // GameObject.Find returns only active objects, so the loading view must be
                        // active when this reply arrives.
                        GameObject.Find("LaunchView/CasualLoading").GetComponent<CasualLogin>().LoginSucc();
                    }
                    else
                    {
                        if (rootObj.errCode == 80003)
                        {
                            //刷新token
                            FreshToken.refreshToken(ReqGameLogin);
                        }
                        else
                        {
                            // The message joins errDesc and the code with no separator, e.g.
                            // errDesc "x" with code 500 gives "x500".
                            CasualOpenPop.OpenLoginNotice(rootObj.errDesc + rootObj.errCode, ReqGameLogin, true);
                            Debug.LogFormat("VisitorLogin request fail({0})", rootObj.errCode);
                        }

                    }
                }
            });
        }



    }
}
