/*
 * Connects the sign-in button to the activity data. The constructor hooks the child "Btn" click to
 * open the seven-day sign-in popup. HandleNotification turns the switch and red-dot broadcasts
 * into calls on ActSignBtn: switch data decides visibility and starts the image download, and red
 * data sets the dot and wobble together. The remove notification sent from the view's OnDestroy
 * unregisters this mediator by name.
 */
using UnityEngine;
using UnityEngine.UI;
using PureMVC.Patterns.Mediator;
using PureMVC.Interfaces;

namespace Casual
{
    public class ActSignBtnMediator : Mediator
    {
        public new const string NAME = "ActSignBtnMediator";

        private GameObject m_viewComponent = null;
        private ActSignBtn View
        {
            get { return (ActSignBtn)ViewComponent; }
        }

        //组件
        private Button Btn = null;

        public ActSignBtnMediator(ActSignBtn viewComponent) : base(NAME, viewComponent)
        {
            this.m_viewComponent = viewComponent.gameObject;

            // Find with a plain name searches only direct children, so the prefab needs a child
            // called "Btn" or this line throws.
            this.Btn = this.m_viewComponent.transform.Find("Btn").gameObject.GetComponent<Button>();
            this.Btn.onClick.AddListener(OnClickBtn);
        }

        public void OnClickBtn()
        {
            Debug.Log("ActSignBtnMediator-OnClickBtn");
            PopBridge.OpenSevenSignMainView();
        }

        // 列举关注的通知  
        public override string[] ListNotificationInterests()
        {
            return new string[] {
                    EventsEnum.ACTSIGNBTN_REMOVE,
                    EventsEnum.FRESH_ACTIVITYENTRYSWITCH_CMD,
                    EventsEnum.FRESH_ACTIVITYENTRYRED_CMD,
                     };
        }

        // 处理关注的通知  
        public override void HandleNotification(INotification notification)
        {
            switch (notification.Name)
            {
                case EventsEnum.ACTSIGNBTN_REMOVE:
                    // Removal is by NAME, which every instance of this mediator shares.
                    Facade.RemoveMediator(ActSignBtnMediator.NAME);
                    break;

                case EventsEnum.FRESH_ACTIVITYENTRYSWITCH_CMD:
                    {
                        // Stays false unless a module keyed "sign" is present, so a null body,
                        // null data or a list without that key hides the button.
                        bool isActive = false;
                        var _data = notification.Body as ActivityEntrySwitchData;
                        if (_data != null && _data.data != null )
                        {
                            foreach (ModuleItem module in _data.data.module)
                            {
                                // Each matching module starts its own download; with two "sign"
                                // entries both images load and the callback that runs last sets
                                // the sprite.
                                if (module.key == "sign")
                                {
                                    isActive = true;

                                    // 加载图片
                                    Request.GetObj().WWWDownloadImage(module.sval , texture => {

                                        // The button may be gone by the time the image arrives.
                                        if (View != null)
                                        {
                                            View.SetBtnTexture(texture);
                                        }
                                    });
                                }
                            }
                        }

                        // Visibility is set at once, before the image arrives; until then the
                        // button keeps whatever sprite it already had.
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
                                // Matched by type "sign". The dance value must be exactly the
                                // string "true", so "True" or "1" clear both the dot and the
                                // wobble, and items of other types leave the button as it was.
                                if (item.type == "sign")
                                {
                                    // The dot is set first. Both calls read the same flag, and the
                                    // dot only appears if switch data has already made the button
                                    // active.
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
