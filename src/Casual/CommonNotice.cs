/*
 * A notice popup: SetText fills its text, and Subscribe adds handlers that OnButtonPressed runs
 * before destroying the popup's GameObject. The close button path destroys it without running
 * them, and setCloseHide hides that close button. Handlers are dropped in OnDestroy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Casual
{
    public class CommonNotice : MonoBehaviour
    {
        [SerializeField] public Text content;

        public Action callback;

        [SerializeField]
        public GameObject closeButton;

        void Awake()
        {
        }

        public void Subscribe(System.Action call)
        {
            // Handlers accumulate, so subscribing the same delegate twice makes it run twice on
            // one press.
            callback += call;
        }

        void OnDestroy()
        {
            callback = null;
        }

        /// <summary>
        /// Raises the button pressed event.
        /// </summary>
        public void OnButtonPressed()
        {
            if (callback != null)
            {
                callback();
            }

            Close();
        }

        public void OnCloseButtonPressed()
        {
            Close();
        }

        public void setCloseHide()
        {
            closeButton.SetActive(false);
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
