/*
 * One collectible entry: title, icon, and current progress toward a total.
 */
namespace Casual
{
    public class GoodsItem
    {
        public string title { get; set; }
        public string icon { get; set; }
        public int progress { get; set; }
        public int total { get; set; }
    }
}
