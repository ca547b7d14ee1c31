/*
 * Notification names shared by views, commands and mediators. PureMVC routes by these string
 * values, so each value must stay distinct, and editing one changes who receives it. STARTUP names
 * start commands registered in AppFacade, REQ names start the request commands registered by
 * ActivityEntryCmdStartup, FRESH names carry proxy data to mediators, and REMOVE names come from
 * the buttons' OnDestroy.
 */
using UnityEngine;

namespace Casual
{
    public class EventsEnum
    {
        //游戏活动开启开关入口
        public const string ACTIVITYENTRY_STARTUP = "ActivityEntry_Startup";

        /// <summary>
        /// Sent without a body to start a server request.
        /// </summary>
        public const string REQ_ACTIVITYENTRYSWITCH_CMD = "Req_ActivityEntrySwitch_Cmd";
        public const string REQ_ACTIVITYENTRYRED_CMD = "Req_ActivityEntryRed_Cmd";
        /// <summary>
        /// The body is the proxy's parsed reply, or null if none has arrived yet.
        /// </summary>
        public const string FRESH_ACTIVITYENTRYSWITCH_CMD = "Fresh_ActivityEntrySwitch_Cmd";
        public const string FRESH_ACTIVITYENTRYRED_CMD = "Fresh_ActivityEntryRed_Cmd";

        //各活动StartUp初始化

        //签到
        public const string ACTSIGNBTN_STARTUP = "ActSignBtn_Startup";
        //转盘
        public const string ACTTURNBTN_STARTUP = "ActTurnBtn_Startup";

        /// <summary>
        /// Sent from each button's OnDestroy so its mediator removes itself.
        /// </summary>
        public const string ACTSIGNBTN_REMOVE = "ActSignBtn_Remove";
        public const string ACTTURNBTN_REMOVE = "ActTurnBtn_Remove";

        //签到活动 
        public const string SEVENSIGN_STARTUP = "sevenSign_startup";
        public const string SEVENSIGN_GETAWARD_STARTUP = "sevenSign_GetAward_startup";
        
        public const string REQ_SEVENSIGN_COMMAND = "Reg_SevenSignCommand";
        public const string REQ_SEVENSIGN_GETAWARD_COMMAND = "Reg_SevenSign_GetAward_Command";
        
        public const string MSG_SEVEBSIGN_UPDATE = "Msg_UpdateSevenSignView";
        public const string MSG_SEVENSIGN_GETAWARD_UPDATE = "Msg_Update_GetAwardSevenSignView";

        public const string MSG_SEVENSIGN_PALYVIDEO = "MSG_SevenSign_PlayVideo";

        //转盘活动
        public const string TURNTABLE_MAIN_STARTUP = "turntable_main_startup";
        public const string TURNTABLE_VIDEO_STARTUP = "turntable_video_startup";
        public const string TURNTABLE_REWARD_STARTUP = "turntable_reward_startup";

    }
}
