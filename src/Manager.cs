using UnityEngine;

/// <summary>
/// The battle of the level scene: spawns the archers under characterTF, the campaign's enemies at
/// the PostionEnemy slots and the boss, and keeps the revive and end state of the run.
/// </summary>
public class Manager : MonoBehaviour
{
    public static Manager instance;

    [Header("Stick men")]
    public Transform characterTF;
    public GameObject playerPrefab;
    public GameObject enemyPrefab;
    public GameObject bossPrefab;
    public PlayerController player1;
    public PlayerController player2;
    public Transform posPlayerLeft;
    public Transform posPlayerRight;
    public ParticleSystem effectRespawn;
    public PostionEnemy[] postionEnemys;
    // Level 1 values; each level adds 10 %.
    public float hpEnemy;
    public float damageEnemy;
    public float timeShieldRevive;

    [Header("Campaign")]
    public int expEnough;
    public bool isSpawnBoss;
    public bool isRevive;
    public bool isEndGame;
    // 1 makes the next enemy shot exact (tutorial item 1), 2 once that shot is taken.
    public int autoExactly;

    [Header("Tutorial items")]
    public GameObject bgTutorialItem;
    public GameObject tutorialItem;
    public GameObject tutorialItem1;
    public GameObject tutorialItem2;

    [Header("Bows and outfits")]
    public GameObject[] bows;
    public OutfitOfPlayer defaultOutfitOfPlayers;
    public OutfitOfPlayer[] outfitOfPlayers;
    public OutfitOfPlayer[] outfitOfBoss;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Starts a run: the campaign spawns player 1 and the first enemy at slot 0, two-player mode
    /// spawns both archers.
    /// </summary>
    public void OnStartGame(Mode mode)
    {
        GameController gc = GameController.instance;
        gc.modePlay = mode;
        gc.stateGame = StateGame.RunningGame;
        gc.score = 0;
        gc.score1 = 0;
        gc.score2 = 0;
        gc.exp = 0;
        isSpawnBoss = false;
        isRevive = false;
        isEndGame = false;
        autoExactly = 0;
        // The last run's stick men go with their health bars. A dead one's bar is back in the pool
        // already; one that has not started yet has none.
        for (int i = 0; i < characterTF.childCount; i++)
        {
            StickMan stickMan = characterTF.GetChild(i).GetComponent<StickMan>();
            if (stickMan.healthBar != null && !stickMan.isDie)
            {
                stickMan.healthBar.transform.parent.gameObject.Recycle();
            }
            Destroy(stickMan.gameObject);
        }
        if (mode == Mode.Campaign)
        {
            PlayerPrefs.SetInt("PlayModeCampainNTime", PlayerPrefs.GetInt("PlayModeCampainNTime") + 1);
            // Level 1 needs 3 exp for the boss, one more every third level, at most 10.
            expEnough = Mathf.Clamp(3 + (gc.level - 1) / 3, 3, 10);
            SpawnStickManPlayer(true, false, false);
            SpawnStickManEnemy(enemyPrefab, 0, postionEnemys[0].transform.position, postionEnemys[0].isMove);
            if (gc.isPlayTutorial == 0)
            {
                UIManager.instance.animTutorial.gameObject.SetActive(true);
            }
        }
        else
        {
            PlayerPrefs.SetInt("PlayMode2PlayerNTime", PlayerPrefs.GetInt("PlayMode2PlayerNTime") + 1);
            SpawnStickManPlayer(true, false, false);
            SpawnStickManPlayer(false, false, false);
        }
    }

    /// <summary>
    /// Spawns an archer in player 1's or player 2's slot. Control 0 puts player 1 on the left and
    /// control 1 on the right; the right archer faces left. Player 1 carries the trial bow (else the
    /// current bow), its damage raised by the bow's upgrades, and the current outfit. A revived
    /// archer gets a free shield; a respawn plays the effect.
    /// </summary>
    public void SpawnStickManPlayer(bool isPlayer1, bool isRevive, bool isRespawn)
    {
        GameController gc = GameController.instance;
        bool isLeft = isPlayer1 == (gc.control == 0);
        Transform pos = isLeft ? posPlayerLeft : posPlayerRight;
        PlayerController player = Instantiate(playerPrefab, characterTF).GetComponent<PlayerController>();
        player.transform.position = pos.position;
        if (!isLeft)
        {
            player.transform.localScale = new Vector3(-1, 1, 1);
        }
        int idBow = 0;
        if (isPlayer1)
        {
            idBow = gc.trialBow > 0 ? gc.trialBow : gc.currentBow;
            if (gc.currentOutfit >= 0)
            {
                player.SetOutfit(outfitOfPlayers[gc.currentOutfit].outfit);
            }
            player1 = player;
        }
        else
        {
            player2 = player;
        }
        player.bow.SetBow(bows[idBow].GetComponent<BowScript>());
        if (isPlayer1)
        {
            // Each upgrade level of the bow adds 30 % of its base damage.
            player.bow.damage += 0.30f * UpgradeManager.instance.bowLevel[idBow] * player.bow.damage;
        }
        if (isRevive)
        {
            player.GetShieldItem(timeShieldRevive, true);
        }
        if (isRespawn)
        {
            effectRespawn.transform.position = pos.position;
            effectRespawn.Play();
        }
    }

    /// <summary>
    /// The replacement takes the slot after idPostion. A walking enemy starts where the last one
    /// stood (pos) and walks to its slot; otherwise it stands in its slot at once.
    /// </summary>
    public void RespawnStickManEnemy(int idPostion, Vector2 pos, bool isMove)
    {
        SpawnStickManEnemy(enemyPrefab, (idPostion + 1) % postionEnemys.Length, pos, isMove);
    }

    /// <summary>
    /// The boss comes like a replacement enemy, with three times the hp, twice the damage and the
    /// level's boss outfit (the archive's boss idx belongs to level idx + 1).
    /// </summary>
    public void SpawnStickManBoss(int idPostion, Vector2 pos, bool isMove)
    {
        EnemyController boss = SpawnStickManEnemy(bossPrefab, (idPostion + 1) % postionEnemys.Length, pos, isMove);
        boss.OnStart(boss.damage * 2, boss.hp * 3);
        boss.SetOutfit(outfitOfBoss[(GameController.instance.level - 1) % outfitOfBoss.Length].outfit);
    }

    EnemyController SpawnStickManEnemy(GameObject prefab, int idPostion, Vector2 pos, bool isMove)
    {
        EnemyController enemy = Instantiate(prefab, characterTF).GetComponent<EnemyController>();
        enemy.postionEnemys = postionEnemys;
        enemy.idPostion = idPostion;
        enemy.isMove = isMove;
        enemy.targetPos = postionEnemys[idPostion].transform.position;
        enemy.transform.position = isMove ? new Vector3(pos.x, pos.y, 0) : enemy.targetPos;
        enemy.transform.localScale = new Vector3(-1, 1, 1);
        float rate = 1 + 0.1f * (GameController.instance.level - 1);
        enemy.OnStart(damageEnemy * rate, hpEnemy * rate);
        return enemy;
    }

    /// <summary>
    /// The boss is dead: the level is passed (counted for the missions, and as a win without a
    /// scratch when player 1 has full hp) and the win panel opens.
    /// </summary>
    public void OnEndWinGameCampain()
    {
        GameController gc = GameController.instance;
        isEndGame = true;
        gc.stateGame = StateGame.EndGame;
        gc.level++;
        PlayerPrefs.SetInt("Level", gc.level);
        PlayerPrefs.SetInt("CountPassLevel", PlayerPrefs.GetInt("CountPassLevel") + 1);
        if (player1 != null && player1.curHp >= player1.hp)
        {
            PlayerPrefs.SetInt("WinAbsoluteNTime", PlayerPrefs.GetInt("WinAbsoluteNTime") + 1);
        }
        UIManager.instance.OnWinGameModeCampain();
    }

    /// <summary>
    /// Player 1 died with the revive already used or declined; UIManager shows the lose panel.
    /// </summary>
    public void OnEndLoseGameCampain()
    {
        isEndGame = true;
        GameController.instance.stateGame = StateGame.EndGame;
    }
}
