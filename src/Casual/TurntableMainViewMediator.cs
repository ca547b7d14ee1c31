/*
 * Drives the main turntable page. The constructor looks up the title bar, wheel, box and bag
 * panels by path, wires the close, description, spin and two box buttons to notifications, and
 * retrieves the data proxy. Server data arrives as notifications. MSG_REFRESH_INFO carries an
 * InfoDataModel that redraws the wheel labels, box progress and bag slots. MSG_REFRESH_RADIO shows
 * a broadcast line, and MSG_TURN_RUN animates the wheel to a segment. The proxy's IsHaveCount and
 * IsFrist checks decide whether the hint hand and idle rotation are shown.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using PureMVC.Patterns.Mediator;
using PureMVC.Interfaces;
using System;

namespace Casual{
    public class TurntableMainViewMediator : Mediator{
        public new const string NAME = "TurntableMainViewMediator";
        private GameObject uiRootTitle;
        private GameObject uiRootTurntableView;
        private GameObject uiModuleTurntable;
        private GameObject uiModuleBox;
        private GameObject uiModulelBag;
        private GameObject uiBoxProgress;
        private GameObject uiBroadcast;
        private GameObject uiTurntable;
        private Text uiTurnCountText;
        private Button uiTurnPlayBtn;
        private GameObject uiTurnReward;
        private Text uiBagActTime;
        private GameObject uiBags;
        private TurntableDataProxy proxy;
        private GameObject gameObject;
        private TurntableMainView View{
            get { return (TurntableMainView)ViewComponent; }
        }


        /// <summary>
        /// Panels are found by path under the view's GameObject. A wrong path logs an error in
        /// FindObj and returns null, so every later lookup under that panel also returns null.
        /// </summary>
        public TurntableMainViewMediator(TurntableMainView viewComponent) : base(NAME, viewComponent){
            gameObject = viewComponent.gameObject;
            uiRootTitle = FindObj(gameObject,"PanelTitle");
            uiRootTurntableView = FindObj(gameObject,"ScrollView/Content/TurntableView");
            InitTitleRootUI();
            InitTurntableRootUI();
            proxy = (TurntableDataProxy)Facade.RetrieveProxy("TurntableDataProxy");
        }

        private void InitTitleRootUI() {
            Button ButtonClose = uiRootTitle.transform.Find("ButtonClose").gameObject.GetComponent<Button>();
            // Closing destroys the view object and unregisters this mediator, so no further
            // notifications reach it.
            ButtonClose.onClick.AddListener(()=> {
                UnityEngine.Object.Destroy(View.gameObject);
                Facade.RemoveMediator(NAME);
            });
        }

        private void InitTurntableRootUI() {
            uiModuleTurntable = FindObj(uiRootTurntableView, "PanelTurntable");
            uiModuleBox = FindObj(uiRootTurntableView, "PanelBox");
            uiModulelBag = FindObj(uiRootTurntableView, "PanelBag");
            InitModulel();
        }

        private void InitModulel() {
            GameObject btnDesc = FindObj(uiModuleTurntable, "ButtonDesc");
            btnDesc.GetComponent<Button>().onClick.AddListener(()=> {
                PopBridge.OpenTurntableDescView();
            });
            uiBroadcast = FindObj(uiModuleTurntable,"GoBroadcast");
            uiBroadcast.SetActive(false);
            uiTurntable = FindObj(uiModuleTurntable,"TurntableRoot");
            uiTurnCountText = FindObj(uiTurntable, "ImageBg/ImageCount/TextCount").GetComponent<Text>();
            uiTurnCountText.text = "剩余免费次数：加载中...";
            uiTurnPlayBtn = FindObj(uiTurntable, "ButtonStart").GetComponent<Button>();
            // The button masks input and sends CMD_SEND_TURN with no type, so RotateCommand treats
            // the tap as a non-video request.
            uiTurnPlayBtn.onClick.AddListener(()=>{
                View.ShowMask(3);
                SendNotification("CMD_SEND_TURN");
            });
            uiTurnReward = FindObj(uiTurntable, "TurntableReward");
            uiBoxProgress = FindObj(uiModuleBox, "ImageProgressBg/ImageProgress");
            uiBagActTime = FindObj(uiModulelBag, "TextActTime").GetComponent<Text>();
            uiBags = FindObj(uiModulelBag, "GoBags");
            // boxIdx is copied on each iteration so each closure keeps its own value; capturing i
            // directly would make both buttons use the value i holds after the loop ends.
            for (int i = 0; i < 2; i++) {
                int boxIdx = i + 1;
                GameObject box = FindObj(uiModuleBox, "ImageBox0" + boxIdx);
                box.GetComponent<Button>().onClick.AddListener(()=> {
                    SendNotification("CMD_SEND_OPEN_BOX",null, boxIdx.ToString());
                });
            }
        }

        public override string[] ListNotificationInterests() {
            return new string[]{
                "MSG_REFRESH_RADIO",
                "MSG_REFRESH_INFO",
                "MSG_REFRESH_BOX",
                "MSG_TURN_RUN"
            };
        }
        public override void HandleNotification(INotification notification) {
            // A null view component turns every notification into a no-op.
            if (View == null) {
                return;
            }
            switch (notification.Name) {
                case "MSG_REFRESH_RADIO":
                    string lamp = (string)notification.Body;
                    HandelRefreshRadio(lamp);
                    break;
                case "MSG_REFRESH_INFO":
                    InfoDataModel infoData = notification.Body as InfoDataModel;
                    HandelRefreshInfo(infoData);
                    break;
                case "MSG_TURN_RUN":
                    int index = System.Convert.ToInt32(notification.Body);
                    HandelTurnRun(index);
                    break;
            }
        }
        /// <summary>
        /// Shows the mask, hides the hint, stops the idle spin and resets the wheel to 0 degrees.
        /// The wheel then spins fast (1860 degrees over 2 s, then looping) while a 3 s timer runs.
        /// </summary>
        private void HandelTurnRun(int index) {
            View.ShowMask(5);
            View.HideHand();
            View.StopRotation();
            int stopIdx = index;
            RectTransform uiTable = uiTurnReward.GetComponent<RectTransform>();
            uiTable.localEulerAngles = new Vector3(0, 0, 0);
            float roaAngle = 360*5 + 60;
            uiTable.DORotate(new Vector3(0, 0, roaAngle), 2f, RotateMode.FastBeyond360)
                .SetEase(Ease.InSine, 0.8f)
                .OnComplete(() => {
                    uiTable.DORotate(new Vector3(0, 0, roaAngle), 2f, RotateMode.FastBeyond360).SetEase(Ease.Linear)
                        .SetLoops(-1);
                });
            Sequence sequence1 = DOTween.Sequence();
            sequence1.AppendInterval(3f);
            sequence1.OnComplete(() => {
                uiTable.DOKill();
                // Each of the six segments spans 60 degrees: index 3 gives 1800 + 2 * 60 = 1920,
                // so after the loop is killed the wheel eases out over 2 s to 1920 degrees.
                float angle = 360*5 + (stopIdx - 1) * 360 / 6f;
                uiTable.DORotate(new Vector3(0, 0, angle), 2f, RotateMode.FastBeyond360).SetEase(Ease.OutSine)
                    .OnComplete(() => {
                        // Once the wheel stops, the hint and idle rotation return only while spins
                        // remain; the award popup opens in either case.
                        if (proxy.IsHaveCount()) {
                            View.ShowHand();
                            View.PlayRotation();
                        }
                        PopBridge.OpenActivityAward();
                        
                    });
            });
        }

        /// <summary>
        /// Sets the broadcast text, then plays the pop-in, hold and collapse animation.
        /// </summary>
        private void HandelRefreshRadio(string msg) {
            Text text = FindObj(uiBroadcast, "Text").GetComponent<Text>();
            text.text = msg;
            PlayAminRadio(uiBroadcast);
        }

        private void HandelRefreshInfo(InfoDataModel infoData) {
            RefreshTurntable(infoData);
            RefreshBox(infoData);
            RefreshBag(infoData);
        }

        /// <summary>
        /// Needs at least six table entries, because fewer makes tableItem[i] throw; Reward01 to
        /// Reward06 are filled in table order.
        /// </summary>
        private void RefreshTurntable(InfoDataModel infoData) {
            Turntable turntable = infoData.turntable;
            List<TableItem> tableItem =turntable.table;
            uiTurnCountText.text = $"剩余免费次数：{turntable.freeChance}";
            for (int i = 0; i < 6; i++) {
                GameObject reward = FindObj(uiTurnReward, $"Reward0{i+1}");
                TableItem item = tableItem[i];
                Text TextName = FindObj(reward, "TextName").GetComponent<Text>();
                TextName.text = item.title;
                FindObj(reward, "ImageIcon").GetComponent<HttpImageComp>().Load(item.icon);
            }

            // With no spins left, the start button turns grey and the hint is hidden. With spins
            // left, the hint and idle rotation start only when IsFrist is true.
            if (!proxy.IsHaveCount()) { 
                Image image = uiTurnPlayBtn.GetComponent<Image>();
                image.color = Color.gray;
                View.HideHand();
            } else {
                if (proxy.IsFrist()) {
                    View.ShowHand();
                    View.PlayRotation();
                }
            }
            
        }

        private void RefreshBox(InfoDataModel infoData) {
            Extra extra = infoData.extra;
            // Progress is read on a 0 to 10 scale, so a value of 4 fills 0.4 of the bar.
            float value = (float) extra.progress/10.0f;
            SetProgress(uiBoxProgress, value);
            
            // progress 1-10
            for (int i = 0; i < 2; i++) {
                GameObject box = FindObj(uiModuleBox, "ImageBox0" + (i + 1));
                RewardsItem rewardsItem = extra.rewards[i];
                Text tips = FindObj(box, "ImageTips/Text").GetComponent<Text>();
                tips.text = $"抽奖{rewardsItem.require}次";
                GameObject ImageBoxClose = FindObj(box, "ImageBoxClose");
                GameObject ImageBoxOpen = FindObj(box, "ImageBoxOpen");
                // Status 0 and status 1 both show the closed box, and status 1 also starts that
                // box's animation. Status 2 and status 3 show the open box and stop the animation.
                // Any other value leaves the images unchanged.
                if (rewardsItem.status ==0) {
                    ImageBoxOpen.SetActive(false);
                    ImageBoxClose.SetActive(true);
                }
                else  if (rewardsItem.status ==1) {
                    ImageBoxOpen.SetActive(false);
                    ImageBoxClose.SetActive(true);
                    
                    View.PlayBoxAmin(i);
                }
                else if(rewardsItem.status ==2 || rewardsItem.status==3) {
                    ImageBoxOpen.SetActive(true);
                    ImageBoxClose.SetActive(false);
                    View.StopBoxAmin(i);
                }
            }
        }

        private void RefreshBag(InfoDataModel infoData) {
            List<GoodsItem> goodItems = infoData.goods;
            uiBagActTime.text = "活动时间：" + infoData.activityTime;
            // There are six bag slots, ItemDebris01 to ItemDebris06; with 4 goods, slots 5 and 6
            // are hidden.
            for (int i = 0; i <=5; i++) {
                GameObject bag = FindObj(uiBags, "ItemDebris0" + (i+1));
                GoodsItem item = i < goodItems.Count ? goodItems[i] : null;
                
                
                if (item != null) {
                     FindObj(bag, "TextName").GetComponent<Text>().text = item.title;
                FindObj(bag, "ImageIcon").GetComponent<HttpImageComp>().Load(item.icon);
                FindObj(bag, "ImageProgressBg/TextProgress").GetComponent<Text>().text = $"{item.progress} / {item.total}";
                GameObject progressValue =FindObj(bag, "ImageProgressBg/ImageProgress");
                // The fill is progress over total; for example, 3 / 10 gives 0.3.
                float value = (float)item.progress/ (float)item.total;
                SetProgress(progressValue, value);
                Button btnDh = FindObj(bag, "ButtonDh").GetComponent<Button>();
                // Listeners are cleared first because this code runs on every info refresh;
                // without the clear, each refresh would stack another toast handler.
                btnDh.onClick.RemoveAllListeners();
                btnDh.onClick.AddListener(()=> {
                    CasualOpenPop.OpenToast("加油呀！碎片集齐即可兑换奖品");
                });
                }else {        
                    bag.SetActive(false);
                }

                
            }
        }
        //增强版查找函数可以避免空引用异常，并提供基本的错误报告
        private GameObject FindObj(GameObject obj, string name)
        {
            // A null parent returns null without logging, so one missing panel makes every lookup
            // beneath it null while only the first miss is reported.
            if (obj == null)
                return null;
                
            Transform t = obj.transform.Find(name);
            if (t == null)
            {
                Debug.LogError("FindObj param " + name + " not found !!!");
                return null;
            }
            return t.gameObject;
        }
        //进度条DoTween动画
        private void SetProgress(GameObject obj, float value) {
            if (obj == null) {
                Debug.LogError("SetProgress param obj is Nil value !!!");
                return;
            }
            // The target must carry an Image; its fill tweens linearly over 0.5 s from the current
            // amount.
            obj.GetComponent<Image>().DOFillAmount(value, 0.5f).SetEase(Ease.Linear);
        }
        
        // 公告
        private void PlayAminRadio(GameObject obj) {
            // The banner starts collapsed (x 2, y 0) and grows to normal size in 0.2 s. It holds
            // for 2 s, shrinks back in 0.2 s and is hidden, leaving it reset for the next message.
            obj.transform.localScale = new Vector3(2,0,1);
            obj.SetActive(true);
            RectTransform rt = obj.GetComponent<RectTransform>();
            Sequence sc = DOTween.Sequence();
            sc.Append(rt.DOScale(new Vector3(1,1,1), 0.2f));
            sc.AppendInterval(2);
            sc.OnComplete(()=> {
                Sequence sc1 = DOTween.Sequence();
                sc1.Append(rt.DOScale(new Vector3(2, 0, 1), 0.2f));
                sc1.OnComplete(()=> {
                    obj.transform.localScale = new Vector3(2, 0, 1);
                    obj.SetActive(false);
                });
            });
        }

        public override void OnRemove() {
            Facade.RemoveMediator(NAME);
        }
    }
}
