/*
 * The turntable reward popup. Start announces the view with turntable_reward_startup, caches the
 * Animator and remembers where the floating +N text starts. Setter methods fill the title, award
 * name, fragment count and progress bar, and swap between the play-video and receive buttons.
 * OnVideoReward sends MSG_VIDEO_REWARD, and Close plays the Close animation before destroying the
 * popup.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Casual
{
    public class TurntableRewardView : MonoBehaviour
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
        private Animator animator;
        private AppFacade facade;
        private Vector3 posOld;

        // Start is called before the first frame update
        void Start()
        {
            facade = AppFacade.Instance as AppFacade;
            facade.SendNotification("turntable_reward_startup", this);
            animator = GetComponent<Animator>();
            // Saved once so each PlayFontEff run can put the text back at the same spot.
            posOld = TextEff.GetComponent<RectTransform>().localPosition;
        }

        // Update is called once per frame
        void Update()
        {

        }

        void OnDestroy()
        {

        }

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
            TextTitle.GetComponent<Text>().text = titleString;
        }

        public void setAwardName(string awardString)
        {
            TextCurrentAward.text = awardString;
        }

        public void setAwardNum(int awardNumString)
        {
            // Shows the count after the 碎片x prefix, so 3 reads as 碎片x3.
            TextAwardNum.GetComponent<Text>().text = "碎片x" + awardNumString;
        }

        public void SetProgress (float value)
        {
            // Animates the fill from its current amount to value over 0.5 seconds at constant
            // speed; value is a fill fraction from 0 to 1.
            picCurentProgress.DOFillAmount(value, 0.5f).SetEase(Ease.Linear);
        }

        public void SetProgressTxt (string value)
        {
            txtCurrentProgress.text = value;
        }

        public void OnVideoReward ()
        {
            facade.SendNotification("MSG_VIDEO_REWARD");
        }

        public void PlayFontEff (int text) {
            TextEff.SetActive(true);
            TextEff.GetComponent<Text>().text = "+" + text;
            // Floats the text 100 units up over one second with an easing-out curve, then hides it
            // and puts it back at posOld.
            TextEff.transform.DOLocalMoveY(posOld.y + 100f, 1.0f).SetEase(Ease.OutSine)
                             .OnComplete(() => {
                                 TextEff.transform.localPosition = posOld;
                                 TextEff.SetActive(false);
                             });
        }

        public void Close()
        {
            if (animator != null)
            {
                animator.Play("Close");
                StartCoroutine(DestroyPopup());
            }
            else
            {
                Destroy(gameObject);
            }
        }

        IEnumerator DestroyPopup()
        {
            yield return new WaitForSeconds(0.5f);
            Destroy(gameObject);
        }
    }
}
