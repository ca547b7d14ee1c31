/*
 * Holds the media and channel ids for this device. Load stores a callback and invokes it at once.
 * LoadNetIdfa asks the ad-serving endpoint for the ids by appId and IDFA, writes them to
 * PlayerPrefs and to the properties, and then runs the stored callback; LoadIdfa reads the same
 * three PlayerPrefs keys back. Failed replies are retried through RetryLoadNetIdfa, and errCode
 * 10000 falls back to the default ids.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Casual
{
    public class Idfa : Singleton<Idfa>
    {
        private string defMedia       = "default";
        /// <summary>
        /// Same literals as the fallbacks in NativeDataManager.getChId and getSubChId.
        /// </summary>
        private string defChannelId   = "1S73Y91ALV";
        private string defSubChannelId= "1CVC9B6QKG";

        private int timeOut = 10;
        private string url = "psadserving/v1/idfa/channelinfo";

        /// <summary>
        /// Number of the attempt in progress; it starts at 1, so the first log line reads attempt
        /// 1.
        /// </summary>
        private int retryTimesCur = 1; 
        private int retryTimesMax = 10;

        private LoadCallBack loadCallBack;
        public delegate void LoadCallBack();

        public string Media { get; set; }
        public string ChannelId { get; set; }
        public string SubChannelId { get; set; }

        public void Load(LoadCallBack callBack)
        {
            this.loadCallBack = callBack;
            ExecuteCallBack();
        }

        private bool IsExist()
        {
            // Media is not checked; both channel ids must be non-null and non-empty.
            // PlayerPrefs.GetString gives "" for a missing key, so after LoadIdfa on a fresh
            // install this is false.
            return !IsEmpty(ChannelId) && !IsEmpty(SubChannelId);
        }

        private void LoadIdfa()
        {
            Media = PlayerPrefs.GetString("media");
            ChannelId = PlayerPrefs.GetString("channelId");
            SubChannelId = PlayerPrefs.GetString("subChannelId");
        }

        private void SetIdfa(string media, string channelId, string subChannelId)
        {
            PlayerPrefs.SetString("media", media);
            PlayerPrefs.SetString("channelId", channelId);
            PlayerPrefs.SetString("subChannelId", subChannelId);

            Media = media;
            ChannelId = channelId;
            SubChannelId = subChannelId;
        }


        private void LoadNetIdfa()
        {
            Debug.LogFormat("[IDFA] 第{0}次请求远程IDFA数据", retryTimesCur);

            Dictionary<string, string> bodys = new Dictionary<string, string>
            {
                { "appId", NativeDataManager.GetInstance().getAppid() },
                { "idfa", NativeDataManager.GetInstance().getIdfa() }
            };

            Request.GetObj().send(this.url, "GET", bodys, timeOut, response =>
            {
                // Transport errors, non-200 statuses and unknown errCode values all take the same
                // retry path.
                if (response.isError || response.ResponseCode != 200)
                {
                    RetryLoadNetIdfa();
                }
                else
                {
                    Debug.Log(response.GetResponseData());
                    IdfaEntuty idfaEntuty = JsonConvert.DeserializeObject<IdfaEntuty>(response.GetResponseData());
                    if (idfaEntuty.errCode == 0)
                    {
                        // The counter is reset on every outcome that ends the chain, so a later
                        // call starts again at attempt 1.
                        RecoveryRetryTimes();
                        IdfaEntutyData data = idfaEntuty.data;
                        SetIdfa(data.media, data.channelId, data.subChannelId);
                        ExecuteCallBack();
                    }
                    else if (idfaEntuty.errCode == 10000){
                        //设备不存在（没有idfa）默认值
                        RecoveryRetryTimes();
                        SetIdfa(this.defMedia, this.defChannelId, this.defSubChannelId);
                        ExecuteCallBack();
                    }
                    else
                    {
                        RetryLoadNetIdfa();
                    }
                }
            }
            );
        }

        private void RetryLoadNetIdfa()
        {
            // With a start of 1 and a maximum of 10, ten requests are made. Failures at attempts 1
            // to 9 each start the next one. A failure at attempt 10 resets the counter and opens
            // the notice, whose retry action starts a fresh run of ten.
            if (retryTimesCur < retryTimesMax)
            {
                retryTimesCur++;
                LoadNetIdfa();
            }
            else
            {
                RecoveryRetryTimes();
                CasualOpenPop.OpenLoginNotice("网络异常，登录失败，请检查网络重试", LoadNetIdfa, true);
            }
            
        }

        private void RecoveryRetryTimes()
        {
            retryTimesCur = 1;
        }

        private void ExecuteCallBack()
        {
            if (this.loadCallBack != null)
            {
                loadCallBack();
            }
        }

        private bool IsEmpty(string str)
        {
            return str == null || str.Length == 0;
        }

    }

    public class IdfaEntutyData
    {
        public string media { get; set; }
        public string channelId { get; set; }
        public string subChannelId { get; set; }
    }

    public class IdfaEntuty
    {
        public int errCode { get; set; }
        public string errDesc { get; set; }
        public IdfaEntutyData data { get; set; }
    }
}
