using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reports the win and shows the banner when enabled, and removes the banner when disabled. Both
/// buttons record a banner click, and the free-coin button also presses the assigned ad video
/// button if there is one.
/// </summary>
public class UIEndWinGameModeCampainPanel : MonoBehaviour {
    public Casual.AdVideoButton scAdVideoButton;
    // Use this for initialization
    void OnEnable () {
		DotManager.ShowGameWin();
        Casual.Singleton<BannerManager>.GetInstance().Show();
    }

    void OnDisable()
    {
        Casual.Singleton<BannerManager>.GetInstance().Remove();
    }

    public void OnBtnClickNextOrReplay() {
        Casual.Singleton<BannerManager>.GetInstance().Click();
    }

    public void OnBtnClickFreeCoin() {
        Casual.Singleton<BannerManager>.GetInstance().Click();
        if (scAdVideoButton != null)
        {
            scAdVideoButton.Press();
        }
    }
}
