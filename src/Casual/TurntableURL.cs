/*
 * Relative request paths for the turntable's lamp, info, spin and receive calls, kept as
 * constants.
 */
namespace Casual
{
    public class TurntableURL
    {
        public const string Lamp = "psactivity/v1/leisure/turntable/lamp";
        public const string Info = "psactivity/v1/leisure/turntable/info";
        public const string Start = "psactivity/v1/leisure/turntable/do";
        public const string Receive = "psactivity/v1/leisure/turntable/receive";
    }
}
