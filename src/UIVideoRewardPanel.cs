using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Free-gift panel. It hides the banner on enable and shows it again on disable only at level 2
/// inside the end-game scene. UpdateTips names the chest that must be claimed first, reading the
/// name from a Text under uiGoTop.
/// </summary>
public class UIVideoRewardPanel : MonoBehaviour {
    public GameObject uiGoTxtTips;
	public GameObject uiGoTop;

    void OnEnable () {
		DotManager.ShowFreeGift();
        // 隐藏Banner
        Casual.Singleton<BannerManager>.GetInstance().SetVisible(false);
    }

    void OnDisable() {
        if (GameController.instance.level == 2 && UIManager.instance.isInEndGameScene())
        {
            // 恢复显示Banner
            Casual.Singleton<BannerManager>.GetInstance().SetVisible(true);
        }
    }
    private void InitUI ()
    {
        uiGoTxtTips.SetActive (false);
    }

    public void UpdateTips(int idx) {
        // With countWatchAdsBonus at 2, idx 1 or 2 hides the tip, while idx 3 shows it with chest
        // 3's name.
        if (idx <= GameController.instance.countWatchAdsBonus)
        {
            // don't need tip.
            SetTipsActive(false);
            return;
        }

        // 显示当前应该期待用户点击的宝箱名称.
        SetTipsActive(true);
        string eggName = GetTabText(idx);

        uiGoTxtTips.GetComponent<Text>().text = "请先领取" + eggName + "宝箱";
    }

    public void SetTipsActive(bool state) {
        uiGoTxtTips.SetActive(state);
    }

    public string GetTabText(int idx)
    {
        // For idx 3 the path is 3/3/Image/Text. A missing path yields an empty name.
        Transform tran = uiGoTop.transform.Find(idx + "/" + idx + "/Image/Text");
        if (tran == null)
        {
            return "";
        }
		return tran.gameObject.GetComponent<Text>().text;
    }
}
