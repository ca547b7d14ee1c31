// Stand-in for the PureMVC package (PureMVC.Patterns.Facade): one facade holding the commands,
// proxies and mediators. Its state is cleared and initialised again on EngineHost.Reset, so the
// game's facade (kept in its own static) starts fresh in each test.
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns.Observer;
using UnityEngine;

namespace PureMVC.Patterns.Facade
{
    public class Facade : IFacade
    {
        static Facade instance;

        readonly Dictionary<string, Func<ICommand>> commandMap = new Dictionary<string, Func<ICommand>>();
        readonly Dictionary<string, IProxy> proxyMap = new Dictionary<string, IProxy>();
        readonly Dictionary<string, IMediator> mediatorMap = new Dictionary<string, IMediator>();
        readonly Dictionary<string, List<IMediator>> observerMap = new Dictionary<string, List<IMediator>>();

        static Facade()
        {
            EngineHost.Resetting += () =>
            {
                if (instance != null)
                    instance.Clear();
            };
        }

        public Facade()
        {
            instance = this;
            InitializeController();
        }

        // The facade every Notifier talks to: the last one made.
        internal static IFacade GetInstance()
        {
            return instance ?? new Facade();
        }

        /// <summary>
        /// Hook where a facade registers its startup commands.
        /// </summary>
        protected virtual void InitializeController()
        {
        }

        void Clear()
        {
            commandMap.Clear();
            proxyMap.Clear();
            mediatorMap.Clear();
            observerMap.Clear();
            InitializeController();
        }

        /// <summary>
        /// Each notification of that name runs a new command from commandFunc.
        /// </summary>
        public void RegisterCommand(string notificationName, Func<ICommand> commandFunc)
        {
            commandMap[notificationName] = commandFunc;
        }

        public void RegisterProxy(IProxy proxy)
        {
            proxyMap[proxy.ProxyName] = proxy;
            proxy.OnRegister();
        }

        public IProxy RetrieveProxy(string proxyName)
        {
            IProxy proxy;
            return proxyMap.TryGetValue(proxyName, out proxy) ? proxy : null;
        }

        /// <summary>
        /// A mediator whose name is already registered is ignored.
        /// </summary>
        public void RegisterMediator(IMediator mediator)
        {
            if (mediatorMap.ContainsKey(mediator.MediatorName))
                return;
            mediatorMap[mediator.MediatorName] = mediator;
            foreach (string interest in mediator.ListNotificationInterests())
            {
                List<IMediator> observers;
                if (!observerMap.TryGetValue(interest, out observers))
                {
                    observers = new List<IMediator>();
                    observerMap[interest] = observers;
                }
                observers.Add(mediator);
            }
            mediator.OnRegister();
        }

        /// <summary>
        /// Unregisters first and then calls OnRemove, so a mediator that removes itself there
        /// finds nothing left to remove.
        /// </summary>
        public IMediator RemoveMediator(string mediatorName)
        {
            IMediator mediator;
            if (!mediatorMap.TryGetValue(mediatorName, out mediator))
                return null;
            mediatorMap.Remove(mediatorName);
            foreach (string interest in mediator.ListNotificationInterests())
            {
                List<IMediator> observers;
                if (observerMap.TryGetValue(interest, out observers))
                    observers.Remove(mediator);
            }
            mediator.OnRemove();
            return mediator;
        }

        /// <summary>
        /// Runs the command registered for the name, then tells the interested mediators (those
        /// registered when the notification was sent).
        /// </summary>
        public virtual void SendNotification(string notificationName, object body = null, string type = null)
        {
            INotification notification = new Notification(notificationName, body, type);
            Func<ICommand> commandFunc;
            if (commandMap.TryGetValue(notificationName, out commandFunc))
                commandFunc().Execute(notification);
            List<IMediator> observers;
            if (observerMap.TryGetValue(notificationName, out observers))
            {
                foreach (IMediator mediator in observers.ToArray())
                    mediator.HandleNotification(notification);
            }
        }
    }
}
