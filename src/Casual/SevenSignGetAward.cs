/*
 * Drives the widgets of the sign-in reward popup. On Start it sends SEVENSIGN_GETAWARD_STARTUP
 * with itself through AppFacade. Whatever handles that notification can then fill the title,
 * reward, count, progress and icon through the setters, and choose which button shows. PlayFontEff
 * floats a "+count" label from the position Awake saved.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Casual
{
    /// <summary>
    /// Sign-in reward popup: title, reward name and count, collection progress, floating "+n"
    /// text, and play or claim buttons.
    /// </summary>
    public class SevenSignGetAward : MonoBehaviour
    {
        public Text TextTitle;
        public Text TextCurrentAward;
        public Image ImageCurrentAward;
        public Text TextAwardNum;
        public Text txtCurrentProgress;
        public Image picCurentProgress;
        public GameObject BtnPlay;
        public GameObject BtnGetAward;
        public GameObject TextEff;
        private Vector3 posOld;

        void Awake()
        {
            // Saved before any tween moves the label, so each PlayFontEff starts from and returns
            // to the same spot.
            posOld = TextEff.transform.localPosition;
        }

        void Start()
        {
            (AppFacade.Instance as AppFacade).SendNotification(EventsEnum.SEVENSIGN_GETAWARD_STARTUP, this);
        }

        /// <summary>
        /// The play and claim buttons are exclusive; each of these two setters shows one and hides
        /// the other.
        /// </summary>
        public void setButtonShowPlayVideo()
        {
            BtnPlay.SetActive(true);
            BtnGetAward.SetActive(false);
        }

        public void setButtonRecive()
        {
            BtnPlay.SetActive(false);
            BtnGetAward.SetActive(true);
        }

        public void setTitleName(string titleString)
        {
            TextTitle.text = titleString;
        }

        public void setAwardName(string awardString)
        {
            TextCurrentAward.text = awardString;
        }

        public void setAwardNum(string awardNumString)
        {
            TextAwardNum.text = awardNumString;
        }

        public void setCurrentProgress(string progress, float rate)
        {
            txtCurrentProgress.text = progress;
            // Image.fillAmount is clamped to 0–1, so rate is the fraction collected; for example,
            // 3 of 7 gives about 0.43.
            picCurentProgress.fillAmount = rate;
        }

        public void setCurrentAwardTexture(Texture2D texture)
        {
            // The sprite covers the whole texture with its pivot at the bottom-left corner, and
            // SetNativeSize then sizes the image to the texture's pixels.
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
            ImageCurrentAward.sprite = sprite;
            ImageCurrentAward.SetNativeSize();
        }

        public void PlayFontEff(int count)
        {
            TextEff.SetActive(true);
            TextEff.GetComponent<Text>().text = "+" + count;
            // Rises 100 units over 1 s, then snaps back and hides.
            TextEff.transform.DOLocalMoveY(posOld.y + 100f, 1.0f).SetEase(Ease.OutSine)
                             .OnComplete(() => {
                                 TextEff.transform.localPosition = posOld;
                                 TextEff.SetActive(false);
                             });
        }
    }
}
