/*
 * Runs when a sign-in button starts. It registers a mediator for the ActSignBtn carried as the
 * notification body, then replays whatever activity data the proxies already hold, so a button
 * created after the server replied still gets its state. If ActivityEntry's startup has not
 * registered the proxies yet, both replays are skipped and later broadcasts reach the mediator
 * instead.
 */
using UnityEngine;
using PureMVC.Patterns.Command;
using PureMVC.Interfaces;

namespace Casual
{
    public class ActSignBtnCmdStartup :SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            Debug.Log("ActSignBtnCmdStartup.Execute()");

            ActSignBtn versionInfo = notification.Body as ActSignBtn;        
            Facade.RegisterMediator(new ActSignBtnMediator(versionInfo));

            //开启系统开关后所有引用模块都注册并能获取到数据
            ActivityEntrySwitchProxy switchProxy = (ActivityEntrySwitchProxy)Facade.RetrieveProxy(ActivityEntrySwitchProxy.NAME);
            ActivityEntryRedProxy redproxy = (ActivityEntryRedProxy)Facade.RetrieveProxy(ActivityEntryRedProxy.NAME);
            if (switchProxy != null)
            {
                // These are broadcasts, so every registered entry mediator re-applies the cached
                // data, not only the new one. A proxy whose request has not finished sends a null
                // body, which hides the buttons.
                SendNotification(EventsEnum.FRESH_ACTIVITYENTRYSWITCH_CMD, switchProxy.GetData());
            }
            if (redproxy != null)
            {
                SendNotification(EventsEnum.FRESH_ACTIVITYENTRYRED_CMD, redproxy.GetData());
            }
        }
    }
}
