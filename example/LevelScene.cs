/*
 * Builds the level scene's menus in code: a tagged camera, the casual canvas, 35 bow prefabs, a
 * Manager with its battle prefabs and outfits, then the sound, language, daily bonus and UI
 * managers with their panels and store cards. Fill uses reflection to give each unset public or
 * [SerializeField] field of a listed scene type its own object under the component, so the scripts
 * find their references when they wake. Arrays must be sized first, because Fill only fills
 * elements that already exist. Child reuses objects that already exist on a path, so a field Fill
 * made and a later Child call on the same name share one object. Build therefore fills each
 * component before it reads the fields Fill made.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// Builds the level scene as it holds the menus: GameController, Manager, UIManager with its
    /// panels and store cards, DailyBonusManager, LanguageManager, the sound and upgrade managers.
    /// </summary>
    public class LevelScene
    {
        /// <summary>
        /// Non-public instance fields are included so that Fill can see private [SerializeField]
        /// fields and Set and Get can reach private ones.
        /// </summary>
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        /// <summary>
        /// Matching is by exact type through Array.IndexOf, so a field whose type is a subclass not
        /// listed here, such as a Button, is left unset.
        /// </summary>
        static readonly Type[] Kinds = { typeof(GameObject), typeof(Transform), typeof(RectTransform), typeof(Text), typeof(Image),
            typeof(ParticleSystem), typeof(Animator), typeof(LineRenderer), typeof(AudioSource), typeof(SkeletonGraphic) };

        public GameController gc;
        public Manager manager;
        public UIManager ui;
        public DailyBonusManager daily;
        public LanguageManager lang;
        public SoundAndAudioManager sound;
        public UICartoonPanel cartoon;
        public UIBowStorePanel bowStore;
        public UIOutFitPanel outfitPanel;
        public UISettingPanel setting;

        // The level scene; nothing has started until the first frame is stepped.
        public static LevelScene Build()
        {
            LevelScene l = new LevelScene();
            GameObject cam = new GameObject("Main Camera");
            // Camera.main only returns a camera tagged MainCamera.
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            LoadingScene.CasualCanvas();

            GameObject[] bows = new GameObject[35];
            for (int i = 0; i < bows.Length; i++)
            {
                // Prefab runs the lambda before it returns, so i is read while it still holds this
                // iteration's value. Only Bow31 gets isDoubleArrowTogether.
                bows[i] = Prefab("Bow" + i, go =>
                {
                    BowScript b = go.AddComponent<BowScript>();
                    b.damage = 2;
                    b.isDoubleArrowTogether = i == 31;
                    b.bowUI = new GameObject("BowUI" + i);
                    b.arrowUI = new GameObject("ArrowUI" + i);
                });
            }
            l.gc = new GameObject("GameController").AddComponent<GameController>();
            l.gc.bows = bows;
            // GameController and Manager are given the same array, so both refer to the same 35
            // bow prefabs.
            l.manager = Battle(bows);
            l.sound = new GameObject("SoundAndAudioManager", typeof(AudioSource)).AddComponent<SoundAndAudioManager>();
            foreach (string clip in new[] { "clickButton", "clickButtonInfoScroll", "scroll", "spin", "openBox" })
            {
                // Each clip name must match a public field of SoundAndAudioManager. Otherwise
                // GetField returns null and SetValue throws.
                typeof(SoundAndAudioManager).GetField(clip).SetValue(l.sound, new AudioClip { name = clip });
            }
            new GameObject("UpgradeManager").AddComponent<UpgradeManager>();

            l.lang = Fill(new GameObject("LanguageManager").AddComponent<LanguageManager>());
            l.lang.dataLanguage = Resources.Load<ScriptableObjectLanguage>("ScriptableObjectLanguage");

            // The callback runs before Fill walks the fields, so every slot gets an object named
            // after its field and index, for example gift0 to gift4.
            l.daily = Fill(new GameObject("DailyBonusManager").AddComponent<DailyBonusManager>(), d =>
            {
                d.gift = new Image[5]; d.check = new Image[5]; d.notDay = new Text[7]; d.notiGiftMission = new GameObject[7];
                d.btnReward = new GameObject[6]; d.unLockMission = new GameObject[6]; d.contentMission = new Text[6]; d.contentGoldMission = new Text[6];
            });
            // goldBonus is set through Set, which also reaches non-public fields.
            Set(l.daily, "goldBonus", new[] { 100, 150, 200, 250, 300 });
            l.daily.scriptableObjectMission = Resources.Load<ScriptableObjectMission>("ScriptableObjectMission");
            l.daily.scriptableObjectWeekMission = Resources.Load<ScriptableObjectWeekMission>("ScriptableObjectWeekMission");
            // btnReward holds the inactive objects Fill just made, and each one gets an ImageGray
            // child.
            foreach (GameObject btn in l.daily.btnReward) Child(btn, "ImageGray");
            Child(l.daily.dailyMissionPanel, "Board").AddComponent<Animator>();

            l.ui = Fill(new GameObject("UIManager").AddComponent<UIManager>(), u =>
            {
                u.cartoonPanel = Panel("CartoonPanel");
                // The setting panel's two arrays are sized inside its own callback, before its
                // Fill runs.
                u.settingPanel = Fill(Panel("SettingPanel").AddComponent<UISettingPanel>(), s =>
                {
                    s.soundSettingPanel = new GameObject[2];
                    s.musicSettingPanel = new GameObject[2];
                });
                u.bowStorePanel = Panel("BowStorePanel").AddComponent<UIBowStorePanel>();
                u.outfitPanel = Panel("OutfitPanel").AddComponent<UIOutFitPanel>();
                u.getNewWeaponPanel = Fill(Panel("GetNewWeaponPanel").AddComponent<UIGetNewWeapon>());
                u.completeBlackListPanel = Panel("CompleteBlackListPanel");
                u.completeBlackListPanel.AddComponent<UICompleteBlackListPanel>();
                u.infoObjBowStorePanel = Panel("InfoBow");
                u.infoObjBowStorePanel.AddComponent<InfoCharStoreUI>();
                u.goldBonusCompleteBlackList = new[] { 100, 200, 300 };
                u.timeMode2Player = 60;
            });
            // The completeBlackListPanel object only exists once the UIManager callback has run,
            // so the Animator and UIEffect are added here.
            l.ui.animCompleteBlackList = l.ui.completeBlackListPanel.AddComponent<Animator>();
            l.ui.completeBlackListPanel.AddComponent<UIEffect>();

            // Fill makes objCartoonBase, objCartoonOne and objCartoonTwo as inactive GameObjects,
            // which the next line gives Animators.
            l.cartoon = Fill(l.ui.cartoonPanel.AddComponent<UICartoonPanel>());
            foreach (GameObject c in new[] { l.cartoon.objCartoonBase, l.cartoon.objCartoonOne, l.cartoon.objCartoonTwo }) c.AddComponent<Animator>();
            l.setting = l.ui.settingPanel;

            l.bowStore = l.ui.bowStorePanel;
            l.bowStore.bowName = Child(l.bowStore.gameObject, "BowName").AddComponent<Text>();
            l.ui.bowUI = new List<BowUI>();
            for (int i = 0; i < 30; i++)
            {
                // Thirty cards are laid out in five pages of six. For example, i = 7 gives
                // Content2/Bow02, and i = 29 gives Content5/Bow06.
                GameObject card = Child(l.bowStore.gameObject, "Scroll/Content/Content" + (i / 6 + 1) + "/Bow0" + (i % 6 + 1));
                BowUI bow = Fill(card.AddComponent<BowUI>());
                // Damage rises by one per card, from 10 for ID 0 to 39 for ID 29.
                bow.ID = i; bow.nameBow = "Bow " + i; bow.damage = 10 + i; bow.range = 1;
                l.ui.bowUI.Add(bow);
            }

            // Fill makes the two info objects that the next lines give InfoCharStoreUI.
            l.outfitPanel = Fill(l.ui.outfitPanel);
            l.outfitPanel.infoObjOutfitPanel.AddComponent<InfoCharStoreUI>();
            l.outfitPanel.infoObjOutfitTopPanel.AddComponent<InfoCharStoreUI>();
            l.ui.outfitUI = new List<AccessoryUI>();
            for (int i = 1; i <= 18; i++)
            {
                // Outfits are numbered from 1, so i - 1 sets the page and slot. For example, i =
                // 13 gives Content3/OutFit1.
                GameObject card = Child(l.outfitPanel.gameObject, "Scroll/Content/Content" + ((i - 1) / 6 + 1) + "/OutFit" + ((i - 1) % 6 + 1));
                Child(card, "ImageLock");
                AccessoryUI outfit = card.AddComponent<AccessoryUI>();
                // mission is set before Fill, so Fill finds it set and leaves it alone.
                outfit.mission = Child(card, "Mission/Text").AddComponent<Text>();
                Fill(outfit);
                outfit.ID = i;
                outfit.nameOutfit = "Outfit " + i;
                // The missions cycle through the first six values: i = 1 gives 0, and i = 7 gives
                // 0 again.
                outfit.missionToAchiveOutFit = (MissionToAchiveOutFit)((i - 1) % 6);
                outfit.countMission = 10;
                // The third page is bought with gold.
                outfit.value = i > 12 ? 1 : 0;
                l.ui.outfitUI.Add(outfit);
            }
            return l;
        }

        /// <summary>
        /// The battle side of the scene: player and enemy prefabs, two enemy slots, the bows and
        /// the outfits (18 for the player, 16 bosses) with their shop models.
        /// </summary>
        static Manager Battle(GameObject[] bows)
        {
            // Fill runs first so that posPlayerLeft and posPlayerRight hold Transforms before
            // their positions are set below.
            Manager m = Fill(new GameObject("Manager").AddComponent<Manager>());
            m.bows = bows; m.hpEnemy = 10; m.damageEnemy = 1;
            m.playerPrefab = Prefab("Player", go => StickMan(go.AddComponent<PlayerController>()));
            m.enemyPrefab = Prefab("Enemy", go => StickMan(go.AddComponent<EnemyController>()));
            // The boss reuses the enemy prefab.
            m.bossPrefab = m.enemyPrefab;
            m.postionEnemys = new PostionEnemy[2];
            for (int i = 0; i < 2; i++)
            {
                m.postionEnemys[i] = Child(m.gameObject, "Postion" + i).AddComponent<PostionEnemy>();
                // The two enemy slots sit at x = 6 and x = 7.
                m.postionEnemys[i].transform.position = new Vector3(6 + i, 0, 0);
            }
            m.posPlayerLeft.position = new Vector3(-6, 0, 0);
            m.posPlayerRight.position = new Vector3(6, 0, 0);
            m.defaultOutfitOfPlayers = Outfit("Default");
            m.outfitOfPlayers = new OutfitOfPlayer[18];
            for (int i = 0; i < 18; i++) m.outfitOfPlayers[i] = Outfit("Outfit" + (i + 1));
            m.outfitOfBoss = new OutfitOfPlayer[16];
            for (int i = 0; i < 16; i++) m.outfitOfBoss[i] = Outfit("Boss" + i);
            return m;
        }

        /// <summary>
        /// Sets up a player or enemy prefab. The bow and the animation are assigned before Fill so
        /// that it keeps them.
        /// </summary>
        static void StickMan(StickMan s)
        {
            s.hp = 10;
            s.bow = Fill(Child(s.gameObject, "Bow").AddComponent<BowScript>());
            s.stickManAnimation = Child(s.gameObject, "Anim").AddComponent<StickManAnimation>();
            s.stickManAnimation.animator = s.stickManAnimation.gameObject.AddComponent<Animator>();
            s.healthBarPrefab = Prefab("HealthBar", go => Child(go, "Fill").AddComponent<Image>());
            // Fill then gives every still-unset field of a listed type a placeholder under the
            // stick man.
            Fill(s);
            // The worn outfit, which SetOutfit puts on.
            s.helmet = null;
        }

        /// <summary>
        /// Each outfit is an inactive prefab with a Rigidbody2D and an OufitController named after
        /// it, wrapped in an OutfitOfPlayer.
        /// </summary>
        static OutfitOfPlayer Outfit(string name)
        {
            GameObject prefab = Prefab(name, go =>
            {
                go.AddComponent<Rigidbody2D>();
                OufitController o = go.AddComponent<OufitController>();
                o.nameOutfit = name;
                o.infoOutfit = "About " + name;
                o.outfitUI = new GameObject(name + "UI");
            });
            return new OutfitOfPlayer { outfit = prefab };
        }

        public static GameObject Prefab(string name, Action<GameObject> build)
        {
            GameObject go = new GameObject(name);
            // The object is deactivated before build adds components, so their Awake does not run
            // until the prefab is activated or instantiated.
            go.SetActive(false);
            build(go);
            // Prefabs are handed to EngineHost under "Menus/" followed by the name.
            EngineHost.RegisterPrefab("Menus/" + name, go);
            return go;
        }

        // An inactive panel, as the level scene holds its popups.
        public static GameObject Panel(string name)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        // The object at the slash path under parent, made where missing.
        public static GameObject Child(GameObject parent, string path)
        {
            Transform t = parent.transform;
            foreach (string name in path.Split('/'))
            {
                // Find with a single name only looks at direct children.
                Transform next = t.Find(name);
                if (next == null)
                {
                    next = new GameObject(name).transform;
                    // Passing false to SetParent keeps the new object's local position at the
                    // origin. The first Scroll/Content/Content1/Bow01 makes four objects, and a
                    // later Bow02 only makes the last one.
                    next.SetParent(t, false);
                }
                t = next;
            }
            return t.gameObject;
        }

        /// <summary>
        /// Gives every unset serialized field of a scene type (and every unset element of such an
        /// array, once sized by arrays) an object of its own under c: GameObjects inactive, the
        /// rest holding the component.
        /// </summary>
        public static T Fill<T>(T c, Action<T> arrays = null) where T : Component
        {
            // The callback runs before the loop, so the arrays it sizes are filled in the same
            // pass.
            arrays?.Invoke(c);
            foreach (FieldInfo f in c.GetType().GetFields(All))
            {
                // Only fields Unity would serialize are filled.
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                object v = f.GetValue(c);
                // Null arrays and arrays of unlisted element types are left alone.
                if (f.FieldType.IsArray && v is Array a && Array.IndexOf(Kinds, f.FieldType.GetElementType()) >= 0)
                {
                    for (int i = 0; i < a.Length; i++)
                    {
                        // Existing elements are kept, and each empty slot gets an object named
                        // after the field plus its index.
                        if (a.GetValue(i) == null) a.SetValue(Make(f.FieldType.GetElementType(), f.Name + i, c.transform), i);
                    }
                }
                else if (Array.IndexOf(Kinds, f.FieldType) >= 0 && (v == null || !(Object)v))
                {
                    // A reference that is non-null but fails Unity's bool test, that is a
                    // destroyed object, is replaced as well.
                    f.SetValue(c, Make(f.FieldType, f.Name, c.transform));
                }
            }
            return c;
        }

        static object Make(Type t, string name, Transform parent)
        {
            // Going through Child means a child with this name is reused if one already exists.
            GameObject go = Child(parent.gameObject, name);
            if (t == typeof(GameObject))
            {
                // GameObjects come back inactive, like the panels.
                go.SetActive(false);
                return go;
            }
            if (typeof(Transform).IsAssignableFrom(t)) return go.transform;
            // Other listed types get a new component of that type on the child.
            return go.AddComponent(t);
        }

        public static void Set(object o, string field, object value)
        {
            // If no such field exists, GetField returns null and the call throws.
            o.GetType().GetField(field, All).SetValue(o, value);
        }

        public static T Get<T>(object o, string field)
        {
            // The value is cast to T, so asking for the wrong type throws InvalidCastException.
            return (T)o.GetType().GetField(field, All).GetValue(o);
        }
    }
}
