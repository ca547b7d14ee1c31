/*
 * Static entry points for the activity popups. Each method opens one popup by its resource path
 * through CasualOpenPop.OpenPop, always passing true as the second argument. RandomSkipPlaque
 * randomly marks an ad button so it may skip to the reward. No state is kept between calls.
 */
using Casual;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Casual
{
    /// <summary>
    /// 弹窗管理 
    /// </summary>
    public class PopBridge
    {
        //签到活动
        public static void OpenSevenSignMainView()
        {
            CasualOpenPop.OpenPop("SevenSign/SevenSignView", true);
        }

        //签到奖励
        public static void OpenSevenSignGetAwardMainView()
        {
            CasualOpenPop.OpenPop("SevenSign/SevenSignGetAward", true);
        }

        //开启转盘
        public static void OpenTurntableMainView()
        {
            // Turntable popups live under the PureMVC/Turntable path, while sign-in popups live
            // under SevenSign.
            CasualOpenPop.OpenPop("PureMVC/Turntable/TurntableMainView", true);

        }

        // 开启转盘规则说明
        public static void OpenTurntableDescView() {
            CasualOpenPop.OpenPop("PureMVC/Turntable/TurntableDescView", true);
        }

        //开启广告
        public static void OpenTurntableVideoView()
        {
            CasualOpenPop.OpenPop("PureMVC/Turntable/TurntableVideoView", true);
        }

        //元宝奖励弹窗
        public static void OpenActivityAward()
        {
            CasualOpenPop.OpenPop("PureMVC/Turntable/TurntableRewardView", true);

        }

        //激励广告随机跳过提示
        public static void RandomSkipPlaque(GameObject obj)
        {
            // Objects without an AdVideoButton are left untouched.
            AdVideoButton adVideoButton = obj.GetComponent<AdVideoButton>();
            if (adVideoButton)
            {
                System.Random ran = new System.Random();
                // Next(1, 1000) returns 1 to 999, and values 1 to 500 set the flag, so 500 of the
                // 999 outcomes.
                var num = ran.Next(1, 1000);
                //50%的几率显示跳过按钮
                if (num <= 500)
                {
                    // Only ever set to true here, so a button already marked stays marked.
                    adVideoButton.isSkipAdToReward = true;
                }
            }
        }
    }
}
