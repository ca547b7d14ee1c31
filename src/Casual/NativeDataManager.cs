/*
 * Gives access to values passed from the native host app. The first GetInstance call fetches the
 * parameter JSON string from NativeBridge once and keeps it in a static field. Each getter then
 * looks up one key through getNativeValueByKey, and some replace a missing or empty value with a
 * fixed fallback. A few getters return constants without reading the native data at all.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Casual
{
    public class NativeDataManager
    {
        private static NativeDataManager m_NativeDataManager;
        /// <summary>
        /// Fetched only on the first GetInstance call, so later changes on the native side are not
        /// seen.
        /// </summary>
        private static string nativeParas;

        public static NativeDataManager GetInstance()
        {
            if (m_NativeDataManager == null)
            {
                m_NativeDataManager = new NativeDataManager();
                // CasualLogin.Awake creates the bridge prefab before it first calls GetInstance.
                nativeParas = NativeBridge.GetObj().Interact.NativeParams();

            }
            return m_NativeDataManager;
        }

        /// <summary>
        /// 应用 id
        /// </summary>
        public string getAppid()
        {
            // Fixed app id, sent as appId by every login and notice request here.
            return "77923";
        }

        /// <summary>
        /// 获取设备id
        /// </summary>
        public string getDeviceId()
        {
            string _device_id = getNativeValueByKey("deviceId");
            // string.IsNullOrEmpty covers both the null of an absent key and the "" returned when
            // no native data exists, so either one gives the fallback id.
            _device_id = !string.IsNullOrEmpty(_device_id) ? _device_id : "zbtdeviceid";
            return _device_id;
        }

        /// <summary>
        /// 获取苹果idfa
        /// </summary>
        public string getIdfa()
        {
            return getNativeValueByKey("idfa");
        }

        /// <summary>
        /// 获取 android设备imei
        /// </summary>
        public string getImei()
        {
            return getNativeValueByKey("imei");
        }


        /// <summary>
        /// 获取 android设备mac地址
        /// </summary>
        public string getMac()
        {
            return getNativeValueByKey("macAdress");
        }

        /// <summary>
        /// 获取应用的包名
        /// </summary>
        public string getPackageName()
        {
            return getNativeValueByKey("packageName");
        }

        /// <summary>
        /// 获取设备是否root
        /// </summary>
        public string getIsRoot()
        {
            string _is_root = getNativeValueByKey("isRoot");
            _is_root = !string.IsNullOrEmpty(_is_root) ? _is_root : "0";
            return _is_root;
        }

        /// <summary>
        /// 获取设备是否有无sim卡
        /// </summary>
        public string getIsNoSimCard()
        {
            string _is_no_sim = getNativeValueByKey("isNoSim");
            _is_no_sim = !string.IsNullOrEmpty(_is_no_sim) ? _is_no_sim : "0";
            return _is_no_sim;
        }

        /// <summary>
        /// 获取唯一id
        /// </summary>
        /// <returns></returns>
        public string getUuid()
        {
            return getNativeValueByKey("uuId");
        }

        /// <summary>
        /// 获取AndroidId
        /// </summary>
        /// <returns></returns>
        public string getAndroidId()
        {
            return getNativeValueByKey("androidId");
        }

        /// <summary>
        /// 获取OAID
        /// </summary>
        /// <returns></returns>
        public string getOaId()
        {
            return getNativeValueByKey("oaId");
        }

        /// <summary>
        /// 平台：ios android h5
        /// </summary>
        public string getPlatform()
        {
            // Constant; this getter, getClientType and getDeviceType do not read the native data.
            return "android";
        }

        /// <summary>
        /// ios和android平台值为2
        /// </summary>
        public string getClientType()
        {
            return "2";
        }
        /// <summary>
        /// 0的设备查看详情
        /// </summary>
        public string getDeviceType()
        {
            return "0";
        }

        /// <summary>
        /// 获取数盟设备Id
        /// </summary>
        /// <returns></returns>
        public string getShumengDeviceId()
        {
            string _shumeng_device_id = getNativeValueByKey("shumengId");
            _shumeng_device_id = !string.IsNullOrEmpty(_shumeng_device_id) ? _shumeng_device_id : "zbtshumengid";
            return _shumeng_device_id;
        }

        /// <summary>
        /// 获取渠道id
        /// </summary>
        public string getChId()
        {

            string _ch_id = "1S73Y91ALV";
            string _ch_id_ = getNativeValueByKey("channelId");
            // A non-empty native channelId wins; otherwise the fixed default is used, which
            // matches Idfa's default channel id.
            _ch_id = !string.IsNullOrEmpty(_ch_id_) ? _ch_id_ : _ch_id;
            return _ch_id;

        }

        /// <summary>
        /// 获取子渠道id
        /// </summary>
        public string getSubChId()
        {
            string _sub_ch_id = "1CVC9B6QKG";
            string _sub_ch_id_ = getNativeValueByKey("subChannelId");
            _sub_ch_id = !string.IsNullOrEmpty(_sub_ch_id_) ? _sub_ch_id_ : _sub_ch_id;
            return _sub_ch_id;
        }

        /// <summary>
        /// 是否是debug
        /// </summary>
        public bool getIsDebug()
        {
            // This is an exact text match. Casting a JSON number 1 to string gives "1" and
            // matches, while a JSON true gives "True" and does not.
            return getNativeValueByKey("isDebug") == "1";
        }

        /// <summary>
        /// 是否是开启日志打印
        /// </summary>
        public bool getIsOpenLog()
        {
            // Matches only the exact text "True". A JSON boolean true converts to "True" through
            // the JToken string cast, while a string "true" does not match.
            return getNativeValueByKey("openLog") == "True";
        }

        /// <summary>
        /// 是否是审核状态
        /// </summary>
        public bool getIsInReview()
        {
            return getNativeValueByKey("inReview") == "True";
        }

        public string getProject()
        {
            return getNativeValueByKey("project");
        }
        /**
         *新增原生字段获取方式，基于key去获取样例：
         *
         *目前除了基础信息换成新的获取方式，基于json中获取数据外，
         *自定义的值get()后边加入参数key去获取
         */
        public string getNativeValueByKey(string nativeKey)
        {
            // The JSON is parsed again on every call. An absent key gives null, not "", which the
            // fallbacks above treat as empty.
            if (nativeParas != null && nativeParas != "")
            {
                // Malformed JSON throws here, so every getter that reads native data would throw
                // as well.
                JObject jsonObjectOfReturn = JObject.Parse(nativeParas);
                // The explicit string cast turns JSON numbers and booleans into invariant-culture
                // text; an object or array value makes the cast throw.
                string nativeValue = (string)jsonObjectOfReturn[nativeKey];
                // Each lookup, device ids included, is written to the Unity log.
                Debug.Log("NativeDataManager getNativeValueByKey key:" + nativeKey + "-value:" + nativeValue);
                return nativeValue;
            }
            return "";
        }

        public string GetVersion()
        {
            return getNativeValueByKey("version");
        }
    }

}
