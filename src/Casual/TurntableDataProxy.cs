/*
 * A PureMVC proxy that keeps turntable state in two models. BaseDataModel holds the lamp queue,
 * the rewards of a spin and the spin result index, and InfoDataModel holds the screen details.
 * Setting the details, from a JSON string or a ready model, replaces the whole model and sends
 * MSG_REFRESH_TURNTABLE with it.
 */
using UnityEngine;
using Casual;
using PureMVC.Patterns.Proxy;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Casual
{
    public class TurntableDataProxy : Proxy
    {
        /// <summary>
        /// new hides the base Proxy NAME, and the constructor registers under this name.
        /// </summary>
        public new const string NAME = "TurntableDataProxy";

        private BaseDataModel baseData;
        private InfoDataModel infoData;

        public TurntableDataProxy() : base(NAME, "")
        {
            baseData = new BaseDataModel();
            infoData = new InfoDataModel();
        }

        /// <summary>
        /// 获取自由次数
        /// </summary>
        /// <returns></returns>
        public int GetFreeCount ()
        {
            // Reads turntable from the info model; a model with no turntable section, such as the
            // empty one built in the constructor, throws here.
            return infoData.turntable.freeChance;
        }

        /// <summary>
        /// 获取广告次数
        /// </summary>
        /// <returns></returns>
        public int GetAddCount()
        {
            return infoData.turntable.adChance;
        }

        public bool IsHaveCount ()
        {
            // True if either free or ad chances remain: 0 free and 2 ad gives true.
            return GetFreeCount() > 0 || GetAddCount() > 0;
        }

        /// <summary>
        /// 设置走马灯数据
        /// </summary>
        public void SetLamp (List<string> lamps)
        {
            // Stores the caller's list reference itself, so PopLamp removes from that same list.
            baseData.lamps = lamps;
        }

        /// <summary>
        /// 判断走马灯是否为空
        /// </summary>
        /// <returns></returns>
        public bool LampIsNull ()
        {
            return baseData.lamps.Count == 0;
        }

        /// <summary>
        /// 取走马灯数据
        /// </summary>
        /// <returns></returns>
        public string PopLamp ()
        {
            // Takes from the end, so lamps come out last first: for [a, b, c] the calls give c,
            // then b, then a; an empty list throws.
            string tmp = baseData.lamps[baseData.lamps.Count - 1];
            baseData.lamps.RemoveAt(baseData.lamps.Count - 1);
            return tmp;
        }

        /// <summary>
        /// 设置界面详情数据
        /// </summary>
        public void SetInfo (string jsonStr)
        {
            // Replaces the model wholesale, so a frist value set earlier is lost unless the JSON
            // carries it.
            infoData = JsonConvert.DeserializeObject<InfoDataModel>(jsonStr);
            SendNotification("MSG_REFRESH_TURNTABLE", infoData);
        }

        /// <summary>
        /// 设置界面详情数据（已解析的模型）
        /// </summary>
        public void SetInfo (InfoDataModel info)
        {
            infoData = info;
            SendNotification("MSG_REFRESH_TURNTABLE", infoData);
        }

        /// <summary>
        /// 获取详情数据
        /// </summary>
        public InfoDataModel GetInfo ()
        {
            return infoData;
        }

        /// <summary>
        /// 插入转动奖励
        /// </summary>
        public void PushReward (string k, object v)
        {
            // Dictionary.Add throws on a key already present, so a repeated key fails until
            // CleanRewar empties the dictionary.
            baseData.rewards.Add(k, v);
        }

        /// <summary>
        /// 清除转动奖励
        /// </summary>
        public void CleanRewar ()
        {
            baseData.rewards.Clear();
        }

        /// <summary>
        /// 获取转动奖励
        /// </summary>
        public Dictionary<string, object> GetReward ()
        {
            return baseData.rewards;
        }

        /// <summary>
        /// 获取宝箱状态
        /// </summary>
        public int GetBoxState (int idx)
        {
            // Only the upper bound is checked; an index past the end logs an error and returns 0
            // as the state.
            if (idx >= infoData.extra.rewards.Count)
            {
                Debug.LogError("GetBoxState idx err.");
                return 0;
            }
            return infoData.extra.rewards[idx].status;
        }

        /// <summary>
        /// 设置转盘结果
        /// </summary>
        public void SetTurnResult (int idx)
        {
            baseData.index = idx;
        }

        /// <summary>
        /// 获取转盘结果
        /// </summary>
        public int GetTurnResult()
        {
            return baseData.index;
        }

        /// <summary>
        /// 清除转盘结果
        /// </summary>
        public void CleanTurnResult (int idx)
        {
            // The idx argument is ignored; -1 marks no result.
            baseData.index = -1;
        }

        /// <summary>
        /// 设置是否第一次
        /// </summary>
        public void SetFrist (bool state)
        {
            infoData.frist = state;
        }

        /// <summary>
        /// 是否第一次
        /// </summary>
        public bool IsFrist()
        {
            return infoData.frist;
        }
    }
}
