/*
 * Drives the turntable entry button. It mirrors the sign-in button: Start hands this object to the
 * facade so a startup command can attach a mediator, and the mediator later calls the setters to
 * show the button, set its image, toggle the red dot and start or stop a looping wobble. The
 * wobble Sequence is the single piece of state. It is created on demand and killed on stop and on
 * destroy, where a remove notification also unregisters the mediator.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Casual
{
    /// <summary>
    /// 转盘入口
    /// </summary>
    public class ActTurnBtn : MonoBehaviour
    {
        [SerializeField]
        private GameObject btn = null;

        [SerializeField]
        private GameObject redIcon = null;

        /// <summary>
        /// Null means no wobble is running; SetBtnDance relies on that to build at most one
        /// sequence.
        /// </summary>
        private Sequence danceSequence = null;

        void Start()
        {
            //1.StartUp 框架初始化
            (AppFacade.Instance as AppFacade).SendNotification(EventsEnum.ACTTURNBTN_STARTUP, this);
        }

        void OnDestroy()
        {
            // The wobble loops forever, so it goes with the button.
            if (danceSequence != null)
            {
                danceSequence.Kill();
            }
            (AppFacade.Instance as AppFacade).SendNotification(EventsEnum.ACTTURNBTN_REMOVE);
        }

        public void SetBtnActive(bool isActive)
        {
            btn.gameObject.SetActive(isActive);
        }

        public void SetBtnDance(bool isDance)
        {
            RectTransform rect2D = btn.GetComponent<RectTransform>();
            // A hidden button never dances; a true request while it is inactive goes to the stop
            // branch.
            if (isDance && btn != null && btn.gameObject.activeSelf)
            {
                // Calling again with true while already dancing keeps the existing loop.
                if (danceSequence == null)
                {
                    danceSequence = DOTween.Sequence();
                    // Per loop: -15 degrees in 0.15s, then 15, -15, 15 at 0.3s each, back to 0 in
                    // 0.15s, then a 1s pause at 0. That is 2.2s in total, repeated.
                    danceSequence.Append(rect2D.DOLocalRotate(new Vector3(0, 0, -15f), 0.15f));
                    danceSequence.Append(rect2D.DOLocalRotate(new Vector3(0, 0, 15f), 0.3f));
                    danceSequence.Append(rect2D.DOLocalRotate(new Vector3(0, 0, -15f), 0.3f));
                    danceSequence.Append(rect2D.DOLocalRotate(new Vector3(0, 0, 15f), 0.3f));
                    danceSequence.Append(rect2D.DOLocalRotate(new Vector3(0, 0, 0), 0.15f));

                    danceSequence.Append(rect2D.DOLocalRotate(new Vector3(0, 0, 0f), 1f));
                    // Infinite loop; it stops only through Kill.
                    danceSequence.SetLoops(-1);
                }
            }
            else
            {
                if (danceSequence != null)
                {
                    // Completes then kills the sequence, and the reset below guarantees zero
                    // rotation even if it stopped mid-swing.
                    danceSequence.Kill(true);
                    danceSequence = null;
                }
                rect2D.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            }
        }

        public void SetBtnTexture(Texture2D texture)
        {
            texture.wrapMode = TextureWrapMode.Clamp;
            // Full-texture sprite pivoted at the bottom-left; SetNativeSize makes the Image match
            // the texture's pixel dimensions.
            Sprite sprite = Sprite.Create(texture, new UnityEngine.Rect(0, 0, texture.width, texture.height), new Vector2(0f, 0f));
            btn.GetComponent<Image>().sprite = sprite;
            btn.GetComponent<Image>().SetNativeSize();
        }

        //小红点活动显示
        public void SetRedIconActive(bool isActive)
        {
            // Requires the button to be active already, which is why switch data is broadcast
            // before red-dot data is requested.
            redIcon.gameObject.SetActive(isActive && btn != null && btn.gameObject.activeSelf);
        }
    }
}
