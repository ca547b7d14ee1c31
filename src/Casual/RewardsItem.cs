/*
 * One box entry: the draw count required to unlock it and its status code.
 */
namespace Casual
{
    public class RewardsItem
    {
        public int require { get; set; }
        public int status { get; set; }
        
    }
}
