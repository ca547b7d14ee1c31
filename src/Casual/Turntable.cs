/*
 * Wheel segment list plus the remaining free and ad chance counts.
 */
using System.Collections.Generic;

namespace Casual
{
    public class Turntable
    {
        public List<TableItem> table { get; set; }
        public int freeChance { get; set; }
        public int adChance { get; set; }
    }
}
