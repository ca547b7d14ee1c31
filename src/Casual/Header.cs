/*
 * Builds the signed header set sent with API requests. addHeader gathers the app id, a fresh GUID
 * nonce and a Unix-second timestamp, then calls sign. sign concatenates the method, the sorted
 * key:value pairs, the url and a static key, and GetMD5 hashes that string to lowercase hex.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;
using System.Linq;
using Newtonsoft.Json.Linq;
using System.Text;
namespace Casual
{
    public class Header
    {
        private static string signKey = "YOUR_SIGN_KEY";

        private static string GetMD5(string msg)
        {
            MD5CryptoServiceProvider provider = new MD5CryptoServiceProvider();
            byte[] bytes = Encoding.UTF8.GetBytes(msg);
            byte[] hashBytes = provider.ComputeHash(bytes, 0, bytes.Length);
            provider.Clear();
            string md5Str = "";
            for (int i = 0; i < hashBytes.Length; i++)
            {
                // Each byte becomes lowercase hex padded to two digits, e.g. 10 gives "0a";
                // sixteen MD5 bytes therefore yield 32 characters, and the PadLeft below changes
                // nothing.
                md5Str += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
            }
            md5Str = md5Str.PadLeft(32, '0');
            return md5Str;
        }
        private static string sign(Dictionary<string, string> headers, string methodname, string url)
        {
            // Sorting by key makes the signed string independent of insertion order; with the
            // three headers present it reads "GET" then "X-QP-AppId:" plus its value,
            // "X-QP-Nonce:" plus its value, "X-QP-Timestamp:" plus its value, and then url and
            // key.
            var stringSortByKey = headers.OrderBy(objDic => objDic.Key);
            string needSignStr = methodname;
            foreach (KeyValuePair<string, string> item in stringSortByKey)
            {
                needSignStr += item.Key + ":" + item.Value;
            }
            needSignStr += url + signKey;
            var md5 = GetMD5(needSignStr);
            return md5;
        }

        public static Dictionary<string, string> addHeader(string methodname, string url)
        {
            Dictionary<string, string> headers = new Dictionary<string, string>();
            long timestamp;
            DateTime sd = DateTime.Now;
            sd = sd.ToUniversalTime();
            // 621355968000000000 is the tick count at the Unix epoch and a tick is 100 ns, so this
            // gives whole seconds since 1970 in UTC.
            timestamp = (sd.Ticks - 621355968000000000) / 10000000;
            headers.Add("X-QP-AppId", NativeDataManager.GetInstance().getAppid());
            headers.Add("X-QP-Nonce", Guid.NewGuid().ToString());
            headers.Add("X-QP-Timestamp", timestamp.ToString());
            // The signature is taken at this point, over AppId, Nonce and Timestamp only; headers
            // added below are not covered, and the new nonce on each call gives every request a
            // different signature.
            headers.Add("X-QP-Signature", sign(headers, methodname, url));
            headers.Add("X-QP-Gid", LoginDataManager.GetInstance().getGId());
            headers.Add("X-QP-Token", LoginDataManager.GetInstance().getAccessToken());
            headers.Add("X-QP-BundleId", NativeDataManager.GetInstance().getPackageName());
            headers.Add("X-QP-ChannelId", NativeDataManager.GetInstance().getChId() + "_" + NativeDataManager.GetInstance().getSubChId()); //用“_”拼接起来
            headers.Add("X-QP-ClientType", NativeDataManager.GetInstance().getClientType());
            headers.Add("X-QP-OS", NativeDataManager.GetInstance().getPlatform());
            headers.Add("X-QP-OSVersion", "unknow"); //暂时未知
            headers.Add("X-QP-UserId", LoginDataManager.GetInstance().getUserId());
            headers.Add("Content-Type", "application/json");
            return headers;
        }
    }
}
