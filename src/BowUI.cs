/*
 * Drives one bow's entry in a selection UI. It shows or hides a lock overlay based on canUse, and
 * shows a level label and piece progress bar read from UpgradeManager by this bow's ID.
 * UpdateMission sets canUse and refreshes both the overlay and the labels. SetColorBow only brings
 * the overlay in line with the current canUse.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BowUI : MonoBehaviour
{
    public int ID;
    public string IDAnim;
    public bool canUse;
    public bool isVipAccess;
    public bool isStarterPack;
    public bool isDailyMission;
    public bool isNoel;
    public Text nameBowTxt;
    public GameObject lockUI;
    public Color lockColor;
    public Color unLockColor;
    public Color lockColorTxt, unLockColorTxt;
    public GameObject character;
    public Transform pick;
    public int damage;
    public int range;
    public string nameBow;
    public GameObject mask;

    /// <summary>
    /// The overlay is set first, then canUse changes, and then SetInfoBow reads the new canUse, so
    /// the labels match the argument.
    /// </summary>
    public void UpdateMission(bool isUse)
    {
        if(isUse)
        {
            if(lockUI != null)
                lockUI.SetActive(false);
        }
        else
        {
            if(lockUI != null)
                lockUI.SetActive(true);
        }
        canUse = isUse;

        SetInfoBow();
    }

    /// <summary>
    /// Both this method and SetUnLock only show the overlay; neither touches canUse.
    /// </summary>
    public void SetColorBeforeRandom()
    {

        if(lockUI != null)
            lockUI.SetActive(true);
    }

    public void SetColorBow()
    {
        if(canUse)
        {
            if(lockUI != null)
                lockUI.SetActive(false);
        }
        else
        {
            if(lockUI != null)
                lockUI.SetActive(true);
        }
    }

    public GameObject uiProgress;
    public Image uiImageProgress;
    public Text levelBowTxt, pieceBowTxt;

    public void SetCount()
    {
        int count = 0;
        for(int i = 0; i < UIManager.instance.bowUnlockeds.Count; i++)
        {
            if(UIManager.instance.bowUnlockeds[i] == ID)
            {
                count ++;
            }
        }
    }

    /// <summary>
    /// Unlike lockUI, levelBowTxt and uiProgress are used without null checks, so both must be
    /// assigned before this runs.
    /// </summary>
    public void SetInfoBow()
    {
        if(canUse)
        {
            levelBowTxt.text = "+" + UpgradeManager.instance.bowLevel[ID];
            levelBowTxt.gameObject.SetActive(true);
            SetProgress();
            uiProgress.SetActive(true);
        }
        else
        {
            levelBowTxt.gameObject.SetActive(false);
            uiProgress.SetActive(false);
        }
    }

    private void SetProgress()
    {
        // The stored piece count is shown minus one against a target of (level+1)*2. Example:
        // level 2 with 4 pieces shows 3/6 and fills the bar to 0.5.
        float curPiece = UpgradeManager.instance.bowPiece[ID] - 1;
        float totalPiece = ((UpgradeManager.instance.bowLevel[ID] + 1) * 2);
        pieceBowTxt.text = curPiece + "/" + totalPiece;
        uiImageProgress.fillAmount = curPiece / totalPiece / 1;
    }

    public void SetUnLock()
    {
        if(lockUI != null)
            lockUI.SetActive(true);
    }

}
