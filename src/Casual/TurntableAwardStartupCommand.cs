/*
 * Registers the double-reward command, then a mediator for the reward view passed as the
 * notification body; that mediator reads the proxy reward while it is being constructed.
 */
using UnityEngine;
using PureMVC.Patterns.Command;
using PureMVC.Interfaces;

namespace Casual{
    public class TurntableAwardStartupCommand:SimpleCommand{
        public override void Execute(INotification notification) {
            Facade.RegisterCommand("CMD_SEND_DOUBLE_REWARD", () => new RewardDoubleCommand());

            
            TurntableRewardView view = notification.Body as TurntableRewardView;
            Facade.RegisterMediator(new TurntableRewardViewMediator(view));
        }
    }
}
