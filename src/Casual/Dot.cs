/*
 * Routes analytics events, given as a DotModel of type, page and event strings, to the native
 * bridge's modelEvent call.
 */
using UnityEngine;

namespace Casual
{
    public struct DotModel
    {
        public string Type;
        public string Page;
        public string Event;

        public DotModel(string _type, string _page, string _event)
        {
            this.Type = _type;
            this.Page = _page;
            this.Event = _event;
        }
    }

    // 定义 Dot 数据发送处，每个开发者都会操作到
    public class Dot : Singleton<Dot>
    {
        // 处理 DotModel 格式数据
        public void Send(object obj)
        {
            // Only a boxed DotModel is accepted; any other object is dropped silently.
            if (!(obj is DotModel))
                return;
            DotModel model = (DotModel)obj;
            Send(model.Type, model.Page, model.Event);
        }

        private void Send(string eventType, string pageId, string eventId)
        {
            // An event missing any of the three strings is never sent.
            if (string.IsNullOrEmpty(eventType) || string.IsNullOrEmpty(pageId) || string.IsNullOrEmpty(eventId))
                return;

            NativeBridge.GetObj().Interact.modelEvent(eventType, pageId, eventId);
        }
    }
}
