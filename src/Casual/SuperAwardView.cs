/*
 * A popup with a text field and callbacks: OnButtonPressed runs the subscribed handlers, then
 * destroys the popup's GameObject. OnCloseButtonPressed only destroys it, and OnDestroy drops the
 * handlers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Casual
{
    public class SuperAwardView : MonoBehaviour
    {
        [SerializeField] public Text content;

        public Action callback;

        void Awake()
        {
        }

        public void Subscribe(System.Action call)
        {
            // Repeated subscriptions of one delegate run it that many times.
            callback += call;
        }

        void OnDestroy()
        {
            // Clearing here releases subscriber references along with the popup.
            callback = null;
        }

        /// <summary>
        /// Raises the button pressed event.
        /// </summary>
        public void OnButtonPressed()
        {
            if (callback != null)
            {
                callback?.Invoke();
            }

            Close();
        }

        public void OnCloseButtonPressed()
        {
            Close();
        }

        public void SetText(string text)
        {
            content.text = text;
        }

        public void Close()
        {
            // 销毁自身
            Destroy(this.gameObject);
        }
    }
}
