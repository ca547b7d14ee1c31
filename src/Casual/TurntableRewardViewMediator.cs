/*
 * Drives the reward popup. The constructor retrieves the proxy and makes both the close and claim
 * buttons close the view and unregister the mediator. Init then fills the title, count, icon and
 * progress bar from the proxy's current reward. MSG_VIDEO_REWARD sends CMD_SEND_DOUBLE_REWARD.
 * Once that command has rewritten the proxy reward, it sends MSG_REFRESH_REWARD, and Refresh
 * redraws the popup with the doubled amount.
 */
using UnityEngine.UI;
using PureMVC.Interfaces;
using PureMVC.Patterns.Mediator;
using UnityEngine;

namespace Casual{
    public class TurntableRewardViewMediator : Mediator{
        public new const string NAME = "TurntableRewardViewMediator";
        /// <summary>
        /// totalCount is the amount displayed; fristCount is the progress value when the popup
        /// opened, which is the base for computing the doubled amount.
        /// </summary>
        public int totalCount;
        public int fristCount;
        private TurntableDataProxy proxy;
        private TurntableRewardView View{
            get { return (TurntableRewardView)ViewComponent; }
        }
        public TurntableRewardViewMediator(TurntableRewardView viewComponent) : base(NAME, viewComponent){
            proxy = (TurntableDataProxy)Facade.RetrieveProxy("TurntableDataProxy");
            Button ButtonClose = viewComponent.gameObject.transform.Find("Button_Close").gameObject.GetComponent<Button>();
            ButtonClose.onClick.AddListener(()=> {
                View.Close();
                Facade.RemoveMediator(NAME);
            });
            View.BtnGetAward.GetComponent<Button>().onClick.AddListener(()=> {
                View.Close();
                Facade.RemoveMediator(NAME);
            });
            Init();
        }

        private void Init() {
            View.TextTitle.text = "恭喜获得";
            // Init shows the play-video button; Refresh later switches it to the receive button.
            View.setButtonShowPlayVideo();
            var ret = proxy.GetReward();
            View.setAwardName(ret["title"].ToString());
            totalCount = System.Convert.ToInt32(ret["count"]);
            View.setAwardNum(totalCount);
            View.PlayFontEff(totalCount);
            int pro = System.Convert.ToInt32(ret["progress"]);
            int total = System.Convert.ToInt32(ret["total"]);
            View.SetProgressTxt(pro+"/"+total);
            float tmp = (float) pro/total;
            View.SetProgress(tmp);
            fristCount = pro;
            View.ImageCurrentAward.GetComponent<HttpImageComp>().Load(ret["icon"].ToString());
        }
        private void Refresh() {
            View.TextTitle.text = "奖励已翻倍";
            View.setButtonRecive();
            var ret = proxy.GetReward();
            View.setAwardName(ret["title"].ToString());
            int progress = System.Convert.ToInt32(ret["count"]);
            int pro = System.Convert.ToInt32(ret["progress"]);
            int total = System.Convert.ToInt32(ret["total"]);
            View.SetProgressTxt(pro+"/"+total);
            float tmp = (float) pro/total;
            View.SetProgress(tmp);
            // The shown amount grows by the progress gained from the double claim: count 5 at
            // progress 10, then progress 15, gives 15 - 10 + 5 = 10.
            totalCount = pro - fristCount + totalCount;
            View.setAwardNum(totalCount);
            View.PlayFontEff(totalCount);
        }

        private void SendReward() {
            SendNotification("CMD_SEND_DOUBLE_REWARD");
        }
        public override string[] ListNotificationInterests() {
            return new string[]{
                "MSG_REFRESH_REWARD",
                "MSG_VIDEO_REWARD"
            };
        }
        public override void HandleNotification(INotification notification) {
            if (View == null) {
                return;
            }
            switch (notification.Name) {
                case "MSG_REFRESH_REWARD":
                    Refresh();
                    break;
                case "MSG_VIDEO_REWARD":
                    SendReward();
                    break;
            }
        }
    }
}
