/*
 * Ties the turntable button to the activity data. Clicking the child "Btn" opens the turntable
 * popup. Switch broadcasts decide whether the button shows and start loading its image, and
 * red-dot broadcasts set the dot and wobble together. The remove notification from the view's
 * OnDestroy unregisters this mediator by its shared NAME.
 */
using UnityEngine;
using UnityEngine.UI;
using PureMVC.Patterns.Mediator;
using PureMVC.Interfaces;

namespace Casual
{
    public class ActTurnBtnMediator : Mediator
    {
        public new const string NAME = "ActTurnBtnMediator";

        private GameObject m_viewComponent = null;
        private ActTurnBtn View
        {
            get { return (ActTurnBtn)ViewComponent; }
        }

        //组件
        private Button Btn = null;

        public ActTurnBtnMediator(ActTurnBtn viewComponent) : base(NAME, viewComponent)
        {
            this.m_viewComponent = viewComponent.gameObject;

            // Looks only among direct children for "Btn"; a prefab without it makes the
            // constructor throw.
            this.Btn = this.m_viewComponent.transform.Find("Btn").gameObject.GetComponent<Button>();
            this.Btn.onClick.AddListener(OnClickBtn);
        }

        public void OnClickBtn()
        {
            Debug.Log("ActTurnBtnMediator-OnClickBtn");
            PopBridge.OpenTurntableMainView();
        }

        // 列举关注的通知  
        public override string[] ListNotificationInterests()
        {
            return new string[] {
                    EventsEnum.ACTTURNBTN_REMOVE,
                    EventsEnum.FRESH_ACTIVITYENTRYSWITCH_CMD,
                    EventsEnum.FRESH_ACTIVITYENTRYRED_CMD,
                     };
        }

        // 处理关注的通知  
        public override void HandleNotification(INotification notification)
        {
            switch (notification.Name)
            {
                case EventsEnum.ACTTURNBTN_REMOVE:
                    Facade.RemoveMediator(ActTurnBtnMediator.NAME);
                    break;

                case EventsEnum.FRESH_ACTIVITYENTRYSWITCH_CMD:
                    {
                        // False unless some module has key "turntable"; a null body, null data or
                        // no such module hides the button.
                        bool isActive = false;
                        var _data = notification.Body as ActivityEntrySwitchData;
                        if (_data != null && _data.data != null )
                        {
                            foreach (ModuleItem module in _data.data.module)
                            {
                                // Every matching module starts a download, and the callback that
                                // finishes last decides the sprite.
                                if (module.key == "turntable")
                                {
                                    isActive = true;

                                    // 加载图片
                                    Request.GetObj().WWWDownloadImage(module.sval, texture => {

                                        // The button may be gone by the time the image arrives.
                                        if (View != null)
                                        {
                                            View.SetBtnTexture(texture);
                                        }
                                    });
                                }
                            }
                        }

                        // Set immediately, ahead of the image download finishing.
                        View.SetBtnActive(isActive);
                    }
                    break;

                case EventsEnum.FRESH_ACTIVITYENTRYRED_CMD:
                    {
                        var _data = notification.Body as ActivityEntryRedData;
                        if (_data != null && _data.data != null)
                        {
                            foreach (EntranceItem item in _data.data.entrance)
                            {
                                // Only items typed "turntable" count. Dance must equal "true"
                                // exactly, and any other value turns off both the dot and the
                                // wobble.
                                if (item.type == "turntable")
                                {
                                    // The dot is set before the wobble; it shows only if the
                                    // button is already active from the switch data.
                                    View.SetRedIconActive(item.dance == "true");
                                    View.SetBtnDance(item.dance == "true");
                                }
                            }
                        }
                    }
                    break;
            }
        }
    }
}
