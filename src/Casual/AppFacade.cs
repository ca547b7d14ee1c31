/*
 * Application-wide PureMVC facade. Instance creates it on first access and returns the same object
 * afterwards. InitializeController maps each startup notification name to the command that handles
 * it, and views send those names through Instance cast back to AppFacade.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns.Facade;
using UnityEngine;

namespace Casual
{
    public class AppFacade : Facade
    {
        private static AppFacade m_instance;
        public static IFacade Instance
        {
            /* 提供一个方法调用Facade */
            get
            {
                if (m_instance == null)
                    m_instance = new AppFacade();
                return m_instance;
            }
        }

        public AppFacade()
        {
        }    

        /// <summary>
        /// Registers the startup command of each view; the views send these from Start with
        /// themselves as the body.
        /// </summary>
        protected override void InitializeController()
        {
            // The base call sets up the controller that RegisterCommand writes into, so it must
            // come first.
            base.InitializeController();
            // Only startup names are mapped here; request commands such as
            // REQ_ACTIVITYENTRYSWITCH_CMD are added later by ActivityEntryCmdStartup.
            RegisterCommand(EventsEnum.ACTIVITYENTRY_STARTUP, () => new ActivityEntryCmdStartup());
            RegisterCommand(EventsEnum.ACTSIGNBTN_STARTUP, () => new ActSignBtnCmdStartup());
            RegisterCommand(EventsEnum.ACTTURNBTN_STARTUP, () => new ActTurnBtnCmdStartup());
            RegisterCommand(EventsEnum.SEVENSIGN_STARTUP, () => new SevenSignCommandMacro());
            RegisterCommand(EventsEnum.SEVENSIGN_GETAWARD_STARTUP, () => new SevenSignGetAwardCommand());
            RegisterCommand(EventsEnum.TURNTABLE_MAIN_STARTUP, () => new TurntableMainStartupCommand());
            RegisterCommand(EventsEnum.TURNTABLE_VIDEO_STARTUP, () => new TurntableVideoStartupCommand());
            RegisterCommand(EventsEnum.TURNTABLE_REWARD_STARTUP, () => new TurntableAwardStartupCommand());
        }
    }
}
