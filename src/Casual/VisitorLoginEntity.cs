/*
 * JSON shapes for the visitor login reply: a root with errCode, errDesc and a data block of token
 * and account values.
 */
namespace Casual
{
    public class VisitorLoginEntityData
    {
        /// <summary>
        /// These property names and types are the same as the first group in LoginDataManager,
        /// accessToken through userRole.
        /// </summary>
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
    }

    public class VisitorLoginEntityRoot
    {
        public VisitorLoginEntityData data { get; set; }

        public int errCode { get; set; }

        public string errDesc { get; set; }
    }
    
}
