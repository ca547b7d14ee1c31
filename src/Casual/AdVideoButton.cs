/*
 * Turns a UI click into a rewarded or interstitial video request through the native bridge, and
 * turns the JSON result sent back into one of three Unity events. A left click goes through
 * OnPointerClick, which debounces it. Press then either asks NativeBridge to play the video or,
 * when skipping is on or the app is in review, feeds the button simulated close and reward
 * results. Every result arrives through OnVideoAdCallback, waits 0.1 s in a coroutine, clears the
 * click block and dispatches on errorCode and data. When the project is mrBow, a reward is also
 * reported to the server with a GET request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Newtonsoft.Json.Linq;

namespace Casual
{
    /// <summary>
    /// 视频按钮
    /// </summary>
    public class AdVideoButton : UIBehaviour, IPointerClickHandler
    {
        [Serializable]
        private class ButtonClickedEvent : UnityEvent
        {
        }

        /// <summary>
        /// 激励视频存放的位置，positionId
        /// </summary>
        [NonSerialized]
        public string PosId = "0";

        /// <summary>
        /// 激励视频存放的位置，对应平台的 positionId
        /// </summary>
		[SerializeField] string spotId = "0";

        /// <summary>
        /// 是否为插屏广告，播放视频时随 spotId 一并传给原生端
        /// </summary>
        [SerializeField] private bool isPlaque = false;

        /// <summary>
        /// 视频广告是否可点击
        /// </summary>
        [NonSerialized]
        public bool Interactable = true;

        /// <summary>
        /// Raised for a getReward result; each reward also increments the WatchAds counter in
        /// PlayerPrefs.
        /// </summary>
        [SerializeField] ButtonClickedEvent onAdReward = new ButtonClickedEvent();

        /// <summary>
        /// Raised for a videoClosed result, including the simulated one that SkipAdToReward
        /// dispatches first.
        /// </summary>
        [SerializeField] ButtonClickedEvent onAdClose = new ButtonClickedEvent();

        /// <summary>
        /// Raised for a playFail result, after a toast has been shown.
        /// </summary>
        [SerializeField] ButtonClickedEvent onAdFail = new ButtonClickedEvent();

        /// <summary>
        /// When set, clicks are ignored, but code can still call Press directly.
        /// </summary>
        [SerializeField] private bool skipTouch;

        /// <summary>
        /// Makes Press skip the native player and grant the reward locally; it is hidden in the
        /// Inspector, so it is set from code.
        /// </summary>
        [HideInInspector] public bool isSkipAdToReward = false;

        protected override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// Debounce flag shared by the click handler and both coroutines; it clears 0.5 s after a
        /// click or 0.1 s after any result, whichever comes first.
        /// </summary>
        bool blockInput;

        private void OnEnable()
        {
            // Unity stops coroutines when the object is disabled, so a pending
            // BlockInputTemporarily would never clear the flag; resetting it here keeps a button
            // hidden mid-wait from staying dead.
            blockInput = false;

        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // The checks run in order: the code-set lock, left button only, the skip flag, then
            // the debounce.
            if (!Interactable)
                return;
            if (eventData.button != PointerEventData.InputButton.Left)
                return;

            if (skipTouch)
                return;

            // 做个延时先，点击完之后过一会才让再次可以点击
            if (!blockInput)
            {
                blockInput = true;
                Press();
                StartCoroutine(BlockInputTemporarily());
            }
        }

        /// <summary>
        /// 点击时播放视频
        /// </summary>
        public void Press()
        {
            // IsActive is false when the component or its GameObject is disabled, so a hidden
            // button never starts a video.
            if (!IsActive())
                return;

            if (isSkipAdToReward || NativeDataManager.GetInstance().getIsInReview())
            {
                SkipAdToReward();
                return;
            }

            // 设置回调，并保持button状态
            NativeBridge.GetObj().SetAndFreshVideoAdBtn(this);

            // 传参补充 plaque
            string returnStrgin = JsonConvert.SerializeObject(new Hashtable{
                {"spotId",spotId},
                {"isPlaque",isPlaque},
                });
            // With the default fields the payload is {"spotId":"0","isPlaque":false}; isPlaque is
            // sent as a JSON boolean, not a string.
            NativeBridge.GetObj().Interact.PlayVideoAd(returnStrgin);
        }

        private void SkipAdToReward()
        {
            // Builds the same JSON shape the native side returns, so the simulated path goes
            // through the normal dispatch code.
            string JsonString = JsonConvert.SerializeObject(new Hashtable
            {
                {"errorCode", "0"},
                {"data", "getReward"},
            });

            string JsonCloseString = JsonConvert.SerializeObject(new Hashtable
            {
                {"errorCode", "0"},
                {"data", "videoClosed"},
            });

            Debug.Log("AdVideoButton OnVideoAdCallback Editor");
            // Close is dispatched before reward; each call starts its own 0.1 s coroutine, so both
            // handlers run on later frames and not inside Press.
            OnVideoAdCallback(JsonCloseString);
            OnVideoAdCallback(JsonString);
        }

        /// <summary>
        /// 等回调后调用对应回调
        /// </summary>
        IEnumerator InvokeOnClickAction(string returnJsonString)
        {
            ////等视频页面关闭
            yield return new WaitForSeconds(0.1f);
            // Cleared before parsing, so even a failed or unrecognized result unblocks the button.
            blockInput = false;

            JObject jo = JObject.Parse(returnJsonString);

            // Any errorCode other than "0", or a data value outside the three handled ones, raises
            // no event.
            if ((string)jo["errorCode"] == "0")
            {
                if ((string)jo["data"] == "playFail")
                {
                    CasualOpenPop.OpenToast("视频加载失败！");

                    onAdFail.Invoke();
                }
                else if ((string)jo["data"] == "videoClosed")
                {
                    onAdClose.Invoke();
                }
                else if ((string)jo["data"] == "getReward")
                {
                    onAdReward.Invoke();
                    // GetInt returns 0 for a missing key, so the first reward stores 1.
                    PlayerPrefs.SetInt("WatchAds", PlayerPrefs.GetInt("WatchAds") + 1);

                    if (NativeDataManager.GetInstance().getProject() == "mrBow")
                    {
                        // PosId is overwritten just before the report, which sends it as the pos
                        // parameter.
                        PosId = "214";
                        RequestAdWatchResult();
                    }
                }
            }
        }

        // 做个延时先，点击完之后过一会才让再次可以点击
        IEnumerator BlockInputTemporarily()
        {
            yield return new WaitForSeconds(0.5f);
            blockInput = false;
        }

        /// <summary>
        /// 观看激励视频的回调
        /// </summary>
        public void OnVideoAdCallback(string returnJsonString)
        {
            Debug.Log("AdVideoButton OnVideoAdCallback:" + returnJsonString);
            StartCoroutine(InvokeOnClickAction(returnJsonString));
        }

        #region 成功查看广告后回调

        /// <summary>
        /// 看广告上报
        /// </summary>
        private void RequestAdWatchResult()
        {
            string url = "psad/v3/watch/result";

            Dictionary<string, string> formPost = new Dictionary<string, string>();
            formPost.Add("appId", NativeDataManager.GetInstance().getAppid());
            formPost.Add("userId", LoginDataManager.GetInstance().getUserId());
            formPost.Add("gid", LoginDataManager.GetInstance().getGId());
            formPost.Add("pos", PosId);
            // bool.ToString gives "True", which is lowered to "true" for the query.
            formPost.Add("complete", true.ToString().ToLower());
            // Every platform other than iPhone, including the Editor, reports as android.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                formPost.Add("os", "ios");
            }
            else
            {
                formPost.Add("os", "android");
            }

            int timeout = 10;

            // The report only logs. Transport errors and non-200 codes stop early, and a body
            // whose errCode is "0" logs success. No event is raised in any case.
            Request.GetObj().send(url, "GET", formPost, timeout, (UWebRequest.UWebResponse<string> response) =>
            {
                Debug.Log("AdVideoButton RequestAdWatchResult:" + response.GetResponseData());
                if (response.isError)
                {
                    Debug.LogFormat("{0} request error({1}): {2}",
                                        response.RequestURL, response.ResponseCode, response.ErrorMsg);
                    return; // 这里应该是个错误码说明，不认定请求结果返回
                }

                if (response.ResponseCode != 200)
                {
                    Debug.LogFormat("{0} request error({1}): {2}",
                                    response.RequestURL, response.ResponseCode, response.ErrorMsg);
                    return;
                }

                JObject jsonObject = JObject.Parse(response.GetResponseData());
                if ((string)jsonObject["errCode"] == "0") //成功
                {
                    Debug.Log("AdVideoButton RequestAdWatchResult Success!");
                }
            });

            return;
        }

        #endregion
    }
}
