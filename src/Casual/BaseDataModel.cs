/*
 * Holds a list of lamp strings, an index, and a reward dictionary keyed by string.
 */
using System.Collections.Generic;

namespace Casual
{
    public class BaseDataModel
    {
        public List<string> lamps { get; set; }
        public int index { get; set; }
        public Dictionary<string, object > rewards = new Dictionary<string, object>();

        
    }
}
