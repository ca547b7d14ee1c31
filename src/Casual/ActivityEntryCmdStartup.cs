/*
 * Sets up the activity-entry pipeline once ActivityEntry starts. It registers the switch and
 * red-dot request commands and their proxies, then fires the switch request. Proxies are
 * registered before the request goes out so its callback can retrieve them.
 */
using UnityEngine;
using PureMVC.Patterns.Command;
using PureMVC.Interfaces;

namespace Casual
{
    public class ActivityEntryCmdStartup : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            Debug.Log("ActivityEntryCmdStartup.Execute()");

            // The factories build a fresh command for each notification.
            Facade.RegisterCommand(EventsEnum.REQ_ACTIVITYENTRYSWITCH_CMD, () => new ActivityEntryCmdSwitch());
            Facade.RegisterProxy(new ActivityEntrySwitchProxy());

            Facade.RegisterCommand(EventsEnum.REQ_ACTIVITYENTRYRED_CMD, () => new ActivityEntryCmdRed());
            Facade.RegisterProxy(new ActivityEntryRedProxy());

            SendNotification(EventsEnum.REQ_ACTIVITYENTRYSWITCH_CMD);
        }
    }
}
