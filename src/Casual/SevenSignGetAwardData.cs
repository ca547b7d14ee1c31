namespace Casual.SevenSignGetAwardData
{
    /// <summary>
    /// Reply of the sign-in claim (sign/do); property names match the server keys.
    /// </summary>
    public class SevenSignGetAwardRoot
    {
        public int errCode { get; set; }
        public string errDesc { get; set; }
        public SevenSignGetAwardData data { get; set; }
    }

    /// <summary>
    /// The claimed reward: its name, icon, pieces won and the collection progress after the claim.
    /// </summary>
    public class SevenSignGetAwardData
    {
        public string title { get; set; }
        public string icon { get; set; }
        public int count { get; set; }
        public int progress { get; set; }
        public int total { get; set; }
    }
}
