/*
 * Mediator for the sign-in award popup. The constructor finds the close, play and get buttons by
 * child name and hooks their clicks. It sets the button state and title, then fills the view from
 * SevenSignGetAwardProxy's stored reply, so that proxy must be filled before the mediator is
 * built. Later "Msg_Update_GetAwardSevenSignView" notifications refill the view from their body.
 * Close and Get both destroy the view object and remove this mediator, while Play does nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using PureMVC.Interfaces;
using PureMVC.Patterns;
namespace Casual
{
    public class SevenSignGetAwardMediator : PureMVC.Patterns.Mediator.Mediator
    {
        /// <summary>
        /// Used both to register this mediator and to remove it in OnClickCloseView.
        /// </summary>
        public new const string NAME = "SevenSignGetAwardMediator";
        private GameObject m_viewComponent;

        private SevenSignGetAward View
        {
            get { return (SevenSignGetAward)ViewComponent; }
        }

        private Button Button_Close;
        private Button Button_Play;
        private Button Button_Get;
        public SevenSignGetAwardMediator(SevenSignGetAward viewComponent) : base(NAME, viewComponent)
        {
            m_viewComponent = viewComponent.gameObject;
            Button_Close = m_viewComponent.transform.Find("Button_Close").gameObject.GetComponent<Button>();
            Button_Play = m_viewComponent.transform.Find("Button_Play").gameObject.GetComponent<Button>();
            Button_Get = m_viewComponent.transform.Find("Button_Get").gameObject.GetComponent<Button>();
            Button_Close.onClick.AddListener(OnClickCloseView);
            Button_Play.onClick.AddListener(OnClickPlay);
            Button_Get.onClick.AddListener(OnClickGet);
            View.setButtonRecive();
            View.setTitleName("恭喜获得");

            SevenSignGetAwardProxy dataProxy = (SevenSignGetAwardProxy)AppFacade.Instance.RetrieveProxy(SevenSignGetAwardProxy.NAME);
            setViewByData(dataProxy.GetData());
        }

        public void OnClickCloseView()
        {
            // The view object is destroyed first, and the mediator is then dropped from the facade
            // under its own name.
            UnityEngine.Object.Destroy(View.gameObject);
            Facade.RemoveMediator(NAME);
        }

        public void OnClickPlay()
        {

        }

        public void OnClickGet()
        {
            OnClickCloseView();

        }

        public override string[] ListNotificationInterests()
        {
            string[] MsgList =
            {
               "Msg_Update_GetAwardSevenSignView"
            };
            return MsgList;
        }

        public override void HandleNotification(INotification notification)
        {
            string msgName = notification.Name;

            switch (msgName)
            {
                case "Msg_Update_GetAwardSevenSignView":
                    
                    Debug.Log("HandleNotificationHandleNotificationHandleNotificationHandleNotification");   
                    SevenSignGetAwardData.SevenSignGetAwardRoot data = notification.Body as SevenSignGetAwardData.SevenSignGetAwardRoot;
                    setViewByData(data);
                  
                    break;


            }//switch
        }

        private void setViewByData(SevenSignGetAwardData.SevenSignGetAwardRoot data)
        {
            SevenSignGetAwardData.SevenSignGetAwardData childData = data.data;
            // A reply without a "data" part leaves the view unchanged; the root object itself must
            // not be null.
            if (childData == null) return;
            var icon = childData.icon;
            var progress = childData.progress;
            var total = childData.total;
            var currentprogress = progress + "/" + total;
            // Example: progress 3 and total 10 give "3/10" and a rate of 0.3. A total of 0 does
            // not throw but yields Infinity, or NaN when progress is also 0.
            var currRate = float.Parse(progress.ToString()) / float.Parse(total.ToString());
            View.setCurrentProgress(currentprogress, currRate);
            View.setAwardName(childData.title);
            View.setAwardNum("碎片x" + childData.count);
            View.PlayFontEff(childData.count);

            // The icon arrives asynchronously, so the texts and the font effect show before the
            // image.
            Request.GetObj().WWWDownloadImage(icon, (Texture2D texture) =>
            {
                View.setCurrentAwardTexture(texture);

            });
        }


    }
}
