/*
 * Drives one outfit slot: Start builds a mission label from the mission kind and target count, and
 * UpdateMission decides whether the slot is owned, locked, or still earning progress. Progress
 * comes from counters stored in PlayerPrefs and is divided by countMission to fill a progress bar.
 * Reaching the target sets canUse, hides the mission panel, removes the lock image, saves
 * UIManager's unlocked list and shows the upgrade level. SetLock toggles a child named ImageLock,
 * SetLevelOutfit reads the level from UpgradeManager by ID minus one, and canUse is the shared
 * flag they all branch on.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each value picks which PlayerPrefs counter UpdateMission compares with countMission and which
/// label Start writes.
/// </summary>
public enum MissionToAchiveOutFit
{
    HeadshotNTime,
    KillNEnemy,
    KillNBoss,
    PlayGameNDays,
    ShootNArrow,
    EarnGold
};

public class AccessoryUI : MonoBehaviour
{
    /// <summary>
    /// One-based slot number: SetLevelOutfit indexes UpgradeManager.outfitLevel at ID - 1, and the
    /// tail of UpdateMission refreshes the level only for IDs up to 18.
    /// </summary>
    public int ID;
    public string IDAnim;

    public int value;
    /// <summary>
    /// Nothing in this class sets it back to false once true; UpdateMission, SetLevelOutfit and
    /// SetColorShopSlot all branch on it.
    /// </summary>
    public bool canUse;
    public bool isVipAccess;
    public bool isNoel;
    public GameObject character;

    public MissionToAchiveOutFit missionToAchiveOutFit;
    /// <summary>
    /// Target count for the mission and the divisor of the progress fill.
    /// </summary>
    public int countMission;
    public Text mission;
    public Text nameOutfitTxt;
    public Image progressBar;
    [HideInInspector]
    public string contentMission1;
    public string contentMission2, contentMission4;
    public Transform pick;
    [Header("Outfit")]
    [HideInInspector]
    public int valueCurrent, valueMission;
    public string nameOutfit;
    public GameObject mask;
    public Text levelOutfitTxt;

    /// <summary>
    /// Assigned by SetLock, which looks the child up again on every call.
    /// </summary>
    private GameObject lockUI;

    public void Start()
    {
        // Trial Layout for QA EDIT
        if (Casual.NativeDataManager.GetInstance().getIsDebug())
        {
            // With the debug flag set, every mission needs a count of only one, so any counter of
            // 1 or more unlocks the slot.
            countMission = 1;
        }

        // Puts countMission between a verb and a unit; for example, KillNEnemy with 10 gives 杀掉10
        // 敌人.
        switch (missionToAchiveOutFit)
        {
            case MissionToAchiveOutFit.HeadshotNTime:
                contentMission4 = "爆头" + countMission + " 次";
                break;
            case MissionToAchiveOutFit.KillNBoss:
                contentMission4 = "杀掉" + countMission + " Boss";
                break;
            case MissionToAchiveOutFit.KillNEnemy:
                contentMission4 = "杀掉" + countMission + " 敌人";
                break;
            case MissionToAchiveOutFit.PlayGameNDays:
                contentMission4 = "玩了" + countMission + " 天";
                break;
            case MissionToAchiveOutFit.ShootNArrow:
                contentMission4 = "射了" + countMission + " 箭";
                break;
            case MissionToAchiveOutFit.EarnGold:
                contentMission4 = "赚了" + countMission + " 金币";
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// isUse marks an outfit that is already owned, and a positive value locks the slot without
    /// showing mission progress; only a zero or negative value reaches the mission check. Returns
    /// this slot's AccessoryUI when the mission check finds canUse true, so the caller can tell the
    /// slot is unlocked; every other path returns null.
    /// </summary>
    public AccessoryUI UpdateMission(bool isUse, int value)
    {
        if (isUse)
        {
            canUse = true;
            SetLock(false); //Desbloqueado
            mission.transform.parent.gameObject.SetActive(false); //Esconde
        }
        else
        {
            if (value > 0)
            {
                SetLock(true);
                mission.transform.parent.gameObject.SetActive(false); //Esconde
            }
            else
            {
                // Every case follows the same steps: read the counter, divide it by countMission
                // for the bar, and unlock at a ratio of one or more. If countMission is 0, a
                // positive counter gives an infinite ratio and unlocks, while a zero counter gives
                // NaN, which fails the comparison and stays locked.
                switch (missionToAchiveOutFit)
                {
                    case MissionToAchiveOutFit.HeadshotNTime:
                        {
                            valueCurrent = PlayerPrefs.GetInt("HeadshotCount");
                            valueMission = countMission;
                            // The float casts keep the fraction: 3 headshots of 5 fills the bar to
                            // 0.6, and 7 of 5 gives 1.4, which Image clamps to a full bar while
                            // still unlocking.
                            float fill = (float)valueCurrent / (float)valueMission;
                            progressBar.fillAmount = fill;
                            if (fill >= 1f)
                            {
                                canUse = true;
                            }

                            // Also true if canUse was already set before this call, even when the
                            // counter is below target.
                            if (canUse)
                            {
                                mission.transform.parent.gameObject.SetActive(false); //Esconde
                                SetLock(false); //Desbloqueia
                                // Saves UIManager's unlocked list as it stands; this method adds
                                // nothing to it.
                                PlayerPrefsX.SetIntArray("OutfitUnlocked", UIManager.instance.outfitUnlockeds.ToArray());
                                SetLevelOutfit();
                                return GetComponent<AccessoryUI>();
                            }
                            else
                            {
                                // Shows progress as counter/target, for example 3/5.
                                mission.text = PlayerPrefs.GetInt("HeadshotCount") + "/" + countMission;
                                SetLock(true); //Bloqueado
                                break;
                            }
                        }
                    case MissionToAchiveOutFit.KillNBoss:
                        {
                            // The boss count is the saved level minus one, so Level 4 gives 3;
                            // with countMission 5 the bar is 0.6 and the text reads 3/5.
                            valueCurrent = PlayerPrefs.GetInt("Level") - 1;
                            valueMission = countMission;
                            float fill = (float)valueCurrent / (float)valueMission;
                            progressBar.fillAmount = fill;
                            if (fill >= 1f)
                            {
                                canUse = true;
                            }
                            if (canUse)
                            {
                                mission.transform.parent.gameObject.SetActive(false); //Esconde
                                SetLock(false); //Desbloqueia
                                PlayerPrefsX.SetIntArray("OutfitUnlocked", UIManager.instance.outfitUnlockeds.ToArray());
                                SetLevelOutfit();
                                return GetComponent<AccessoryUI>();
                            }
                            else
                            {
                                mission.text = (PlayerPrefs.GetInt("Level") - 1) + "/" + countMission;
                                SetLock(true); //Bloqueado
                                break;
                            }
                        }
                    case MissionToAchiveOutFit.KillNEnemy:
                        {
                            // Progress is read from the EnemyCount key.
                            valueCurrent = PlayerPrefs.GetInt("EnemyCount");
                            valueMission = countMission;
                            float fill = (float)valueCurrent / (float)valueMission;
                            progressBar.fillAmount = fill;
                            if (fill >= 1f)
                            {
                                canUse = true;
                            }

                            if (canUse)
                            {
                                mission.transform.parent.gameObject.SetActive(false); //Esconde
                                SetLock(false); //Desbloqueia
                                PlayerPrefsX.SetIntArray("OutfitUnlocked", UIManager.instance.outfitUnlockeds.ToArray());
                                SetLevelOutfit();
                                return GetComponent<AccessoryUI>();
                            }
                            else
                            {
                                mission.text = PlayerPrefs.GetInt("EnemyCount") + "/" + countMission;
                                SetLock(true); //Bloqueado
                                break;
                            }
                        }
                    case MissionToAchiveOutFit.PlayGameNDays:
                        {
                            // Progress is read from the Day key.
                            valueCurrent = PlayerPrefs.GetInt("Day");
                            valueMission = countMission;
                            float fill = (float)valueCurrent / (float)valueMission;
                            progressBar.fillAmount = fill;
                            if (fill >= 1f)
                            {
                                canUse = true;
                            }

                            if (canUse)
                            {
                                mission.transform.parent.gameObject.SetActive(false); //Esconde
                                SetLock(false); //Desbloqueia
                                PlayerPrefsX.SetIntArray("OutfitUnlocked", UIManager.instance.outfitUnlockeds.ToArray());
                                SetLevelOutfit();
                                return GetComponent<AccessoryUI>();
                            }
                            else
                            {
                                mission.text = PlayerPrefs.GetInt("Day") + "/" + countMission;
                                SetLock(true); //Bloqueado
                                break;
                            }
                        }
                    case MissionToAchiveOutFit.ShootNArrow:
                        {
                            // Progress is read from the ArrowShootedCount key.
                            valueCurrent = PlayerPrefs.GetInt("ArrowShootedCount");
                            valueMission = countMission;
                            float fill = (float)valueCurrent / (float)valueMission;
                            progressBar.fillAmount = fill;
                            if (fill >= 1f)
                            {
                                canUse = true;
                            }

                            if (canUse)
                            {
                                mission.transform.parent.gameObject.SetActive(false); //Esconde
                                SetLock(false); //Desbloqueia
                                PlayerPrefsX.SetIntArray("OutfitUnlocked", UIManager.instance.outfitUnlockeds.ToArray());
                                SetLevelOutfit();
                                return GetComponent<AccessoryUI>();
                            }
                            else
                            {
                                mission.text = PlayerPrefs.GetInt("ArrowShootedCount") + "/" + countMission;
                                SetLock(true); //Bloqueado
                                break;
                            }
                        }
                    case MissionToAchiveOutFit.EarnGold:
                        {
                            // Progress is read from the MaxGold key.
                            valueCurrent = PlayerPrefs.GetInt("MaxGold");
                            valueMission = countMission;
                            float fill = (float)valueCurrent / (float)valueMission;
                            progressBar.fillAmount = fill;
                            if (fill >= 1f)
                            {
                                canUse = true;
                            }

                            if (canUse)
                            {
                                mission.transform.parent.gameObject.SetActive(false); //Esconde
                                SetLock(false); //Desbloqueia
                                PlayerPrefsX.SetIntArray("OutfitUnlocked", UIManager.instance.outfitUnlockeds.ToArray());
                                SetLevelOutfit();
                                return GetComponent<AccessoryUI>();
                            }
                            else
                            {
                                mission.text = PlayerPrefs.GetInt("MaxGold") + "/" + countMission;
                                SetLock(true); //Bloqueado
                                break;
                            }
                        }
                    // Reached only by a value outside the six named kinds; the slot is locked and
                    // no mission text is shown.
                    default:
                        mission.transform.parent.gameObject.SetActive(false); //Esconde
                        SetLock(true); //Bloqueado
                        break;
                }
            }
        }

        // Reached by owned slots, slots locked by a positive value, and unfinished missions. It
        // refreshes the level label only for IDs up to 18, and the label stays hidden unless
        // canUse is already true.
        if(ID <= 18)
        {
            SetLevelOutfit();
        }
        return null;
    }

    /// <summary>
    /// Shows "+" and the upgrade level for owned outfits, reading outfitLevel at ID - 1 (ID 3 reads
    /// index 2), and hides the label otherwise.
    /// </summary>
    public void SetLevelOutfit()
    {
        if( canUse )
        {
            levelOutfitTxt.text = "+" + UpgradeManager.instance.outfitLevel[ID - 1];
            levelOutfitTxt.gameObject.SetActive(true);
        }
        else
        {
            levelOutfitTxt.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Matches the lock image to canUse without touching the mission text or the level label.
    /// </summary>
    public void SetColorShopSlot()
    {
        if (canUse)
        {
            SetLock(false); //Desbloqueia
        }
        else
        {
            SetLock(true); //Bloqueado
        }
    }

    /// <summary>
    /// True shows the lock image and false hides it; the child must be named exactly ImageLock and
    /// sit directly under this transform.
    /// </summary>
    public void SetLock( bool state )
    {
        lockUI = transform.Find("ImageLock").gameObject;
        if ( lockUI != null)
        {
            lockUI.SetActive(state);
        }
    }
}
