/*
 * Shows the banner while enabled and removes it on disable. The video button reports a banner
 * click, then presses the assigned ad button. ShowReward stores the bow id and swaps content for
 * the reward view; equipping makes it the current bow, saves it under CurBow and closes.
 */
using System.Collections.Generic;
using Casual;
using UnityEngine;

public class UIFirstPack : MonoBehaviour
{
    public AdVideoButton scAdVideoButton;
    public GameObject uiContentPanel;
    public GameObject uiRewardPanel;

    int rewardBowId;

    void OnEnable()
    {
        DotManager.ShowNoviceGift();
        BannerManager.GetInstance().Show();
    }

    void OnDisable()
    {
        BannerManager.GetInstance().Remove();
    }

    void Update()
    {
    }

    public void OnBtnClickVideo()
    {
        BannerManager.GetInstance().Click();

        if (scAdVideoButton != null)
        {
            scAdVideoButton.Press();
        }
    }

    public void ShowReward(int rewardId)
    {
        rewardBowId = rewardId;

        uiRewardPanel.SetActive(true);
        uiContentPanel.SetActive(false);
    }

    public void OnBtnClickEquip()
    {
        GameController.instance.currentBow = rewardBowId;
        PlayerPrefs.SetInt("CurBow", GameController.instance.currentBow);

        OnBtnClickNoThank();
    }

    public void OnBtnClickNoThank()
    {
        this.gameObject.SetActive(false);
    }
}
