/*
 * Prepares the login scene and finishes a login. On Awake it restores saved login data into the
 * LoginDataManager singleton and creates any missing shared objects from prefabs. StartLogin asks
 * for a visitor login and keeps the caller's callback in a static field. When a server login
 * succeeds, GameLogin or UserCenterLogin finds this component and calls LoginSucc, which reports
 * the user to native code, fires the stored callback and shows the notice object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Casual
{
    //登录回调逻辑
    public class CasualLogin : MonoBehaviour {

        public GameObject nativeBridgeObj;

        public GameObject consoleObj;

        public GameObject httpRequest;

        public GameObject nativeDotObj;

        public GameObject activityEntryObj;

        public delegate void Suscc_CallBack();
        /// <summary>
        /// Static, so StartLogin can set it without an instance; LoginSucc invokes it directly.
        /// </summary>
        private static Suscc_CallBack loginSuccCallBack;

        public GameObject psnotice;

	    void Awake () {
            GetLocalizeData();
            // The bridge is created before the log check below, which goes through
            // NativeDataManager.GetInstance; the first such call reads its parameters through
            // NativeBridge.GetObj().
            if (FindObjectOfType<NativeBridge>()==null)
            {
                Instantiate(nativeBridgeObj);
            }
            if (NativeDataManager.GetInstance().getIsOpenLog() && FindObjectOfType<Console>()==null)
            {
                Instantiate(consoleObj);
            }
            // Each prefab is created only when no object of its type exists, so entering this
            // scene again does not add a second copy of any of them.
            if (FindObjectOfType<Request>()==null)
            {
                Instantiate(httpRequest);
            }
            if (FindObjectOfType<NativeDot>()==null)
            {
                Instantiate(nativeDotObj);
            }
            if (FindObjectOfType<ActivityEntry>()==null)
            {
                Instantiate(activityEntryObj);
            }
        }

        void Start () {

        }

        public void LoginSucc()
        {

            SetNativestatus();
            LoginSuccNativeDot();
            loginSuccCallBack();
            psnotice.SetActive(true);
            AppFacade.Instance.SendNotification(EventsEnum.REQ_ACTIVITYENTRYRED_CMD);
        }

        /// <summary>
        /// 将登录状态返回给原生
        /// </summary>
        private void SetNativestatus()
        {
            // The user id round-trips from int to decimal string and back to int, e.g. 12345 ->
            // "12345" -> 12345.
            NativeBridge.GetObj().Interact.SetGameUserId( int.Parse(LoginDataManager.GetInstance().getUserId()));

            if (Application.platform == RuntimePlatform.Android)
            {
                NativeBridge.GetObj().Interact.SetGameUserRegTime(LoginDataManager.GetInstance().getRegisterTime());
                NativeBridge.GetObj().Interact.SetAndroidGuestType(LoginDataManager.GetInstance().getGuestType());
            }
           
        }

        private void LoginSuccNativeDot()
        {
            NativeDot nativeDot = FindObjectOfType<NativeDot>();
            if (nativeDot != null)
            {
                nativeDot.LoginSuccDot();
            }

        }

        public void GetLocalizeData()
        {
            LoginDataManager loginDataManager = LocalizeData.LoadPlayer();
            if (loginDataManager != null)
            {
                // Copies every public property of the loaded object onto the existing singleton by
                // name, so holders of the singleton see the restored values. When no save exists
                // or it cannot be parsed, LoadPlayer returns null and the singleton is left as it
                // is.
                System.Reflection.PropertyInfo[] fieldInfo = loginDataManager.GetType().GetProperties();

                foreach (var field in fieldInfo)
                {
                    var name = field.Name;

                    object v = loginDataManager.GetType().GetProperty(name).GetValue(loginDataManager, null);
                    LoginDataManager instance = LoginDataManager.GetInstance();

                    typeof(LoginDataManager).GetProperty(name).SetValue(instance, v, null);
                }
            }
        }

        public static void StartLogin(Suscc_CallBack callBack)
        {
            //请求游客登录
            VisitorLogin.ReqVisitorLogin();
            loginSuccCallBack = callBack;
        }
    }
}
