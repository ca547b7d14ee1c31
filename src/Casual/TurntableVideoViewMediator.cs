/*
 * Fills the video prompt's second tip with the proxy's remaining ad-chance count, wrapped in
 * rich-text color and size tags; the proxy must already be registered by the main startup command.
 */
using UnityEngine.UI;
using DG.Tweening;
using PureMVC.Interfaces;
using PureMVC.Patterns.Mediator;
using UnityEngine;

namespace Casual{
    public class TurntableVideoViewMediator : Mediator{
        public new const string NAME = "TurntableVideoViewMediator";
        
        public TurntableVideoViewMediator(TurntableVideoView viewComponent) : base(NAME, viewComponent){
            TurntableDataProxy proxy = (TurntableDataProxy)Facade.RetrieveProxy("TurntableDataProxy");
            var tips2 = viewComponent.transform.Find("Root/TextTips2").gameObject.GetComponent<Text>();
            tips2.text = "今日还有<color=#C91010><size=66>"+proxy.GetAddCount()+"</size></color>次领取机会";
        }
    }
}
