/*
 * Runs when a turntable button starts. It registers an ActTurnBtnMediator for the button passed in
 * the body, then re-sends any switch and red-dot data the proxies hold, so a late-created button
 * picks up current state. Proxies that are not registered yet are skipped, and the button then
 * waits for later broadcasts.
 */
using UnityEngine;
using PureMVC.Patterns.Command;
using PureMVC.Interfaces;

namespace Casual
{
    public class ActTurnBtnCmdStartup :SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            Debug.Log("ActTurnBtnCmdStartup.Execute()");

            ActTurnBtn versionInfo = notification.Body as ActTurnBtn;        
            Facade.RegisterMediator(new ActTurnBtnMediator(versionInfo));

            //开启系统开关后所有引用模块都注册并能获取到数据
            ActivityEntrySwitchProxy switchProxy = (ActivityEntrySwitchProxy)Facade.RetrieveProxy(ActivityEntrySwitchProxy.NAME);
            ActivityEntryRedProxy redproxy = (ActivityEntryRedProxy)Facade.RetrieveProxy(ActivityEntryRedProxy.NAME);
            if (switchProxy != null)
            {
                // Broadcast to every entry mediator; if the proxy's request is still pending the
                // body is null, which hides the buttons.
                SendNotification(EventsEnum.FRESH_ACTIVITYENTRYSWITCH_CMD, switchProxy.GetData());
            }
            if (redproxy != null)
            {
                SendNotification(EventsEnum.FRESH_ACTIVITYENTRYRED_CMD, redproxy.GetData());
            }
        }
    }
}
