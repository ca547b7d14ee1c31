/*
 * Holds the turntable screen's details, which TurntableDataProxy deserializes from JSON; frist
 * defaults to false and the proxy reads and writes it directly.
 */
using System.Collections.Generic;

namespace Casual
{
    public class InfoDataModel
    {
        public string title { get; set; }
        public string subTitle { get; set; }
        public string activityTime { get; set; }
        public Turntable turntable { get; set; }
        public Extra extra { get; set; }
        public List<GoodsItem> goods { get; set; }
        public bool frist = false;
    }
}
