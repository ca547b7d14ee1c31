/*
 * Holds the red-dot reply. Newtonsoft parses the JSON into ActivityEntryRedData, whose entrance
 * list pairs an activity type with a dance flag, and ActivityEntryRedProxy keeps the latest parse
 * for commands to broadcast and replay.
 */
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns.Proxy;
using Newtonsoft.Json;

namespace Casual
{
    public class EntranceItem
    {
        public string type { get; set; }
        public string dance { get; set; }
    }

    public class ActRedData
    {
        public List<EntranceItem> entrance { get; set; }
    }

    public class ActivityEntryRedData
    {
        public int errCode { get; set; }
        public string errDesc { get; set; }
        public ActRedData data { get; set; }
    }

    public class ActivityEntryRedProxy : Proxy
    {
        public new const string NAME = "ActivityEntryRedProxy";

        ActivityEntryRedData _data;

        public ActivityEntryRedProxy() : base(NAME, "")
        {
        }

        public void FreshData(string dataString)
        {
            // Each call replaces the previous reply; GetData returns null until the first
            // successful request.
            _data = JsonConvert.DeserializeObject<ActivityEntryRedData>(dataString);
        }

        public ActivityEntryRedData GetData()
        {
            return _data;
        }
    }
}
