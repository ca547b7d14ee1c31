/*
 * Logs in as a guest. ReqVisitorLogin sends the device and channel identifiers to the guest-login
 * endpoint. On success it copies the returned data onto LoginDataManager, passes a user summary to
 * the native side, saves the player locally and continues with the user-center request. Every
 * failure, whether a network error, an HTTP status other than 200 or a nonzero errCode, opens a
 * login notice that is handed ReqVisitorLogin, so the same request can be sent again from there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Casual;

namespace Casual
{
    public class VisitorLogin
    {
        public static void ReqVisitorLogin()
        {
            // 接口路径
            string path = "uc/v2/login/guest";
            // 参数
            var paramap = new Dictionary<string, string>();
            // Most values come from NativeDataManager; only openId comes from LoginDataManager.
            paramap.Add("appId", NativeDataManager.GetInstance().getAppid());
            paramap.Add("chId", NativeDataManager.GetInstance().getChId());
            paramap.Add("clientType", NativeDataManager.GetInstance().getClientType());
            paramap.Add("deviceId", NativeDataManager.GetInstance().getDeviceId());
            paramap.Add("deviceType", NativeDataManager.GetInstance().getDeviceType());
            paramap.Add("idfa", NativeDataManager.GetInstance().getIdfa());
            paramap.Add("imei", NativeDataManager.GetInstance().getImei());
            paramap.Add("mac", NativeDataManager.GetInstance().getMac());
            paramap.Add("openId", LoginDataManager.GetInstance().getOpenId());
            paramap.Add("subChId", NativeDataManager.GetInstance().getSubChId());
            // uuId is sent only when a value exists; the other keys are added whatever their
            // value.
            if (NativeDataManager.GetInstance().getUuid() != "")
            {
                paramap.Add("uuId", NativeDataManager.GetInstance().getUuid());
            }
            paramap.Add("androidId", NativeDataManager.GetInstance().getAndroidId());
            paramap.Add("oaid", NativeDataManager.GetInstance().getOaId());

            //发送请求 
            int timeOut = 10;
            Request.GetObj().send(path, "GET", paramap, timeOut, response =>
            {
                    if (response.isError)
                    {
                        // 网络相关问题
                        Debug.LogFormat("{0} request error({1}): {2}", response.RequestURL, response.ResponseCode, response.ErrorMsg);
                        // ReqVisitorLogin is passed as the notice's action, so the whole request,
                        // with freshly read parameters, can run again.
                        CasualOpenPop.OpenLoginNotice("网络异常，登录失败，请检查网络重试", ReqVisitorLogin, true);
                    }
                    else
                    {
                        // 请求成功，没有网络问题
                        if (response.ResponseCode == 200)
                        {

                            VisitorLoginEntityRoot root = JsonConvert.DeserializeObject<VisitorLoginEntityRoot>(response.GetResponseData());
                            // errCode 0 is the only success; any other value goes to the notice
                            // branch.
                            if (root.errCode == 0)
                            {
                                Debug.Log("+++++++++++++++++++++游客登录成功++++++++++++++++++++++++++");
                                //获取实体类的所有属性，返回PropertyInfo 数组 
                                var properties = typeof(VisitorLoginEntityData).GetProperties(); 
                                LoginDataManager manager = LoginDataManager.GetInstance();
                                // Each public property of VisitorLoginEntityData is read from
                                // root.data and written to the same-named property on
                                // LoginDataManager. Every such property therefore needs a writable
                                // counterpart there, or GetProperty returns null and SetValue
                                // throws. Adding a field to the data class means adding a matching
                                // property to the manager.
                                foreach ( var property in properties )
                                {
                                    var propertyName = property.Name;
                                    var PropertyValue = typeof(VisitorLoginEntityData).GetProperty(propertyName).GetValue(root.data, null);
                                    typeof(LoginDataManager).GetProperty(propertyName).SetValue(manager, PropertyValue, null);
                                }
                                // Built only after the copy. The JSON object has keys gid, uid,
                                // userIp and unionId, taken from the manager's getters.
                                string userInfo = JsonConvert.SerializeObject(
                                    new Hashtable { { "gid", manager.getGId() }
                                        , { "uid", manager.getUserId() }
                                        , { "userIp", manager.getUserIp() }
                                        , { "unionId", manager.getUnionId() }
                                    });
                                NativeBridge.GetObj().Interact.SetUserInfo(userInfo);
                                //缓存登录信息
                                LocalizeData.SavePlayer();
                                // Player data is saved before the user-center request starts.
                                UserCenterLogin.ReqUserCenter();
                            }
                            else
                            {
                                // The notice text joins errDesc and errCode with no separator, so
                                // errDesc "fail" with errCode 3 shows "fail3".
                                CasualOpenPop.OpenLoginNotice(root.errDesc+root.errCode, ReqVisitorLogin, true);
                                Debug.LogFormat("VisitorLogin request fail({0})", root.errCode);
                            }
                        }
                        else
                        {
                            // HTTP错误（可能是400，403，404，500等情况）
                            Debug.LogFormat("{0} request fail({1}): {2}", response.RequestURL, response.ResponseCode, response.ErrorMsg);
                            // HTTP failures are joined the same way: ErrorMsg followed directly by
                            // the status code.
                            CasualOpenPop.OpenLoginNotice(response.ErrorMsg+ response.ResponseCode, ReqVisitorLogin, true);
                        }
                    }
            });
        }
    }
}
