/*
 * JSON shapes for the account-center login reply. UserCenterLogin copies every property of
 * UserCenterLoginEntityData onto LoginDataManager by name, so each property added here needs a
 * LoginDataManager property of the same name and type.
 */
namespace Casual
{
    public class UserCenterLoginEntityData
    {
        /// <summary>
        /// An int from the reply; a value of 1 marks a guest for LoginDataManager.getGuestType.
        /// </summary>
        public int isGuest { get; set; }

        public int userId { get; set; }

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

        public string unionId { get; set; }

        public int isOpenHall { get; set; }

        public int gameCount { get; set; }

        public int openHallCount { get; set; }

        public string isRegister { get; set; }

        public string hasWechatInviter { get; set; }

        public int registerDay { get; set; }

        public int registerTime { get; set; }

        public int masterId { get; set; }

        public int cancelStatus { get; set; }
    }

    public class UserCenterLoginEntityRoot
    {
        /// <summary>
        /// Read only when errCode is 0; otherwise errDesc and errCode form the notice text.
        /// </summary>
        public UserCenterLoginEntityData data { get; set; }

        public int errCode { get; set; }

        public string errDesc { get; set; }
    }
}
