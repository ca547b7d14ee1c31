/*
 * Holds the activity switch reply. Newtonsoft parses the config JSON into ActivityEntrySwitchData,
 * whose module list describes each activity entry. ActivityEntrySwitchProxy keeps the latest
 * parse, which the switch command broadcasts and the button startup commands replay.
 */
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns.Proxy;
using Newtonsoft.Json;

namespace Casual
{
    /// <summary>
    /// Mirrors one module entry of the reply. Of its fields the shown mediators read only two: key,
    /// compared with "sign" and "turntable", and sval, passed to WWWDownloadImage as the image to
    /// load.
    /// </summary>
    public class ModuleItem
    {
        public int usered { get; set; }
        public string openval { get; set; }
        public string openext { get; set; }
        public int isdisplay { get; set; }
        public string closebid { get; set; }
        public int isgif { get; set; }
        public int isCollection { get; set; }
        public int keyId { get; set; }
        public int weight { get; set; }
        public int showtype { get; set; }
        public string redvalue { get; set; }
        public int floatshow { get; set; }
        public string mutexName { get; set; }
        public string name { get; set; }
        public string sval { get; set; }
        public string gifplist { get; set; }
        public int recommendType { get; set; }
        public int id { get; set; }
        public string showvalue { get; set; }
        public int timingstate { get; set; }
        public int modulelockstatus { get; set; }
        public string key { get; set; }
        public int opentype { get; set; }
        public string gifpng { get; set; }
    }

    /// <summary>
    /// Has no members, so anything under settings in the reply is dropped during parsing.
    /// </summary>
    public class Settings
    {
    }

    public class ActSwitchData
    {
        public List<ModuleItem> module { get; set; }
        public Settings settings { get; set; }
    }

    public class ActivityEntrySwitchData
    {
        public ActSwitchData data { get; set; }
        public int errCode { get; set; }
        public string errDesc { get; set; }
    }

    public class ActivityEntrySwitchProxy : Proxy
    {
        public new const string NAME = "ActivityEntrySwitchProxy";

        ActivityEntrySwitchData _data;

        public ActivityEntrySwitchProxy() : base(NAME, "")
        {
        }

        public void FreshData(string dataString)
        {
            // Replaces the stored reply each time; before the first call GetData returns null.
            _data = JsonConvert.DeserializeObject<ActivityEntrySwitchData>(dataString);
        }

        public ActivityEntrySwitchData GetData()
        {
            return _data;
        }
    }
}
