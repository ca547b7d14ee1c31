using UnityEngine;

/// <summary>
/// Button handlers for the completed-blacklist screen: refresh, reward video, upgrade video and
/// close. The banner is hidden while the panel is enabled and shown again when it is disabled.
/// PlayVideo refreshes the bonus at once when no video button is assigned, and OnVideoClose
/// triggers the same refresh after a video.
/// </summary>
public class UICompleteBlackListPanel : MonoBehaviour {
    public Casual.AdVideoButton scAdVideoButton;
    public Casual.AdVideoButton scAdVideoUpgradeButton;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnBtnClickRef()
    {
        UIManager.instance.PressedRefreshBtnCompleteBlackListPanel();
    }

    public void OnBtnClickRecv()
    {
    }

    public void OnBtnClickRewardUpgrade()
    {
        // The banner click is recorded before the banner is hidden and the upgrade video is
        // pressed.
        Casual.Singleton<BannerManager>.GetInstance().Click();
        Casual.Singleton<BannerManager>.GetInstance().SetVisible(false);
        if (scAdVideoUpgradeButton != null)
        {
            scAdVideoUpgradeButton.Press();
        }
    }

    public void OnBtnClickRewardClose()
    {
        Casual.Singleton<BannerManager>.GetInstance().SetVisible(false);
    }

    public void PlayVideo()
    {
        if (scAdVideoButton == null)
        {
            UIManager.instance.RefreshBonus();
            return;
        }
        scAdVideoButton.Press();
    }

    public void OnVideoClose()
    {
        UIManager.instance.RefreshBonus();
    }

    void OnEnable()
    {
        Casual.Singleton<BannerManager>.GetInstance().SetVisible(false);
    }

    void OnDisable()
    {
        Casual.Singleton<BannerManager>.GetInstance().SetVisible(true);
    }

}
