/*
 * Sets up the main turntable page: registers the lamp, info, spin and box commands, the data
 * proxy, and a mediator for the view in the body. The proxy is registered before the mediator
 * because the mediator's constructor retrieves it. Lamp and info loads are then sent with type
 * INIT.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns.Command;

namespace Casual
{
    public class TurntableMainStartupCommand : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            
            Facade.RegisterCommand("CMD_SEND_LAMP", () => new LampCommand());
            Facade.RegisterCommand("CMD_SEND_INFO", () => new InfoCommand());
            Facade.RegisterCommand("CMD_SEND_TURN", () => new RotateCommand());
            Facade.RegisterCommand("CMD_SEND_OPEN_BOX", () => new OpenBoxCommand());
            Facade.RegisterProxy(new TurntableDataProxy());
            TurntableMainView view = notification.Body as TurntableMainView;
            Facade.RegisterMediator(new TurntableMainViewMediator(view));
        
            SendNotification("CMD_SEND_LAMP", null, "INIT");
            SendNotification("CMD_SEND_INFO", null, "INIT");
        }
    }
}
