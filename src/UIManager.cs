using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level scene's panels: main panel and its buttons, the campaign and two-player HUDs and end
/// panels, the gold counter and gold effects, the bow and outfit stores with their unlocked lists,
/// the complete-blacklist random gift and the daily panels it opens.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager instance;

    [Header("Main Panel")]
    public GameObject mainPanel;
    public GameObject vipAccessPanel;
    public GameObject cartoonPanel;
    public UISettingPanel settingPanel;
    public GameObject goldBar;
    public Text goldTxtMainPanel;
    public Transform goldMainPanel;
    public ParticleSystem goldEffectMainPanel;

    [Header("Gold Gift")]
    public GameObject EffectGoldGiftPanel;
    public ParticleSystem effectGoldGoldGift;
    public Text goldAddEffectGoldGift;

    [Header("ModeCampain")]
    public GameObject modeCampainPanel;
    public Text scoreTxtModeCampain;
    public Text shieldTxtModeCampain;
    public Text healTxtModeCampain;
    public Image progressBarLevel;
    public GameObject bossStartAppear;
    public Animator animTutorial;
    public GameObject revivePanel;
    public LineRenderer lineHintFire1, lineHintFire2;
    public GameObject startHintFire1, startHintFire2;
    public GameObject endHintFire1, endHintFire2;
    public GameObject tay0, tay1;

    [Header("End ModeCampain")]
    public GameObject endWinGameModeCampainPanel;
    public GameObject endLoseGameModeCampainPanel;
    public Text scoreTxtEndWin, bestScoreTxtEndWin;
    public Text scoreTxtEndLose, bestScoreTxtEndLose;

    [Header("Mode 2 Player")]
    public GameObject mode2PlayerPanel;
    public Text scoreTxtPlayer1, scoreTxtPlayer2;
    // Seconds a match lasts; timeTxtMode2Player counts them down.
    public float timeMode2Player;
    public Text timeTxtMode2Player;
    float curTimeMode2Player;

    [Header("End Mode 2 Player")]
    public GameObject endMode2PlayerPanel;
    public Text score1TxtEndMode2Player, score2TxtEndMode2Player, resultTxtEndMode2Player;

    [Header("BowStore Panel")]
    public UIBowStorePanel bowStorePanel;
    public GameObject infoObjBowStorePanel;
    public Text damageTxtBowStorePanel, rangeTxtBowStorePanel;
    // Every bow card, sorted by ID so that bowUI[id] is the card of bow id.
    public List<BowUI> bowUI;
    // Unlocked bow ids; an id stands once more for every piece won after its unlock.
    [HideInInspector] public List<int> bowUnlockeds;

    [Header("Outfit Panel")]
    public UIOutFitPanel outfitPanel;
    public UIGetNewWeapon getNewWeaponPanel;
    public List<AccessoryUI> outfitUI;
    [HideInInspector] public List<int> outfitUnlockeds;
    [HideInInspector] public List<AccessoryUI> outfitLockeds = new List<AccessoryUI>();

    [Header("CompleteBlackList Panel")]
    public GameObject completeBlackListPanel;
    // Plays the gift spin; the animation's end event calls UIEffect.EndCompleteBlackListAnim.
    public Animator animCompleteBlackList;
    public int[] goldBonusCompleteBlackList;
    [HideInInspector] public bool isRandomGift;

    [Header("Daily")]
    public GameObject watchAdsBonusPanel;
    [HideInInspector] public int[] idBowBonusWatAdsBonusPanel = new int[0];
    public GameObject recompensePanel;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        bowUnlockeds = new List<int>(PlayerPrefsX.GetIntArray("BowUnlocked"));
        outfitUnlockeds = new List<int>(PlayerPrefsX.GetIntArray("OutfitUnlocked"));
    }

    /// <summary>
    /// Fills the texts and the stores, shows home, then plays the cartoon on the first run or
    /// starts the daily bonus on later ones.
    /// </summary>
    private void Start()
    {
        LanguageManager.instance.SetLanguageTxt();
        for (int i = 0; i < bowUI.Count; i++)
        {
            bowUI[i].UpdateMission(bowUnlockeds.Contains(bowUI[i].ID));
        }
        UpdateListOutfitUnlockeds();
        bowStorePanel.Init();
        outfitPanel.Init();
        settingPanel.Init();
        OnHome();

        UICartoonPanel cartoon = cartoonPanel.GetComponent<UICartoonPanel>();
        if (cartoon.IsCompleted())
        {
            DailyBonusManager.instance.OnStart();
        }
        else
        {
            cartoon.Init();
        }
    }

    #region Main panel
    public void OnHome()
    {
        GameController.instance.stateGame = StateGame.Home;
        modeCampainPanel.SetActive(false);
        mode2PlayerPanel.SetActive(false);
        endMode2PlayerPanel.SetActive(false);
        endWinGameModeCampainPanel.SetActive(false);
        endLoseGameModeCampainPanel.SetActive(false);
        DailyBonusManager.instance.dailyMissionPanel.SetActive(false);
        mainPanel.SetActive(true);
        goldTxtMainPanel.text = "" + GameController.instance.gold;
        DailyBonusManager.instance.UpdateMissionIconOnHome();
    }

    /// <summary>
    /// Swaps the main panel for the campaign HUD and starts the run.
    /// </summary>
    public void PressedModeCampainBtnMainPanel()
    {
        mainPanel.SetActive(false);
        modeCampainPanel.SetActive(true);
        Manager.instance.OnStartGame(Mode.Campaign);
        scoreTxtModeCampain.text = "" + GameController.instance.score;
        SetShieldTxtModeCampain();
        SetHealTxtModeCampain();
        SetProgressBarLevel(Manager.instance.expEnough);
    }

    /// <summary>
    /// Swaps the main panel (or the end panel, for a replay) for the two-player HUD and starts a
    /// match.
    /// </summary>
    public void PressedMode2PlayerBtnMainPanel()
    {
        mainPanel.SetActive(false);
        endMode2PlayerPanel.SetActive(false);
        mode2PlayerPanel.SetActive(true);
        Manager.instance.OnStartGame(Mode.PvP);
        SetScoreTxtPlayer(true);
        SetScoreTxtPlayer(false);
        curTimeMode2Player = timeMode2Player;
    }

    /// <summary>
    /// Only opens the VIP panel; nothing here grants VIP access.
    /// </summary>
    public void PressedVipAccessBtnMainPanel()
    {
        vipAccessPanel.SetActive(true);
    }

    public void SetGoleActive(bool state)
    {
        goldBar.SetActive(state);
    }
    #endregion

    #region Gold
    /// <summary>
    /// Adds value (negative to pay) to the gold, saves it and keeps MaxGold at the most gold ever
    /// held. With isEffect the main-panel gold effect plays; the label runs to the new amount in
    /// ten steps.
    /// </summary>
    public IEnumerator EffectCoinMoneyPanel(int value, bool isEffect)
    {
        if (isEffect)
        {
            goldEffectMainPanel.gameObject.SetActive(true);
            goldEffectMainPanel.Play();
        }
        int startGold = GameController.instance.gold;
        AddGold(value);
        for (int i = 1; i <= 10; i++)
        {
            goldTxtMainPanel.text = "" + (startGold + value * i / 10);
            yield return new WaitForSeconds(0.03f);
        }
    }

    /// <summary>
    /// Adds gold that has reached the counter; isCount runs the label up, otherwise it jumps.
    /// </summary>
    public void RunEffectGold(int value, bool isCount)
    {
        if (isCount)
        {
            StartCoroutine(EffectCoinMoneyPanel(value, false));
        }
        else
        {
            AddGold(value);
            goldTxtMainPanel.text = "" + GameController.instance.gold;
        }
    }

    void AddGold(int value)
    {
        GameController.instance.gold += value;
        ObscuredPrefs.SetInt("Gold", GameController.instance.gold);
        if (GameController.instance.gold > GameController.instance.maxGold)
        {
            GameController.instance.maxGold = GameController.instance.gold;
            PlayerPrefs.SetInt("MaxGold", GameController.instance.maxGold);
        }
    }
    #endregion

    #region ModeCampain
    /// <summary>
    /// The HUD's shield and heal buttons use one item from the stock while player 1 is alive and
    /// the run goes on.
    /// </summary>
    public void PressedShieldBtnModeCampain()
    {
        if (CanUseItem(GameController.instance.shield))
        {
            Manager.instance.player1.GetShieldItem(5, false);
            DotManager.ClickGameShield();
        }
    }

    public void PressedHealBtnModeCampain()
    {
        if (CanUseItem(GameController.instance.heal))
        {
            Manager.instance.player1.GetHealItem(false);
            DotManager.ClickGameHeal();
        }
    }

    bool CanUseItem(int stock)
    {
        return stock > 0 && Manager.instance.player1 != null && !Manager.instance.player1.isDie && GameController.instance.stateGame == StateGame.RunningGame;
    }

    public void RunEffectScoreModeCampain(int score)
    {
        GameController.instance.score += score;
        scoreTxtModeCampain.text = "" + GameController.instance.score;
        scoreTxtModeCampain.transform.DOKill();
        scoreTxtModeCampain.transform.localScale = new Vector3(1.3f, 1.3f, 1f);
        scoreTxtModeCampain.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.Linear);
    }

    public void SetShieldTxtModeCampain()
    {
        shieldTxtModeCampain.text = "" + GameController.instance.shield;
    }

    public void SetHealTxtModeCampain()
    {
        healTxtModeCampain.text = "" + GameController.instance.heal;
    }

    public void SetProgressBarLevel(int expEnough)
    {
        progressBarLevel.fillAmount = (float)GameController.instance.exp / expEnough;
    }

    public void OnBossStartAppear()
    {
        bossStartAppear.SetActive(true);
    }

    public void OnWinGameModeCampain()
    {
        SetScoreEndGame(scoreTxtEndWin, bestScoreTxtEndWin);
        endWinGameModeCampainPanel.SetActive(true);
    }

    public void OnLoseGameModeCampain()
    {
        SetScoreEndGame(scoreTxtEndLose, bestScoreTxtEndLose);
        endLoseGameModeCampainPanel.SetActive(true);
    }

    void SetScoreEndGame(Text scoreTxt, Text bestScoreTxt)
    {
        if (GameController.instance.score > PlayerPrefs.GetInt("BestScore"))
        {
            PlayerPrefs.SetInt("BestScore", GameController.instance.score);
        }
        scoreTxt.text = "" + GameController.instance.score;
        bestScoreTxt.text = "" + PlayerPrefs.GetInt("BestScore");
    }

    public bool isInEndGameScene()
    {
        return endWinGameModeCampainPanel.activeSelf || endLoseGameModeCampainPanel.activeSelf;
    }

    /// <summary>
    /// Counts a two-player match down; at 0 the match ends and its panel shows both scores and
    /// the winner, or a draw.
    /// </summary>
    void Update()
    {
        GameController gc = GameController.instance;
        if (gc.modePlay != Mode.PvP || gc.stateGame != StateGame.RunningGame)
            return;
        curTimeMode2Player -= Time.deltaTime;
        timeTxtMode2Player.text = "" + Mathf.CeilToInt(Mathf.Max(curTimeMode2Player, 0));
        if (curTimeMode2Player <= 0)
        {
            gc.stateGame = StateGame.EndGame;
            score1TxtEndMode2Player.text = "" + gc.score1;
            score2TxtEndMode2Player.text = "" + gc.score2;
            LanguageManager lang = LanguageManager.instance;
            if (gc.score1 == gc.score2)
            {
                resultTxtEndMode2Player.text = lang.draw;
            }
            else
            {
                resultTxtEndMode2Player.text = lang.player + " " + (gc.score1 > gc.score2 ? 1 : 2) + " " + lang.win;
            }
            endMode2PlayerPanel.SetActive(true);
        }
    }

    public void SetScoreTxtPlayer(bool isPlayer1)
    {
        if (isPlayer1)
        {
            scoreTxtPlayer1.text = "" + GameController.instance.score1;
        }
        else
        {
            scoreTxtPlayer2.text = "" + GameController.instance.score2;
        }
    }
    #endregion

    #region Bow store
    /// <summary>
    /// Opens the info popup on the bow; an unlocked bow is also equipped and saved as CurBow.
    /// </summary>
    public void PressedBowBtnBowStorePanel(BowUI bow)
    {
        infoObjBowStorePanel.SetActive(true);
        infoObjBowStorePanel.transform.position = bow.pick.position;
        infoObjBowStorePanel.GetComponent<InfoCharStoreUI>().parent = bow.pick;
        damageTxtBowStorePanel.text = "" + bow.damage;
        rangeTxtBowStorePanel.text = "" + bow.range;
        if (bow.canUse)
        {
            GameController.instance.currentBow = bow.ID;
            PlayerPrefs.SetInt("CurBow", GameController.instance.currentBow);
            bowStorePanel.UpdateUse();
        }
    }

    public void PressedInfoBtnBowStorePanel()
    {
        infoObjBowStorePanel.SetActive(false);
    }

    /// <summary>
    /// Adds the bow to the unlocked list (once more, as one more piece, when it is already
    /// unlocked) and saves the list.
    /// </summary>
    public void GetBowUnlockBowStorePanel(BowUI bow)
    {
        bowUnlockeds.Add(bow.ID);
        PlayerPrefsX.SetIntArray("BowUnlocked", bowUnlockeds.ToArray());
        UpgradeManager.instance.bowPiece[bow.ID]++;
        bow.UpdateMission(true);
    }
    #endregion

    #region Outfit
    /// <summary>
    /// Opens the info popup on the outfit; an unlocked outfit is also worn, saved as CurOutfit
    /// (ID - 1, since outfit IDs start at 1) and shown.
    /// </summary>
    public void PressedOutfitBtnOutfitPanel(AccessoryUI outfit)
    {
        outfitPanel.SetSelect(true, outfit);
        if (outfit.canUse)
        {
            GameController.instance.currentOutfit = outfit.ID - 1;
            PlayerPrefs.SetInt("CurOutfit", GameController.instance.currentOutfit);
            outfitPanel.UpdateUse(outfit.ID);
        }
    }

    public void PressedInfoBtnOutfitPanel()
    {
        outfitPanel.SetSelect(false);
    }

    /// <summary>
    /// Refreshes every outfit card from the unlocked list and its mission, adds (and saves) the
    /// outfits whose mission has just been met, and rebuilds the locked list.
    /// </summary>
    public void UpdateListOutfitUnlockeds()
    {
        outfitLockeds.Clear();
        for (int i = 0; i < outfitUI.Count; i++)
        {
            if (outfitUI[i].UpdateMission(outfitUnlockeds.Contains(outfitUI[i].ID), outfitUI[i].value) != null)
            {
                outfitUnlockeds.Add(outfitUI[i].ID);
                PlayerPrefsX.SetIntArray("OutfitUnlocked", outfitUnlockeds.ToArray());
            }
            if (!outfitUI[i].canUse)
            {
                outfitLockeds.Add(outfitUI[i]);
            }
        }
    }

    /// <summary>
    /// Unlocks the outfit, saves the list and shows it in the get-new-weapon panel.
    /// </summary>
    public void GetOutfitUnlockOutfitPanel(AccessoryUI outfit)
    {
        outfitUnlockeds.Add(outfit.ID);
        PlayerPrefsX.SetIntArray("OutfitUnlocked", outfitUnlockeds.ToArray());
        outfit.UpdateMission(true, outfit.value);
        outfitLockeds.Remove(outfit);
        getNewWeaponPanel.gameObject.SetActive(true);
        getNewWeaponPanel.SetHero(outfit.ID - 1);
    }
    #endregion

    #region CompleteBlackList
    /// <summary>
    /// Shown instead of home once every level is beaten; isRandom spins a gift at once.
    /// </summary>
    public void OnCompleteBlackListPanel(bool isRandom)
    {
        completeBlackListPanel.SetActive(true);
        if (isRandom)
        {
            RefreshBonus();
        }
    }

    /// <summary>
    /// The first spin again of the day is free; later ones go through the panel's video.
    /// </summary>
    public void PressedRefreshBtnCompleteBlackListPanel()
    {
        if (isRandomGift)
        {
            return;
        }
        if (PlayerPrefs.GetInt("IsFreeRefresh") == 0)
        {
            PlayerPrefs.SetInt("IsFreeRefresh", 1);
            RefreshBonus();
        }
        else
        {
            completeBlackListPanel.GetComponent<UICompleteBlackListPanel>().PlayVideo();
        }
    }

    public void RefreshBonus()
    {
        isRandomGift = true;
        animCompleteBlackList.enabled = true;
        animCompleteBlackList.Play("RandomGift");
    }

    /// <summary>
    /// Ends the spin: after time the drawn gold shows in the gold gift effect, whose end
    /// (EndAnimation) adds it.
    /// </summary>
    public IEnumerator RandomGiftCompleteBlackList(float time)
    {
        yield return new WaitForSeconds(time);
        int gold = goldBonusCompleteBlackList[Random.Range(0, goldBonusCompleteBlackList.Length)];
        goldAddEffectGoldGift.text = "+" + gold;
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
        EffectGoldGiftPanel.SetActive(true);
        effectGoldGoldGift.Play();
        isRandomGift = false;
    }
    #endregion

    #region Daily
    public void ShowWatchAdsBonusPanel()
    {
        watchAdsBonusPanel.SetActive(true);
    }

    public void OnStartRecompense()
    {
        recompensePanel.SetActive(true);
    }
    #endregion
}
