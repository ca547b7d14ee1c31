/*
 * Mediator for the seven-day panel. The constructor wires the close and exchange buttons.
 * "Msg_UpdateSevenSignView" rebuilds the view: it stops the pulse, fills the header from the first
 * received item and sets each day cell from its status. It then picks the first claimable day, or
 * else the first make-up day, and keeps that 1-based day for OnClickGetAward.
 * "MSG_SevenSign_PlayVideo" claims the kept day by sending "Reg_SevenSign_GetAward_Command" with a
 * Hashtable index.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UWebRequest;

namespace Casual
{
    public class SevenSignMediator : PureMVC.Patterns.Mediator.Mediator
    {
        public new const string NAME = "SevenSignMediator";
        private GameObject m_viewComponent;
        private Text Text_CurrentAward;
        private Button Button_Close;
        private Button Button_Exchange;
        private Button Button_Get;
        private SevenSign View
        {
            get { return (SevenSign)ViewComponent; }
        }

        public SevenSignMediator(SevenSign viewComponent) : base(NAME, viewComponent)
        {
            m_viewComponent = viewComponent.gameObject;
            Button_Close = m_viewComponent.transform.Find("top/Button_Close").gameObject.GetComponent<Button>();
            Button_Exchange = m_viewComponent.transform.Find("top/Button_Exchange").gameObject.GetComponent<Button>();
            Button_Get = m_viewComponent.transform.Find("bottom/Button_Get").gameObject.GetComponent<Button>();
            Button_Close.onClick.AddListener(OnClickCloseView);
            Button_Exchange.onClick.AddListener(OnClickExchange);
        }

        public void OnClickCloseView()
        {
            UnityEngine.Object.Destroy(View.gameObject);
            Facade.RemoveMediator(NAME);
        }

        public void OnClickExchange()
        {
            PopBridge.OpenTurntableMainView();
        }
        /// <summary>
        /// Both are 1-based day numbers, or -1 when there is none; setViewByData resets them on
        /// every refresh that carries data.
        /// </summary>
        int currentSignDay = -1;
        int currentBuSignDay = -1;
        public void OnClickGetAward()
        {
            // A normal sign-in day wins over a make-up day; with neither kept, nothing is sent.
            int signDay = -1;
            if (currentSignDay > 0)
            {
                signDay = currentSignDay;

            }
            else if (currentBuSignDay > 0)
            {
                signDay = currentBuSignDay;
            }
            else
            {
                return;
            }
            Hashtable dataObj = new Hashtable();
            dataObj.Add("index", signDay);
            SendNotification("Reg_SevenSign_GetAward_Command", dataObj);
        }

        public override string[] ListNotificationInterests()
        {
            string[] MsgList =
            {
               "Msg_UpdateSevenSignView",
                "MSG_SevenSign_PlayVideo"
            };
            return MsgList;
        }

        public override void HandleNotification(INotification notification)
        {
            string msgName = notification.Name;
            switch (msgName)
            {
                case "Msg_UpdateSevenSignView":
                    SevenSignData data = notification.Body as SevenSignData;
                    setViewByData(data);

                    break;
                case "MSG_SevenSign_PlayVideo":

                    OnClickGetAward();


                    break;

            }//switch
        }

        private void setViewByData(SevenSignData data)
        {
            View.stopScaleAnimation();
            var childData = data.data;

            // The pulse is stopped before this check, so it stops even when the reply has no data.
            if (childData == null || childData.received == null) return;

            // Only the first received item drives the prize header; an empty list leaves it as is.
            var receiveItem = childData.received.Count > 0 ? childData.received[0] : null;
            if(receiveItem!=null){

                View.setCurrentAwardInfo(receiveItem.title.ToString());
              
                var progress = receiveItem.progress;
                var total = receiveItem.total;
                var icon = receiveItem.icon;
                var currentProgress = progress + "/" + total;
                // Example: progress 4 of total 5 shows "4/5" and fills the bar to 0.8.
                var currRate = float.Parse(progress.ToString()) / float.Parse(total.ToString());
                View.setCurrentProgress(currentProgress, currRate);
              
                Request.GetObj().WWWDownloadImage(icon, (Texture2D texture) =>
                {
                    View.setCurrentAwardTexture(texture);

                });


            }

            var listItem = childData.info;
            if (listItem != null)
            {
                // There are seven day names, so an info list longer than seven entries makes
                // dayString[i] throw.
                string[] dayString = { "一", "二", "三", "四", "五", "六", "七" };
                for (int i = 0; i < listItem.Count; i++)
                {
                    var icon = listItem[i].icon;
                    var status = listItem[i].status;
                    var type = listItem[i].type;
                    var count = listItem[i].count;
                    var daytext = "第" + dayString[i] + "天";
                    var chipText = "碎片x" + count;
                    //1可领取，2已签到，3可补签，4不可领取
                    if (status == 1)
                    {
                        // Cells are 1-based: days 1 to 4 sit in the "up" row and later days in the
                        // "down" row. A status outside 1 to 4 leaves the cell untouched.
                        View.setCenterCellStatusInCanGet(i + 1, daytext, chipText);
                    }
                    else if (status == 2)
                    {
                        View.setCenterCellStatusInHadGet(i + 1, daytext);
                    }
                    else if (status == 3)
                    {
                        View.setCenterCellStatusInCanBuSign(i + 1, daytext, chipText);
                    }
                    else if (status == 4)
                    {
                        View.setCenterCellStatusInNoGet(i + 1, daytext, chipText);
                    }
                }

            }
            // Reset so that a day kept from an earlier refresh is never claimed after the statuses
            // change.
            currentSignDay = -1;
            currentBuSignDay = -1;
            if (listItem != null)
            {
                for (int i = 0; i < listItem.Count; i++)
                {
                    if (listItem[i].status == 1)
                    {
                        currentSignDay = i + 1;
                        break;
                    }
                }

                // Example: statuses [2,3,1,4,...] keep day 3 as the sign day, while [2,3,4,...]
                // keep day 2 as the make-up day because no status is 1.
                if (currentSignDay < 0)
                {
                    for (int i = 0; i < listItem.Count; i++)
                    {
                        if (listItem[i].status == 3)
                        {
                            currentBuSignDay = i + 1;
                            break;
                        }
                    }
                }

                if (currentSignDay > 0)
                {
                    View.setShowGetAwardBtn("签到领取");
                    View.setScaleAnimation(currentSignDay);
                }
                else
                {
                    if (currentBuSignDay > 0)
                    {
                        View.setShowGetAwardBtn("补签");
                        View.setScaleAnimation(currentBuSignDay);
                    }
                    else
                    {
                        // Nothing is pulsing now, since the animation was stopped at the top of
                        // this method.
                        View.setHideGetAwardBtn();
                    }
                }


            }



        }

        public override void OnRemove()
        {
            base.OnRemove();
        }
    }
}
