/*
 * Fills the scene's UI Text labels with strings for the current language, and keeps some of those
 * strings in public fields for other code to read. SetLanguageTxt indexes
 * dataLanguage.listLanguages with GameController.instance.language and copies entries into the
 * labels. Partway through, it calls SetLanguageVipAccess to write the VIP lines, whose percentages
 * and day counts depend on GameController.instance.typePack. The vipPanel flag, set through
 * SetVipText, decides which of two startForFree strings appears the next time SetLanguageTxt runs.
 * GameController.instance and dataLanguage must be set before either method runs, and every label
 * these methods write must be assigned.
 */
using DG.Tweening;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LanguageManager : MonoBehaviour
{
    /// <summary>
    /// Points at the first LanguageManager to run Awake. Other code reaches the labels and cached
    /// strings through it.
    /// </summary>
    public static LanguageManager instance;
    /// <summary>
    /// Holds one entry per language in listLanguages. GameController.instance.language picks the
    /// entry, so that index must lie within the list's range.
    /// </summary>
    public ScriptableObjectLanguage dataLanguage;

    /// <summary>
    /// Chooses between the two startForFree strings: index 1 when true, index 0 when false. Only
    /// SetLanguageTxt reads it.
    /// </summary>
    public bool vipPanel = false;

    /// <summary>
    /// These hidden fields hold raw translated words so other code can compose text at runtime.
    /// SetLanguageTxt fills level, best, score, player, win, draw, left, right and visitUs.
    /// </summary>
    [HideInInspector]
    public string level;
    [HideInInspector]
    public string vip;
    [HideInInspector]
    public string access;
    [HideInInspector]
    public string blackList;
    [HideInInspector]
    public string outfit;
    [HideInInspector]
    public string bowStore;
    [HideInInspector]
    public string coinStore;
    [HideInInspector]
    public string share;
    [HideInInspector]
    public string replay;
    [HideInInspector]
    public string menu;
    [HideInInspector]
    public string best;
    [HideInInspector]
    public string score;
    [HideInInspector]
    public string player;
    [HideInInspector]
    public string win;
    [HideInInspector]
    public string draw;
    [HideInInspector]
    public string left;
    [HideInInspector]
    public string right;
    [HideInInspector]
    public string visitUs;

    [Header("Main Panel")]
    public Text modeCampain;
    public Text mode2Player;
    public Text vipMain;
    public Text blackListMain;
    public Text outfitMain;
    public Text bowStoreMain;
    public Text coinStoreMain;

    [Header("VipAccess Panel")]
    public Text vipHelmet;
    public Text dailyGift;
    public Text money;
    public Text removeAds;
    public Text startForFree;
    public Text infoBonusDailyGift;
    public Text infoBonusGoldIngame;
    public Text infoRemoveAds;

    [Header("ModeCampain")]
    public Text howToPlay;
    public Text killHim;

    [Header("Revive")]
    public Text continueTitle;
    public Text continueBtn;
    public Text noThankBtn;

    [Header("Mode 2 Player")]
    public Text time;

    [Header("EndWinModeCampain Panel")]
    public Text nextLevel;
    public Text menuEndWin;
    public Text bestScoreEndWin;
    public Text crushYourEnemyTotally;

    [Header("EndLoseModeCampain Panel")]
    public Text replayEndLose;
    public Text menuEndLose;
    public Text bestScoreEndLose;
    public Text shareEndLose;

    [Header("EndMode2Player Panel")]
    public Text player1EndPvP;
    public Text player2EndPvP;
    public Text score1EndPvP;
    public Text score2EndPvP;
    public Text headShot1EndPvP;
    public Text headShot2EndPvP;
    public Text shareEndPvp;
    public Text replayEndPvP;
    public Text menuEndPvp;

    [Header("BlackList Panel")]
    public Text blackListBlackListPanel;
    public Text list;
    public Text titleCompletBlackList;

    [Header("CompleteBlackList Panel")]
    public Text getAReward;
    public Text spinAgain;

    [Header("DailyBonus Panel")]
    public Text dailyReward;
    public Text comeBackDailyToGiftBetterReward;

    [Header("GetNewWeapon")]
    public Text equip;
    public Text noThank;

    [Header("BowStore Panel")]
    public Text unLockRandom;

    [Header("Noti Panel")]
    public Text notiNotiPanel;

    [Header("CoinStore Panel")]
    public Text coinStorePanel;

    private void Awake()
    {
        // Only the first instance claims the static slot. A later LanguageManager stays alive but
        // cannot be reached through instance.
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Rewrites the labels from the entry at GameController.instance.language. Call it again after
    /// that index changes so the scene switches language.
    /// </summary>
    public void SetLanguageTxt()
    {
        // These are plain copies of the stored entries, not uppercased, for other code that builds
        // text such as level titles or results.
        level = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.level;
        best = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.best;
        score = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.score;
        player = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.player;
        win = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.win;
        draw = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.draw;
        left = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.left;
        right = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.right;
        visitUs = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.visitUs;



        modeCampain.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.modeCampain;
        mode2Player.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.mode2Player;
        // The VIP button on the main panel reads the expertPack entry, not a vip entry.
        vipMain.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.expertPack;
        outfitMain.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.outfit;
        bowStoreMain.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.bowStore;
        coinStoreMain.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.coinStore;
        blackListMain.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.blackList;

        // Only this label and the removeAds headline are forced to upper case; every other label
        // keeps the stored casing.
        vipHelmet.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.vipHelmet.ToUpper();
        // Writes the six pack-specific VIP labels. If typePack is outside 0 to 2, they keep
        // whatever text they already had.
        SetLanguageVipAccess();
        // startForFree needs at least two entries: index 1 when vipPanel is true, index 0
        // otherwise.
        startForFree.text = (vipPanel == true) ? dataLanguage.listLanguages[GameController.instance.language].contentLanguages.startForFree[1] : dataLanguage.listLanguages[GameController.instance.language].contentLanguages.startForFree[0];

        howToPlay.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.howToPlay;
        killHim.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.killHim;

        time.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.time;

        nextLevel.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.nextLevel;
        menuEndWin.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.menu;
        // Joins two entries with a space, so best "Best" and score "Score" give "Best Score". The
        // lose panel follows the same rule.
        bestScoreEndWin.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.best + " " + dataLanguage.listLanguages[GameController.instance.language].contentLanguages.score;
        crushYourEnemyTotally.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.crushYourEnemyTotally;

        // Both player columns share the same headShot and score captions; only the player names
        // differ.
        headShot1EndPvP.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.headShot;
        headShot2EndPvP.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.headShot;

        score1EndPvP.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.score;
        score2EndPvP.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.score;

        // Appends the player number after a space, so a player entry of "Player" gives "Player 1"
        // and "Player 2".
        player1EndPvP.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.player + " 1";
        player2EndPvP.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.player + " 2";

        shareEndPvp.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.share;
        replayEndPvP.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.replay;
        menuEndPvp.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.menu;


        replayEndLose.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.replay;
        menuEndLose.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.menu;
        bestScoreEndLose.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.best + " " + dataLanguage.listLanguages[GameController.instance.language].contentLanguages.score;
        shareEndLose.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.share;

        getAReward.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.getAReward;
        spinAgain.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.spinAgain;
        // The label under the BlackList Panel header gets the completeBlackList entry.
        titleCompletBlackList.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.completeBlackList;


        dailyReward.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.dailyReward;
        comeBackDailyToGiftBetterReward.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.comeBackDailyToGiftBetterReward;


        equip.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.equip;
        noThank.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.noThank;

        unLockRandom.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.unLockRandom;

        // The CoinStore panel title reuses the coinStore entry that also labels the main panel
        // button.
        coinStorePanel.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.coinStore;
    }

    /// <summary>
    /// Stores the flag for the next SetLanguageTxt call. Only when the flag is true does it also
    /// run UIManager.instance's VIP-access button handler; false just clears the flag.
    /// </summary>
    public void SetVipText(bool hetTenDat)
    {
        vipPanel = hetTenDat;
        if (vipPanel)
        {
            UIManager.instance.PressedVipAccessBtnMainPanel();
        }
    }

    /// <summary>
    /// Writes the VIP benefit labels for the pack in GameController.instance.typePack. Each case
    /// pairs a headline total with an info line giving the extra over 100%. For example, pack 1
    /// shows "150% " plus dailyGift, and the more entry plus " 50% " plus goldDailyBonus.
    /// </summary>
    public void SetLanguageVipAccess()
    {
        switch (GameController.instance.typePack)
        {
            case 0:
                // Pack 0 gives a 130% daily gift (30% extra), 120% in-game gold (20% extra) and 3
                // ad-free days.
                dailyGift.text = "130% " + dataLanguage.listLanguages[GameController.instance.language].contentLanguages.dailyGift;
                money.text = "120% " + dataLanguage.listLanguages[GameController.instance.language].contentLanguages.money;
                // The headline is uppercased and the info line is not. A removeAds entry "Remove
                // ads" with days "days" gives "REMOVE ADS 3 DAYS" in the headline and "Remove ads
                // 3 days" in the info line.
                removeAds.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.removeAds.ToUpper() + " 3 " + dataLanguage.listLanguages[GameController.instance.language].contentLanguages.days.ToUpper();
                infoBonusDailyGift.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.more + " 30% " + dataLanguage.listLanguages[GameController.instance.language].contentLanguages.goldDailyBonus;
                infoBonusGoldIngame.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.more + " 20% " + dataLanguage.listLanguages[GameController.instance.language].contentLanguages.goldIngame;
                infoRemoveAds.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.removeAds + " 3 " + dataLanguage.listLanguages[GameController.instance.language].contentLanguages.days;
                break;
            case 1:
                // Pack 1 gives a 150% daily gift (50% extra), 130% in-game gold (30% extra) and 7
                // ad-free days.
                dailyGift.text = "150% " + dataLanguage.listLanguages[GameController.instance.language].contentLanguages.dailyGift;
                money.text = "130% " + dataLanguage.listLanguages[GameController.instance.language].contentLanguages.money;
                removeAds.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.removeAds.ToUpper() + " 7 " + dataLanguage.listLanguages[GameController.instance.language].contentLanguages.days.ToUpper();
                infoBonusDailyGift.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.more + " 50% " + dataLanguage.listLanguages[GameController.instance.language].contentLanguages.goldDailyBonus;
                infoBonusGoldIngame.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.more + " 30% " + dataLanguage.listLanguages[GameController.instance.language].contentLanguages.goldIngame;
                infoRemoveAds.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.removeAds + " 7 " + dataLanguage.listLanguages[GameController.instance.language].contentLanguages.days;
                break;
            case 2:
                // Pack 2 gives a 200% daily gift (100% extra), 150% in-game gold (50% extra) and
                // 14 ad-free days.
                dailyGift.text = "200% " + dataLanguage.listLanguages[GameController.instance.language].contentLanguages.dailyGift;
                money.text = "150% " + dataLanguage.listLanguages[GameController.instance.language].contentLanguages.money;
                removeAds.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.removeAds.ToUpper() + " 14 " + dataLanguage.listLanguages[GameController.instance.language].contentLanguages.days.ToUpper();
                infoBonusDailyGift.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.more + " 100% " + dataLanguage.listLanguages[GameController.instance.language].contentLanguages.goldDailyBonus;
                infoBonusGoldIngame.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.more + " 50% " + dataLanguage.listLanguages[GameController.instance.language].contentLanguages.goldIngame;
                infoRemoveAds.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.removeAds + " 14 " + dataLanguage.listLanguages[GameController.instance.language].contentLanguages.days;
                break;
        }
    }
}
