/*
 * Drives the sign-in entry button on screen. On Start it announces itself to the facade so that a
 * startup command can attach a mediator. The mediator then calls the setters here to show or hide
 * the button, swap its picture, toggle its red dot and run a looping wobble. The wobble Sequence
 * is the only state kept. It is built lazily and killed both when stopped and when the object is
 * destroyed, and destruction also sends a remove notification so the mediator unregisters.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Casual
{
    /// <summary>
    /// 签到活动
    /// </summary>
    public class ActSignBtn : MonoBehaviour
    {
        [SerializeField]
        private GameObject btn = null;

        [SerializeField]
        private GameObject redIcon = null;

        /// <summary>
        /// Non-null only while the wobble is looping; SetBtnDance treats null as "not dancing" and
        /// builds the sequence only then.
        /// </summary>
        private Sequence danceSequence = null;


        void Start()
        {
            //1.StartUp 框架初始化
            (AppFacade.Instance as AppFacade).SendNotification(EventsEnum.ACTSIGNBTN_STARTUP, this);
        }

        void OnDestroy()
        {
            // The wobble loops forever, so it goes with the button.
            if (danceSequence != null)
            {
                danceSequence.Kill();
            }
            (AppFacade.Instance as AppFacade).SendNotification(EventsEnum.ACTSIGNBTN_REMOVE);
        }
        //活动显示
        public void SetBtnActive(bool isActive)
        {
            btn.gameObject.SetActive(isActive);
        }

        public void SetBtnDance(bool isDance)
        {
            RectTransform rect2D = btn.GetComponent<RectTransform>();
            // Dancing needs the button to be visible, so a true request on a hidden button falls
            // through to the stop branch instead.
            if (isDance && btn != null && btn.gameObject.activeSelf)
            {
                // Repeated true calls leave the running loop alone rather than stacking a second
                // sequence on the same transform.
                if (danceSequence == null)
                {
                    danceSequence = DOTween.Sequence();
                    // One cycle: tilt to -15 degrees in 0.15s, swing to 15, -15 and 15 at 0.3s
                    // each, then return upright in 0.15s (1.2s of motion). A final 1s rotate to 0
                    // only holds still, so each loop lasts 2.2s.
                    danceSequence.Append(rect2D.DOLocalRotate(new Vector3(0, 0, -15f), 0.15f));
                    danceSequence.Append(rect2D.DOLocalRotate(new Vector3(0, 0, 15f), 0.3f));
                    danceSequence.Append(rect2D.DOLocalRotate(new Vector3(0, 0, -15f), 0.3f));
                    danceSequence.Append(rect2D.DOLocalRotate(new Vector3(0, 0, 15f), 0.3f));
                    danceSequence.Append(rect2D.DOLocalRotate(new Vector3(0, 0, 0), 0.15f));

                    danceSequence.Append(rect2D.DOLocalRotate(new Vector3(0, 0, 0f), 1f));
                    // -1 loops forever; only a Kill ends it.
                    danceSequence.SetLoops(-1);
                }
            }
            else
            {
                if (danceSequence != null)
                {
                    // Kill(true) asks DOTween to complete before killing. The rotation is then
                    // forced to zero so the button ends upright whatever frame the wobble was on.
                    danceSequence.Kill(true);
                    danceSequence = null;
                }
                rect2D.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            }
        }

        public void SetBtnTexture(Texture2D texture)
        {
            texture.wrapMode = TextureWrapMode.Clamp;
            // The sprite spans the whole texture with its pivot at the bottom-left corner.
            // SetNativeSize then resizes the Image to the texture's pixel size, so the downloaded
            // picture decides the button's size.
            Sprite sprite = Sprite.Create(texture, new UnityEngine.Rect(0, 0, texture.width, texture.height), new Vector2(0f, 0f));
            btn.GetComponent<Image>().sprite = sprite;
            btn.GetComponent<Image>().SetNativeSize();
        }

        //小红点活动显示
        public void SetRedIconActive(bool isActive)
        {
            // The dot shows only while the button itself is active, so this must run after
            // SetBtnActive; ActivityEntryCmdSwitch keeps switch data ahead of red-dot data.
            redIcon.gameObject.SetActive(isActive && btn != null && btn.gameObject.activeSelf);
        }
    }
}
