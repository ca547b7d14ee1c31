/*
 * Runs two login-driven reward systems: a five-step daily login bonus and a seven-day mission
 * board. Both are keyed on the calendar date and persisted through PlayerPrefs and PlayerPrefsX.
 * Start advances the mission day counter once per new calendar date, zeroes the per-day activity
 * counters and, on mission days 8, 15, 22 and so on, rolls a fresh set of weekly mission variants;
 * the login bonus runs separately through OnStart. Each board day stores six slot states under
 * Day1 to Day7: 0 means open, 1 done but unclaimed, 2 claimed. LoadDataMissionCurDay raises states
 * from live progress, PressedGetGoldMission marks a slot claimed, and LoadScoreReward sums claimed
 * scores into a 1000-point meter whose gift SaveMissionGift grants. curMissionDay and
 * curScoreReward carry state from the panel-opening calls to the claim handler, so the board must
 * be loaded before a slot is claimed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the scene references for both panels plus a little in-memory state: the rolled bow, the
/// running score and the board day on view. Everything else is read from player preferences and
/// written back on each call, so the stored keys decide what the panels show.
/// </summary>
public class DailyBonusManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance whose Awake runs. A later instance leaves it unchanged and is not
    /// destroyed, so a second copy in a scene would still run its own Start but would never be
    /// reached through instance.
    /// </summary>
    public static DailyBonusManager instance;
    /// <summary>
    /// Whole calendar days between today and the stored LastOpenDay, computed in UpdateDateData and
    /// forced to 1 on the very first run. Zero means the bonus was already handled today. The value
    /// is negative if the stored date lies after today, for example after the device clock is set
    /// back, and that also shows no bonus.
    /// </summary>
    [HideInInspector] public int lastOpenedDays;
    public GameObject dailyBonusPanel;
    public Color defaultColor, selectedColor;
    /// <summary>
    /// Five entries each, one per bonus day, both indexed by Day minus one. gift marks the day
    /// being granted now and check marks the days granted earlier; UpdateDateData lays them out.
    /// </summary>
    public Image[] gift;
    public Image[] check;
    /// <summary>
    /// bowDailyBonus keeps one instantiated bow preview as its child. coinDailyBonus is switched
    /// off whenever UpdateDateData opens the panel, and GetGiftDaily reads its active state to
    /// choose between coins and the bow once Day reaches 5.
    /// </summary>
    public GameObject bowDailyBonus, coinDailyBonus;
    /// <summary>
    /// Index into UIManager.instance.bowUI, rolled in 1 to 5 when the bonus opens. It is held only
    /// in memory, and GetGiftDaily reads it back to grant the bow that was previewed.
    /// </summary>
    int rdBowDailyBonus;
    /// <summary>
    /// Base gold per bonus day, indexed by Day minus one. Only entries 0 to 3 are read, because the
    /// gold path in GetGiftDaily runs only while Day is below 5 and Day is at least 1 by then.
    /// </summary>
    [SerializeField] int[] goldBonus;
    /// <summary>
    /// Hidden by OnStartDaily just after the panel opens and shown again by EndDailyBonus half a
    /// second later, so it only becomes pressable after that delay.
    /// </summary>
    public GameObject okBtn;

    /// <summary>
    /// Mission tables. scriptableObjectMission is the fixed first-week table indexed by day, then
    /// slot. scriptableObjectWeekMission is indexed by slot, then variant. The fields below drive
    /// the seven-day mission panel.
    /// </summary>
    [Header("DailyMission")]
    public ScriptableObjectMission scriptableObjectMission;
    public ScriptableObjectWeekMission scriptableObjectWeekMission;
    /// <summary>
    /// Reward chest on the mission board. It loops "in-time" while 1000 points are reached and the
    /// gift is unclaimed, and "idle" otherwise.
    /// </summary>
    public Spine.Unity.SkeletonGraphic skeletonGraphicDailyMissionPanel;
    /// <summary>
    /// Plays "in-time" once, when PressedRewardButton opens the claim panel.
    /// </summary>
    public Spine.Unity.SkeletonGraphic skeletonGraphicGetGiftPanel;
    public GameObject GetGiftDailyMissionPanel;
    public GameObject dailyMissionPanel;
    public GameObject iconDailyMission;
    /// <summary>
    /// Week progress bar. LoadDataMissionCurDay sets it to the position within the current seven
    /// days, divided by 7.
    /// </summary>
    public Image progressDay;
    /// <summary>
    /// Home-screen marker. UpdateMissionIconOnHome shows it when any board slot is done but
    /// unclaimed, or would be once today's conditions are checked.
    /// </summary>
    public GameObject haveGiftMission;
    /// <summary>
    /// Shown only while the seven-day gift icon is held down, between OnPointerDownGiftMission7Day
    /// and OnPointerUpGiftMission7Day.
    /// </summary>
    public GameObject infoGiftCompleteMission;
    /// <summary>
    /// Only the RGB of this colour is used. The reward button is tinted with it at half alpha
    /// whenever the gift cannot be claimed.
    /// </summary>
    public Color lockGift;
    public Color unlockGift;
    /// <summary>
    /// Seven day labels across the board. UpdateDateDataDailyMission tints them white up to today
    /// and grey after.
    /// </summary>
    public Text[] notDay;
    /// <summary>
    /// One unclaimed-reward badge per board day, index 0 to 6, toggled by SetNotiImageGiftMission.
    /// </summary>
    public GameObject[] notiGiftMission;
    /// <summary>
    /// Six entries each, indexed by slot. btnReward holds the claim button, which must have a child
    /// named ImageGray; unLockMission holds the marker shown once the slot is claimed.
    /// SetMissUIState switches between them.
    /// </summary>
    public GameObject[] btnReward;
    public GameObject[] unLockMission;
    /// <summary>
    /// Six per-slot labels: the mission description, with a coloured progress suffix on today's
    /// board, and the gold that slot pays.
    /// </summary>
    public Text[] contentMission;
    public Text[] contentGoldMission;
    /// <summary>
    /// Meter of claimed points against a target of 1000 that is fixed in code. The fill is score
    /// divided by 1000 and the text reads score/1000.
    /// </summary>
    public Image progressReward;
    public Text progressRewardTxt;
    /// <summary>
    /// Claim button for the 1000-point gift. Its colour and raycastTarget are always changed
    /// together, so a dimmed button also ignores taps.
    /// </summary>
    public Image rewardBtn;
    /// <summary>
    /// Final gift panel. OnBtnClickEquip or OnBtnClickNoThank grants the gift through
    /// SaveMissionGift and closes it.
    /// </summary>
    public GameObject DailyMissionGiftPanel;

    /// <summary>
    /// Days since LastOpenDayMission, forced to 1 on the first run. Any value of 1 or more advances
    /// DayMission by exactly one, however many days have passed.
    /// </summary>
    [HideInInspector] public int lastOpenedDaysMission;
    /// <summary>
    /// Total score of claimed slots across the seven days. LoadScoreReward sets it from storage and
    /// each claim then adds to it in memory, so LoadScoreReward must run before
    /// PressedGetGoldMission or the new total starts from a stale base.
    /// </summary>
    int curScoreReward;
    /// <summary>
    /// Board day index, 0 to 6, that is currently on view. LoadDataMission and
    /// LoadDataMissionCurDay set it, and PressedGetGoldMission reads it to choose the Day key, the
    /// table row and the variant for a claim.
    /// </summary>
    int curMissionDay;

    private void Awake()
    {
        // Claims the singleton slot only when it is empty. Nothing here clears it or removes a
        // duplicate.
        if (instance == null)
        {
            instance = this;
        }
    }

    private void Start()
    {
        // Runs the mission-day rollover at scene start, separately from the login bonus. It has to
        // come before any mission-panel call, because on the first run it seeds Day1 to Day7 and
        // lifts DayMission from 0 to 1.
        UpdateDateDataDailyMission();
    }

    public void OnStart()
    {
        // Entry point for the login bonus. The actual check runs half a second after this call.
        StartCoroutine(OnStartDaily());
    }

    public IEnumerator OnStartDaily()
    {
        yield return new WaitForSeconds(0.5f);
        // Once Day reaches 5, UpdateDateData is no longer called from here, so the fifth grant is
        // the last bonus this path offers.
        if (PlayerPrefs.GetInt("Day") < 5)
        {
            UpdateDateData();
            // This runs after UpdateDateData has started EndDailyBonus but before that coroutine's
            // wait ends, so the button stays hidden for half a second and is then shown. When no
            // bonus was due, the button is simply left hidden.
            okBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Decides whether a new calendar day has started. If so, it advances Day, records today, rolls
    /// a bow preview and lays out the five-day strip. Otherwise it routes straight to the complete
    /// panel or to home, making the same choice CompleteDailyBonus makes after a claim.
    /// </summary>
    public void UpdateDateData()
    {
        DateTime previousTime;
        DateTime currentTime;

        // First call ever: the flag is set and the gap is forced to 1, so the first bonus opens
        // without any stored date.
        if (PlayerPrefs.GetInt("IsFirstGetGift") == 0)
        {
            PlayerPrefs.SetInt("IsFirstGetGift", 1);
            lastOpenedDays = 1;
        }
        else
        {
            // With no stored date, the default is today's date string, which gives a gap of 0.
            // Both sides use Date, so the gap counts calendar days: 23:59 one night to 00:01 the
            // next morning gives 1. The string is written and parsed in the current culture.
            previousTime = DateTime.Parse(PlayerPrefs.GetString("LastOpenDay", DateTime.Now.Date.ToString()));
            currentTime = DateTime.Now.Date;
            lastOpenedDays = (currentTime - previousTime).Days;
        }

        // Reached on the first run or after one or more calendar days. A larger gap still advances
        // Day by only one.
        if (lastOpenedDays >= 1)
        {
            // Drops the previous preview so the holder keeps only the bow rolled now. Destroy
            // takes effect at the end of the frame, so the old child still counts in childCount
            // until then.
            if (bowDailyBonus.transform.childCount > 0)
            {
                Destroy(bowDailyBonus.transform.GetChild(0).gameObject);
            }

            // Random.Range with int bounds excludes the maximum, so the index is 1 to 5 and bowUI
            // entry 0 is never picked.
            rdBowDailyBonus = UnityEngine.Random.Range(1, 6);
            coinDailyBonus.SetActive(false);
            bowDailyBonus.SetActive(true);
            // The preview is the character object of the rolled bowUI entry, parented under
            // bowDailyBonus.
            Instantiate(UIManager.instance.bowUI[rdBowDailyBonus].character, bowDailyBonus.transform);

            dailyBonusPanel.SetActive(true);
            // Day is incremented before the strip is drawn, so slot Day minus one is the one
            // granted now. LastOpenDay is stored as today's date, so the next gap is counted from
            // here.
            PlayerPrefs.SetInt("Day", PlayerPrefs.GetInt("Day") + 1);
            PlayerPrefs.SetString("LastOpenDay", DateTime.Now.Date.ToString());

            // Example after the increment, with Day 3: slots 0 and 1 show a check, slot 2 shows
            // the gift, and slots 3 and 4 show nothing. With Day 6 or more, every slot shows a
            // check.
            for (int i = 0; i < 5; i++)
            {
                if (i < PlayerPrefs.GetInt("Day") - 1)
                {
                    gift[i].gameObject.SetActive(false);
                    check[i].gameObject.SetActive(true);
                }
                else if (i == PlayerPrefs.GetInt("Day") - 1)
                {
                    gift[i].gameObject.SetActive(true);
                    check[i].gameObject.SetActive(false);
                }
                else
                {
                    gift[i].gameObject.SetActive(false);
                    check[i].gameObject.SetActive(false);
                }
            }
            // Reveals the OK button 0.5 seconds later. OnStartDaily hides it in the meantime.
            StartCoroutine(EndDailyBonus());
        }
        else if (GameController.instance.level > GameController.instance.endLv)
        {
            UIManager.instance.OnCompleteBlackListPanel(true);
        }
        else
        {
            UIManager.instance.UpdateListOutfitUnlockeds();
            UIManager.instance.OnHome();
        }
    }

    /// <summary>
    /// Second half of the OK-button delay. It only re-enables the button and does not touch the
    /// panel.
    /// </summary>
    public IEnumerator EndDailyBonus()
    {
        yield return new WaitForSeconds(0.5f);
        okBtn.SetActive(true);
    }

    /// <summary>
    /// Claim handler for the bonus panel. UpdateDateData has already incremented Day, so Day is at
    /// least 1 here and refers to the day just granted. This method writes the reward figure into
    /// the shared effect label, then closes the panel and hands the routing to CompleteDailyBonus.
    /// </summary>
    public void GetGiftDaily()
    {
        // Days 1 to 4 pay gold. The tier checks run master, then pro, then vip, so a player with
        // several flags gets the first match, which is also the largest multiplier.
        if (PlayerPrefs.GetInt("Day") < 5)
        {
            if (GameController.instance.isMasterAccess == 1)
            {
                // Example with a base of 200: master shows +400, pro shows +300, and no tier shows
                // +200. The pro and vip products are truncated by the int cast.
                UIManager.instance.goldAddEffectGoldGift.text = "+" + goldBonus[PlayerPrefs.GetInt("Day") - 1] * 2;
            }
            else if (GameController.instance.isProAccess == 1)
            {
                UIManager.instance.goldAddEffectGoldGift.text = "+" + (int)(goldBonus[PlayerPrefs.GetInt("Day") - 1] * 1.5f);
            }
            else if (GameController.instance.isVipAccess == 1)
            {
                UIManager.instance.goldAddEffectGoldGift.text = "+" + (int)(goldBonus[PlayerPrefs.GetInt("Day") - 1] * 1.3f);
            }
            else
            {
                UIManager.instance.goldAddEffectGoldGift.text = "+" + goldBonus[PlayerPrefs.GetInt("Day") - 1];
            }

            // Both gold branches use the same open-box sound and gold effect.
            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
            UIManager.instance.EffectGoldGiftPanel.SetActive(true);
            UIManager.instance.effectGoldGoldGift.Play();
        }
        else
        {
            if (coinDailyBonus.activeSelf)
            {
                // Any vip value other than 0 doubles the coin figure from 200 to 400. The master
                // and pro flags are not checked on this path.
                if (GameController.instance.isVipAccess == 0)
                {
                    UIManager.instance.goldAddEffectGoldGift.text = "+200";
                }
                else
                {
                    UIManager.instance.goldAddEffectGoldGift.text = "+400";
                }

                SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
                UIManager.instance.EffectGoldGiftPanel.SetActive(true);
                UIManager.instance.effectGoldGoldGift.Play();
            }
            else
            {
                // Grants the bowUI entry at rdBowDailyBonus, the same index that was previewed.
                UIManager.instance.GetBowUnlockBowStorePanel(UIManager.instance.bowUI[rdBowDailyBonus]);
            }
        }

        // The panel closes at once. CompleteDailyBonus delays the routing to the next screen by
        // 2.25 seconds, which leaves the reward effect on screen for that long.
        dailyBonusPanel.SetActive(false);
        StartCoroutine(CompleteDailyBonus());
    }

    /// <summary>
    /// Routes after a claim with the same level test as the no-bonus branch of UpdateDateData.
    /// </summary>
    public IEnumerator CompleteDailyBonus()
    {
        yield return new WaitForSeconds(2.25f);
        if (GameController.instance.level > GameController.instance.endLv)
        {
            UIManager.instance.OnCompleteBlackListPanel(true);
        }
        else
        {
            UIManager.instance.UpdateListOutfitUnlockeds();
            UIManager.instance.OnHome();
        }
    }

    //Daily Mission
    public void UpdateDateDataDailyMission()
    {
        // Advances the mission calendar. DayMission counts login days, not calendar days, and is
        // at least 1 once this has run. Days 1 to 7 use the fixed first-week table and later days
        // use the weekly variants rolled by SetNewMission. The method also resets the daily
        // activity counters on a new day and handles the once-only recompense on a same-day
        // launch.
        DateTime previousTime;
        DateTime currentTime;
        int[] day;

        // First run: DayMission is seeded at 0 and each of the seven days gets six open states.
        // The gap is then forced to 1, so the counter becomes 1 below.
        if (PlayerPrefs.GetInt("IsFirstMission") == 0)
        {
            PlayerPrefs.SetInt("DayMission", 0);

            day = new int[6];
            PlayerPrefsX.SetIntArray("Day1", day);
            PlayerPrefsX.SetIntArray("Day2", day);
            PlayerPrefsX.SetIntArray("Day3", day);
            PlayerPrefsX.SetIntArray("Day4", day);
            PlayerPrefsX.SetIntArray("Day5", day);
            PlayerPrefsX.SetIntArray("Day6", day);
            PlayerPrefsX.SetIntArray("Day7", day);

            PlayerPrefs.SetInt("IsFirstMission", 1);
            lastOpenedDaysMission = 1;
        }
        else
        {
            // The same calendar-day gap as the login bonus, kept under its own key so the two
            // systems advance independently.
            previousTime = DateTime.Parse(PlayerPrefs.GetString("LastOpenDayMission", DateTime.Now.Date.ToString()));
            currentTime = DateTime.Now.Date;
            lastOpenedDaysMission = (currentTime - previousTime).Days;
        }

        int indexDay = PlayerPrefs.GetInt("DayMission");

        // A gap of any size adds exactly one. A player away for five days moves from DayMission 3
        // to 4.
        if (lastOpenedDaysMission >= 1)
        {
            indexDay++;
            PlayerPrefs.SetInt("DayMission", indexDay);

            PlayerPrefs.SetString("LastOpenDayMission", DateTime.Now.Date.ToString());

            // Days 8, 15, 22 and so on start a new week, since each leaves remainder 1 when
            // divided by 7. Day 1 passes the remainder test too, but the greater-than-7 test
            // excludes it because the first week uses the fixed table.
            if (indexDay % 7 == 1 && indexDay > 7)
            {
                SetNewMission();
            }
        }

        // Recovery when no weekly variants are stored, so Day1Week reads back empty, while the
        // counter is already past 8. The counter is pulled back to 8, the first weekly day, and a
        // week is rolled so the later DayNWeek and CountMission lookups have data.
        if (PlayerPrefsX.GetIntArray("Day1Week").Length == 0 && indexDay > 8)
        {
            indexDay = 8;
            PlayerPrefs.SetInt("DayMission", indexDay);

            PlayerPrefs.SetString("LastOpenDayMission", DateTime.Now.Date.ToString());
            SetNewMission();
        }


        // The position within the week runs 1 to 7: indexDay modulo 7, with 0 mapped to 7 by
        // adding numWeek times 7. For example, 10 gives 3, 14 gives 7 and 8 gives 1. The board
        // code uses this position minus one as today's day index.
        int numWeek = (indexDay % 7 == 0) ? 1 : 0;

        // With position 3, labels 0 to 2 turn white and 3 to 6 turn grey. The tags wrap the
        // label's current text, so they surround whatever the label already held.
        for (int i = 0; i < 7; i++)
        {
            if (i <= indexDay % 7 + numWeek * 7 - 1)
            {
                notDay[i].text = "<color=#FFFFFF>" + notDay[i].text + "</color>";
            }
            else
            {
                notDay[i].text = "<color=#787878>" + notDay[i].text + "</color>";
            }
        }

        // New day: every activity counter read by the mission checks is zeroed, so the day's
        // counter-based missions start from nothing. The watch-ads bonus count, its video flag and
        // the free-refresh flag are cleared in the same step.
        if (lastOpenedDaysMission >= 1)
        {
            PlayerPrefs.SetInt("PlayMode2PlayerNTime", 0);
            PlayerPrefs.SetInt("PlayModeCampainNTime", 0);
            PlayerPrefs.SetInt("ShareGameNTime", 0);
            PlayerPrefs.SetInt("UseNHeal", 0);
            PlayerPrefs.SetInt("UseNShield", 0);
            PlayerPrefs.SetInt("WinAbsoluteNTime", 0);
            PlayerPrefs.SetInt("CountPassLevel", 0);
            PlayerPrefs.SetInt("WatchAds", 0);

            PlayerPrefs.SetInt("CountWatchAdsBonus", 0);
            PlayerPrefs.SetInt("IsWatchAdsVideo", 0);
            PlayerPrefs.SetInt("IsFreeRefresh", 0);

            // An empty array clears the stored bow list of the watch-ads bonus panel.
            int[] newArr = new int[0];
            PlayerPrefsX.SetIntArray("IDBowBonusWatAdsBonusPanel", newArr);


            // On a new day the watch-ads bonus panel is offered only if the cartoon panel reports
            // that it is completed.
            if (UIManager.instance.cartoonPanel.GetComponent<UICartoonPanel>().IsCompleted())
            {
                UIManager.instance.ShowWatchAdsBonusPanel();
            }
        }
        else
        {
            // Same-day launch. The recompense opens at most once, and only for a player past level
            // 1. The flag is set to 1 right after, whether or not it opened, so a level-1 player
            // on a same-day launch never sees it.
            if (PlayerPrefs.GetInt("IsReceiveRecompense") == 0 && GameController.instance.level > 1)
            {
                UIManager.instance.OnStartRecompense();
            }

            PlayerPrefs.SetInt("IsReceiveRecompense", 1);

            // Restores the bow list that the new-day branch would have cleared.
            UIManager.instance.idBowBonusWatAdsBonusPanel = PlayerPrefsX.GetIntArray("IDBowBonusWatAdsBonusPanel");
        }
        // Read after both branches, so it is 0 on a new day and the stored count otherwise.
        GameController.instance.countWatchAdsBonus = PlayerPrefs.GetInt("CountWatchAdsBonus");
    }

    /// <summary>
    /// Opens the board for today. LoadScoreReward runs first and sets curScoreReward from the
    /// claimed slots; then today's board is evaluated, saved if it changed, and shown.
    /// </summary>
    public void PressedBtnMissionMainPanel()
    {
        DotManager.ClickMain7Task();
        dailyMissionPanel.SetActive(true);
        LoadScoreReward();

        // Today's board index is DayMission minus 1 during the first week and the week position
        // minus 1 afterwards. For example, DayMission 5 gives 4, 10 gives 2 and 14 gives 6. Start
        // leaves DayMission at 1 or more, so the index is not negative.
        int day = PlayerPrefs.GetInt("DayMission");
        int week = (day % 7 == 0) ? 1 : 0;

        if (day <= 7)
        {
            LoadDataMissionCurDay(day - 1);
        }
        else
        {
            LoadDataMissionCurDay(day % 7 + week * 7 - 1);
        }
    }

    public void PressedBackBtnDailyMissionPanel()
    {
        // The Board child is looked up by name on every press, so renaming it in the scene breaks
        // this lookup.
        Animator anim = dailyMissionPanel.transform.Find("Board").gameObject.GetComponent<Animator>();
        // Close plays only when Open is the current state of layer 0. The panel is switched off
        // after the delay either way.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Open"))
        {
            anim.Play("Close");
        }
        StartCoroutine(RunPopupDestroy());
    }

    /// <summary>
    /// Only deactivates the panel after the close animation's half second; nothing is destroyed.
    /// </summary>
    private System.Collections.IEnumerator RunPopupDestroy()
    {
        yield return new WaitForSeconds(0.5f);
        dailyMissionPanel.SetActive(false);
    }

    /// <summary>
    /// Press-and-hold preview: the gift info stays visible only until the pointer is released.
    /// </summary>
    public void OnPointerDownGiftMission7Day()
    {
        DotManager.Click7TaskBoxSee();
        infoGiftCompleteMission.SetActive(true);
    }

    public void OnPointerUpGiftMission7Day()
    {
        infoGiftCompleteMission.SetActive(false);
    }

    /// <summary>
    /// Claim handler for slot mission, 0 to 5, on the board day in curMissionDay. It marks the slot
    /// claimed in the UI and in storage, adds the slot's score to the meter with an animation,
    /// writes its gold into the effect label, refreshes that day's badge and routes home.
    /// curMissionDay comes from the last board load, and curScoreReward from LoadScoreReward.
    /// </summary>
    public void PressedGetGoldMission(int mission)
    {
        // The claimed look is applied before storage is updated. Both use state 2.
        SetMissUIState(mission, 2);

        int[] intArr = new int[6];
        // curMissionDay 0 to 5 maps to Day1 to Day6, and 6 or any other value falls to Day7. The
        // read-modify-write keeps the other five slot states of that day.
        switch (curMissionDay)
        {
            case 0:
                intArr = PlayerPrefsX.GetIntArray("Day1");
                intArr[mission] = 2;
                PlayerPrefsX.SetIntArray("Day1", intArr);
                DotManager.Click7TaskReward1();
                break;
            case 1:
                intArr = PlayerPrefsX.GetIntArray("Day2");
                intArr[mission] = 2;
                PlayerPrefsX.SetIntArray("Day2", intArr);
                DotManager.Click7TaskReward2();
                break;
            case 2:
                intArr = PlayerPrefsX.GetIntArray("Day3");
                intArr[mission] = 2;
                PlayerPrefsX.SetIntArray("Day3", intArr);
                DotManager.Click7TaskReward3();
                break;
            case 3:
                intArr = PlayerPrefsX.GetIntArray("Day4");
                intArr[mission] = 2;
                PlayerPrefsX.SetIntArray("Day4", intArr);
                DotManager.Click7TaskReward4();
                break;
            case 4:
                intArr = PlayerPrefsX.GetIntArray("Day5");
                intArr[mission] = 2;
                PlayerPrefsX.SetIntArray("Day5", intArr);
                DotManager.Click7TaskReward5();
                break;
            case 5:
                intArr = PlayerPrefsX.GetIntArray("Day6");
                intArr[mission] = 2;
                PlayerPrefsX.SetIntArray("Day6", intArr);
                DotManager.Click7TaskReward6();
                break;
            default:
                intArr = PlayerPrefsX.GetIntArray("Day7");
                intArr[mission] = 2;
                PlayerPrefsX.SetIntArray("Day7", intArr);
                DotManager.Click7TaskReward7();
                break;
        }

        // Old total, so that SetAnimProgressReward can count up from here to the new total.
        int prevScore = curScoreReward;

        int day = PlayerPrefs.GetInt("DayMission");

        // The points and gold come from the fixed first-week table while DayMission is 7 or less.
        // After that they come from the weekly variant stored for this slot. The variant is looked
        // up by the board day on view, curMissionDay, as LoadScoreReward does.
        if (day <= 7)
        {
            
            // The table row is the board day and the column is the slot. The slot's gold figure
            // goes into the shared effect label.
            curScoreReward += scriptableObjectMission.dataMissions[curMissionDay].mission[mission].score;
            StartCoroutine(SetAnimProgressReward(curScoreReward, prevScore));

            UIManager.instance.goldAddEffectGoldGift.text = "+" + scriptableObjectMission.dataMissions[curMissionDay].mission[mission].gold;
        }
        else
        {
            // The variant rolled for this slot on this day. If curMissionDay plus 1 falls outside
            // 1 to 7, it stays 0 and variant 0 is used.
            int idxMission = 0;
            switch (curMissionDay + 1)
            {
                case 1: idxMission = PlayerPrefsX.GetIntArray("Day1Week")[mission];
                        break;
                case 2: idxMission = PlayerPrefsX.GetIntArray("Day2Week")[mission];
                        break;
                case 3: idxMission = PlayerPrefsX.GetIntArray("Day3Week")[mission];
                        break;
                case 4: idxMission = PlayerPrefsX.GetIntArray("Day4Week")[mission];
                        break;
                case 5: idxMission = PlayerPrefsX.GetIntArray("Day5Week")[mission];
                        break;
                case 6: idxMission = PlayerPrefsX.GetIntArray("Day6Week")[mission];
                        break;
                case 7: idxMission = PlayerPrefsX.GetIntArray("Day7Week")[mission];
                        break;
            }

            // The weekly table is indexed by slot first and variant second, the reverse of the
            // first-week table's day-then-slot order.
            curScoreReward += scriptableObjectWeekMission.weekMissions[mission].contentWeekMissions[idxMission].score;
            StartCoroutine(SetAnimProgressReward(curScoreReward, prevScore));
            UIManager.instance.goldAddEffectGoldGift.text = "+" + scriptableObjectWeekMission.weekMissions[mission].contentWeekMissions[idxMission].gold;
        }

        // Only the day just claimed is refreshed. Its badge goes off once none of its slots is
        // left at state 1.
        SetNotiImageGiftMission(curMissionDay);
        

        // Effect and sound start here, and OnHome is called straight after, with no delay like the
        // one CompleteDailyBonus adds for the login bonus.
        UIManager.instance.EffectGoldGiftPanel.SetActive(true);
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
        UIManager.instance.effectGoldGoldGift.Play();
        UIManager.instance.UpdateListOutfitUnlockeds();
        UIManager.instance.OnHome();
    }

    /// <summary>
    /// Shows any board day without evaluating progress. Slot states are read as stored and never
    /// written back, unlike LoadDataMissionCurDay. Days other than today show only the description
    /// and gold; today also gets a coloured progress suffix. Because curMissionDay is set here, a
    /// later claim applies to whichever day this last showed.
    /// </summary>
    public void LoadDataMission(int day)
    {
        curMissionDay = day;

        int[] intArr = new int[6];
        // Same mapping as elsewhere: 0 to 5 read Day1 to Day6 and any other value reads Day7.
        switch (day)
        {
            case 0:
                intArr = PlayerPrefsX.GetIntArray("Day1");
                break;
            case 1:
                intArr = PlayerPrefsX.GetIntArray("Day2");
                break;
            case 2:
                intArr = PlayerPrefsX.GetIntArray("Day3");
                break;
            case 3:
                intArr = PlayerPrefsX.GetIntArray("Day4");
                break;
            case 4:
                intArr = PlayerPrefsX.GetIntArray("Day5");
                break;
            case 5:
                intArr = PlayerPrefsX.GetIntArray("Day6");
                break;
            default:
                intArr = PlayerPrefsX.GetIntArray("Day7");
                break;
        }

        int dayMission = PlayerPrefs.GetInt("DayMission");
        // week is 1 only when DayMission is a multiple of 7, mapping remainder 0 to position 7.
        int week = (dayMission % 7 == 0) ? 1 : 0;

        int[] countMission;
        if (dayMission <= 7)
        {
            // Today in the first week is DayMission minus 1. Any other day gets plain text with no
            // progress figures.
            if (day != PlayerPrefs.GetInt("DayMission") - 1)
            {
                for (int i = 0; i < intArr.Length; i++)
                {
                    // The description is picked from the mission's localized strings by the stored
                    // Language index.
                    contentMission[i].text = scriptableObjectMission.dataMissions[day].mission[i].mission[PlayerPrefs.GetInt("Language")];
                    contentGoldMission[i].text = "" + scriptableObjectMission.dataMissions[day].mission[i].gold;
                    SetMissUIState(i, intArr[i]);
                }
            }
            else
            {
                for (int i = 0; i < intArr.Length; i++)
                {
                    string mission = scriptableObjectMission.dataMissions[day].mission[i].mission[PlayerPrefs.GetInt("Language")];
                    contentGoldMission[i].text = "" + scriptableObjectMission.dataMissions[day].mission[i].gold;
                    DailyMission missionType = scriptableObjectMission.dataMissions[day].mission[i].dailyMission;

                    // Green when the stored state is 1 or 2, red when it is 0. The numerator is
                    // the live value, such as a counter, the level or maxGold, and the denominator
                    // is the mission's countMission.
                    switch (missionType)
                    {
                        // One-off missions show a fixed 1/1 or 0/1 instead of a count.
                        case DailyMission.BuyVipPack:
                            if (intArr[i] > 0)
                            {
                                contentMission[i].text = mission + "<color=green>(1/1)</color>";
                            }
                            else
                            {
                                contentMission[i].text = mission + "<color=red>(0/1)</color>";
                            }
                            break;
                        case DailyMission.Earngold:
                            if (intArr[i] > 0)
                            {
                                contentMission[i].text = mission + "<color=green>(" + GameController.instance.maxGold + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }
                            else
                            {
                                contentMission[i].text = mission + "<color=red>(" + GameController.instance.maxGold + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }
                            break;
                        case DailyMission.PlayMode2PlayerNTime:
                            int playMode2PlayerNTime = PlayerPrefs.GetInt("PlayMode2PlayerNTime");
                            if (intArr[i] > 0)
                            {
                                contentMission[i].text = mission + "<color=green>(" + playMode2PlayerNTime + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }
                            else
                            {
                                contentMission[i].text = mission + "<color=red>(" + playMode2PlayerNTime + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }
                            break;
                        case DailyMission.PlayModeCampainNTime:
                            int playModeCampainNTime = PlayerPrefs.GetInt("PlayModeCampainNTime");
                            if (intArr[i] > 0)
                            {
                                contentMission[i].text = mission + "<color=green>(" + playModeCampainNTime + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }
                            else
                            {
                                contentMission[i].text = mission + "<color=red>(" + playModeCampainNTime + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }
                            break;
                        case DailyMission.ReachLevel:
                            if (intArr[i] > 0)
                            {
                                contentMission[i].text = mission + "<color=green>(" + GameController.instance.level + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }
                            else
                            {
                                contentMission[i].text = mission + "<color=red>(" + GameController.instance.level + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }
                            break;
                        case DailyMission.ShareGameNTime:
                            int shareGameNTime = PlayerPrefs.GetInt("ShareGameNTime"); ;
                            if (intArr[i] > 0)
                            {
                                contentMission[i].text = mission + "<color=green>(" + shareGameNTime + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }
                            else
                            {
                                contentMission[i].text = mission + "<color=red>(" + shareGameNTime + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }
                            break;
                        case DailyMission.UnlockBow:
                            if (intArr[i] > 0)
                            {
                                contentMission[i].text = mission + "<color=green>(1/1)</color>";
                            }
                            else
                            {
                                contentMission[i].text = mission + "<color=red>(0/1)</color>";
                            }
                            break;
                        case DailyMission.UnlockNBow:
                            // Here the number is the plain size of the unlocked-bow list, without
                            // the per-level additions that LoadDataMissionCurDay and
                            // UpdateMissionIconOnHome count, so this view can show a smaller
                            // figure.
                            int unlockNBow = UIManager.instance.bowUnlockeds.Count;
                            if (intArr[i] > 0)
                            {
                                contentMission[i].text = mission + "<color=green>(" + unlockNBow + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }
                            else
                            {
                                contentMission[i].text = mission + "<color=red>(" + unlockNBow + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }
                            break;
                        case DailyMission.UnlockNOutfit:
                            int unlockNOutfit = UIManager.instance.outfitUnlockeds.Count;
                            if (intArr[i] > 0)
                            {
                                contentMission[i].text = mission + "<color=green>(" + unlockNOutfit + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }
                            else
                            {
                                contentMission[i].text = mission + "<color=red>(" + unlockNOutfit + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }
                            break;
                        case DailyMission.UnlockOutfit:
                            if (intArr[i] > 0)
                            {
                                contentMission[i].text = mission + "<color=green>(1/1)</color>";
                            }
                            else
                            {
                                contentMission[i].text = mission + "<color=red>(0/1)</color>";
                            }
                            break;
                        case DailyMission.UseNHeal:
                            int useNHeal = PlayerPrefs.GetInt("UseNHeal");
                            if (intArr[i] > 0)
                            {
                                contentMission[i].text = mission + "<color=green>(" + useNHeal + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }
                            else
                            {
                                contentMission[i].text = mission + "<color=red>(" + useNHeal + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }
                            break;
                        case DailyMission.UseNShield:
                            int useNShield = PlayerPrefs.GetInt("UseNShield");
                            if (intArr[i] > 0)
                            {
                                contentMission[i].text = mission + "<color=green>(" + useNShield + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }
                            else
                            {
                                contentMission[i].text = mission + "<color=red>(" + useNShield + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }
                            break;
                        case DailyMission.WinAbsoluteNTime:
                            int winAbsoluteNTime = PlayerPrefs.GetInt("WinAbsoluteNTime");
                            if (intArr[i] > 0)
                            {
                                contentMission[i].text = mission + "<color=green>(" + winAbsoluteNTime + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }
                            else
                            {
                                contentMission[i].text = mission + "<color=red>(" + winAbsoluteNTime + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                            }
                            break;
                        // Counts slots 0 to 4 at state 1 or 2, out of 5, and only while this
                        // mission's own state is 0. A finished one shows 5/5 directly.
                        case DailyMission.CompleteAllMission:
                            int finishMission = 0;
                            if (intArr[i] == 0)
                            {
                                for (int j = 0; j < intArr.Length - 1; j++)
                                {
                                    if (intArr[j] > 0)
                                    {
                                        finishMission++;
                                    }
                                }
                            }

                            if (intArr[i] > 0)
                            {
                                contentMission[i].text = mission + "<color=green>(" + 5 + "/" + 5 + ")</color>";
                                
                            }
                            else
                            {
                                contentMission[i].text = mission + "<color=red>(" + finishMission + "/" + 5 + ")</color>";
                            }
                            break;
                    }
                    SetMissUIState(i, intArr[i]);
                }
            }
        }
        else
        {
            // CountMission holds, for each board day, the bow id that day's bow mission targets,
            // as rolled by SetNewMission.
            countMission = PlayerPrefsX.GetIntArray("CountMission");

            // Today in the weekly phase is the week position minus 1.
            if (day != PlayerPrefs.GetInt("DayMission") % 7 + week * 7 - 1)
            {
                for (int i = 0; i < intArr.Length; i++)
                {
                    int idx = 0;
                    // Variant for this slot on this day. A day outside 0 to 6 keeps variant 0.
                    switch (day)
                    {
                        case 0:
                            idx = PlayerPrefsX.GetIntArray("Day1Week")[i];
                            break;
                        case 1:
                            idx = PlayerPrefsX.GetIntArray("Day2Week")[i];
                            break;
                        case 2:
                            idx = PlayerPrefsX.GetIntArray("Day3Week")[i];
                            break;
                        case 3:
                            idx = PlayerPrefsX.GetIntArray("Day4Week")[i];
                            break;
                        case 4:
                            idx = PlayerPrefsX.GetIntArray("Day5Week")[i];
                            break;
                        case 5:
                            idx = PlayerPrefsX.GetIntArray("Day6Week")[i];
                            break;
                        case 6:
                            idx = PlayerPrefsX.GetIntArray("Day7Week")[i];
                            break;
                    }

                    // Slot 1 gets the target bow's name appended directly to its description.
                    // Every other slot, slot 5 included, shows the description alone.
                    switch (i)
                    {
                        case 1:
                            contentMission[i].text = scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].mission[PlayerPrefs.GetInt("Language")] + UIManager.instance.bowUI[countMission[day]].nameBow;
                            break;
                        case 5:
                            contentMission[i].text = scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].mission[PlayerPrefs.GetInt("Language")];
                            break;
                        default:
                            contentMission[i].text = scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].mission[PlayerPrefs.GetInt("Language")];
                            break;
                    }

                    // Gold comes from the rolled variant of this slot, like the description.
                    contentGoldMission[i].text = "" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].gold;
                    SetMissUIState(i, intArr[i]);
                }
            }
            else
            {
                for (int i = 0; i < intArr.Length; i++)
                {
                    int idx = 0;
                    switch (day)
                    {
                        case 0:
                            idx = PlayerPrefsX.GetIntArray("Day1Week")[i];
                            break;
                        case 1:
                            idx = PlayerPrefsX.GetIntArray("Day2Week")[i];
                            break;
                        case 2:
                            idx = PlayerPrefsX.GetIntArray("Day3Week")[i];
                            break;
                        case 3:
                            idx = PlayerPrefsX.GetIntArray("Day4Week")[i];
                            break;
                        case 4:
                            idx = PlayerPrefsX.GetIntArray("Day5Week")[i];
                            break;
                        case 5:
                            idx = PlayerPrefsX.GetIntArray("Day6Week")[i];
                            break;
                        case 6:
                            idx = PlayerPrefsX.GetIntArray("Day7Week")[i];
                            break;
                    }

                    // Today's weekly board. The variant decides the text, the gold and the mission
                    // type, and the type decides which counter is shown.
                    string mission = scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].mission[PlayerPrefs.GetInt("Language")];
                    contentGoldMission[i].text = "" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].gold;
                    DailyMission missionType = scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].dailyMission;

                    switch (missionType)
                    {
                        case DailyMission.PassNLevel:
                            int countLeverPlayD1 = PlayerPrefs.GetInt("CountPassLevel");
                            if (intArr[i] > 0)
                            {
                                contentMission[i].text = mission + "<color=green>(" + countLeverPlayD1 + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].countMission + ")</color>";
                            }
                            else
                            {
                                contentMission[i].text = mission + "<color=red>(" + countLeverPlayD1 + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].countMission + ")</color>";
                            }
                            break;
                        case DailyMission.WatchAdsNTimes:
                            int watchAdsNTime = PlayerPrefs.GetInt("WatchAds");
                            if (intArr[i] > 0)
                            {
                                contentMission[i].text = mission + "<color=green>(" + watchAdsNTime + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].countMission + ")</color>";
                            }
                            else
                            {
                                contentMission[i].text = mission + "<color=red>(" + watchAdsNTime + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].countMission + ")</color>";
                            }
                            break;
                        // Bow missions put the target bow's name between the description and the
                        // count, separated by a space.
                        case DailyMission.UnlockBow:
                            if (intArr[i] > 0)
                            {
                                contentMission[i].text = mission + " " + UIManager.instance.bowUI[countMission[day]].nameBow + "<color=green>(1/1)</color>";
                            }
                            else
                            {
                                contentMission[i].text = mission + " " + UIManager.instance.bowUI[countMission[day]].nameBow + "<color=red>(0/1)</color>";
                            }
                            break;
                        case DailyMission.UseNHeal:
                            int useNHeal = PlayerPrefs.GetInt("UseNHeal");
                            if (intArr[i] > 0)
                            {
                                contentMission[i].text = mission + "<color=green>(" + useNHeal + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].countMission + ")</color>";
                            }
                            else
                            {
                                contentMission[i].text = mission + "<color=red>(" + useNHeal + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].countMission + ")</color>";
                            }
                            break;
                        case DailyMission.UseNShield:
                            int useNShield = PlayerPrefs.GetInt("UseNShield");
                            if (intArr[i] > 0)
                            {
                                contentMission[i].text = mission + "<color=green>(" + useNShield + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].countMission + ")</color>";
                            }
                            else
                            {
                                contentMission[i].text = mission + "<color=red>(" + useNShield + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].countMission + ")</color>";
                            }
                            break;
                        case DailyMission.WinAbsoluteNTime:
                            int winAbsoluteNTime = PlayerPrefs.GetInt("WinAbsoluteNTime");
                            if (intArr[i] > 0)
                            {
                                contentMission[i].text = mission + "<color=green>(" + winAbsoluteNTime + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].countMission + ")</color>";
                            }
                            else
                            {
                                contentMission[i].text = mission + "<color=red>(" + winAbsoluteNTime + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].countMission + ")</color>";
                            }
                            break;
                        // Same counting as in the first-week branch: slots 0 to 4 at state 1 or 2,
                        // out of 5.
                        case DailyMission.CompleteAllMission:
                            int finishMission = 0;
                            if (intArr[i] == 0)
                            {
                                for (int j = 0; j < intArr.Length - 1; j++)
                                {
                                    if (intArr[j] > 0)
                                    {
                                        finishMission++;
                                    }
                                }
                            }

                            if (intArr[i] > 0)
                            {
                                contentMission[i].text = mission + "<color=green>(" + 5 + "/" + 5 + ")</color>";
                            }
                            else
                            {
                                contentMission[i].text = mission + "<color=red>(" + finishMission + "/" + 5 + ")</color>";
                            }
                            break;
                    }
                    SetMissUIState(i, intArr[i]);
                }
            }
        }
    }

    /// <summary>
    /// Evaluates and shows today's board, with day computed as in PressedBtnMissionMainPanel. Every
    /// slot still at state 0 whose condition is met is raised to 1. A state of 1 or 2 is never
    /// changed here. The day's states are saved only if something changed. Then the week bar and
    /// all seven badges are refreshed.
    /// </summary>
    public void LoadDataMissionCurDay(int day)
    {
        curMissionDay = day;

        int[] intArr = new int[6];
        // Set whenever a slot is raised to 1, so an unchanged day is not rewritten.
        bool isChangeData = false;

        switch (day)
        {
            case 0: intArr = PlayerPrefsX.GetIntArray("Day1");
                    break;
            case 1: intArr = PlayerPrefsX.GetIntArray("Day2");
                    break;
            case 2: intArr = PlayerPrefsX.GetIntArray("Day3");
                    break;
            case 3: intArr = PlayerPrefsX.GetIntArray("Day4");
                    break;
            case 4: intArr = PlayerPrefsX.GetIntArray("Day5");
                    break;
            case 5: intArr = PlayerPrefsX.GetIntArray("Day6");
                    break;
            default: intArr = PlayerPrefsX.GetIntArray("Day7");
                    break;
        }

        int dayMission = PlayerPrefs.GetInt("DayMission");
        int week = (dayMission % 7 == 0) ? 1 : 0;
        int[] countMission;

        if (dayMission <= 7)
        {
            // Type and target come from the fixed first-week row for day. countMission is a
            // threshold for the counter types and an item id for the UnlockBow and UnlockOutfit
            // types.
            for (int i = 0; i < intArr.Length; i++)
            {
                string mission = scriptableObjectMission.dataMissions[day].mission[i].mission[PlayerPrefs.GetInt("Language")];
                contentGoldMission[i].text = "" + scriptableObjectMission.dataMissions[day].mission[i].gold;
                DailyMission missionType = scriptableObjectMission.dataMissions[day].mission[i].dailyMission;

                switch (missionType)
                {
                    case DailyMission.BuyVipPack:
                        // BuyVipPack is met when the stored IsVipAccess preference is 1. It reads
                        // preferences rather than the flag on GameController.
                        if (intArr[i] == 0 && PlayerPrefs.GetInt("IsVipAccess") == 1)
                        {
                            intArr[i] = 1;
                            isChangeData = true;
                        }

                        if (intArr[i] > 0)
                        {
                            contentMission[i].text = mission + "<color=green>(1/1)</color>";
                        }
                        else
                        {
                            contentMission[i].text = mission + "<color=red>(0/1)</color>";
                        }
                        break;
                    case DailyMission.Earngold:
                        // Earngold is met once GameController.maxGold reaches the target.
                        if (intArr[i] == 0 && GameController.instance.maxGold >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                        {
                            intArr[i] = 1;
                            isChangeData = true;
                        }

                        if (intArr[i] > 0)
                        {
                            contentMission[i].text = mission + "<color=green>(" + GameController.instance.maxGold + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = mission + "<color=red>(" + GameController.instance.maxGold + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        break;
                    case DailyMission.PlayMode2PlayerNTime:
                        int playMode2PlayerNTime = PlayerPrefs.GetInt("PlayMode2PlayerNTime");
                        if (intArr[i] == 0 && playMode2PlayerNTime >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                        {
                            intArr[i] = 1;
                            isChangeData = true;
                        }

                        if (intArr[i] > 0)
                        {
                            contentMission[i].text = mission + "<color=green>(" + playMode2PlayerNTime + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = mission + "<color=red>(" + playMode2PlayerNTime + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        break;
                    case DailyMission.PlayModeCampainNTime:
                        int playModeCampainNTime = PlayerPrefs.GetInt("PlayModeCampainNTime");
                        if (intArr[i] == 0 && playModeCampainNTime >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                        {
                            intArr[i] = 1;
                            isChangeData = true;
                        }

                        if (intArr[i] > 0)
                        {
                            contentMission[i].text = mission + "<color=green>(" + playModeCampainNTime + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = mission + "<color=red>(" + playModeCampainNTime + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        break;
                    case DailyMission.ReachLevel:
                        // ReachLevel compares the current level with the target, so it can already
                        // be met when the day starts.
                        if (intArr[i] == 0 && GameController.instance.level >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                        {
                            intArr[i] = 1;
                            isChangeData = true;
                        }

                        if (intArr[i] > 0)
                        {
                            contentMission[i].text = mission + "<color=green>(" + GameController.instance.level + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = mission + "<color=red>(" + GameController.instance.level + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        break;
                    case DailyMission.ShareGameNTime:
                        int shareGameNTime = PlayerPrefs.GetInt("ShareGameNTime");
                        if (intArr[i] == 0 && shareGameNTime >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                        {
                            intArr[i] = 1;
                            isChangeData = true;
                        }

                        if (intArr[i] > 0)
                        {
                            contentMission[i].text = mission + "<color=green>(" + shareGameNTime + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = mission + "<color=red>(" + shareGameNTime + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        break;
                    case DailyMission.UnlockBow:
                        // UnlockBow is met when any unlocked bow id equals countMission. The loop
                        // stops at the first match.
                        if (intArr[i] == 0)
                        {
                            for (int j = 0; j < UIManager.instance.bowUnlockeds.Count; j++)
                            {
                                if (UIManager.instance.bowUnlockeds[j] == scriptableObjectMission.dataMissions[day].mission[i].countMission)
                                {
                                    intArr[i] = 1;
                                    isChangeData = true;
                                    break;
                                }
                            }
                        }

                        if (intArr[i] > 0)
                        {
                            contentMission[i].text = mission + "<color=green>(1/1)</color>";
                        }
                        else
                        {
                            contentMission[i].text = mission + "<color=red>(0/1)</color>";
                        }
                        break;
                    case DailyMission.UnlockNBow:
                        // Counts each unlocked bow once, then adds 3 per upgrade level for each
                        // bow at level 1 to 6. For example, 4 unlocked bows with levels 2, 0 and 1
                        // give 4 + 6 + 0 + 3 = 13. Other level values add nothing.
                        int unlockNBow = UIManager.instance.bowUnlockeds.Count;
                        for (int j = 0; j < UpgradeManager.instance.bowLevel.Length; j++)
                        {
                            switch (UpgradeManager.instance.bowLevel[j])
                            {
                                case 1:
                                    unlockNBow = unlockNBow + 3;
                                    break;
                                case 2:
                                    unlockNBow = unlockNBow + 6;
                                    break;
                                case 3:
                                    unlockNBow = unlockNBow + 9;
                                    break;
                                case 4:
                                    unlockNBow = unlockNBow + 12;
                                    break;
                                case 5:
                                    unlockNBow = unlockNBow + 15;
                                    break;
                                case 6:
                                    unlockNBow = unlockNBow + 18;
                                    break;
                            }
                        }

                        if (intArr[i] == 0 && unlockNBow >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                        {
                            intArr[i] = 1;
                            isChangeData = true;
                        }

                        if (intArr[i] > 0)
                        {
                            contentMission[i].text = mission + "<color=green>(" + unlockNBow + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = mission + "<color=red>(" + unlockNBow + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        break;
                    case DailyMission.UnlockNOutfit:
                        int unlockNOutfit = UIManager.instance.outfitUnlockeds.Count;

                        if (intArr[i] == 0 && unlockNOutfit >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                        {
                            intArr[i] = 1;
                            isChangeData = true;
                        }

                        if (intArr[i] > 0)
                        {
                            contentMission[i].text = mission + "<color=green>(" + unlockNOutfit + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = mission + "<color=red>(" + unlockNOutfit + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        break;
                    case DailyMission.UnlockOutfit:
                        // UnlockOutfit uses the same id match as UnlockBow, against the unlocked
                        // outfit list.
                        if (intArr[i] == 0)
                        {
                            for (int j = 0; j < UIManager.instance.outfitUnlockeds.Count; j++)
                            {
                                if (UIManager.instance.outfitUnlockeds[j] == scriptableObjectMission.dataMissions[day].mission[i].countMission)
                                {
                                    intArr[i] = 1;
                                    isChangeData = true;
                                    break;
                                }
                            }
                        }

                        if (intArr[i] > 0)
                        {
                            contentMission[i].text = mission + "<color=green>(1/1)</color>";
                        }
                        else
                        {
                            contentMission[i].text = mission + "<color=red>(0/1)</color>";
                        }
                        break;
                    case DailyMission.UseNHeal:
                        int useNHeal = PlayerPrefs.GetInt("UseNHeal");
                        if (intArr[i] == 0 && useNHeal >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                        {
                            intArr[i] = 1;
                            isChangeData = true;
                        }

                        if (intArr[i] > 0)
                        {
                            contentMission[i].text = mission + "<color=green>(" + useNHeal + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = mission + "<color=red>(" + useNHeal + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        break;
                    case DailyMission.UseNShield:
                        int useNShield = PlayerPrefs.GetInt("UseNShield");
                        if (intArr[i] == 0 && useNShield >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                        {
                            intArr[i] = 1;
                            isChangeData = true;
                        }

                        if (intArr[i] > 0)
                        {
                            contentMission[i].text = mission + "<color=green>(" + useNShield + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = mission + "<color=red>(" + useNShield + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        break;
                    case DailyMission.WinAbsoluteNTime:
                        int winAbsoluteNTime = PlayerPrefs.GetInt("WinAbsoluteNTime");
                        if (intArr[i] == 0 && winAbsoluteNTime >= scriptableObjectMission.dataMissions[day].mission[i].countMission)
                        {
                            intArr[i] = 1;
                            isChangeData = true;
                        }

                        if (intArr[i] > 0)
                        {
                            contentMission[i].text = mission + "<color=green>(" + winAbsoluteNTime + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = mission + "<color=red>(" + winAbsoluteNTime + "/" + scriptableObjectMission.dataMissions[day].mission[i].countMission + ")</color>";
                        }
                        break;
                    // Counts slots 0 to 4 at state 1 or 2, and when all five are, raises slot 5,
                    // whichever slot this mission sits in. Slots earlier in this loop were already
                    // raised in this pass, so missions finished just now count toward the five.
                    case DailyMission.CompleteAllMission:
                        int finishMission = 0;
                        if (intArr[i] == 0)
                        {
                            for (int j = 0; j < intArr.Length - 1; j++)
                            {
                                if (intArr[j] > 0)
                                {
                                    finishMission++;
                                }
                            }

                            if (finishMission == 5)
                            {
                                intArr[5] = 1;
                                isChangeData = true;
                            }
                        }

                        if (intArr[i] > 0)
                        {
                            contentMission[i].text = mission + "<color=green>(" + 5 + "/" + 5 + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = mission + "<color=red>(" + finishMission + "/" + 5 + ")</color>";
                        }
                        break;
                }
                SetMissUIState(i, intArr[i]);
            }
        }
        else
        {
            // The variant row is re-read from the day's key for every slot. A day outside 0 to 6
            // leaves the zeroed array, so every slot uses variant 0.
            int[] day1Week = new int[6];
            countMission = PlayerPrefsX.GetIntArray("CountMission");

            for (int i = 0; i < intArr.Length; i++)
            {
                int idx = 0;
                switch (day)
                {
                    case 0: day1Week = PlayerPrefsX.GetIntArray("Day1Week");
                        break;
                    case 1: day1Week = PlayerPrefsX.GetIntArray("Day2Week");
                        break;
                    case 2: day1Week = PlayerPrefsX.GetIntArray("Day3Week");
                        break;
                    case 3: day1Week = PlayerPrefsX.GetIntArray("Day4Week");
                        break;
                    case 4: day1Week = PlayerPrefsX.GetIntArray("Day5Week");
                        break;
                    case 5: day1Week = PlayerPrefsX.GetIntArray("Day6Week");
                        break;
                    case 6: day1Week = PlayerPrefsX.GetIntArray("Day7Week");
                        break;
                }
                // The rolled variant for this slot. It must be below the count of that slot's
                // variant list in the weekly table.
                idx = day1Week[i];

                string mission = scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].mission[PlayerPrefs.GetInt("Language")];
                contentGoldMission[i].text = "" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].gold;
                DailyMission missionType = scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].dailyMission;

                // Only the types that the weekly table uses are handled. Any other type leaves the
                // slot's description as it was; the gold and the button state are still updated.
                switch (missionType)
                {
                    case DailyMission.PassNLevel:
                        int countLeverPlayD1 = PlayerPrefs.GetInt("CountPassLevel");
                        if (intArr[i] == 0 && countLeverPlayD1 >= scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].countMission)
                        {
                            intArr[i] = 1;
                            isChangeData = true;
                        }

                        if (intArr[i] > 0)
                        {
                            contentMission[i].text = mission + "<color=green>(" + countLeverPlayD1 + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = mission + "<color=red>(" + countLeverPlayD1 + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].countMission + ")</color>";
                        }
                        break;
                    case DailyMission.WatchAdsNTimes:
                        int watchAdsNTime = PlayerPrefs.GetInt("WatchAds");
                        if (intArr[i] == 0 && watchAdsNTime >= scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].countMission)
                        {
                            intArr[i] = 1;
                            isChangeData = true;
                        }

                        if (intArr[i] > 0)
                        {
                            contentMission[i].text = mission + "<color=green>(" + watchAdsNTime + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = mission + "<color=red>(" + watchAdsNTime + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].countMission + ")</color>";
                        }
                        break;
                    case DailyMission.UnlockBow:
                        if (intArr[i] == 0)
                        {
                            for (int j = 0; j < UIManager.instance.bowUnlockeds.Count; j++)
                            {

                                // Weekly bow missions take their target id from CountMission for
                                // the board day, not from the variant's countMission.
                                if (UIManager.instance.bowUnlockeds[j] == countMission[day])
                                {
                                    intArr[i] = 1;
                                    isChangeData = true;
                                    break;
                                }
                            }
                        }

                        if (intArr[i] > 0)
                        {
                            contentMission[i].text = mission + " " + UIManager.instance.bowUI[countMission[day]].nameBow + "<color=green>(1/1)</color>";
                        }
                        else
                        {
                            contentMission[i].text = mission + " " + UIManager.instance.bowUI[countMission[day]].nameBow + "<color=red>(0/1)</color>";
                        }
                        break;
                    case DailyMission.UseNHeal:
                        int useNHeal = PlayerPrefs.GetInt("UseNHeal");
                        if (intArr[i] == 0 && useNHeal >= scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].countMission)
                        {
                            intArr[i] = 1;
                            isChangeData = true;
                        }

                        if (intArr[i] > 0)
                        {
                            contentMission[i].text = mission + "<color=green>(" + useNHeal + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = mission + "<color=red>(" + useNHeal + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].countMission + ")</color>";
                        }
                        break;
                    case DailyMission.UseNShield:
                        int useNShield = PlayerPrefs.GetInt("UseNShield");
                        if (intArr[i] == 0 && useNShield >= scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].countMission)
                        {
                            intArr[i] = 1;
                            isChangeData = true;
                        }

                        if (intArr[i] > 0)
                        {
                            contentMission[i].text = mission + "<color=green>(" + useNShield + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = mission + "<color=red>(" + useNShield + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].countMission + ")</color>";
                        }
                        break;
                    case DailyMission.WinAbsoluteNTime:
                        int winAbsoluteNTime = PlayerPrefs.GetInt("WinAbsoluteNTime");
                        if (intArr[i] == 0 && winAbsoluteNTime >= scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].countMission)
                        {
                            intArr[i] = 1;
                            isChangeData = true;
                        }

                        if (intArr[i] > 0)
                        {
                            contentMission[i].text = mission + "<color=green>(" + winAbsoluteNTime + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].countMission + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = mission + "<color=red>(" + winAbsoluteNTime + "/" + scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].countMission + ")</color>";
                        }
                        break;
                    case DailyMission.CompleteAllMission:
                        int finishMission = 0;
                        if (intArr[i] == 0)
                        {
                            for (int j = 0; j < intArr.Length - 1; j++)
                            {
                                if (intArr[j] > 0)
                                {
                                    finishMission++;
                                }
                            }

                            if (finishMission == 5)
                            {
                                intArr[5] = 1;
                                isChangeData = true;
                            }
                        }

                        if (intArr[i] > 0)
                        {
                            contentMission[i].text = mission + "<color=green>(" + 5 + "/" + 5 + ")</color>";
                        }
                        else
                        {
                            contentMission[i].text = mission + "<color=red>(" + finishMission + "/" + 5 + ")</color>";
                        }
                        break;
                }
                SetMissUIState(i, intArr[i]);
            }
        }

        // The save goes to the key of the same day that was read at the top, so only that day's
        // states are replaced.
        if (isChangeData)
        {
            switch (day)
            {
                case 0:
                    PlayerPrefsX.SetIntArray("Day1", intArr);
                    break;
                case 1:
                    PlayerPrefsX.SetIntArray("Day2", intArr);
                    break;
                case 2:
                    PlayerPrefsX.SetIntArray("Day3", intArr);
                    break;
                case 3:
                    PlayerPrefsX.SetIntArray("Day4", intArr);
                    break;
                case 4:
                    PlayerPrefsX.SetIntArray("Day5", intArr);
                    break;
                case 5:
                    PlayerPrefsX.SetIntArray("Day6", intArr);
                    break;
                default:
                    PlayerPrefsX.SetIntArray("Day7", intArr);
                    break;
            }
        }

        // Week bar: position 1 to 7 divided by 7. DayMission 10 gives 3/7, about 0.43; 14 gives a
        // full bar; 5 gives 5/7.
        progressDay.fillAmount = (dayMission % 7 + week * 7) / (float)7;

        // Every day's badge is refreshed, not only today's, since an earlier day may still hold an
        // unclaimed slot.
        for (int i = 0; i < 7; i++)
        {
            SetNotiImageGiftMission(i);
        }
    }

    /// <summary>
    /// Shows the badge of board day day, 0 to 6, when any of its six slots is at state 1. Open and
    /// claimed slots do not count. idx counts the slots that are not 1, and the badge is hidden
    /// once all six are counted. day indexes notiGiftMission directly, so it must be 0 to 6.
    /// </summary>
    public void SetNotiImageGiftMission(int day)
    {
        int[] intArr = new int[6];

        switch (day)
        {
            case 0:
                intArr = PlayerPrefsX.GetIntArray("Day1");
                break;
            case 1:
                intArr = PlayerPrefsX.GetIntArray("Day2");
                break;
            case 2:
                intArr = PlayerPrefsX.GetIntArray("Day3");
                break;
            case 3:
                intArr = PlayerPrefsX.GetIntArray("Day4");
                break;
            case 4:
                intArr = PlayerPrefsX.GetIntArray("Day5");
                break;
            case 5:
                intArr = PlayerPrefsX.GetIntArray("Day6");
                break;
            default:
                intArr = PlayerPrefsX.GetIntArray("Day7");
                break;
        }

        int idx = 0;
        for (int i = 0; i < 6; i++)
        {
            if (intArr[i] == 1)
            {
                notiGiftMission[day].SetActive(true);
                break;
            }
            else
            {
                idx++;
            }

            if (idx == 6)
            {
                notiGiftMission[day].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Decides the home marker. It shows when any stored slot is at state 1 or when one of today's
    /// open slots would qualify now. Today's conditions are tested in memory only and never saved,
    /// so stored states change only when the board is opened. It returns at the first hit; if
    /// nothing qualifies, the marker is hidden at the end.
    /// </summary>
    public void UpdateMissionIconOnHome()
    {
        int day = PlayerPrefs.GetInt("DayMission");
        int week = (day % 7 == 0) ? 1 : 0;

        if (day <= 7)
        {
            int[] intArr;
            for (int i = 0; i < 7; i++)
            {
                intArr = new int[6];
                switch (i)
                {
                    case 0: intArr = PlayerPrefsX.GetIntArray("Day1");
                            break;
                    case 1: intArr = PlayerPrefsX.GetIntArray("Day2");
                            break;
                    case 2: intArr = PlayerPrefsX.GetIntArray("Day3");
                            break;
                    case 3: intArr = PlayerPrefsX.GetIntArray("Day4");
                            break;
                    case 4: intArr = PlayerPrefsX.GetIntArray("Day5");
                            break;
                    case 5: intArr = PlayerPrefsX.GetIntArray("Day6");
                            break;
                    default: intArr = PlayerPrefsX.GetIntArray("Day7");
                            break;
                }

                // Today in the first week. Open slots are tested with the same rules as
                // LoadDataMissionCurDay before the state check below.
                if (i == day - 1)
                {
                    for (int j = 0; j < intArr.Length; j++)
                    {
                        if (intArr[j] == 0)
                        {
                            DailyMission missionType = scriptableObjectMission.dataMissions[i].mission[j].dailyMission;
                            switch (missionType)
                            {
                                case DailyMission.BuyVipPack:
                                    if (PlayerPrefs.GetInt("IsVipAccess") == 1)
                                    {
                                        intArr[j] = 1;
                                    }
                                    break;
                                case DailyMission.Earngold:
                                    if (GameController.instance.maxGold >= scriptableObjectMission.dataMissions[i].mission[j].countMission)
                                    {
                                        intArr[j] = 1;
                                    }
                                    break;
                                case DailyMission.PlayMode2PlayerNTime:
                                    int playMode2PlayerNTime = PlayerPrefs.GetInt("PlayMode2PlayerNTime");
                                    if (playMode2PlayerNTime >= scriptableObjectMission.dataMissions[i].mission[j].countMission)
                                    {
                                        intArr[j] = 1;
                                    }
                                    break;
                                case DailyMission.PlayModeCampainNTime:
                                    int playModeCampainNTime = PlayerPrefs.GetInt("PlayModeCampainNTime");
                                    if (playModeCampainNTime >= scriptableObjectMission.dataMissions[i].mission[j].countMission)
                                    {
                                        intArr[j] = 1;
                                    }
                                    break;
                                case DailyMission.ReachLevel:
                                    if (GameController.instance.level >= scriptableObjectMission.dataMissions[i].mission[j].countMission)
                                    {
                                        intArr[j] = 1;
                                    }
                                    break;
                                case DailyMission.ShareGameNTime:
                                    int shareGameNTime = PlayerPrefs.GetInt("ShareGameNTime");
                                    if (shareGameNTime >= scriptableObjectMission.dataMissions[i].mission[j].countMission)
                                    {
                                        intArr[j] = 1;
                                    }
                                    break;
                                case DailyMission.UnlockBow:
                                    for (int k = 0; k < UIManager.instance.bowUnlockeds.Count; k++)
                                    {
                                        if (UIManager.instance.bowUnlockeds[k] == scriptableObjectMission.dataMissions[i].mission[j].countMission)
                                        {
                                            intArr[j] = 1;
                                            break;
                                        }
                                    }
                                    break;
                                case DailyMission.UnlockNBow:
                                    int unlockNBow = UIManager.instance.bowUnlockeds.Count;
                                    for (int k = 0; k < UpgradeManager.instance.bowLevel.Length; k++)
                                    {
                                        switch (UpgradeManager.instance.bowLevel[k])
                                        {
                                            case 1:
                                                unlockNBow = unlockNBow + 3;
                                                break;
                                            case 2:
                                                unlockNBow = unlockNBow + 6;
                                                break;
                                            case 3:
                                                unlockNBow = unlockNBow + 9;
                                                break;
                                            case 4:
                                                unlockNBow = unlockNBow + 12;
                                                break;
                                            case 5:
                                                unlockNBow = unlockNBow + 15;
                                                break;
                                            case 6:
                                                unlockNBow = unlockNBow + 18;
                                                break;
                                        }
                                    }

                                    if (unlockNBow >= scriptableObjectMission.dataMissions[i].mission[j].countMission)
                                    {
                                        intArr[j] = 1;
                                    }
                                    break;
                                case DailyMission.UnlockNOutfit:
                                    int unlockNOutfit = UIManager.instance.outfitUnlockeds.Count;

                                    if (unlockNOutfit >= scriptableObjectMission.dataMissions[i].mission[j].countMission)
                                    {
                                        intArr[j] = 1;
                                    }
                                    break;
                                case DailyMission.UnlockOutfit:
                                    for (int k = 0; k < UIManager.instance.outfitUnlockeds.Count; k++)
                                    {
                                        if (UIManager.instance.outfitUnlockeds[k] == scriptableObjectMission.dataMissions[i].mission[j].countMission)
                                        {
                                            intArr[j] = 1;
                                            break;
                                        }
                                    }
                                    break;
                                case DailyMission.UseNHeal:
                                    int useNHeal = PlayerPrefs.GetInt("UseNHeal");
                                    if (useNHeal >= scriptableObjectMission.dataMissions[i].mission[j].countMission)
                                    {
                                        intArr[j] = 1;
                                    }
                                    break;
                                case DailyMission.UseNShield:
                                    int useNShield = PlayerPrefs.GetInt("UseNShield");
                                    if (useNShield >= scriptableObjectMission.dataMissions[i].mission[j].countMission)
                                    {
                                        intArr[j] = 1;
                                    }
                                    break;
                                case DailyMission.WinAbsoluteNTime:
                                    int winAbsoluteNTime = PlayerPrefs.GetInt("WinAbsoluteNTime");
                                    if (winAbsoluteNTime >= scriptableObjectMission.dataMissions[i].mission[j].countMission)
                                    {
                                        intArr[j] = 1;
                                    }
                                    break;
                                // Any slot that reaches state 1 returns at once, so when this
                                // mission sits in slot 5, slots 0 to 4 are each at 0 or 2 by the
                                // time it runs. It therefore fires only when all five are claimed.
                                case DailyMission.CompleteAllMission:
                                    int finishMission = 0;
                                    for (int k = 0; k < intArr.Length - 1; k++)
                                    {
                                        if (intArr[k] > 0)
                                        {
                                            finishMission++;
                                        }
                                    }

                                    if (finishMission == 5)
                                    {
                                        intArr[5] = 1;
                                    }
                                    break;
                            }
                        }

                        // Either stored or just raised in memory; both count as an unclaimed
                        // reward.
                        if (intArr[j] == 1)
                        {
                            haveGiftMission.SetActive(true);
                            return;
                        }
                    }
                }
                else
                {
                    for (int j = 0; j < intArr.Length; j++)
                    {
                        if (intArr[j] == 1)
                        {
                            haveGiftMission.SetActive(true);
                            return;
                        }
                    }
                }
            }
        }
        //Week Mission
        else
        {
            // Weekly phase: the same scan, using each day's rolled variants, with today picked by
            // the week position.
            int[] countMission;
            int[] intArr;
            for (int day2 = 0; day2 < 7; day2++)
            {
                intArr = new int[6];
                switch (day2)
                {
                    case 0:
                        intArr = PlayerPrefsX.GetIntArray("Day1");
                        break;
                    case 1:
                        intArr = PlayerPrefsX.GetIntArray("Day2");
                        break;
                    case 2:
                        intArr = PlayerPrefsX.GetIntArray("Day3");
                        break;
                    case 3:
                        intArr = PlayerPrefsX.GetIntArray("Day4");
                        break;
                    case 4:
                        intArr = PlayerPrefsX.GetIntArray("Day5");
                        break;
                    case 5:
                        intArr = PlayerPrefsX.GetIntArray("Day6");
                        break;
                    case 6:
                        intArr = PlayerPrefsX.GetIntArray("Day7");
                        break;
                }

                // Re-read for each day of the loop. It supplies the bow id for weekly bow
                // missions.
                countMission = PlayerPrefsX.GetIntArray("CountMission");
                // Today is the week position minus 1, as in PressedBtnMissionMainPanel.
                if (day2 == day % 7 + week * 7 - 1)
                {
                    int idx = 0;
                    int[] day1Week = new int[6];

                    switch (day2)
                    {
                        case 0: day1Week = PlayerPrefsX.GetIntArray("Day1Week");
                                break;
                        case 1: day1Week = PlayerPrefsX.GetIntArray("Day2Week");
                                break;
                        case 2: day1Week = PlayerPrefsX.GetIntArray("Day3Week");
                                break;
                        case 3: day1Week = PlayerPrefsX.GetIntArray("Day4Week");
                                break;
                        case 4: day1Week = PlayerPrefsX.GetIntArray("Day5Week");
                                break;
                        case 5: day1Week = PlayerPrefsX.GetIntArray("Day6Week");
                                break;
                        case 6: day1Week = PlayerPrefsX.GetIntArray("Day7Week");
                                break;
                    }

                    for (int j = 0; j < intArr.Length; j++)
                    {
                        // The variant is taken before the state test because the mission type
                        // depends on it.
                        idx = day1Week[j];
                        if (intArr[j] == 0)
                        {
                            DailyMission missionType = scriptableObjectWeekMission.weekMissions[j].contentWeekMissions[idx].dailyMission;
                            switch (missionType)
                            {
                                case DailyMission.PassNLevel:
                                    int countLeverPlayD1 = PlayerPrefs.GetInt("CountPassLevel");
                                    if (countLeverPlayD1 >= scriptableObjectWeekMission.weekMissions[j].contentWeekMissions[idx].countMission)
                                    {
                                        intArr[j] = 1;
                                    }
                                    break;
                                case DailyMission.WatchAdsNTimes:
                                    int watchAdsNTime = PlayerPrefs.GetInt("WatchAds");
                                    if (watchAdsNTime >= scriptableObjectWeekMission.weekMissions[j].contentWeekMissions[idx].countMission)
                                    {
                                        intArr[j] = 1;
                                    }
                                    break;
                                case DailyMission.UnlockBow:
                                    for (int k = 0; k < UIManager.instance.bowUnlockeds.Count; k++)
                                    {
                                        if (UIManager.instance.bowUnlockeds[k] == countMission[day2])
                                        {
                                            intArr[j] = 1;
                                            break;
                                        }
                                    }
                                    break;
                                case DailyMission.UseNHeal:
                                    int useNHeal = PlayerPrefs.GetInt("UseNHeal");
                                    if (useNHeal >= scriptableObjectWeekMission.weekMissions[j].contentWeekMissions[idx].countMission)
                                    {
                                        intArr[j] = 1;
                                    }
                                    break;
                                case DailyMission.UseNShield:
                                    int useNShield = PlayerPrefs.GetInt("UseNShield");
                                    if (useNShield >= scriptableObjectWeekMission.weekMissions[j].contentWeekMissions[idx].countMission)
                                    {
                                        intArr[j] = 1;
                                    }
                                    break;
                                case DailyMission.WinAbsoluteNTime:
                                    int winAbsoluteNTime = PlayerPrefs.GetInt("WinAbsoluteNTime");
                                    if (winAbsoluteNTime >= scriptableObjectWeekMission.weekMissions[j].contentWeekMissions[idx].countMission)
                                    {
                                        intArr[j] = 1;
                                    }
                                    break;
                                case DailyMission.CompleteAllMission:
                                    int finishMission = 0;
                                    for (int k = 0; k < intArr.Length - 1; k++)
                                    {
                                        if (intArr[k] > 0)
                                        {
                                            finishMission++;
                                        }
                                    }

                                    if (finishMission == 5)
                                    {
                                        intArr[5] = 1;
                                    }
                                    break;
                            }
                        }

                        if (intArr[j] == 1)
                        {
                            haveGiftMission.SetActive(true);
                            return;
                        }
                    }
                }
                else
                {
                    for (int j = 0; j < intArr.Length; j++)
                    {
                        if (intArr[j] == 1)
                        {
                            haveGiftMission.SetActive(true);
                            return;
                        }
                    }
                }
            }
        }
        // Reached only when no slot on any day is at state 1 after the checks.
        haveGiftMission.SetActive(false);
    }

    /// <summary>
    /// Recomputes the meter from storage. For each of the seven days it adds the score of every
    /// claimed slot, using the first-week table while DayMission is 7 or less and the rolled weekly
    /// variants otherwise. One DayMission test picks the table for all seven days at once. It then
    /// sets curScoreReward and the claim button's look and input.
    /// </summary>
    public void LoadScoreReward()
    {
        int score = 0;
        int day = PlayerPrefs.GetInt("DayMission");

        int[] intArrDay1 = PlayerPrefsX.GetIntArray("Day1");
        // Day1Week is read even in the first week, when it may be empty. It is only indexed in the
        // weekly branch.
        int[] day1Week = PlayerPrefsX.GetIntArray("Day1Week");

        int idx = 0;
        for (int i = 0; i < intArrDay1.Length; i++)
        {
            // Only claimed slots, state 2, score. Done but unclaimed slots do not add to the
            // meter.
            if (intArrDay1[i] > 1)
            {
                if (day <= 7)
                {
                    score += scriptableObjectMission.dataMissions[0].mission[i].score;
                }
                else
                {
                    idx = day1Week[i];
                    score += scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].score;
                }
            }
        }

        //Day 2
        int[] intArrDay2 = PlayerPrefsX.GetIntArray("Day2");
        int[] day2Week = PlayerPrefsX.GetIntArray("Day2Week");
        for (int i = 0; i < intArrDay2.Length; i++)
        {
            if (intArrDay2[i] > 1)
            {
                if (day <= 7)
                {
                    score += scriptableObjectMission.dataMissions[1].mission[i].score;
                }
                else
                {
                    idx = day2Week[i];
                    score += scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].score;
                }
            }
        }

        //Day3
        int[] intArrDay3 = PlayerPrefsX.GetIntArray("Day3");
        int[] day3Week = PlayerPrefsX.GetIntArray("Day3Week");
        for (int i = 0; i < intArrDay3.Length; i++)
        {
            if (intArrDay3[i] > 1)
            {
                if (day <= 7)
                {
                    score += scriptableObjectMission.dataMissions[2].mission[i].score;
                }
                else
                {
                    idx = day3Week[i];
                    score += scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].score;
                }
            }
        }

        //Day 4
        int[] intArrDay4 = PlayerPrefsX.GetIntArray("Day4");
        int[] day4Week = PlayerPrefsX.GetIntArray("Day4Week");
        for (int i = 0; i < intArrDay4.Length; i++)
        {
            if (intArrDay4[i] > 1)
            {
                if (day <= 7)
                {
                    score += scriptableObjectMission.dataMissions[3].mission[i].score;
                }
                else
                {
                    idx = day4Week[i];
                    score += scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].score;
                }
            }
        }

        //Day 5
        int[] intArrDay5 = PlayerPrefsX.GetIntArray("Day5");
        int[] day5Week = PlayerPrefsX.GetIntArray("Day5Week");
        for (int i = 0; i < intArrDay5.Length; i++)
        {
            if (intArrDay5[i] > 1)
            {
                if (day <= 7)
                {
                    score += scriptableObjectMission.dataMissions[4].mission[i].score;
                }
                else
                {
                    idx = day5Week[i];
                    score += scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].score;
                }
            }
        }

        //Day 6
        int[] intArrDay6 = PlayerPrefsX.GetIntArray("Day6");
        int[] day6Week = PlayerPrefsX.GetIntArray("Day6Week");
        for (int i = 0; i < intArrDay6.Length; i++)
        {
            if (intArrDay6[i] > 1)
            {
                if (day <= 7)
                {
                    score += scriptableObjectMission.dataMissions[5].mission[i].score;
                }
                else
                {
                    idx = day6Week[i];
                    score += scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].score;
                }
            }
        }

        //Day 7
        int[] intArrDay7 = PlayerPrefsX.GetIntArray("Day7");
        int[] day7Week = PlayerPrefsX.GetIntArray("Day7Week");
        for (int i = 0; i < intArrDay7.Length; i++)
        {
            if (intArrDay7[i] > 1)
            {
                if (day <= 7)
                {
                    score += scriptableObjectMission.dataMissions[6].mission[i].score;
                }
                else
                {
                    idx = day7Week[i];
                    score += scriptableObjectWeekMission.weekMissions[i].contentWeekMissions[idx].score;
                }
            }
        }
        // Example: claimed scores of 150, 200 and 300 give "650/1000" and a fill of 0.65. The 1000
        // target is written into this method and SetAnimProgressReward.
        progressRewardTxt.text = score + "/" + 1000;
        curScoreReward = score;
        progressReward.fillAmount = score / (float)1000;

        // IsRewarded at 1 means the gift was already granted, and the button stays dimmed even
        // above 1000. SetNewMission sets it back to 0 each new week.
        if (PlayerPrefs.GetInt("IsRewarded") == 0)
        {
            if (curScoreReward >= 1000)
            {
                rewardBtn.color = Color.white;
                rewardBtn.raycastTarget = true;
                skeletonGraphicDailyMissionPanel.AnimationState.SetAnimation(0, "in-time", true);
                PlayerPrefs.SetInt("CanReward", 1);
            }
            else
            {
                rewardBtn.color = new Color(lockGift.r, lockGift.g, lockGift.b, 0.5f);
                rewardBtn.raycastTarget = false;
                skeletonGraphicDailyMissionPanel.AnimationState.SetAnimation(0, "idle", true);
            }
        }
        else
        {
            rewardBtn.color = new Color(lockGift.r, lockGift.g, lockGift.b, 0.5f);
            skeletonGraphicDailyMissionPanel.AnimationState.SetAnimation(0, "idle", true);

            rewardBtn.raycastTarget = false;
        }
    }

    /// <summary>
    /// Animates the meter after a claim. It waits 2 seconds, resets the bar and label to
    /// prevProgress, then counts the label up in ten steps of (cur minus start) divided by 10, 20
    /// ms apart and capped at cur. For example, 300 to 450 steps by 15 and ends at 450. The bar
    /// fill advances in the same loop. Afterwards the claim button is set as in LoadScoreReward,
    /// from curScoreReward.
    /// </summary>
    public IEnumerator SetAnimProgressReward(int curProgress, int prevProgress)
    {
        yield return new WaitForSeconds(2);
        progressReward.fillAmount = prevProgress / (float)1000;

        int startProgress = prevProgress;
        progressRewardTxt.text = startProgress + "/" + 1000;
        int count = 10;
        
        for (int i = 0; i < count; i++)
        {
            prevProgress = (prevProgress + ((curProgress - startProgress) / count) > curProgress) ? curProgress : (prevProgress + ((curProgress - startProgress) / count));
            progressRewardTxt.text = prevProgress + "/" + 1000;

            if (progressReward.fillAmount + (((float)curProgress - (float)prevProgress) / (float)1000) / (float)count > curProgress / (float)1000)
            {
                progressReward.fillAmount = curProgress / (float)1000;
            }
            else
            {
                progressReward.fillAmount += curProgress / (float)1000 / (float)count;
            }
            yield return new WaitForSeconds(0.02f);
        }

        // Uses curScoreReward, which the claim has already raised, so the button unlocks when this
        // claim crosses 1000.
        if (PlayerPrefs.GetInt("IsRewarded") == 0)
        {
            if (curScoreReward >= 1000)
            {
                rewardBtn.color = Color.white;
                rewardBtn.raycastTarget = true;
                PlayerPrefs.SetInt("CanReward", 1);

                skeletonGraphicDailyMissionPanel.AnimationState.SetAnimation(0, "in-time", true);
            }
            else
            {
                rewardBtn.color = new Color(lockGift.r, lockGift.g, lockGift.b, 0.5f);
                rewardBtn.raycastTarget = false;
                skeletonGraphicDailyMissionPanel.AnimationState.SetAnimation(0, "idle", true);
            }
        }
        else
        {
            rewardBtn.color = new Color(lockGift.r, lockGift.g, lockGift.b, 0.5f);
            skeletonGraphicDailyMissionPanel.AnimationState.SetAnimation(0, "idle", true);

            rewardBtn.raycastTarget = false;
        }
    }

    /// <summary>
    /// Opens the claim animation and closes the board. The gift itself is granted later by
    /// SaveMissionGift, through the equip or no-thanks button.
    /// </summary>
    public void PressedRewardButton()
    {
        DotManager.Click7TaskBoxGet();
        GetGiftDailyMissionPanel.SetActive(true);
        skeletonGraphicGetGiftPanel.AnimationState.SetAnimation(0, "in-time", false);
        dailyMissionPanel.SetActive(false);
    }

    /// <summary>
    /// Moves from the claim animation to the final gift panel and dims the reward button at once. A
    /// LoadScoreReward run before SaveMissionGift sets IsRewarded would enable the button again
    /// while the score is 1000 or more.
    /// </summary>
    public void PressedClaimGiftDailyMission()
    {
        GetGiftDailyMissionPanel.SetActive(false);
        DailyMissionGiftPanel.SetActive(true);
        rewardBtn.color = new Color(lockGift.r, lockGift.g, lockGift.b, 0.5f);
        rewardBtn.raycastTarget = false;
    }

    /// <summary>
    /// Starts a new week. It clears the reward flags and zeroes every day's slot states. Then, for
    /// each of the seven days, it rolls one variant per slot into DayNWeek and, from slot 1's
    /// variant, a target bow id into CountMission.
    /// </summary>
    public void SetNewMission()
    {
        Debug.Log("Set New Mission");
        // Both reward flags go back to 0, so the 1000-point gift can be earned again in the new
        // week.
        PlayerPrefs.SetInt("IsRewarded", 0);
        PlayerPrefs.SetInt("IsRewarded300Point", 0);
        int[] arrDefault = new int[6];
        
        PlayerPrefsX.SetIntArray("Day1", arrDefault);
        PlayerPrefsX.SetIntArray("Day2", arrDefault);
        PlayerPrefsX.SetIntArray("Day3", arrDefault);
        PlayerPrefsX.SetIntArray("Day4", arrDefault);
        PlayerPrefsX.SetIntArray("Day5", arrDefault);
        PlayerPrefsX.SetIntArray("Day6", arrDefault);
        PlayerPrefsX.SetIntArray("Day7", arrDefault);

        // countMission gets one bow id per day. day holds the six variant indices and is
        // overwritten on every pass of n before it is stored.
        int[] countMission = new int[7];
        int[] day = new int[6];

        int idx;

        // Bow id pools by slot 1's variant: variant 0 draws from 1 to 5, 1 from 6 to 11, 2 from 12
        // to 17, 3 from 18 to 23 and 4 from 24 to 29. Pools are never emptied, so two days can
        // target the same bow.
        List<int> countMissionDay2 = new List<int>();
        for(int i = 1; i < 6; i++)
        {
            countMissionDay2.Add(i);
        }
        List<int> countMissionDay3 = new List<int>();
        for (int i = 6; i < 12; i++)
        {
            countMissionDay3.Add(i);
        }
        List<int> countMissionDay4 = new List<int>();
        for (int i = 12; i < 18; i++)
        {
            countMissionDay4.Add(i);
        }
        List<int> countMissionDay5 = new List<int>();
        for (int i = 18; i < 24; i++)
        {
            countMissionDay5.Add(i);
        }
        List<int> countMissionDay6 = new List<int>();
        for (int i = 24; i < 30; i++)
        {
            countMissionDay6.Add(i);
        }

        for (int n = 0; n < 7; n++)
        {
            for (int i = 0; i < 6; i++)
            {
                idx = 0;
                // Uniform over the slot's variant list; with int bounds, Random.Range excludes
                // Count.
                day[i] = UnityEngine.Random.Range(0, scriptableObjectWeekMission.weekMissions[i].contentWeekMissions.Count);
                // Example: if slot 1 rolls variant 2 for day n, CountMission[n] is a random id
                // from 12 to 17. A variant of 5 or more leaves CountMission[n] at 0.
                if (i == 1)
                {
                    switch (day[i])
                    {
                        case 0:
                            idx = UnityEngine.Random.Range(0, countMissionDay2.Count);
                            countMission[n] = countMissionDay2[idx];
                            break;
                        case 1:
                            idx = UnityEngine.Random.Range(0, countMissionDay3.Count);
                            countMission[n] = countMissionDay3[idx];
                            break;
                        case 2:
                            idx = UnityEngine.Random.Range(0, countMissionDay4.Count);
                            countMission[n] = countMissionDay4[idx];
                            break;
                        case 3:
                            idx = UnityEngine.Random.Range(0, countMissionDay5.Count);
                            countMission[n] = countMissionDay5[idx];
                            break;
                        case 4:
                            idx = UnityEngine.Random.Range(0, countMissionDay6.Count);
                            countMission[n] = countMissionDay6[idx];
                            break;
                    }
                }
            }
            // Day n's variants go to key DayNWeek with N from 1 to 7, matching the lookups in the
            // board methods.
            switch (n)
            {
                case 0: PlayerPrefsX.SetIntArray("Day1Week", day);
                        break;
                case 1: PlayerPrefsX.SetIntArray("Day2Week", day);
                        break;
                case 2: PlayerPrefsX.SetIntArray("Day3Week", day);
                        break;
                case 3: PlayerPrefsX.SetIntArray("Day4Week", day);
                        break;
                case 4: PlayerPrefsX.SetIntArray("Day5Week", day);
                        break;
                case 5: PlayerPrefsX.SetIntArray("Day6Week", day);
                        break;
                case 6: PlayerPrefsX.SetIntArray("Day7Week", day);
                        break;
            }
        }
        PlayerPrefsX.SetIntArray("CountMission", countMission);
    }

    /// <summary>
    /// State 0 shows the button with its gray overlay, state 1 shows it without the overlay, and
    /// state 2 hides it and shows the claimed marker. Any other value changes nothing. The button
    /// must have a child named ImageGray, found on every call.
    /// </summary>
    private void SetMissUIState(int idx, int state)
    {
        GameObject btn = btnReward[idx];
        GameObject gray = btn.transform.Find("ImageGray").gameObject;
        GameObject unLock = unLockMission[idx];

        if (state == 0)
        {
            unLock.SetActive(false);
            gray.SetActive(true);
            btn.SetActive(true);
        }
        else if (state == 1)
        {
            unLock.SetActive(false);
            gray.SetActive(false);
            btn.SetActive(true);
        }
        else if (state == 2)
        {
            unLock.SetActive(true);
            btn.SetActive(false);
        }
    }

    /// <summary>
    /// Grants the 1000-point gift: 15 heal and 15 shield saved to preferences, a 5000-coin effect
    /// started on UIManager, bow 29 equipped if isEquip, IsRewarded set, and bow 29 added three
    /// times together with three pieces before the unlocked list is saved.
    /// </summary>
    void SaveMissionGift(bool isEquip)
    {
        GameController.instance.heal += 15;
        PlayerPrefs.SetInt("Heal", GameController.instance.heal);

        GameController.instance.shield += 15;
        PlayerPrefs.SetInt("Shield", GameController.instance.shield);

        // The 5000 figure is passed to UIManager's coroutine. This method itself does not change
        // any coin total.
        StartCoroutine(UIManager.instance.EffectCoinMoneyPanel(5000, true));

        if (isEquip)
        {
            GameController.instance.currentBow = 29;
            PlayerPrefs.SetInt("CurBow", GameController.instance.currentBow);
        }
        PlayerPrefs.SetInt("IsRewarded", 1);

        // The same id is added three times, so the list holds duplicates, and bowUnlockeds.Count,
        // which UnlockNBow reads, rises by 3.
        for (int i = 0; i < 3; i++)
        {
            UIManager.instance.bowUnlockeds.Add(29);
            UpgradeManager.instance.bowPiece[29]++;
        }
        PlayerPrefsX.SetIntArray("BowUnlocked", UIManager.instance.bowUnlockeds.ToArray());
    }

    /// <summary>
    /// Grants the gift and equips the reward bow, then closes the panel.
    /// </summary>
    public void OnBtnClickEquip()
    {
        SaveMissionGift(true);
        DailyMissionGiftPanel.SetActive(false);
    }

    /// <summary>
    /// Grants the gift without changing the equipped bow, then closes the panel.
    /// </summary>
    public void OnBtnClickNoThank()
    {
        SaveMissionGift(false);
        DailyMissionGiftPanel.SetActive(false);
    }
}
