using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// The player's saved state, read in Awake from the prefs that LoadingManager writes on first
/// launch, and the state of the current run. Code that changes a saved value writes its pref
/// itself.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController instance;

    [Header("Player")]
    public int level;
    public int endLv;
    public int gold;
    public int maxGold;
    public int sound;
    public int music;
    public int language;
    public int heal;
    public int shield;
    public int currentBow;
    // -1 is the default outfit.
    public int currentOutfit;
    // 0 until the tutorial has been played once.
    public int isPlayTutorial;
    public int isVipAccess;
    public int isProAccess;
    public int isMasterAccess;
    // The pack tier the VIP panel shows: 0 VIP, 1 pro, 2 master.
    public int typePack;
    public int countWatchAdsBonus;

    [Header("Run")]
    public Mode modePlay;
    public StateGame stateGame;
    // 0 puts player 1 on the left half of the screen, 1 on the right half.
    public int control;
    public int score;
    public int score1;
    public int score2;
    public int exp;
    // A bow id above 0 is lent for the next runs in place of currentBow.
    public int trialBow;
    public int isSpawnSuperHintFire;
    // Half the screen width in world units.
    public float width;
    public GameObject[] bows;

    void Awake()
    {
        instance = this;
        level = PlayerPrefs.GetInt("Level");
        endLv = PlayerPrefs.GetInt("MaxLevel");
        gold = ObscuredPrefs.GetInt("Gold");
        maxGold = PlayerPrefs.GetInt("MaxGold");
        sound = PlayerPrefs.GetInt("Sound");
        music = PlayerPrefs.GetInt("Audio");
        language = PlayerPrefs.GetInt("Language");
        heal = PlayerPrefs.GetInt("Heal");
        shield = PlayerPrefs.GetInt("Shield");
        currentBow = PlayerPrefs.GetInt("CurBow");
        currentOutfit = PlayerPrefs.GetInt("CurOutfit");
        isPlayTutorial = PlayerPrefs.GetInt("IsPlayTutorial");
        isVipAccess = PlayerPrefs.GetInt("IsVipAccess");
        isProAccess = PlayerPrefs.GetInt("IsProAccess");
        isMasterAccess = PlayerPrefs.GetInt("IsMasterAccess");
        countWatchAdsBonus = PlayerPrefs.GetInt("CountWatchAdsBonus");
        stateGame = StateGame.Home;
        width = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x - Camera.main.transform.position.x;
    }
}
