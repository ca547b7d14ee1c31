/*
 * Drives the level scene through its buttons, touch input and EngineHost's simulated time, then
 * checks bows, arrows, hit points, scores, saved prefs and panels. Each test builds a fresh level
 * with BuildLevel, most of them through StartCampaign, and starts a mode. Time then moves only
 * through EngineHost.Step, Run or RunUntil, so delays such as the 0.6 s reload or the 3.1 s death
 * wait are actually waited out. Hits go through the Hit helper with a body-part name. Arrows are
 * found by scanning the scene for ArrowScript objects, so counts include every arrow still there.
 * Results are read back from Gc, Mgr, Ui and PlayerPrefs after each action.
 */
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using static Tests.BattleHelpers;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// The battle: the campaign shot, the enemy archer, hits and kills, death and revive, the
    /// two-player mode and the tutorial, each through the level scene as BattleHelpers builds it.
    /// </summary>
    public class BattleTests
    {
        /// <summary>
        /// Compares by distance with a 0.01 tolerance, so small float error still passes. Vector2
        /// arguments widen to Vector3 with z = 0, which lets arrow velocities be checked here too.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + ", got " + actual);
        }

        /// <summary>
        /// The launch vector of an arrow, read from its Rigidbody2D; the tests read it right after
        /// firing, before any step applies gravity.
        /// </summary>
        static Vector2 Velocity(ArrowScript arrow)
        {
            return arrow.GetComponent<Rigidbody2D>().velocity;
        }

        /// <summary>
        /// True once any arrow in the scene names this stick man as owner; the enemy tests poll it
        /// to see when the archer has let go.
        /// </summary>
        static bool Shot(StickMan owner)
        {
            return Object.FindObjectsOfType<ArrowScript>().Any(a => a.owner == owner);
        }

        /// <summary>
        /// Runs BuildLevel, presses the campaign button and takes one engine step before handing
        /// back Mgr.player1. The trial-bow and enemy-damage tests repeat these steps by hand so
        /// they can change Gc before the press.
        /// </summary>
        static PlayerController StartCampaign(bool tutorial = false)
        {
            BuildLevel(tutorial);
            Ui.PressedModeCampainBtnMainPanel();
            EngineHost.Step();
            return Mgr.player1;
        }

        /// <summary>
        /// Screen(x, y) is the touch point the bow records as world (x, y), as startPos shows.
        /// Dragging from (-5, 0) to (-6, -0.5) gives a drag of (-1, -0.5). The arrow leaves against
        /// it: (1, 0.5) times forceMultiplier 3 is the (3, 1.5) checked after release.
        /// </summary>
        [Fact]
        public void CampaignShot_DragDrawsTheHintLineAndReleaseFiresAgainstTheDrag()
        {
            PlayerController player = StartCampaign();

            Touch(Screen(-5, 0), TouchPhase.Began);
            Assert.True(Ui.startHintFire1.activeSelf);
            Assert.True(player.bow.drawingBow);
            Near(new Vector3(-5, 0, 0), player.bow.startPos);
            Assert.Equal(StateStickMan.Shooting, player.stickManAnimation.stateStickMan);

            Touch(Screen(-6, -0.5f), TouchPhase.Moved);
            Assert.True(Ui.lineHintFire1.gameObject.activeSelf && Ui.endHintFire1.activeSelf);
            Near(new Vector3(-6, -0.5f, 0), Ui.lineHintFire1.GetPosition(1));
            // Besides the UI line from the start point to the finger, the bow draws its own hint
            // line of ten points.
            Assert.Equal(10, player.bow.hintLine.positionCount);
            // The bow turns against the drag (1, 0.5): atan(0.5) above the horizontal.
            Assert.Equal(26.57f, player.bow.BowShaft.transform.localEulerAngles.z, 1);

            // Ending on the last moved point fires with that drag. The release hides both hint
            // lines and the start marker, counts the shot in the ArrowShootedCount pref and
            // empties the bow.
            Touch(Screen(-6, -0.5f), TouchPhase.Ended);
            Assert.False(Ui.lineHintFire1.gameObject.activeSelf || Ui.startHintFire1.activeSelf || player.bow.hintLine.gameObject.activeSelf);
            Near(new Vector2(3, 1.5f), Velocity(ArrowOf(player)));
            Assert.Equal(1, PlayerPrefs.GetInt("ArrowShootedCount"));
            Assert.False(player.canFire || player.bow.arrowOnBow.activeSelf);

            // 0.6 s covers the reload: canFire and the arrow on the bow both come back.
            EngineHost.Run(0.6f);
            Assert.True(player.canFire && player.bow.arrowOnBow.activeSelf);
        }

        [Fact]
        public void CampaignShot_DragIsCappedAtMaxForce()
        {
            PlayerController player = StartCampaign();
            // FireArrow takes the drag vector itself and skips touch input, so a drag of length 50
            // can be given directly.
            player.bow.FireArrow(new Vector3(-30, -40, 0), false);
            // |(30, 40)| = 50 is cut to maxForce 5, times forceMultiplier 3.
            Near(new Vector2(9, 12), Velocity(ArrowOf(player)));
        }

        [Fact]
        public void CampaignShot_TrialBowWithUpgradesAndOutfit_TripleTogetherAndDoubleDiscrete()
        {
            // Gc is changed between BuildLevel and the button press, so the campaign start picks
            // up trial bow 1 and outfit 0. The player is read straight after the press, without a
            // step.
            BuildLevel();
            Gc.trialBow = 1;
            Gc.currentOutfit = 0;
            UpgradeManager.instance.bowLevel[1] = 3;
            Ui.PressedModeCampainBtnMainPanel();
            PlayerController player = Mgr.player1;
            // Base 2 at upgrade level 3: 2 + 0.3 * 3 * 2.
            Assert.Equal(3.8f, player.bow.damage, 3);
            Assert.NotNull(player.helmet);

            // Firing left sends the arrows right, so their angles are measured from +x. The three
            // arrows leave at -10, 0 and 10 degrees, and each carries the full 3.8 damage.
            player.bow.FireArrow(Vector3.left, false);
            ArrowScript[] arrows = Object.FindObjectsOfType<ArrowScript>();
            Assert.Equal(new[] { -10f, 0f, 10f }, arrows.Select(a => Mathf.Round(Mathf.Atan2(Velocity(a).y, Velocity(a).x) * Mathf.Rad2Deg)));
            Assert.All(arrows, a => Assert.Equal(3.8f, a.damage, 3));

            // With the discrete double shot, one arrow leaves at once, making 3 + 1 = 4 in the
            // scene. The second arrow comes within 0.12 s, making 5.
            player.bow.isTrippleArrowTogether = false;
            player.bow.isDoubleArrowDiscrete = true;
            player.bow.FireArrow(Vector3.left, false);
            Assert.Equal(4, Object.FindObjectsOfType<ArrowScript>().Length);
            EngineHost.Run(0.12f);
            Assert.Equal(5, Object.FindObjectsOfType<ArrowScript>().Length);
        }

        [Fact]
        public void EnemyArcher_WaitsAimsAndFiresOnTarget_ThenTakesItsNextArrow()
        {
            PlayerController player = StartCampaign();
            EnemyController enemy = Enemies().Single();
            // Starting Mgr.autoExactly at 1 comes before a shot that lands exactly on the player,
            // as checked below, and firing moves it to 2.
            Mgr.autoExactly = 1;

            // 1 s until its first arrow is ready, then level 1 waits 0.6 s before the roll.
            EngineHost.Run(1.5f);
            Assert.False(Shot(enemy));
            // The bow turns to the aim step by step, before the force builds.
            Assert.True(EngineHost.RunUntil(() => enemy.bow.BowShaft.transform.localEulerAngles.z > 0.5f, 2));
            // Polling stops as soon as the angle passes 0.5 degrees, so the bow must still be at
            // least half a degree short of the aim (angleAutoFire, in radians). This shows it
            // turns in steps rather than jumping to the aim.
            Assert.InRange(enemy.bow.BowShaft.transform.localEulerAngles.z, 0.5f, enemy.bow.angleAutoFire * Mathf.Rad2Deg - 0.5f);
            Assert.True(EngineHost.RunUntil(() => Shot(enemy), 2));
            Assert.Equal(2, Mgr.autoExactly);
            Assert.False(enemy.bow.arrowOnBow.activeSelf);

            // The arrow lands on the player under gravity.
            ArrowScript arrow = ArrowOf(enemy);
            // Solving the x motion gives the flight time t. At that t, the y motion y0 + vy·t +
            // ½·g·t² must meet the player's y to two decimals. Because the arrow is read at
            // launch, this checks the whole ballistic path.
            Vector3 from = arrow.transform.position;
            Vector2 v = Velocity(arrow);
            float t = (player.transform.position.x - from.x) / v.x;
            Assert.Equal(player.transform.position.y, from.y + v.y * t + 0.5f * Physics2D.gravity.y * t * t, 2);

            // About a second after the shot, the archer holds a new arrow and is back in Idle.
            EngineHost.Run(1.05f);
            Assert.True(enemy.bow.arrowOnBow.activeSelf);
            Assert.Equal(StateStickMan.Idle, enemy.stickManAnimation.stateStickMan);

            // A bow just below level reads 355 from eulerAngles: it turns up through 0 to the aim,
            // not round through 270 and 90.
            Mgr.autoExactly = 1;
            // Quaternion.Euler(0, 0, -5) reads back as 355 from localEulerAngles. Clearing
            // isCountFire and resetting autoExactly come before waiting for the next shot. Min(z,
            // 360 - z) folds each reading to its distance from level, so 355 counts as 5, while a
            // turn the long way through 270 would push widest up toward 90.
            enemy.bow.BowShaft.transform.localRotation = Quaternion.Euler(0, 0, -5);
            enemy.isCountFire = false;
            float widest = 0;
            Assert.True(EngineHost.RunUntil(() =>
            {
                float z = enemy.bow.BowShaft.transform.localEulerAngles.z;
                widest = Mathf.Max(widest, Mathf.Min(z, 360 - z));
                return !enemy.bow.arrowOnBow.activeSelf;
            }, 3));
            Assert.True(widest <= enemy.bow.angleAutoFire * Mathf.Rad2Deg + 0.5f, "widest " + widest);
        }

        [Fact]
        public void EnemyArcher_EnemyAndBossArrowsCarryTheirOwnDamage()
        {
            BuildLevel();
            // Gc.level is set before the button press, so the enemy spawned by it takes level 3.
            Gc.level = 3;
            Ui.PressedModeCampainBtnMainPanel();
            EngineHost.Step();
            // damageEnemy 1.5 and 10 % more a level above 1; the boss twice that.
            Hit(Enemies().Single(), Mgr.player1, "Torso");
            // 1.5 × (1 + 0.1 × 2) = 1.8 taken off the player's 2 hp leaves 0.2, and twice 1.8
            // gives the boss arrow's 3.6 below.
            Assert.Equal(0.2f, Mgr.player1.curHp, 3);
            // The boss is spawned by hand at the origin. Its arrow's damage is read straight off
            // the ArrowScript, without hitting anyone.
            Mgr.SpawnStickManBoss(0, Vector2.zero, false);
            BossController boss = Object.FindObjectOfType<BossController>();
            boss.bow.FireArrow(Vector3.right, true);
            Assert.Equal(3.6f, ArrowOf(boss).damage, 3);
        }

        [Fact]
        public void EnemyArcher_HoldsFireDuringTheTutorial()
        {
            StartCampaign(tutorial: true);
            Mgr.autoExactly = 1;
            // Four seconds covers the wait-and-aim span after which the first enemy test sees its
            // archer fire, so no arrow here points to the tutorial holding fire.
            EngineHost.Run(4);
            Assert.False(Shot(Enemies().Single()));
        }

        [Fact]
        public void EnemyArcher_RandomAimMissesBy10To25PercentOfTheForce()
        {
            StartCampaign();
            BowScript bow = Enemies().Single().bow;
            // Reseeding with 3 before each call gives both calls the same random draws, so the
            // only change in forceAutoFire comes from the miss flag. The range 0.099 to 0.251 is
            // 10 to 25 percent with a little slack.
            Random.InitState(3);
            bow.CaculateAngleAndForceToTarget(false);
            float exact = bow.forceAutoFire;
            Random.InitState(3);
            bow.CaculateAngleAndForceToTarget(true);
            float off = Mathf.Abs(bow.forceAutoFire / exact - 1);
            Assert.InRange(off, 0.099f, 0.251f);
        }

        [Fact]
        public void HitsAndKills_HeadshotPaysDoubleCoinsFlyToGoldAndTheNextEnemyComes()
        {
            PlayerController player = StartCampaign();
            EnemyController enemy = Enemies().Single();

            // The enemy starts on 2 hp and a torso hit takes 1. The headshot then kills and pays
            // double: score 2, exp 2, two coin effects, and one count in HeadshotCount.
            Hit(player, enemy, "Torso");
            Assert.Equal(1, enemy.curHp);
            Assert.False(enemy.isDie);
            Hit(player, enemy, "Head");
            Assert.True(enemy.isDie);
            Assert.Equal(2, Gc.score);
            Assert.Equal(2, Gc.exp);
            Assert.Equal(1, PlayerPrefs.GetInt("HeadshotCount"));
            Assert.Equal(2, Object.FindObjectsOfType<CoinEffect>().Length);

            // After 1.1 s the next enemy stands at position slot 1. The coins keep flying until
            // gold reaches 2, which is also saved under the ObscuredPrefs key Gold.
            EngineHost.Run(1.1f);
            EnemyController next = Enemies().Single();
            Near(Mgr.postionEnemys[1].transform.position, next.transform.position);
            Assert.Equal(1, next.idPostion);

            Assert.True(EngineHost.RunUntil(() => Gc.gold == 2, 5));
            Assert.Equal(2, ObscuredPrefs.GetInt("Gold"));
            // Unity's overloaded == reports a destroyed object as null, so this shows the killed
            // enemy is gone.
            Assert.True(enemy == null);
        }

        /// <summary>
        /// Every row kills with one hit. With no access, vip or pro, a headshot gives 2 coins and a
        /// torso kill 1. Master access raises a headshot to 3 but leaves a torso kill at 1, so any
        /// share of a coin below a whole one is dropped there.
        /// </summary>
        [Theory]
        [InlineData(0, 0, 0, "Torso", 1)]
        [InlineData(0, 0, 0, "Head", 2)]
        [InlineData(1, 0, 0, "Head", 2)]
        [InlineData(0, 1, 0, "Head", 2)]
        [InlineData(0, 0, 1, "Head", 3)]
        [InlineData(0, 0, 1, "Torso", 1)]
        public void HitsAndKills_AccessTierCoinBonusIsCutToWholeCoins(int vip, int pro, int master, string part, int coins)
        {
            PlayerController player = StartCampaign();
            Gc.isVipAccess = vip;
            Gc.isProAccess = pro;
            Gc.isMasterAccess = master;
            EnemyController enemy = Enemies().Single();
            // 0.5 hp is below the 1 a torso hit takes, so the chosen part changes only the coin
            // count.
            enemy.curHp = 0.5f;
            Hit(player, enemy, part);
            Assert.Equal(coins, Object.FindObjectsOfType<CoinEffect>().Length);
        }

        [Fact]
        public void HitsAndKills_ShotsOnTheDeadOrOffTheBodyDoNothing()
        {
            PlayerController player = StartCampaign();
            EnemyController enemy = Enemies().Single();
            // A hit on the bow and the player's hit on itself change no hit points.
            Hit(player, enemy, "Bow");
            Hit(player, player, "Torso");
            Assert.Equal(2, enemy.curHp);
            Assert.Equal(2, player.curHp);
            enemy.curHp = 0.5f;
            // The second torso hit lands on an enemy already dead, and exp stays at the 1 paid for
            // the first kill.
            Hit(player, enemy, "Torso");
            Hit(player, enemy, "Torso");
            Assert.Equal(1, Gc.exp);
        }

        [Fact]
        public void Boss_ComesAtExpEnough_TeleportsFromArrows_AndItsDeathWinsTheLevel()
        {
            PlayerController player = StartCampaign();
            // expEnough is 3. From exp 1, a headshot's 2 exp reaches it exactly, and 1.1 s later
            // the boss appears with 6 hp and a helmet.
            Assert.Equal(3, Mgr.expEnough);
            Gc.exp = 1;
            Hit(player, Enemies().Single(), "Head");
            EngineHost.Run(1.1f);
            Assert.True(Mgr.isSpawnBoss && Ui.bossStartAppear.activeSelf);
            BossController boss = Object.FindObjectsOfType<BossController>().Single(b => !b.isDie);
            Assert.Equal(6, boss.hp);
            Assert.NotNull(boss.helmet);

            // The zone carries a collider and a CheckTeleport linked to the boss. Sending
            // OnTriggerEnter2D by hand runs the arrow's trigger code without waiting for physics,
            // and the boss ends up on position slot 2.
            GameObject zone = new GameObject("CheckTeleport");
            zone.AddComponent<BoxCollider2D>();
            zone.AddComponent<CheckTeleport>().boss = boss;
            player.bow.FireArrow(Vector3.left, false);
            ArrowOf(player).gameObject.SendMessage("OnTriggerEnter2D", zone.GetComponent<Collider2D>());
            Near(Mgr.postionEnemys[boss.idPostion].transform.position, boss.transform.position);
            Assert.Equal(2, boss.idPostion);

            // Three headshots take the boss's 6 hp. After 1.1 s the level is won, the saved Level
            // moves on to 2, and the pass and win counters each read 1.
            for (int i = 0; i < 3; i++)
            {
                Hit(player, boss, "Head");
            }
            EngineHost.Run(1.1f);
            Assert.True(Ui.endWinGameModeCampainPanel.activeSelf && Mgr.isEndGame);
            Assert.Equal(StateGame.EndGame, Gc.stateGame);
            Assert.Equal(2, PlayerPrefs.GetInt("Level"));
            Assert.Equal(1, PlayerPrefs.GetInt("CountPassLevel"));
            Assert.Equal(1, PlayerPrefs.GetInt("WinAbsoluteNTime"));
        }

        [Fact]
        public void HudItems_ShieldAndHealTakeOneFromTheStock_NothingWithoutStockOrWhenDead()
        {
            PlayerController player = StartCampaign();
            // The NativeBridge is created before the presses; the item event calls are then
            // checked in NativeInteract.Calls.
            new GameObject("NativeBridge").AddComponent<NativeBridge>();
            player.curHp = 1;
            // Each item starts with one in stock, and both stocks read 0 afterwards. The heal
            // brings curHp 1 back up to hp and the shield is raised. The stocks are saved as 0 and
            // the use counters as 1.
            Ui.PressedShieldBtnModeCampain();
            Ui.PressedHealBtnModeCampain();
            Assert.True(player.isShield);
            Assert.Equal(player.hp, player.curHp);
            Assert.Equal("0", Ui.shieldTxtModeCampain.text);
            Assert.Equal("0", Ui.healTxtModeCampain.text);
            Assert.Equal(new[] { 0, 0, 1, 1 }, new[] { "Shield", "Heal", "UseNShield", "UseNHeal" }.Select(key => PlayerPrefs.GetInt(key)));
            Assert.Contains("modelEvent(MC, n1fpqj2mz5, k29dqtno4h)", NativeInteract.Calls);
            Assert.Contains("modelEvent(MC, n1fpqj2mz5, 74jb90wn0a)", NativeInteract.Calls);

            // Second presses with empty stock leave curHp at 1. A dead player is not healed even
            // with a heal in stock.
            player.curHp = 1;
            Ui.PressedShieldBtnModeCampain();
            Ui.PressedHealBtnModeCampain();
            Assert.Equal(1, player.curHp);
            Assert.Equal(0, Gc.shield);
            Gc.heal = 1;
            player.isDie = true;
            Ui.PressedHealBtnModeCampain();
            Assert.Equal(1, Gc.heal);
        }

        [Fact]
        public void PlayAgain_LeavesOneHealthBarAnArcher()
        {
            StartCampaign();
            // The campaign button is pressed a second time after a round has started. Afterwards
            // the scene must hold exactly two images named Fill.
            Ui.PressedModeCampainBtnMainPanel();
            EngineHost.Step();
            Assert.Equal(2, Object.FindObjectsOfType<UnityEngine.UI.Image>().Count(image => image.name == "Fill"));
        }

        [Fact]
        public void DeathAndRevive_RevivePanelOnce_VideoRevives_SecondDeathLoses()
        {
            PlayerController player = StartCampaign();
            EnemyController enemy = Enemies().Single();
            // An enemy headshot takes the player's 2 hp at once. 3.1 s later the revive panel
            // shows with its sound playing, and the dead player has been destroyed.
            Hit(enemy, player, "Head");
            Assert.True(player.isDie);
            EngineHost.Run(3.1f);
            Assert.True(Ui.revivePanel.activeSelf && Mgr.isRevive);
            Assert.True(Ui.revivePanel.GetComponent<AudioSource>().isPlaying);
            Assert.True(player == null);

            ReviveController revive = Ui.revivePanel.GetComponent<ReviveController>();
            Casual.AdVideoButton video = revive.scAdVideoButton;
            // onAdReward is private on AdVideoButton, so reflection adds OnRevive to it as the
            // Inspector would. The revive press then asks the native side for a video, seen as a
            // PlayVideoAd call.
            new GameObject("NativeBridge").AddComponent<NativeBridge>();
            ((UnityEvent)typeof(Casual.AdVideoButton).GetField("onAdReward", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(video)).AddListener(revive.OnRevive);
            revive.OnPressedReviveBtn();
            Assert.Contains(NativeInteract.Calls, c => c.StartsWith("PlayVideoAd"));
            // 0.3 s after the press the panel has closed, and Mgr.player1 holds a new, living,
            // shielded player.
            EngineHost.Run(0.3f);
            Assert.False(Ui.revivePanel.activeSelf);
            PlayerController revived = Mgr.player1;
            Assert.True(revived != null && !revived.isDie && revived.isShield);

            // The revive shield takes the first hit, then it wears off.
            Hit(enemy, revived, "Head");
            Assert.False(revived.isDie);
            EngineHost.Run(2.1f);
            Hit(enemy, revived, "Head");
            Assert.True(revived.isDie);
            // After the second death no revive panel is offered; 3.1 s later only the lose panel
            // shows and the game has ended.
            EngineHost.Run(3.1f);
            Assert.False(Ui.revivePanel.activeSelf);
            Assert.True(Ui.endLoseGameModeCampainPanel.activeSelf && Mgr.isEndGame);
            Assert.Equal(StateGame.EndGame, Gc.stateGame);
        }

        [Fact]
        public void DeathAndRevive_CountdownRunningOutLoses()
        {
            PlayerController player = StartCampaign();
            Hit(Enemies().Single(), player, "Head");
            // 3.1 s brings up the revive panel. 4.5 s into its countdown the text reads 1, and 0.6
            // s more ends it with a loss.
            EngineHost.Run(3.1f);
            EngineHost.Run(4.5f);
            Assert.Equal("1", Ui.revivePanel.GetComponent<ReviveController>().timeTxt.text);
            EngineHost.Run(0.6f);
            Assert.False(Ui.revivePanel.activeSelf);
            Assert.True(Ui.endLoseGameModeCampainPanel.activeSelf && Mgr.isEndGame);
        }

        [Fact]
        public void TwoPlayers_TouchClaimsTheArcherOnItsHalf_KillsScoreForTheOther_AndTheSlotRespawns()
        {
            BuildLevel();
            // PvP places player1 on the left spot and player2 on the right, mirrored by a
            // localScale.x of -1.
            Mgr.OnStartGame(Mode.PvP);
            EngineHost.Step();
            PlayerController p1 = Mgr.player1, p2 = Mgr.player2;
            Near(Mgr.posPlayerLeft.position, p1.transform.position);
            Near(Mgr.posPlayerRight.position, p2.transform.position);
            Assert.Equal(-1, p2.transform.localScale.x);

            // A touch on the left claims only player1's bow. The drag from (-4, 0) to (-5, -1) is
            // (-1, -1), so the arrow leaves at (3, 3). The later touch at (4, 0) claims player2.
            Touch(Screen(-4, 0), TouchPhase.Began);
            Assert.True(p1.bow.drawingBow);
            Assert.False(p2.bow.drawingBow);
            Touch(Screen(-5, -1), TouchPhase.Moved);
            Touch(Screen(-5, -1), TouchPhase.Ended);
            Near(new Vector2(3, 3), Velocity(ArrowOf(p1)));
            Touch(Screen(4, 0), TouchPhase.Began);
            Assert.True(p2.bow.drawingBow);

            // Two torso hits kill player2's 2 hp and give player one a point. 3.1 s later a new
            // player2 spawns at the right spot with the respawn effect. A headshot kill is worth
            // 2, taking score1 from 1 to 3 while score2 stays 0.
            Hit(p1, p2, "Torso");
            Hit(p1, p2, "Torso");
            Assert.Equal(1, Gc.score1);
            Assert.Equal("1", Ui.scoreTxtPlayer1.text);
            EngineHost.Run(3.1f);
            Assert.True(p2 == null);
            PlayerController next = Mgr.player2;
            Near(Mgr.posPlayerRight.position, next.transform.position);
            Assert.True(Mgr.effectRespawn.isPlaying);

            Hit(p1, next, "Head");
            Assert.Equal(3, Gc.score1);
            Assert.Equal(0, Gc.score2);
        }

        [Fact]
        public void TwoPlayers_BombBlockedByShield_PlayerOnesBombKillScoresOneForPlayerOne()
        {
            BuildLevel();
            Mgr.OnStartGame(Mode.PvP);
            EngineHost.Step();
            PlayerController p1 = Mgr.player1, p2 = Mgr.player2;
            // p1 fires the BombArrow prefab at damage 2. Each bomb is moved 1 unit left of p2 and
            // sent a collision with the Ground object. The shield from GetShieldItem blocks the
            // first blast and the second kills. p1 keeps its 2 hp, and the kill scores only for
            // player one.
            p1.bow.arrow = ArrowPrefab("BombArrow", true);
            p1.bow.damage = 2;
            GameObject ground = new GameObject("Ground");
            ground.AddComponent<BoxCollider2D>();
            p2.GetShieldItem(1, true);
            for (int i = 0; i < 2; i++)
            {
                p1.bow.FireArrow(Vector3.left, false);
                ArrowScript bomb = ArrowOf(p1);
                bomb.transform.position = p2.transform.position + new Vector3(-1, 0, 0);
                bomb.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(ground));
                Assert.Equal(i == 1, p2.isDie);
                EngineHost.Run(1.1f);
            }
            Assert.Equal(2, p1.curHp);
            Assert.Equal(1, Gc.score1);
            Assert.Equal(0, Gc.score2);
        }

        [Fact]
        public void Tutorial_HandsGuideTheDrawAndRelease_EndTutorialStoresItAndResetsTheBow()
        {
            PlayerController player = StartCampaign(tutorial: true);
            Assert.True(Ui.animTutorial.gameObject.activeSelf);

            // tay1 shown at (-5, 0) starts the draw, and moving it to (-6, -1) drags the bow.
            // Showing tay0 then releases, and the drag of (-1, -1) gives (3, 3). Each change is
            // followed by an EngineHost step before the check.
            Ui.tay1.transform.position = new Vector3(-5, 0, 0);
            Ui.tay1.SetActive(true);
            EngineHost.Step();
            Assert.True(player.bow.drawingBow);
            Assert.Equal(StateStickMan.Shooting, player.stickManAnimation.stateStickMan);
            Ui.tay1.transform.position = new Vector3(-6, -1, 0);
            EngineHost.Step();
            Assert.Equal(10, player.bow.hintLine.positionCount);
            Ui.tay0.SetActive(true);
            EngineHost.Step();
            Near(new Vector2(3, 3), Velocity(ArrowOf(player)));

            // Both hands are hidden before EndTutorial. It saves IsPlayTutorial as 1 and returns
            // the bow and stick man to their initial, idle state.
            Ui.tay0.SetActive(false);
            Ui.tay1.SetActive(false);
            Ui.animTutorial.GetComponent<UIEffect>().EndTutorial();
            Assert.Equal(1, PlayerPrefs.GetInt("IsPlayTutorial"));
            Assert.True(player.bow.isInitial);
            Assert.False(player.isClick || player.bow.drawingBow || player.bow.hintLine.gameObject.activeSelf);
            Assert.Equal(StateStickMan.Idle, player.stickManAnimation.stateStickMan);
        }

        [Fact]
        public void Tutorial_ItemsAfterTheFirstKill_ExactShotThenShieldThenHeal()
        {
            PlayerController player = StartCampaign();
            // The first kill outside the tutorial brings up the item overlays and saves EnemyCount
            // 1. Even after 0.6 s, the reload time in the first test, a touch draws nothing while
            // the overlays show.
            Hit(player, Enemies().Single(), "Head");
            EngineHost.Step();
            Assert.True(Mgr.bgTutorialItem.activeSelf && Mgr.tutorialItem.activeSelf && Mgr.tutorialItem1.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("EnemyCount"));
            // The player holds fire while the items are shown.
            EngineHost.Run(0.6f);
            Touch(Screen(-5, 0), TouchPhase.Began);
            Assert.False(player.bow.drawingBow);

            UIEffect items = Mgr.tutorialItem.GetComponent<UIEffect>();
            // The three steps run in order, each followed by 0.35 s. The first sets autoExactly to
            // 1. The second raises it to 2, switches to tutorialItem2 and uses up the single
            // shield. The third heals curHp 1 back to hp, uses up the heal and closes the
            // overlays.
            items.OnEndTutorialItem1();
            EngineHost.Run(0.35f);
            Assert.Equal(1, Mgr.autoExactly);
            items.OnEndTutorialItem2();
            EngineHost.Run(0.35f);
            Assert.Equal(2, Mgr.autoExactly);
            Assert.True(Mgr.tutorialItem2.activeSelf && !Mgr.tutorialItem1.activeSelf);
            Assert.True(player.isShield && player.effectShield.activeSelf);
            Assert.Equal(0, Gc.shield);
            Assert.Equal(0, PlayerPrefs.GetInt("Shield"));
            Assert.Equal(1, PlayerPrefs.GetInt("UseNShield"));
            Assert.Equal("0", Ui.shieldTxtModeCampain.text);

            player.curHp = 1;
            items.OnEndTutorialItem3();
            EngineHost.Run(0.35f);
            Assert.False(Mgr.bgTutorialItem.activeSelf || Mgr.tutorialItem.activeSelf);
            Assert.Equal(player.hp, player.curHp);
            Assert.Equal(0, Gc.heal);
            Assert.Equal(1, PlayerPrefs.GetInt("UseNHeal"));
        }
    }
}
