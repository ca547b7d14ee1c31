/*
 * Scene object that starts the activity-entry flow. It survives scene loads, and on Start it sends
 * the bodiless startup notification that registers the commands and proxies and requests switch
 * data.
 */
using UnityEngine;
using UnityEngine.UI;
using PureMVC.Patterns.Facade;
using PureMVC.Interfaces;

namespace Casual
{
    public class ActivityEntry : MonoBehaviour
    { 
        void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        void Start()
        {
            //1.StartUp 框架初始化
            (AppFacade.Instance as AppFacade).SendNotification(EventsEnum.ACTIVITYENTRY_STARTUP);      
        }
    }
}
