/*
 * Models the sign/info reply (errCode, errDesc, and a data part with a received list and a per-day
 * info list) and stores it in the proxy. InitData parses the raw text with Json.NET and at once
 * sends "Msg_UpdateSevenSignView" with the result, so SevenSignMediator redraws after every parsed
 * reply, including error replies.
 */
using PureMVC.Patterns.Proxy;
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Casual
{
    public class SevenSignSeverData
    {
        public List<ReceivedItem> received { get; set; }
        public List<InfoItem> info { get; set; }
    }

    public class SevenSignData
    {
        public int errCode { get; set; }
        public string errDesc { get; set; }
        public SevenSignSeverData data { get; set; }

    }


    public class ReceivedItem
    {
        public string title { get; set; }
        public string icon { get; set; }
        public int progress { get; set; }
        public int total { get; set; }

    }

    public class InfoItem
    {
        public string icon { get; set; }
        public int status { get; set; }
        public string type { get; set; }
        public int count { get; set; }


    }
    public class SevenSignProxy : Proxy
    {

        public new const string NAME = "SevenSignProxy";
        SevenSignData _data;
        public SevenSignProxy() : base(NAME, "")
        {
        }


        public void InitData(string dataString)
        {
            _data = JsonConvert.DeserializeObject<SevenSignData>(dataString);
             // Sent before SevenSignReqCommandInfo checks errCode, so the mediator sees error
             // replies too.
             SendNotification("Msg_UpdateSevenSignView", _data);
        }

        public SevenSignData GetData()
        {
            return _data;
        }

    }
}
