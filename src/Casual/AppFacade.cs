using PureMVC.Interfaces;
using PureMVC.Patterns.Facade;
using UnityEngine;

namespace Casual
{
    /// <summary>
    /// Lazily created single facade shared by all components; the instance is created on first
    /// access.
    /// </summary>
    public class AppFacade : Facade
    {
        private static AppFacade m_instance;
        public static IFacade Instance
        {
            /* 提供一个方法调用Facade */
            get
            {
                // Not locked; creation assumes access from the main thread.
                if (m_instance == null)
                    m_instance = new AppFacade();
                return m_instance;
            }
        }

        public AppFacade()
        {
        }    
    }
}
