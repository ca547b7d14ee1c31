/*
 * Holds the last sign/do reply, deserialized by Json.NET in InitData; unlike SevenSignProxy it
 * sends no notification, so readers must call GetData.
 */
using PureMVC.Patterns.Proxy;
using UnityEngine;
using Newtonsoft.Json;

namespace Casual
{
    public class SevenSignGetAwardProxy : Proxy
    {

        public new const string NAME = "SevenSignGetAwardProxy";
        SevenSignGetAwardData.SevenSignGetAwardRoot _data;
        public SevenSignGetAwardProxy() : base(NAME, "")
        {
        }


        public void InitData(string dataString)
        {
            _data = JsonConvert.DeserializeObject<SevenSignGetAwardData.SevenSignGetAwardRoot>(dataString);
        }

        public SevenSignGetAwardData.SevenSignGetAwardRoot GetData()
        {
            return _data;
        }

    }
}
