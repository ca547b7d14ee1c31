/*
 * Drives the seven-day sign-in panel, with setters that the mediator calls to show award progress,
 * the award icon, each day cell's state, a pulsing highlight and the claim button. On Start it
 * sends "sevenSign_startup" with itself as the body, which hands this component to the command
 * that wires up the panel. Day cells are found by child path under center: indexes up to 4 live
 * under "up" and later ones under "down". OnVideoReward sends "MSG_SevenSign_PlayVideo", which
 * SevenSignMediator turns into a claim of the day it selected.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UWebRequest;
using System;

namespace Casual
{
    public class SevenSign : MonoBehaviour
    {
        /// <summary>
        /// Destroyed together with this component in OnDestroy.
        /// </summary>
        public GameObject spr_bg;

        public Text txtCurrentAward;
        public Image picCurrentAward;
        public Text txtCurrentProgress;
        /// <summary>
        /// fillAmount is read in the 0 to 1 range; the mediators pass progress divided by total.
        /// </summary>
        public Image picCurentProgress;
        public GameObject center;
        public GameObject btnGet;
        public GameObject txtHaveGet;
        // The cell that setScaleAnimation last set pulsing.
        private RectTransform scaleRect;
        // Use this for initialization
        void Start()
        {
            (AppFacade.Instance as AppFacade).SendNotification("sevenSign_startup", this);
        }

        // Update is called once per frame
        void Update()
        {
        }

        public void setCurrentProgress(string progress, float rate)
        {
            txtCurrentProgress.text = progress;
            picCurentProgress.fillAmount = rate;
        }

        public void setCurrentAwardInfo(string title)
        {
            txtCurrentAward.text = title;
        }

        public void setCurrentAwardTexture(Texture2D texture)
        {
            if (picCurrentAward != null)
            {
                // The sprite spans the whole texture with its pivot at the bottom-left corner, and
                // SetNativeSize then sizes the image to the texture's pixel size.
                Sprite sprite = UnityEngine.Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
                picCurrentAward.GetComponent<Image>().sprite = sprite;
                picCurrentAward.GetComponent<Image>().SetNativeSize();
            }

        }

        /// <summary>
        /// Returns five objects in a fixed order: the cell image, day text, chip text, signed mark
        /// and make-up mark. For example, index 3 resolves under "up/Panel_Item3/Image" and index 6
        /// under "down/Panel_Item6/Image". A missing child makes the .gameObject access throw.
        /// </summary>
        public GameObject[] getObject(int index)
        {
            var up = index <= 4 ? "up" : "down";
            //第几项奖励
            var currentItem = "/Panel_Item" + index + "/Image";
            var mpicCurrentAward = center.transform.Find(up + currentItem).gameObject;//图片
            var mtext_Daygameobj = center.transform.Find(up + currentItem + "/Text_Day").gameObject;//第几天
            var mtext_chipgameobj = center.transform.Find(up + currentItem + "/Text_Chip").gameObject;//筹码
            var mtext_hasgetgameobj = center.transform.Find(up + currentItem + "/Text_HadSign").gameObject;//已经领取图片
            var mtext_canLookgameobj = center.transform.Find(up + currentItem + "/Image_BuSign").gameObject;//可补签
            return new GameObject[5] { mpicCurrentAward, mtext_Daygameobj, mtext_chipgameobj, mtext_hasgetgameobj, mtext_canLookgameobj };
        }

        public void setCenterCellStatusInCanGet(int index, string Daytxt, string ChipTxt)
        {
            // Each getObject call repeats all five Find lookups.
            getObject(index)[1].GetComponent<Text>().text = Daytxt;
            getObject(index)[2].GetComponent<Text>().text = ChipTxt;
            getObject(index)[3].SetActive(false);
            getObject(index)[4].SetActive(false);
        }

        public void setCenterCellStatusInHadGet(int index, string Daytxt)
        {
            // A signed cell swaps in the signed sprite, shows the signed mark and hides the chip
            // amount instead of setting its text.
            var sprite = Resources.Load("SevenSign/Img_SevenSign_HadSign", typeof(Sprite)) as Sprite;
            getObject(index)[0].GetComponent<Image>().sprite = sprite;
            getObject(index)[1].GetComponent<Text>().text = Daytxt;
            getObject(index)[2].SetActive(false);
            getObject(index)[3].SetActive(true);
            getObject(index)[4].SetActive(false);
        }
        public void setCenterCellStatusInCanBuSign(int index, string Daytxt, string ChipTxt)
        {
            getObject(index)[1].GetComponent<Text>().text = Daytxt;
            getObject(index)[2].GetComponent<Text>().text = ChipTxt;
            getObject(index)[3].SetActive(false);
            getObject(index)[4].SetActive(true);
        }

        public void setCenterCellStatusInNoGet(int index, string Daytxt, string ChipTxt)
        {
            getObject(index)[1].GetComponent<Text>().text = Daytxt;
            getObject(index)[2].GetComponent<Text>().text = ChipTxt;
            getObject(index)[3].SetActive(false);
            getObject(index)[4].SetActive(false);
        }

        /// <summary>
        /// One cycle shrinks the cell to 0.9 and back twice, 0.3 s per step, then holds at full
        /// size for 1 s, for 2.2 s in all. SetLoops(-1) repeats it until stopScaleAnimation kills
        /// it by its id.
        /// </summary>
        public void setScaleAnimation(int index)
        {
            var up = index <= 4 ? "up" : "down";
            //第几项奖励
            var currentItem = "/Panel_Item" + index;
            var currItem = center.transform.Find(up + currentItem).gameObject;//动画滚动的type
            var rect = currItem.GetComponent<RectTransform>();
            scaleRect = rect;
            Sequence sequence = DOTween.Sequence();
            sequence.SetId("sevensign_scalse");
            Tweener tweener1 = rect.DOScale(new Vector3(0.9f, 0.9f, 1), 0.3f);
            Tweener tweener2 = rect.DOScale(new Vector3(1, 1, 1), 0.3f);
            Tweener tweener3 = rect.DOScale(new Vector3(0.9f, 0.9f, 1), 0.3f);
            Tweener tweener4 = rect.DOScale(new Vector3(1, 1, 1), 0.3f);
            Tweener tweener5 = rect.DOScale(new Vector3(1, 1, 1), 1f);
            sequence.Append(tweener1);
            sequence.Append(tweener2);
            sequence.Append(tweener3);
            sequence.Append(tweener4);
            sequence.Append(tweener5);
            sequence.SetLoops(-1);
        }

        public void stopScaleAnimation()
        {
            // Each refresh starts a new sequence, so the old ones are killed, and the cell that
            // pulsed goes back to its full size.
            DOTween.Kill("sevensign_scalse");
            if (scaleRect != null)
            {
                scaleRect.localScale = Vector3.one;
            }
        }



        /// <summary>
        /// The claim button and the "have got" text are shown alternately; setHideGetAwardBtn does
        /// the reverse.
        /// </summary>
        public void setShowGetAwardBtn(string str)
        {
            btnGet.SetActive(true);
            txtHaveGet.SetActive(false);
            btnGet.transform.Find("Text").GetComponent<Text>().text = str;

        }

        public void setHideGetAwardBtn()
        {
            btnGet.SetActive(false);
            txtHaveGet.SetActive(true);
        }




        /// <summary>
        /// The message makes SevenSignMediator send a claim for its selected day, or nothing if no
        /// day is selected.
        /// </summary>
        public void OnVideoReward()
        {

            (AppFacade.Instance as AppFacade).SendNotification("MSG_SevenSign_PlayVideo");
        }

        public void OnDestroy()
        {
            // spr_bg is destroyed along with this component.
            UnityEngine.Object.Destroy(spr_bg);
        }

    }
}
