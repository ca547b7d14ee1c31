/*
 * Box section data: one progress value plus the list of per-box reward entries.
 */
using System.Collections.Generic;

namespace Casual
{
    public class Extra
    {
        public int progress { get; set; }
        public List<RewardsItem> rewards { get; set; }
    }
}
