using System;
using UnityEngine;

namespace Casual
{
    /// <summary>
    /// Opens the platform layer's popups: prefabs loaded from Resources and put on the casual
    /// canvas.
    /// </summary>
    public class CasualOpenPop
    {
        private const string ToastPath = "CommonPop/CommonToast";
        private const string NoticePath = "CommonPop/CommonNotice";
        private const string SuperAwardPath = "CommonPop/SuperAwardView";

        /// <summary>
        /// Instantiates the prefab at path; with onCasualCanvas it is placed on the CanvasCasual
        /// object, the canvas that ScaleSuit also scales against.
        /// </summary>
        public static GameObject OpenPop(string path, bool onCasualCanvas)
        {
            GameObject pop = UnityEngine.Object.Instantiate(Resources.Load(path, typeof(GameObject))) as GameObject;
            GameObject canvas = GameObject.Find("CanvasCasual");
            if (onCasualCanvas && canvas != null)
            {
                pop.transform.SetParent(canvas.transform, false);
            }
            return pop;
        }

        /// <summary>
        /// 提示，动画播完自行关闭
        /// </summary>
        public static void OpenToast(string msg)
        {
            GameObject pop = OpenPop(ToastPath, true);
            pop.GetComponent<CommonToast>().SetText(msg);
        }

        public static void OpenCommonNotice(string msg)
        {
            OpenCommonNotice(msg, null, false);
        }

        /// <summary>
        /// Notice whose confirm runs callback; hideClose removes the close button so confirm is
        /// the only way out.
        /// </summary>
        public static void OpenCommonNotice(string msg, Action callback, bool hideClose)
        {
            GameObject pop = OpenPop(NoticePath, true);
            CommonNotice notice = pop.GetComponent<CommonNotice>();
            notice.SetText(msg);
            if (callback != null)
            {
                notice.Subscribe(callback);
            }
            if (hideClose)
            {
                notice.setCloseHide();
            }
        }

        /// <summary>
        /// 登录失败提示，确认后重试
        /// </summary>
        public static void OpenLoginNotice(string msg, Action retry, bool hideClose)
        {
            OpenCommonNotice(msg, retry, hideClose);
        }

        public static void OpenSuperAward()
        {
            OpenPop(SuperAwardPath, true);
        }
    }
}
