/*
 * Process-wide store of the logged-in user's account and profile values, reached through the
 * lazily created GetInstance singleton. UserCenterLogin and CasualLogin copy values into it by
 * property name, so a renamed or retyped property here breaks those copies. The get methods give
 * text forms with fallbacks for callers that build requests.
 */
using UnityEngine;

namespace Casual
{
    [System.Serializable]
    public class LoginDataManager
    {
        /// <summary>
        /// Backs isGuest; the starting value of 1 means a fresh instance counts as a guest until a
        /// reply sets isGuest.
        /// </summary>
        private int guestType = 1; // 游客类型 增属性非payload字段

        /// <summary>
        /// Public and static, so it can be replaced directly; GetInstance only creates an instance
        /// when this is null.
        /// </summary>
        public static LoginDataManager m_LoginDataManager;
        public static LoginDataManager GetInstance()
        {
            if (m_LoginDataManager == null)
            {
                m_LoginDataManager = new LoginDataManager();
            }
            return m_LoginDataManager;
        }

        public string accessToken { get; set; }

        public int activeGame { get; set; }

        public int expiresIn { get; set; }

        public int gid { get; set; }

        public string headImgUrl { get; set; }

        public int lastLoginTime { get; set; }

        public string nickName { get; set; }

        public string openId { get; set; }

        public string refreshToken { get; set; }

        public int regTime { get; set; }

        public int sex { get; set; }

        public string unionId { get; set; }

        public int userId { get; set; }

        public string userIp { get; set; }

        public int userRole { get; set; }

        /// <summary>
        /// Exposed as a property so the reflective copies in CasualLogin and UserCenterLogin, which
        /// only look at properties, include it.
        /// </summary>
        public int isGuest
        {
            get
            {
                return guestType;
            }
            set
            {
                this.guestType = value;
            }
        }

        public string name { get; set; }

        public string headUrl { get; set; }

        public int level { get; set; }

        public int gameDayCount { get; set; }

        public int newbeeReward { get; set; }

        public int isNewbee { get; set; }

        public int isBindWechat { get; set; }

        public int isVerify { get; set; }

        public string verifyName { get; set; }

        public int isBindAlipay { get; set; }

        public string alipayName { get; set; }

        public string phone { get; set; }

        public int newbeePhase { get; set; }

        public int hasSystemReward { get; set; }

        public int isOpenHall { get; set; }

        public int gameCount { get; set; }

        public int openHallCount { get; set; }

        public string isRegister { get; set; }

        public string hasWechatInviter { get; set; }

        public int registerDay { get; set; }

        public int registerTime { get; set; }

        public int masterId { get; set; }

        public int cancelStatus { get; set; }

        public string getAccessToken()
        {
            // The token getters give "" rather than null, so callers get text even before a login.
            return accessToken == null ? "" : accessToken;
        }

        public string getRefreshToken()
        {
            return refreshToken == null ? "" : refreshToken;
        }

        public string getUserId()
        {
            // Gives the id in decimal, e.g. "0" before any value is set, since an int property
            // starts at 0.
            return userId.ToString() == null ? "0" : userId.ToString();
        }

        public string getGId()
        {
            return gid.ToString() == null ? "0" : gid.ToString();
        }

        public string getUnionId()
        {
            return unionId == null ? "0" : unionId;
        }

        public string getUserIp()
        {
            return userIp == null ? "0.0.0.0" : userIp;
        }

        public string getOpenId()
        {
            return openId == null ? "" : openId;
        }

        public string getRegisterTime()
        {
            return registerTime.ToString() == null ? "0" : registerTime.ToString();
        }

        public bool getGuestType()
        {
            // Only isGuest == 1 counts as a guest; 0 or any other value gives false.
            return isGuest == 1? true : false;
        }

        public string getNikeName()
        {
            return name == null ? "" : name;
        }
    }
}
