/*
 * Builds a test copy of the level's battle scene and drives it from tests. BuildLevel resets the
 * engine host into a new temp folder and seeds randomness. It runs LoadingManager's first-launch
 * setup, then builds the camera, GameController, a disabled UIManager with its battle fields, and
 * Manager with stick-man, arrow, bar, coin and outfit prefabs registered under "Battle/". The
 * other helpers expect that scene: Screen maps world points to pixels, Touch feeds one touch and
 * steps one frame, and Hit fires a bow and hands the arrow a collision directly.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// Builds the level scene's battle part as Unity would hold it: camera, GameController,
    /// Manager with its prefabs (player, enemy, boss, bow, arrow, health bar, coin), and the
    /// UIManager fields the battle touches (UIManager's own Start, the menus, is left out).
    /// Screen 1280x720, camera at the origin: 72 pixels per world unit.
    /// </summary>
    static class BattleHelpers
    {
        /// <summary>
        /// These read the singletons on each call rather than caching them, so after another
        /// BuildLevel they give whatever the static instance fields hold then.
        /// </summary>
        public static GameController Gc { get { return GameController.instance; } }
        public static Manager Mgr { get { return Manager.instance; } }
        public static UIManager Ui { get { return UIManager.instance; } }

        /// <summary>
        /// The active state is set before parenting, so a child made inactive stays off even under
        /// an active parent.
        /// </summary>
        static GameObject Child(GameObject parent, string name, bool active = true)
        {
            GameObject go = new GameObject(name);
            go.SetActive(active);
            go.transform.SetParent(parent.transform);
            return go;
        }

        /// <summary>
        /// Assets start inactive like prefab assets, so in Unity the scripts added to them do not
        /// run Awake as live scene objects.
        /// </summary>
        static GameObject Asset(string name)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        /// <summary>
        /// Registration is by name, so every prefab name in one build must differ; that is why bars
        /// and coins get the stick man's name appended.
        /// </summary>
        static GameObject Prefab(GameObject go)
        {
            EngineHost.RegisterPrefab("Battle/" + go.name, go);
            return go;
        }

        /// <summary>
        /// Each stick man gets hp 2, move speed 4 and a health bar two units above its root. Its
        /// bow, one unit up, has damage 1, reload 0.5 and force capped at 5, and fires the given
        /// arrow prefab.
        /// </summary>
        static GameObject StickManPrefab<T>(string name, string tag, GameObject arrow) where T : StickMan
        {
            GameObject go = Asset(name);
            go.tag = tag;
            T sm = go.AddComponent<T>();
            sm.hp = 2;
            sm.speedMove = 4;
            sm.healthBarOffset = new Vector3(0, 2, 0);
            // Hit finds these two colliders by name, so they are the only parts a test can strike.
            foreach (string part in new[] { "Head", "Torso" })
            {
                Child(go, part).AddComponent<BoxCollider2D>();
            }
            // This lookup must follow the loop, or Find would return null.
            sm.head = go.transform.Find("Head");
            GameObject bowGo = Child(go, "Bow");
            bowGo.transform.localPosition = new Vector3(0, 1, 0);
            BowScript bow = bowGo.AddComponent<BowScript>();
            bow.BowShaft = Child(bowGo, "BowShaft");
            bow.arrowOnBow = Child(bowGo, "ArrowOnBow");
            bow.hintLine = Child(bowGo, "HintLine", false).AddComponent<LineRenderer>();
            bow.arrow = arrow;
            bow.damage = 1;
            bow.forceMultiplier = 3;
            bow.maxForce = 5;
            bow.timeReload = 0.5f;
            bow.angleSpread = 10;
            bow.timeDiscrete = 0.1f;
            sm.bow = bow;
            // The bow and stick man link both ways.
            bow.stickMan = sm;
            sm.stickManAnimation = go.AddComponent<StickManAnimation>();
            sm.stickManAnimation.animator = go.AddComponent<Animator>();
            sm.armToBowParent = Child(go, "Arm");
            // Only the innermost arm segment, Lower, carries a Rigidbody2D.
            Child(Child(sm.armToBowParent, "Upper"), "Lower").AddComponent<Rigidbody2D>();
            sm.effectShield = Child(go, "Shield", false);
            sm.effectHeal = Child(go, "Heal").AddComponent<ParticleSystem>();
            GameObject bar = Asset("HealthBar" + name);
            Child(bar, "Fill").AddComponent<Image>();
            sm.healthBarPrefab = Prefab(bar);
            GameObject coin = Asset("Coin" + name);
            coin.AddComponent<SpriteRenderer>();
            coin.AddComponent<Rigidbody2D>();
            CoinEffect coinEffect = coin.AddComponent<CoinEffect>();
            // Equal bounds give every coin the same launch speed of 20.
            coinEffect.minSpeed = coinEffect.maxSpeed = 20;
            sm.coinPrefab = Prefab(coin);
            // Both type checks run independently, so a type that matches both gets both sets of
            // values.
            if (sm is BossController boss)
            {
                boss.effectTeleport = Child(go, "Teleport").AddComponent<ParticleSystem>();
                boss.rateTeleport = 100;
            }
            if (sm is EnemyController enemy)
            {
                enemy.accelAngle = 400;
                enemy.accelForce = 40;
            }
            return Prefab(go);
        }

        /// <summary>
        /// Arrows carry the bomb flag, a blast radius of 2 and a destroy time of 3, plus three
        /// particle children for body, head and bomb hits.
        /// </summary>
        public static GameObject ArrowPrefab(string name, bool isBomb)
        {
            GameObject go = Asset(name);
            go.AddComponent<Rigidbody2D>();
            ArrowScript arrow = go.AddComponent<ArrowScript>();
            arrow.isBomb = isBomb;
            arrow.radiusBomb = 2;
            arrow.timeDestroy = 3;
            arrow.effectBody = Child(go, "Blood").AddComponent<ParticleSystem>();
            arrow.effectHead = Child(go, "BloodHead").AddComponent<ParticleSystem>();
            arrow.effectBomb = Child(go, "Boom").AddComponent<ParticleSystem>();
            return Prefab(go);
        }

        static T Add<T>(GameObject parent, string name, bool active = true) where T : Component
        {
            return Child(parent, name, active).AddComponent<T>();
        }

        /// <summary>
        /// Resets the engine and builds the scene after LoadingManager's first launch, with the
        /// tutorial already played unless tutorial is set.
        /// </summary>
        public static void BuildLevel(bool tutorial = false)
        {
            // A GUID formatted with no hyphens gives each build its own folder, so no two builds
            // share one.
            string folder = Path.Combine(Path.GetTempPath(), "battle-" + System.Guid.NewGuid().ToString("N"));
            EngineHost.Reset(folder);
            // A fixed seed of 7 makes random draws repeat from run to run.
            Random.InitState(7);
            // LoadingManager writes the first-launch prefs in its Awake.
            Object.DestroyImmediate(new GameObject("Loading").AddComponent<LoadingManager>().gameObject);
            // This is set after LoadingManager's Awake so it overrides the value written there: 1
            // skips the tutorial, 0 plays it.
            PlayerPrefs.SetInt("IsPlayTutorial", tutorial ? 0 : 1);

            GameObject cam = new GameObject("Main Camera");
            // The MainCamera tag lets Camera.main find this camera at the origin, the point the
            // pixel mapping in Screen is built on.
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();

            GameObject bowPrefab = Asset("Bow0");
            BowScript bow0 = bowPrefab.AddComponent<BowScript>();
            bow0.damage = 1;
            bow0.arrow = ArrowPrefab("Arrow", false);
            Prefab(bowPrefab);

            // Bow1 reuses Bow0's arrow prefab but deals 2 damage and fires three arrows together.
            GameObject triple = Asset("Bow1");
            BowScript bow1 = triple.AddComponent<BowScript>();
            bow1.damage = 2;
            bow1.arrow = bow0.arrow;
            bow1.isTrippleArrowTogether = true;
            Prefab(triple);

            GameController gc = new GameObject("GameController").AddComponent<GameController>();
            // The array order gives Bow0 index 0 and Bow1 index 1.
            gc.bows = new[] { bowPrefab, triple };
            new GameObject("UpgradeManager").AddComponent<UpgradeManager>();

            GameObject canvas = new GameObject("Canvas");
            UIManager ui = canvas.AddComponent<UIManager>();
            ui.enabled = false;
            ui.mainPanel = Child(canvas, "MainPanel");
            ui.modeCampainPanel = Child(canvas, "ModeCampainPanel", false);
            ui.scoreTxtModeCampain = Add<Text>(ui.modeCampainPanel, "Score");
            ui.shieldTxtModeCampain = Add<Text>(ui.modeCampainPanel, "Shield");
            ui.healTxtModeCampain = Add<Text>(ui.modeCampainPanel, "Heal");
            ui.progressBarLevel = Add<Image>(ui.modeCampainPanel, "Progress");
            ui.bossStartAppear = Child(canvas, "BossStartAppear", false);
            ui.animTutorial = Add<Animator>(canvas, "AnimTutorial", false);
            ui.animTutorial.gameObject.AddComponent<UIEffect>();
            ui.tay0 = Child(canvas, "Tay0", false);
            ui.tay1 = Child(canvas, "Tay1", false);
            ui.lineHintFire1 = Add<LineRenderer>(canvas, "LineHintFire1", false);
            ui.lineHintFire2 = Add<LineRenderer>(canvas, "LineHintFire2", false);
            ui.startHintFire1 = Child(canvas, "StartHintFire1", false);
            ui.startHintFire2 = Child(canvas, "StartHintFire2", false);
            ui.endHintFire1 = Child(canvas, "EndHintFire1", false);
            ui.endHintFire2 = Child(canvas, "EndHintFire2", false);
            ui.goldMainPanel = Child(canvas, "GoldMainPanel").transform;
            // At world point (-8, 4) the gold panel sits at pixel (64, 648) by Screen's mapping.
            ui.goldMainPanel.position = new Vector3(-8, 4, 0);
            ui.goldTxtMainPanel = Add<Text>(canvas, "GoldTxt");
            ui.goldEffectMainPanel = Add<ParticleSystem>(canvas, "GoldEffect");
            ui.scoreTxtPlayer1 = Add<Text>(canvas, "ScorePlayer1");
            ui.scoreTxtPlayer2 = Add<Text>(canvas, "ScorePlayer2");
            ui.endWinGameModeCampainPanel = Child(canvas, "EndWin", false);
            ui.endLoseGameModeCampainPanel = Child(canvas, "EndLose", false);
            ui.scoreTxtEndWin = Add<Text>(ui.endWinGameModeCampainPanel, "Score");
            ui.bestScoreTxtEndWin = Add<Text>(ui.endWinGameModeCampainPanel, "Best");
            ui.scoreTxtEndLose = Add<Text>(ui.endLoseGameModeCampainPanel, "Score");
            ui.bestScoreTxtEndLose = Add<Text>(ui.endLoseGameModeCampainPanel, "Best");
            ui.revivePanel = Child(canvas, "RevivePanel", false);
            ui.revivePanel.AddComponent<AudioSource>();
            ReviveController revive = ui.revivePanel.AddComponent<ReviveController>();
            // The revive countdown starts at 5.
            revive.timeRevive = 5;
            revive.timeTxt = Add<Text>(ui.revivePanel, "Time");
            revive.scAdVideoButton = Add<Casual.AdVideoButton>(ui.revivePanel, "ReviveBtn");

            GameObject managerGo = new GameObject("Manager");
            Manager mgr = managerGo.AddComponent<Manager>();
            mgr.characterTF = Child(managerGo, "Characters").transform;
            // All three stick men fire the shared arrow prefab; the boss gets the Enemy tag like
            // plain enemies.
            mgr.playerPrefab = StickManPrefab<PlayerController>("Player", "Player", bow0.arrow);
            mgr.enemyPrefab = StickManPrefab<EnemyController>("Enemy", "Enemy", bow0.arrow);
            mgr.bossPrefab = StickManPrefab<BossController>("Boss", "Enemy", bow0.arrow);
            mgr.posPlayerLeft = Child(managerGo, "Left").transform;
            // The player spots at x = -6 and x = 6 fall on pixel columns 208 and 1072.
            mgr.posPlayerLeft.position = new Vector3(-6, 0, 0);
            mgr.posPlayerRight = Child(managerGo, "Right").transform;
            mgr.posPlayerRight.position = new Vector3(6, 0, 0);
            mgr.effectRespawn = Add<ParticleSystem>(managerGo, "Respawn");
            // Select's index names the three slots Slot0 to Slot2 under the Manager, each placed
            // at its listed point.
            mgr.postionEnemys = new[] { new Vector3(6, 0, 0), new Vector3(7, 1, 0), new Vector3(5, -1, 0) }
                .Select((p, i) =>
                {
                    PostionEnemy slot = Add<PostionEnemy>(managerGo, "Slot" + i);
                    slot.transform.position = p;
                    return slot;
                }).ToArray();
            // Spawned enemies get hp 2 and deal 1.5 damage.
            mgr.hpEnemy = 2;
            mgr.damageEnemy = 1.5f;
            mgr.timeShieldRevive = 2;
            mgr.bgTutorialItem = Child(canvas, "BgTutorialItem", false);
            mgr.tutorialItem = Child(canvas, "TutorialItem", false);
            mgr.tutorialItem.AddComponent<UIEffect>();
            mgr.tutorialItem1 = Child(mgr.tutorialItem, "Item1", false);
            mgr.tutorialItem2 = Child(mgr.tutorialItem, "Item2", false);
            // Manager and GameController hold the same bows array, so a change through one shows
            // through the other.
            mgr.bows = gc.bows;
            GameObject hat = Asset("Hat");
            hat.AddComponent<Rigidbody2D>();
            // A single hat outfit serves both boss and players through one shared array.
            mgr.outfitOfBoss = new[] { new OutfitOfPlayer { outfit = Prefab(hat) } };
            mgr.outfitOfPlayers = mgr.outfitOfBoss;
        }

        /// <summary>
        /// The screen pixel over a world point.
        /// </summary>
        public static Vector2 Screen(float x, float y)
        {
            // 72 pixels per unit fits 10 world units across the 720-pixel height; for example,
            // world (1, -1) gives pixel (712, 288).
            return new Vector2(640 + x * 72, 360 + y * 72);
        }

        public static void Touch(Vector2 pixel, TouchPhase phase)
        {
            // The touch list is set to just this touch before one engine step, so scripts see it
            // in that frame.
            EngineHost.SetTouches(new Touch { position = pixel, phase = phase });
            EngineHost.Step();
        }

        public static EnemyController[] Enemies()
        {
            // Enemies already marked dead are dropped, leaving only living ones.
            return Object.FindObjectsOfType<EnemyController>().Where(e => !e.isDie).ToArray();
        }

        /// <summary>
        /// The newest arrow the stick man shot.
        /// </summary>
        public static ArrowScript ArrowOf(StickMan owner)
        {
            // LINQ's Last throws InvalidOperationException when the stick man owns no arrow.
            return Object.FindObjectsOfType<ArrowScript>().Last(a => a.owner == owner);
        }

        /// <summary>
        /// Shoots from the stick man and reports the arrow's collision with the target's part.
        /// </summary>
        public static void Hit(StickMan from, StickMan target, string part)
        {
            // Enemies fire to the right, all others to the left, and the second argument is true
            // only for enemies.
            from.bow.FireArrow(from is EnemyController ? Vector3.right : Vector3.left, from is EnemyController);
            // No physics runs: SendMessage calls OnCollisionEnter2D on the arrow's scripts with a
            // collision built from the named part, so part must be "Head" or "Torso" or Find gives
            // null.
            ArrowOf(from).gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(target.transform.Find(part).gameObject));
        }
    }
}
