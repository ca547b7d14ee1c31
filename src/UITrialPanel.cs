using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers a trial bow. RefreshUI keeps the bow already on trial, or picks one at random from 30 to
/// 34, then replaces the pooled bow and arrow previews and fills in the name, damage and arrow
/// count. Accepting stores the bow in GameController.trialBow, and declining clears it to 0; either
/// closes the panel. The FirstTrial PlayerPrefs flag decides whether FreeBtn or YesBtn is shown.
/// </summary>
public class UITrialPanel : MonoBehaviour
{
    [HideInInspector]
    public int trialId;
    public Text TxtBowName;
    public Text TxtDamage;
    public Text TxtRange;
    public Text TxtBtn;
    public GameObject FreeBtn;
    public GameObject YesBtn;
    public GameObject ObjBow;
    public GameObject ObjArrow;

    /// <summary>
    /// Names exist only for 30 to 34. An ID without an entry sets the name text to null.
    /// </summary>
    private static Dictionary<int, string> trialBowNames = new Dictionary<int, string>
    {
        {30, "皇室典藏"},
        {31, "恶魔之翼"},
        {32, "苍翠松木"},
        {33, "麋鹿之角"},
        {34, "元素发球"}
    };
    public Casual.AdVideoButton scAdVideoButton;

    void Start()
    {
    }

    public void RefreshUI()
    {
        FreeBtn.SetActive(PlayerPrefs.GetInt("FirstTrial") == 0);
        YesBtn.SetActive(PlayerPrefs.GetInt("FirstTrial") == 1);
        // A trialBow of 0 means no trial is running, so a new random bow is offered.
        if (GameController.instance.trialBow > 0)
        {
            trialId = GameController.instance.trialBow;
            TxtBtn.text = "继续试用";
        }
        else
        {
            trialId = RandomTrialId();
            TxtBtn.text = "试用";
        }
        // The first child of each preview holder is returned to the pool before the new one is
        // spawned, so each holder must already have a child.
        ObjectPoolExtensions.Recycle(ObjBow.transform.GetChild(0).gameObject);
        ObjectPoolExtensions.Spawn(Manager.instance.bows[trialId].GetComponent<BowScript>().bowUI, ObjBow.transform, Vector3.zero).transform.localScale = Vector3.one;
        ObjectPoolExtensions.Recycle(ObjArrow.transform.GetChild(0).gameObject);
        ObjectPoolExtensions.Spawn(Manager.instance.bows[trialId].GetComponent<BowScript>().arrowUI, ObjArrow.transform).transform.localScale = Vector3.one;
        string bowName;
        trialBowNames.TryGetValue(trialId, out bowName);
        TxtBowName.text = bowName;
        float txtDamage = Manager.instance.bows[trialId].GetComponent<BowScript>().damage;
        if (UpgradeManager.instance.bowLevel[trialId] > 0)
        {
            // Damage grows 30 percent of the base per upgrade level: base 2 at level 2 gives 2 +
            // 0.3 × 2 × 2 = 3.2.
            txtDamage = txtDamage + 0.30f * UpgradeManager.instance.bowLevel[trialId] * txtDamage;
        }
        // The shown damage is ten times the value, so 3.2 displays as 32.
        TxtDamage.text = string.Empty + (txtDamage * 10);
        // Double-arrow flags are checked before triple-arrow ones, giving 2, 3 or otherwise 1
        // arrow.
        if (GameController.instance.bows[trialId].GetComponent<BowScript>().isDoubleArrowDiscrete || GameController.instance.bows[trialId].GetComponent<BowScript>().isDoubleArrowTogether)
        {
            TxtRange.text = string.Empty + 2;
        }
        else if (GameController.instance.bows[trialId].GetComponent<BowScript>().isTrippleArrowDiscrete || GameController.instance.bows[trialId].GetComponent<BowScript>().isTrippleArrowTogether)
        {
            TxtRange.text = string.Empty + 3;
        }
        else
        {
            TxtRange.text = string.Empty + 1;
        }
    }

    int RandomTrialId()
    {
        // The int overload excludes the upper bound, so this returns 30..34.
        return Random.Range(30, 35);
    }

    public void OnPressedTrialVideoBtn()
    {
        Casual.Singleton<BannerManager>.GetInstance().Click();
        if (scAdVideoButton != null)
        {
            scAdVideoButton.Press();
        }
    }

    public void OnPressedTrialBtn()
    {
        if (GameController.instance.trialBow == 0) {
            DotManager.ClickPeriod();
        } else {
            DotManager.ClickPeriodContinue();
        }

        // Setting FirstTrial to 1 makes later refreshes show YesBtn instead of FreeBtn.
        PlayerPrefs.SetInt("FirstTrial", 1);
        GameController.instance.trialBow = trialId;
        this.gameObject.SetActive(false);
    }

    public void OnPressedNoBtn()
    {
        GameController.instance.trialBow = 0;
        this.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        if (GameController.instance.trialBow == 0) {
            DotManager.ShowPeriod();
        } else {
            DotManager.ShowPeriodContinue();
        }
        Casual.Singleton<BannerManager>.GetInstance().Show();
    }

}
