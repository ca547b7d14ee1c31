// Stand-in for the PureMVC package (PureMVC.Interfaces): a small working replacement written from
// the calls in src/Casual.
using System;

namespace PureMVC.Interfaces
{
    public interface INotification
    {
        string Name { get; }
        object Body { get; set; }
        string Type { get; set; }
    }

    public interface INotifier
    {
        void SendNotification(string notificationName, object body = null, string type = null);
    }

    public interface ICommand : INotifier
    {
        void Execute(INotification notification);
    }

    public interface IProxy : INotifier
    {
        string ProxyName { get; }
        object Data { get; set; }
        void OnRegister();
        void OnRemove();
    }

    public interface IMediator : INotifier
    {
        string MediatorName { get; }
        object ViewComponent { get; set; }
        string[] ListNotificationInterests();
        void HandleNotification(INotification notification);
        void OnRegister();
        void OnRemove();
    }

    /// <summary>
    /// Declares fewer members than PureMVC's IFacade, which can also remove and check commands and
    /// proxies, retrieve and check mediators, and notify observers directly.
    /// </summary>
    public interface IFacade : INotifier
    {
        void RegisterCommand(string notificationName, Func<ICommand> commandFunc);
        void RegisterProxy(IProxy proxy);
        IProxy RetrieveProxy(string proxyName);
        void RegisterMediator(IMediator mediator);
        IMediator RemoveMediator(string mediatorName);
    }
}
