/*
 * Registers a mediator for the video prompt view passed as the notification body; that mediator
 * reads the proxy while it is being constructed.
 */
using UnityEngine;
using PureMVC.Patterns.Command;
using PureMVC.Interfaces;

namespace Casual{
    public class TurntableVideoStartupCommand:SimpleCommand{
        public override void Execute(INotification notification) {
            TurntableVideoView view = notification.Body as TurntableVideoView;
            Facade.RegisterMediator(new TurntableVideoViewMediator(view));
        }
    }
}
