/*
 * Logs the user into the account center with the app, user, device and channel ids, and routes the
 * reply the same way GameLogin does. Network errors, non-200 statuses and unknown errCode values
 * open the login notice with ReqUserCenter as the retry action, and errCode 80003 goes through
 * FreshToken.refreshToken. On errCode 0 it copies the reply's data into LoginDataManager, saves it
 * to disk and calls LoginSucc on the CasualLogin at Canvas/CasualLoading.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Casual
{
    public class UserCenterLogin
    {
        public static void ReqUserCenter()
        {
            string url = "psaccount/v1/login";

            // All values are strings; several device ids and flags fall back to defaults inside
            // NativeDataManager when the native side gives none.
            Dictionary<String, String> bodys = new Dictionary<string, string>
            {
                { "appId", NativeDataManager.GetInstance().getAppid() },
                { "userId", LoginDataManager.GetInstance().getUserId() },
                { "deviceId", NativeDataManager.GetInstance().getDeviceId() },
                { "shumengDeviceId", NativeDataManager.GetInstance().getShumengDeviceId() },
                { "pkg", NativeDataManager.GetInstance().getPackageName() },
                { "isRoot", NativeDataManager.GetInstance().getIsRoot() },
                { "isNoSimCard", NativeDataManager.GetInstance().getIsNoSimCard() },
                { "channelId", NativeDataManager.GetInstance().getChId() },
                { "subChannelId", NativeDataManager.GetInstance().getSubChId() }
            };

            int timeout = 10;

            Request.GetObj().send(url, "GET", bodys, timeout, response =>
            {
                if (response.isError)
                {
                    Debug.LogFormat("{0} request error({1}): {2}",
                        response.RequestURL, response.ResponseCode, response.ErrorMsg);
                    CasualOpenPop.OpenLoginNotice("网络异常，登录失败，请检查网络重试",ReqUserCenter,true);
                }
                else if (response.ResponseCode != 200)
                {
                    Debug.LogFormat("{0} request fail({1}): {2}", response.RequestURL,
                        response.ResponseCode, response.ErrorMsg);
                    CasualOpenPop.OpenLoginNotice(response.ErrorMsg + response.ResponseCode, ReqUserCenter, true);
                }
                else
                {
                    string responseStr = response.GetResponseData();

                    UserCenterLoginEntityRoot rootObj = JsonConvert.DeserializeObject<UserCenterLoginEntityRoot>(responseStr);

                    if (rootObj.errCode == 0)
                    {
                        Debug.Log("+++++++++++++++++++++UserCenter登录成功++++++++++++++++++++++++++");

                        // Each property of UserCenterLoginEntityData is written to the
                        // LoginDataManager property with the same name, so every name here must
                        // exist there with the same type. For example, data.level 3 sets
                        // LoginDataManager.level to 3, while properties absent from the reply
                        // class, such as accessToken, keep their values.
                        System.Reflection.PropertyInfo[] fieldInfo = typeof(UserCenterLoginEntityData).GetProperties();

                        foreach (var field in fieldInfo)
                        {
                            var name = field.Name;

                            object v = typeof(UserCenterLoginEntityData).GetProperty(name).GetValue(rootObj.data, null);
                            LoginDataManager instance = LoginDataManager.GetInstance();

                            typeof(LoginDataManager).GetProperty(name).SetValue(instance, v, null);
                        }

                        // Saved before LoginSucc, so the file already holds these values when the
                        // success path runs, and CasualLogin.Awake restores them on the next
                        // launch.
                        LocalizeData.SavePlayer();

                        GameObject.Find("Canvas/CasualLoading").GetComponent<CasualLogin>().LoginSucc();

                    }
                    else
                    {
                        if (rootObj.errCode == 80003)
                        {
                            //刷新token
                            FreshToken.refreshToken(ReqUserCenter);
                        }
                        else
                        {
                            // errDesc and errCode are joined with no separator in the message.
                            CasualOpenPop.OpenLoginNotice(rootObj.errDesc + rootObj.errCode, ReqUserCenter, true);
                            Debug.LogFormat("VisitorLogin request fail({0})", rootObj.errCode);
                        }
                    }

                }


            });
        }
    }

}
