/*
 * Drives the example level scene's menus through the engine host and checks the prefs, texts,
 * panels and recorded native and ads calls they leave behind. Each test boots a fresh engine and
 * prefs, builds the scene, steps it so its start-up code runs, then calls panel methods the way
 * buttons would and advances time with Step, Run or RunUntil. Prefs a scene reads on start must be
 * written inside Boot's callback, before Build, or they are read too late. Counters of shared call
 * logs are taken before an action and compared after, so earlier calls in the same test do not
 * count. Most tests end by asserting that nothing was logged as thrown.
 */
using System;
using System.Linq;
using Casual;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using static Tests.MenuLevel;
using static Example.LevelScene;
using Example;

namespace Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Counts recorded native calls whose text starts with the method name followed by "(", so
        /// "PlayVideoAd" matches "PlayVideoAd(...)" but not a longer name that shares the prefix.
        /// </summary>
        static int Calls(string method)
        {
            return NativeInteract.Calls.Count(c => c.StartsWith(method + "("));
        }

        /// <summary>
        /// Midnight of the previous day, formatted with the current culture's default
        /// DateTime.ToString. Writing it as a last-open date makes the next date check see a new
        /// day.
        /// </summary>
        static string Yesterday()
        {
            return DateTime.Now.Date.AddDays(-1).ToString();
        }

        // Later launches: the cartoon has been seen.
        static LevelScene Home(Action prefs = null)
        {
            // The cartoon flag is written first and the caller's prefs after it, so a caller can
            // still override it.
            Boot(() =>
            {
                PlayerPrefs.SetInt("IsPlayCartoonEnd", 1);
                prefs?.Invoke();
            });
            // Build comes after Boot so that the Awake and Start code reads the prefs written
            // above. The single Step lets those start-up methods run before the test looks at the
            // panels.
            LevelScene l = Build();
            EngineHost.Step();
            return l;
        }

        // ---------- 1 main menu ----------

        [Fact]
        public void FirstRunShowsCartoonTappedThroughIntoCampaign()
        {
            // No cartoon flag is stored, so the scene opens on the comic's first page, with the
            // gold bar still hidden.
            Boot();
            LevelScene l = Build();
            EngineHost.Step();
            Assert.True(l.cartoon.gameObject.activeSelf);
            Assert.True(l.cartoon.objCartoonOne.activeSelf);
            Assert.False(l.ui.goldBar.activeSelf);

            // Taps during an animation are ignored; two finished taps close the comic.
            Assert.True(EngineHost.RunUntil(() =>
            {
                // Called again on every pass, because taps that arrive while a page animates have
                // no effect. The loop ends once the game has moved to RunningGame.
                l.cartoon.OnBtnClickNext();
                return l.gc.stateGame == StateGame.RunningGame;
            }));
            // Closing the comic stores the seen flag, shows the gold bar and sends the player
            // straight into campaign mode with a player spawned.
            Assert.True(l.cartoon.objCartoonTwo.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("IsPlayCartoonEnd"));
            Assert.True(l.ui.goldBar.activeSelf);
            Assert.False(l.ui.mainPanel.activeSelf);
            Assert.True(l.ui.modeCampainPanel.activeSelf);
            Assert.Equal(Mode.Campaign, l.gc.modePlay);
            Assert.NotNull(l.manager.player1);
            // The comic object is hidden some frames after the state change, so this waits for it
            // separately.
            Assert.True(EngineHost.RunUntil(() => !l.cartoon.gameObject.activeSelf));
            NoExceptions();
        }

        [Fact]
        public void PlayShowsVideoFromLevel6UnlessSkippedOrWithoutButton()
        {
            LevelScene l = Home();
            UIMainPanel main = l.ui.mainPanel.AddComponent<UIMainPanel>();
            // Level 6 without an ad button assigned: play starts the game at once.
            l.gc.level = 6;
            main.OnBtnClickPlay();
            Assert.Equal(StateGame.RunningGame, l.gc.stateGame);

            // The play video gives no reward: only its close is heard.
            NativeInteract.VideoAdResults = new System.Collections.Generic.List<string> { "videoClosed" };
            // Wire reaches the button's onAdClose UnityEvent by reflection and adds OnVideoClose,
            // which is what starts the game after a video.
            AdVideoButton video = Child(l.ui.mainPanel, "ButtonPlay").AddComponent<AdVideoButton>();
            Wire(video, "onAdClose", main.OnVideoClose);
            main.scAdVideoButton = video;
            // Level 5 is below the video level, so play starts the game even with the button set.
            l.gc.level = 5;
            l.ui.OnHome();
            main.OnBtnClickPlay();
            Assert.Equal(StateGame.RunningGame, l.gc.stateGame);

            // At level 6 with a button, play sometimes skips the video. The loop retries, at most
            // 30 times, until it has seen at least one skip and at least one video.
            l.gc.level = 6;
            int skipped = 0, videos = 0;
            for (int i = 0; i < 30 && (skipped == 0 || videos == 0); i++)
            {
                l.ui.OnHome();
                // Taken before the press, so that the assert below proves this press asked for
                // exactly one video.
                int ads = Calls("PlayVideoAd");
                main.OnBtnClickPlay();
                // A skip starts the game in the same call, so the state check alone tells the two
                // outcomes apart.
                if (l.gc.stateGame == StateGame.RunningGame)
                {
                    skipped++;
                    continue;
                }
                Assert.Equal(ads + 1, Calls("PlayVideoAd"));
                    // The game only starts after the scripted "videoClosed" result reaches
                    // OnVideoClose through the wired event.
                    Assert.True(EngineHost.RunUntil(() => l.gc.stateGame == StateGame.RunningGame));
                videos++;
            }
            Assert.True(skipped > 0 && videos > 0);
            NoExceptions();
        }

        [Fact]
        public void TwoPlayersFromTheMainPanelPlayATimedMatchToItsEndPanelReplayAndHome()
        {
            LevelScene l = Home();
            // A 2-second match: after one step the timer text shows "2".
            l.ui.timeMode2Player = 2;
            l.ui.PressedMode2PlayerBtnMainPanel();
            Assert.False(l.ui.mainPanel.activeSelf);
            Assert.True(l.ui.mode2PlayerPanel.activeSelf);
            Assert.Equal(Mode.PvP, l.gc.modePlay);
            Assert.Equal("0", l.ui.scoreTxtPlayer2.text);
            EngineHost.Step();
            Assert.Equal("2", l.ui.timeTxtMode2Player.text);
            ParticleSystem blood = new GameObject("Blood").AddComponent<ParticleSystem>();
            // Hitting player 2 scores a point for player 1.
            l.manager.player2.GetHit(10, "Torso", blood, blood, 0);
            Assert.Equal("1", l.ui.scoreTxtPlayer1.text);

            // Two seconds run the timer out, so the match ends 1 to 0 and the end panel names
            // player 1 as the winner.
            EngineHost.Run(2);
            Assert.Equal(StateGame.EndGame, l.gc.stateGame);
            Assert.True(l.ui.endMode2PlayerPanel.activeSelf);
            Assert.Equal("1", l.ui.score1TxtEndMode2Player.text);
            Assert.Equal("0", l.ui.score2TxtEndMode2Player.text);
            Assert.Equal("玩家 1 胜利", l.ui.resultTxtEndMode2Player.text);

            // Replay: a new match, which ends in a draw.
            l.ui.PressedMode2PlayerBtnMainPanel();
            Assert.False(l.ui.endMode2PlayerPanel.activeSelf);
            Assert.Equal("0", l.ui.scoreTxtPlayer1.text);
            // With no hits for 2.1 seconds the match ends 0 to 0, which gives the draw text.
            EngineHost.Run(2.1f);
            Assert.Equal("平局", l.ui.resultTxtEndMode2Player.text);
            // Going home hides both PvP panels and shows the main panel again.
            l.ui.OnHome();
            Assert.False(l.ui.mode2PlayerPanel.activeSelf || l.ui.endMode2PlayerPanel.activeSelf);
            Assert.True(l.ui.mainPanel.activeSelf);
            NoExceptions();
        }

        // ---------- 2 daily bonus ----------

        [Fact]
        public void DailyBonusGrantsDayOneThenNothingSameDayThenDayTwo()
        {
            LevelScene l = Home();
            // The gift effect's EndAnimation gets the gold text as goldAddCoin, so that End can
            // add the shown amount to the player's gold.
            EndAnimation end = l.ui.EffectGoldGiftPanel.AddComponent<EndAnimation>();
            end.goldAddCoin = l.ui.goldAddEffectGoldGift;
            // On a first launch the daily panel opens after about 0.6 s, on day 1, showing the
            // first gift with one bow under the bow holder. The OK button only appears after a
            // further 0.6 s.
            EngineHost.Run(0.6f);
            Assert.True(l.daily.dailyBonusPanel.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("Day"));
            Assert.True(l.daily.gift[0].gameObject.activeSelf);
            Assert.Equal(1, l.daily.bowDailyBonus.transform.childCount);
            Assert.False(l.daily.okBtn.activeSelf);
            EngineHost.Run(0.6f);
            Assert.True(l.daily.okBtn.activeSelf);

            // Claiming closes the panel and starts the gift effect with "+100". Gold is not added
            // until the effect's last frame.
            l.daily.GetGiftDaily();
            Assert.False(l.daily.dailyBonusPanel.activeSelf);
            Assert.Equal("+100", l.ui.goldAddEffectGoldGift.text);
            Assert.True(l.ui.EffectGoldGiftPanel.activeSelf);
            Assert.True(l.ui.effectGoldGoldGift.isPlaying);
            // The gift animation's last frame adds the gold.
            end.End();
            // After End, gold is 100 both in the controller and in the obscured "Gold" pref.
            Assert.Equal(100, l.gc.gold);
            Assert.Equal(100, ObscuredPrefs.GetInt("Gold"));
            // The main panel's gold text counts up, so 2.5 s are allowed before it reads "100".
            EngineHost.Run(2.5f);
            Assert.Equal("100", l.ui.goldTxtMainPanel.text);

            // A second check on the same day leaves Day at 1 and keeps the panel closed.
            l.daily.UpdateDateData();
            Assert.Equal(1, PlayerPrefs.GetInt("Day"));
            Assert.False(l.daily.dailyBonusPanel.activeSelf);

            // Moving the last-open date back one day advances Day to 2, ticks day 1 and shows the
            // second gift, which is worth 150.
            PlayerPrefs.SetString("LastOpenDay", Yesterday());
            l.daily.UpdateDateData();
            Assert.Equal(2, PlayerPrefs.GetInt("Day"));
            Assert.True(l.daily.check[0].gameObject.activeSelf);
            Assert.True(l.daily.gift[1].gameObject.activeSelf);
            l.daily.GetGiftDaily();
            Assert.Equal("+150", l.ui.goldAddEffectGoldGift.text);
            NoExceptions();
        }

        [Fact]
        public void DailyGoldFollowsAccessTierAndDayFiveGivesABowThenNoMore()
        {
            // Day 1, with the first gift already taken and last opened yesterday, so the scene
            // itself moves to day 2 when it opens.
            LevelScene l = Home(() =>
            {
                PlayerPrefs.SetInt("Day", 1);
                PlayerPrefs.SetInt("IsFirstGetGift", 1);
                PlayerPrefs.SetString("LastOpenDay", Yesterday());
            });
            EngineHost.Run(0.6f);
            Assert.Equal(2, PlayerPrefs.GetInt("Day"));
            // Day 2's base amount is 150. The expected texts are 150 × 1.3 = 195, 150 × 1.5 = 225
            // and 150 × 2 = 300. The flags are not cleared between rows, so each row runs with the
            // earlier flags still set to 1.
            foreach (var tier in new[] { ("isVipAccess", "+195"), ("isProAccess", "+225"), ("isMasterAccess", "+300") })
            {
                typeof(GameController).GetField(tier.Item1).SetValue(l.gc, 1);
                l.daily.GetGiftDaily();
                Assert.Equal(tier.Item2, l.ui.goldAddEffectGoldGift.text);
            }

            // Day 4 plus a date rollover gives day 5, whose claim unlocks one random bow with an
            // id from 1 to 5.
            PlayerPrefs.SetInt("Day", 4);
            PlayerPrefs.SetString("LastOpenDay", Yesterday());
            l.daily.UpdateDateData();
            Assert.Equal(5, PlayerPrefs.GetInt("Day"));
            l.daily.GetGiftDaily();
            int bow = Assert.Single(l.ui.bowUnlockeds.Where(id => id != 0));
            Assert.InRange(bow, 1, 5);
            Assert.True(l.ui.bowUI[bow].canUse);
            // The saved list holds the default bow 0 followed by the new bow.
            Assert.Equal(new[] { 0, bow }, PlayerPrefsX.GetIntArray("BowUnlocked"));

            // A new date after day 5: restarting the daily check with the panel closed leaves Day
            // at 5 and opens no panel, so the bonus does not run past day five.
            PlayerPrefs.SetString("LastOpenDay", Yesterday());
            l.daily.dailyBonusPanel.SetActive(false);
            l.daily.OnStart();
            EngineHost.Run(0.6f);
            Assert.Equal(5, PlayerPrefs.GetInt("Day"));
            Assert.False(l.daily.dailyBonusPanel.activeSelf);
            NoExceptions();
        }

        // ---------- 3 daily and weekly missions ----------

        [Fact]
        public void MissionsShowCountersClaimGoldAndGiveTheWeeklyGift()
        {
            LevelScene l = Home();
            // One campaign play completes the first daily mission. OnHome refreshes the main
            // panel, which then shows the mission gift mark.
            PlayerPrefs.SetInt("PlayModeCampainNTime", 1);
            l.ui.OnHome();
            Assert.True(l.daily.haveGiftMission.activeSelf);

            // Each mission text ends with its counter as (value/target), green once the target is
            // met and red before. Day1 stores one state per slot: 1 means done but not claimed, 0
            // means not done.
            l.daily.PressedBtnMissionMainPanel();
            Assert.Equal("玩闯关模式<color=green>(1/1)</color>", l.daily.contentMission[0].text);
            Assert.Equal("到达第2关<color=red>(1/2)</color>", l.daily.contentMission[1].text);
            Assert.Equal("拥有100金币<color=red>(0/100)</color>", l.daily.contentMission[4].text);
            Assert.Equal("完成所有任务<color=red>(1/5)</color>", l.daily.contentMission[5].text);
            Assert.Equal(new[] { 1, 0, 0, 0, 0, 0 }, PlayerPrefsX.GetIntArray("Day1"));
            // Only the finished slot's reward button loses its gray cover.
            Assert.False(l.daily.btnReward[0].transform.Find("ImageGray").gameObject.activeSelf);
            Assert.True(l.daily.btnReward[1].transform.Find("ImageGray").gameObject.activeSelf);
            Assert.Equal("0/1000", l.daily.progressRewardTxt.text);

            // Claiming slot 0 pays +50, sets its state to 2 (claimed) and clears the gift mark.
            l.daily.PressedGetGoldMission(0);
            Assert.Equal(2, PlayerPrefsX.GetIntArray("Day1")[0]);
            Assert.Equal("+50", l.ui.goldAddEffectGoldGift.text);
            Assert.False(l.daily.haveGiftMission.activeSelf);
            EngineHost.Run(2.5f);
            // Each claimed mission adds 30 to the weekly progress, shown here after the count-up
            // effect.
            Assert.Equal("30/1000", l.daily.progressRewardTxt.text);

            // Marks all 6 slots claimed on all 7 days: 42 claims × 30 = 1260, which passes the
            // 1000 goal and makes the weekly reward button clickable.
            for (int d = 1; d <= 7; d++) PlayerPrefsX.SetIntArray("Day" + d, new[] { 2, 2, 2, 2, 2, 2 });
            l.daily.PressedBtnMissionMainPanel();
            Assert.Equal("1260/1000", l.daily.progressRewardTxt.text);
            Assert.True(l.daily.rewardBtn.raycastTarget);
            l.daily.PressedRewardButton();
            // Claiming the weekly gift turns the button's raycast off again, so it cannot be
            // claimed twice.
            l.daily.PressedClaimGiftDailyMission();
            Assert.False(l.daily.rewardBtn.raycastTarget);
            l.daily.OnBtnClickEquip();
            // The weekly gift's results as stored: 16 heals, 5000 gold, bow 29 equipped and listed
            // three times in BowUnlocked, 3 pieces of bow 29, and IsRewarded set.
            Assert.Equal(16, PlayerPrefs.GetInt("Heal"));
            Assert.Equal(5000, l.gc.gold);
            Assert.Equal(29, PlayerPrefs.GetInt("CurBow"));
            Assert.Equal(1, PlayerPrefs.GetInt("IsRewarded"));
            Assert.Equal(3, PlayerPrefsX.GetIntArray("BowUnlocked").Count(id => id == 29));
            Assert.Equal(3, UpgradeManager.instance.bowPiece[29]);
            NoExceptions();
        }

        [Fact]
        public void NewWeekDrawsNewMissionsAndResetsCounters()
        {
            // Mission day 7, last opened yesterday: opening the scene rolls the mission calendar
            // into a new week.
            LevelScene l = Home(() =>
            {
                PlayerPrefs.SetInt("IsFirstMission", 1);
                PlayerPrefs.SetInt("DayMission", 7);
                PlayerPrefs.SetString("LastOpenDayMission", Yesterday());
                PlayerPrefs.SetInt("UseNHeal", 3);
                PlayerPrefs.SetInt("IsRewarded", 1);
                PlayerPrefsX.SetIntArray("Day1", new[] { 2, 2, 2, 2, 2, 2 });
            });
            // The new week moves the mission day to 8 and clears the heal counter, the weekly
            // reward flag and day 1's slot states.
            Assert.Equal(8, PlayerPrefs.GetInt("DayMission"));
            Assert.Equal(0, PlayerPrefs.GetInt("UseNHeal"));
            Assert.Equal(0, PlayerPrefs.GetInt("IsRewarded"));
            Assert.Equal(new int[6], PlayerPrefsX.GetIntArray("Day1"));
            int[] countMission = PlayerPrefsX.GetIntArray("CountMission");
            Assert.True(l.ui.watchAdsBonusPanel.activeSelf);

            l.daily.PressedBtnMissionMainPanel();
            // Day1Week holds the variant picked for each slot on day 1 of the new week.
            int[] picks = PlayerPrefsX.GetIntArray("Day1Week");
            // Variant k of slot 1 draws its bow from the k-th range: 1..5, 6..11, ... 24..29.
            Assert.InRange(countMission[0], picks[1] == 0 ? 1 : 6 * picks[1], 6 * picks[1] + 5);
            Assert.Equal("解锁 Bow " + countMission[0] + "<color=red>(0/1)</color>", l.daily.contentMission[1].text);
            Assert.Equal("完成所有任务<color=red>(0/5)</color>", l.daily.contentMission[5].text);

            // On day 2 a claim on day 1's tab pays day 1's variant: slot 0's second, 150 gold.
            PlayerPrefs.SetInt("DayMission", 9);
            PlayerPrefsX.SetIntArray("Day1Week", new[] { 1, 0, 0, 0, 0, 0 });
            PlayerPrefsX.SetIntArray("Day2Week", new int[6]);
            PlayerPrefsX.SetIntArray("Day1", new[] { 1, 0, 0, 0, 0, 0 });
            // Loads tab 0, which is day 1's missions, so the claim below uses Day1Week and not
            // Day2Week.
            l.daily.LoadDataMission(0);
            l.daily.PressedGetGoldMission(0);
            Assert.Equal("+150", l.ui.goldAddEffectGoldGift.text);
            NoExceptions();
        }

        [Fact]
        public void ShareCountsForDayTwosShareMission()
        {
            LevelScene l = Home();
            // A date rollover for missions moves to the next mission day, whose slot 3 is the
            // share mission.
            PlayerPrefs.SetString("LastOpenDayMission", Yesterday());
            l.daily.UpdateDateDataDailyMission();
            // The share code runs over a frame, so one step is needed before the mission counter
            // is read.
            new GameObject("FaceBook").AddComponent<FaceBook>().ShareGame();
            EngineHost.Step();
            l.daily.PressedBtnMissionMainPanel();
            Assert.Equal("分享游戏<color=green>(1/1)</color>", l.daily.contentMission[3].text);
            NoExceptions();
        }

        [Fact]
        public void RewardedVideoCountsOnceForTheWeeklyVideoMission()
        {
            LevelScene l = Home(() =>
            {
                // Sets the native project parameters before the level opens, and together with the
                // week prefs below forces a fresh week of missions.
                CasualHelpers.Native("project", "other");
                PlayerPrefs.SetInt("IsFirstMission", 1);
                PlayerPrefs.SetInt("DayMission", 7);
                PlayerPrefs.SetString("LastOpenDayMission", Yesterday());
            });
            // The stand-in answers the ad with its reward, then its close.
            new GameObject("Video").AddComponent<AdVideoButton>().Press();
            // Half a second lets the reward callback and then the close callback arrive.
            EngineHost.Run(0.5f);
            l.daily.PressedBtnMissionMainPanel();
            // The video count in the text and the counter's colour depend on the drawn variant, so
            // the pattern only pins the counter at 1, meaning the video was counted once.
            Assert.Matches(@"^观看\d次视频<color=\w+>\(1/", l.daily.contentMission[2].text);
            NoExceptions();
        }

        // ---------- 4 settings ----------

        [Fact]
        public void SettingsToggleSoundAndMusicShowIdsAndCopyTheId()
        {
            // Logged in on the server stand-in before the level opens, as the loading scene does.
            LevelScene l = Home(() =>
            {
                // Turns the isDebug parameter on, so that the settings panel shows its debug
                // object.
                NativeInteract.ParamsJson = NativeInteract.ParamsJson.Replace("\"isDebug\":\"0\"", "\"isDebug\":\"1\"");
                CasualHelpers.Server = GameServerStandIn.GameServer.Start();
                CasualHelpers.Login();
            });
            // Registered under the path the toast is loaded from, so that the copy action can
            // create it.
            GameObject toast = Prefab("Toast", go =>
            {
                go.AddComponent<Animator>();
                go.AddComponent<CommonToast>().content = Child(go, "Text").AddComponent<Text>();
            });
            EngineHost.RegisterPrefab("CommonPop/CommonToast", toast);
            // Enabling the panel and stepping once runs its set-up, which fills in the id and
            // version texts and the sound and music toggles.
            l.setting.gameObject.SetActive(true);
            EngineHost.Step();
            Assert.Equal(CasualHelpers.User().UserId.ToString(), l.setting.txtGameId.text);
            Assert.Equal("版本号：1.0.0", l.setting.txtVersion.text);
            Assert.True(l.setting.objDebug.activeSelf);
            Assert.True(l.setting.soundSettingPanel[0].activeSelf);
            Assert.False(l.setting.soundSettingPanel[1].activeSelf);

            // While sound is on, a click-down effect scales the target to 0.9 and plays the click
            // sound.
            UIEffect effect = l.setting.gameObject.AddComponent<UIEffect>();
            effect.EffectClickDownButton(l.setting.transform);
            Assert.Equal(new Vector3(0.9f, 0.9f, 1), l.setting.transform.localScale);
            Assert.Contains("AudioSource SoundAndAudioManager: PlayOneShot clickButton", EngineHost.Log);
            // Sound off stores 0, swaps the toggle images and mutes the sound manager's
            // AudioSource. The log is cleared first, so the following check only sees the new
            // click, which plays nothing.
            l.setting.PressedSoundBtnSettingPanel();
            Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
            Assert.False(l.setting.soundSettingPanel[0].activeSelf);
            Assert.True(l.setting.soundSettingPanel[1].activeSelf);
            Assert.True(l.sound.GetComponent<AudioSource>().mute);
            EngineHost.ClearLog();
            effect.EffectClickDownButton(l.setting.transform);
            Assert.DoesNotContain(EngineHost.Log, line => line.Contains("PlayOneShot"));

            // Music off stores 0 in "Audio" and swaps its own pair of images in the same way.
            l.setting.PressedMusicBtnSettingPanel();
            Assert.Equal(0, PlayerPrefs.GetInt("Audio"));
            Assert.False(l.setting.musicSettingPanel[0].activeSelf);
            Assert.True(l.setting.musicSettingPanel[1].activeSelf);

            // The copied text is the shown game id. The confirmation toast is placed under the
            // "CanvasCasual" object.
            l.setting.OnBtnClickCopyId();
            Assert.Equal(l.setting.txtGameId.text, NativeInteract.CopiedText);
            Assert.Equal("复制成功", Object.FindObjectOfType<CommonToast>().content.text);
            Assert.Equal("CanvasCasual", Object.FindObjectOfType<CommonToast>().transform.parent?.name);
            NoExceptions();
            CasualHelpers.Stop();
        }

        [Fact]
        public void DebugButtonOnlyWhenIsDebug()
        {
            // Without the isDebug change made in the settings test, the debug object stays hidden.
            LevelScene l = Home();
            Assert.False(l.setting.objDebug.activeSelf);
        }

        // ---------- 5 texts ----------

        [Fact]
        public void TextsComeFromTheStoredLanguageAndTheVipTier()
        {
            LevelScene l = Home();
            // Language 3 is what a fresh boot stores. Every text below is read from that
            // language's table.
            Assert.Equal(3, l.gc.language);
            Assert.Equal("闯关模式", l.lang.modeCampain.text);
            Assert.Equal("高手礼包", l.lang.vipMain.text);
            Assert.Equal("VIP头盔", l.lang.vipHelmet.text);
            Assert.Equal("免费开始", l.lang.startForFree.text);
            Assert.Equal("最佳 分数", l.lang.bestScoreEndLose.text);
            Assert.Equal("玩家 2", l.lang.player2EndPvP.text);
            Assert.Equal("金币", l.lang.coinStorePanel.text);
            Assert.Equal("分数", l.lang.score);
            Assert.Equal("130% 每日礼物", l.lang.dailyGift.text);
            Assert.Equal("去广告 3 天", l.lang.removeAds.text);

            // Pack type 1 sets the VIP access texts: 130% gold and a 50% larger daily bonus.
            l.gc.typePack = 1;
            l.lang.SetLanguageVipAccess();
            Assert.Equal("130% 金币", l.lang.money.text);
            Assert.Equal("多 50% 每日奖励金币", l.lang.infoBonusDailyGift.text);
            // Pack type 2 opens the VIP access panel. Its texts show a 200% daily gift and 14 days
            // of ad removal instead of 3.
            l.gc.typePack = 2;
            l.lang.SetVipText(true);
            Assert.True(l.ui.vipAccessPanel.activeSelf);
            l.lang.SetLanguageTxt();
            Assert.Equal("200% 每日礼物", l.lang.dailyGift.text);
            Assert.Equal("多 50% 游戏内金币", l.lang.infoBonusGoldIngame.text);
            Assert.Equal("去广告 14 天", l.lang.infoRemoveAds.text);
            Assert.Equal("继续", l.lang.startForFree.text);
            // Showing the pack does not grant it: IsVipAccess stays 0.
            Assert.Equal(0, PlayerPrefs.GetInt("IsVipAccess"));
        }

        // ---------- 6 bow store ----------

        [Fact]
        public void BowStorePagesSelectAndRandomUnlockForGold()
        {
            // A stored level of 2 for bow 0 shows as "+2", with 0 of 6 pieces collected.
            LevelScene l = Home(() => PlayerPrefsX.SetIntArray("BowLevel", new[] { 2 }));
            Assert.Equal("+2", l.ui.bowUI[0].levelBowTxt.text);
            Assert.Equal("0/6", l.ui.bowUI[0].pieceBowTxt.text);
            l.bowStore.gameObject.SetActive(true);
            Assert.Equal("Bow 0", l.bowStore.bowName.text);
            SuperScrollUI shop = Shop(l.bowStore.gameObject, l.ui.infoObjBowStorePanel, false);
            // Page 0's price is valueAccessory[0] = 100. With 0 gold the unlock button is not
            // interactable.
            shop.SetValueContentScroll();
            Assert.Equal("100", Get<Text>(shop, "valueUnlock").text);
            Assert.False(Get<GameObject>(shop, "unlock").GetComponent<Button>().interactable);

            // A locked bow only shows its info; the info button closes it.
            Tap(shop, Tagged(l.ui.bowUI[3], "HetTenDep"));
            Assert.True(l.ui.infoObjBowStorePanel.activeSelf);
            Assert.Equal("13", l.ui.damageTxtBowStorePanel.text);
            Assert.Same(l.ui.bowUI[3].pick, l.ui.infoObjBowStorePanel.GetComponent<InfoCharStoreUI>().parent);
            Assert.Equal(0, PlayerPrefs.GetInt("CurBow"));
            Tap(shop, Tagged(l.ui.bowUI[3], "Info"));
            Assert.False(l.ui.infoObjBowStorePanel.activeSelf);

            // With 0 gold the unlock does nothing, and only the default bow stays unlocked.
            shop.PressedUnlockBowBtn(1);
            Assert.Single(l.ui.bowUnlockeds);
            l.gc.gold = 150;
            // 150 gold pays the 100 price and leaves 50. The unlock is then chosen by an
            // animation, so the test waits for the list to grow.
            shop.PressedUnlockBowBtn(1);
            Assert.Equal(50, l.gc.gold);
            Assert.True(EngineHost.RunUntil(() => l.ui.bowUnlockeds.Count == 2));
            int won = l.ui.bowUnlockeds[1];
            // Page 0 holds six cards, so the won id lies between 0 and 5. Its card becomes usable
            // and shows its level, and the saved list matches the in-memory one.
            Assert.InRange(won, 0, 5);
            Assert.True(l.ui.bowUI[won].canUse);
            Assert.Equal("+" + UpgradeManager.instance.bowLevel[won], l.ui.bowUI[won].levelBowTxt.text);
            Assert.Equal(l.ui.bowUnlockeds.ToArray(), PlayerPrefsX.GetIntArray("BowUnlocked"));

            // Selecting an unlocked bow equips it.
            Tap(shop, Tagged(l.ui.bowUI[won], "HetTenDep"));
            Assert.Equal(won, PlayerPrefs.GetInt("CurBow"));
            Assert.Equal("Bow " + won, l.bowStore.bowName.text);
            NoExceptions();
        }

        [Fact]
        public void TrialBowFreeThenYesAndDecliningEndsIt()
        {
            LevelScene l = Home();
            // Fill builds the panel's fields. "Old" children are placed under the bow and arrow
            // holders before the first refresh.
            UITrialPanel trial = Fill(Panel("TrialPanel").AddComponent<UITrialPanel>());
            Child(trial.ObjBow, "Old");
            Child(trial.ObjArrow, "Old");
            trial.gameObject.SetActive(true);
            trial.RefreshUI();
            // A fresh refresh picks a trial bow from 30 to 34 and offers it for free. Bow 31 has
            // range 2 and the others range 1.
            Assert.InRange(trial.trialId, 30, 34);
            Assert.True(trial.FreeBtn.activeSelf);
            Assert.Equal("试用", trial.TxtBtn.text);
            Assert.Equal("20", trial.TxtDamage.text);
            Assert.Equal(trial.trialId == 31 ? "2" : "1", trial.TxtRange.text);

            // Taking the trial stores the bow on the controller. Reopening keeps the same id and
            // offers to continue with the Yes button.
            trial.OnPressedTrialBtn();
            Assert.Equal(trial.trialId, l.gc.trialBow);
            int id = trial.trialId;
            trial.gameObject.SetActive(true);
            trial.RefreshUI();
            Assert.Equal(id, trial.trialId);
            Assert.True(trial.YesBtn.activeSelf);
            Assert.Equal("继续试用", trial.TxtBtn.text);
            // Declining ends the trial and sets trialBow back to 0.
            trial.OnPressedNoBtn();
            Assert.Equal(0, l.gc.trialBow);
            NoExceptions();
        }

        [Fact]
        public void FirstPackEquipStoresCurBow()
        {
            LevelScene l = Home();
            UIFirstPack pack = Fill(Panel("FirstPack").AddComponent<UIFirstPack>());
            pack.gameObject.SetActive(true);
            // Enabling the first pack opens a banner.
            Assert.Contains(AdsManager.Calls, c => c.StartsWith("BannerOpen"));
            // After the reward for bow 7 is shown, equipping stores it as CurBow and closes the
            // panel.
            pack.ShowReward(7);
            pack.OnBtnClickEquip();
            Assert.Equal(7, PlayerPrefs.GetInt("CurBow"));
            Assert.False(pack.gameObject.activeSelf);
        }

        // ---------- 7 outfits ----------

        [Fact]
        public void OutfitsUnlockByMissionsSelectAndShowTheWornOne()
        {
            LevelScene l = Home(() =>
            {
                // 12 headshots, 5 kills, level 11 (10 bosses) and a stored level of 3 for outfit
                // 1, all written before the scene reads them.
                PlayerPrefs.SetInt("HeadshotCount", 12);
                PlayerPrefs.SetInt("EnemyCount", 5);
                PlayerPrefs.SetInt("Level", 11);
                PlayerPrefsX.SetIntArray("OutfitLevel", new[] { 3 });
            });
            // Missions by ID 1..6 and again 7..12: headshots, kills, bosses (level - 1), days,
            // arrows, gold; 13..18 are bought.
            Assert.Equal(new[] { 1, 3, 7, 9 }, PlayerPrefsX.GetIntArray("OutfitUnlocked"));
            AccessoryUI[] o = l.ui.outfitUI.ToArray();
            Assert.True(o[0].canUse);
            Assert.Equal("+3", o[0].levelOutfitTxt.text);
            Assert.False(o[1].canUse);
            Assert.Equal("5/10", o[1].mission.text);
            Assert.Equal(0.5f, o[1].progressBar.fillAmount);
            Assert.Contains(o[1], l.ui.outfitLockeds);

            // 10 arrows and 10 gold meet both tiers of missions 5 and 6. The new ids are added
            // after the existing ones, in id order.
            PlayerPrefs.SetInt("ArrowShootedCount", 10);
            PlayerPrefs.SetInt("MaxGold", 10);
            l.ui.UpdateListOutfitUnlockeds();
            Assert.Equal(new[] { 1, 3, 7, 9, 5, 6, 11, 12 }, PlayerPrefsX.GetIntArray("OutfitUnlocked"));

            l.outfitPanel.gameObject.SetActive(true);
            // The panel shows the default hero's name and a clone of the default hero model.
            Assert.Equal("单身狗", l.outfitPanel.heroName.text);
            Assert.Equal("DefaultUI(Clone)", l.outfitPanel.heroBase.transform.GetChild(0).name);
            SuperScrollUI shop = Shop(l.outfitPanel.gameObject, l.outfitPanel.infoObjOutfitPanel, true);
            // Outfit 2 is locked: the tap only shows info, and CurOutfit stays -1 (none).
            Tap(shop, Tagged(o[1], "HetTenDep"));
            Assert.True(l.outfitPanel.infoObjOutfitPanel.activeSelf);
            Assert.Equal(-1, PlayerPrefs.GetInt("CurOutfit"));
            // Outfit 3 is unlocked: the tap equips it, storing its index 2 and naming it "Outfit
            // 3". After a step the hero holder has only the new model left.
            Tap(shop, Tagged(o[2], "HetTenDep"));
            Assert.Same(o[2].pick, l.outfitPanel.infoObjOutfitTopPanel.GetComponent<InfoCharStoreUI>().parent);
            Assert.Equal(2, PlayerPrefs.GetInt("CurOutfit"));
            Assert.Equal("Outfit 3", l.outfitPanel.heroName.text);
            EngineHost.Step();
            Assert.Equal("Outfit3UI(Clone)", Assert.Single(Children(l.outfitPanel.heroBase)).name);
            NoExceptions();
        }

        [Fact]
        public void BoughtOutfitShowsInTheNewWeaponPreview()
        {
            // 300 gold is exactly the price of the third page.
            LevelScene l = Home(() => ObscuredPrefs.SetInt("Gold", 300));
            l.outfitPanel.gameObject.SetActive(true);
            SuperScrollUI shop = Shop(l.outfitPanel.gameObject, l.outfitPanel.infoObjOutfitPanel, true);
            // curContent 2 selects the third page, whose price is valueAccessory[2] = 300. The buy
            // spends all of it.
            Set(shop, "curContent", 2);
            shop.SetValueContentScroll();
            shop.PressedUnlockBowBtn(0);
            Assert.Equal(0, l.gc.gold);
            Assert.True(EngineHost.RunUntil(() => l.ui.getNewWeaponPanel.gameObject.activeSelf));
            // The bought outfit comes from ids 13 to 18. The new-weapon panel shows that outfit's
            // model.
            int id = Assert.Single(l.ui.outfitUnlockeds);
            Assert.InRange(id, 13, 18);
            Assert.True(l.ui.outfitUI[id - 1].canUse);
            Assert.Equal("Outfit" + id + "UI(Clone)", Assert.Single(Children(l.ui.getNewWeaponPanel.heroBase)).name);
            NoExceptions();
        }

        /// <summary>
        /// Lists a transform's direct children. Where(c =&gt; c) uses UnityEngine.Object's bool
        /// conversion to drop objects that are already destroyed.
        /// </summary>
        static GameObject[] Children(GameObject go)
        {
            return Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).gameObject).Where(c => c).ToArray();
        }

        // ---------- 8 coin shop ----------

        [Fact]
        public void CoinShopPaysPerWatchedAdUpToTheDailyLimit()
        {
            LevelScene l = Home();
            // A coin item with count and time-left texts and a normal and a gray button. Each
            // watched ad pays 75, at most twice a day.
            GameObject item = Panel("Coin75");
            Text count = Child(item, "Count").AddComponent<Text>();
            Text left = Child(item, "TimeLeft").AddComponent<Text>();
            GameObject button = Child(item, "Button");
            GameObject gray = Child(item, "ButtonGray");
            gray.SetActive(false);
            UICoinShopItem shop = item.AddComponent<UICoinShopItem>();
            shop.maxNum = 2;
            shop.count = 75;
            item.SetActive(true);
            // One step runs the item's set-up, which fills in "+75" and two remaining uses.
            EngineHost.Step();
            Assert.Equal("+75", count.text);
            Assert.Equal("今日剩余次数: 2", left.text);

            // Each watch pays 75 at once, sends one modelEvent and lowers the remaining count by
            // one.
            int events = Calls("modelEvent");
            shop.OnPressWatchAd();
            Assert.Equal(75, l.gc.gold);
            Assert.Equal(events + 1, Calls("modelEvent"));
            Assert.Equal("今日剩余次数: 1", left.text);
            // The second watch brings gold to 150 and uses up the day, so the gray button replaces
            // the normal one. A third press pays nothing.
            shop.OnPressWatchAd();
            Assert.Equal(150, ObscuredPrefs.GetInt("Gold"));
            Assert.False(button.activeSelf);
            Assert.True(gray.activeSelf);
            shop.OnPressWatchAd();
            Assert.Equal(150, l.gc.gold);

            // The date key ends in the item's count. Dating it to yesterday in short-date form
            // resets the remaining uses to maxNum.
            PlayerPrefs.SetString("CoinShop_Use_Number_Date_75", DateTime.Now.AddDays(-1).ToShortDateString());
            Assert.Equal(2, shop.RemainUseNumber());
            shop.OnPressWatchAd();
            Assert.Equal("今日剩余次数: 1", left.text);
            // With maxNum at -1, the method still reports 1 after the one use made today.
            shop.maxNum = -1;
            Assert.Equal(1, shop.RemainUseNumber());
            NoExceptions();
        }

        // ---------- 9 archive ----------

        [Fact]
        public void ArchiveShowsBossesByLevelTypesInfoAndPagesByDrag()
        {
            // Level 3 decides which archive cards are unlocked.
            LevelScene l = Home(() => PlayerPrefs.SetInt("Level", 3));
            GameObject go = Panel("ArchivePanel");
            UIArchivePanel archive = go.AddComponent<UIArchivePanel>();
            RectTransform content = (RectTransform)Child(go, "Scroll/Content").transform;
            // Builds 16 cards on 4 pages of 4. Index i goes to page i / 4 + 1 and slot i % 4 + 1:
            // i = 5 gives PageArchive02/Boss02.
            for (int i = 0; i < 16; i++)
            {
                GameObject card = Child(content.gameObject, "PageArchive0" + (i / 4 + 1) + "/Boss0" + (i % 4 + 1));
                Child(card, "ObjHero/ImageBg/Text").AddComponent<Text>();
                Child(card, "ObjHero/ImageBg/ObjHeroBase");
                Child(card, "ObjHero/ButtonInfo").AddComponent<Button>();
                Child(card, "ObjLock");
            }
            GameObject info = Panel("InfoPanel");
            Child(info, "ImageMask").AddComponent<Animator>();
            Child(info, "Content").AddComponent<Animator>();
            Child(info, "Content/ImageTitle/TextTitle").AddComponent<Text>();
            Text desc = Child(info, "Content/TextDesc").AddComponent<Text>();
            Child(info, "Content/ImageDz/ObjHero");
            Set(archive, "objInfoPanel", info);
            Set(archive, "sizeX", 800);
            Set(archive, "contentScroll", content);
            // Four page dots, each with an "ImageSel" marker that shows the current page.
            Image[] dots = new Image[4];
            for (int i = 0; i < 4; i++)
            {
                dots[i] = Child(go, "Dot" + i).AddComponent<Image>();
                Child(dots[i].gameObject, "ImageSel");
            }
            Set(archive, "scrollDot", dots);
            go.SetActive(true);
            EngineHost.Step();

            Func<int, Transform> boss = i => content.Find("PageArchive0" + (i / 4 + 1) + "/Boss0" + (i % 4 + 1));
            // At level 3, card 1 shows its hero and card 2 its lock. Cards get their name and hero
            // model even when locked, as card 5 shows.
            Assert.True(boss(1).Find("ObjHero").gameObject.activeSelf);
            Assert.True(boss(2).Find("ObjLock").gameObject.activeSelf);
            Assert.False(boss(2).Find("ObjHero").gameObject.activeSelf);
            Assert.Equal("Boss5", boss(5).Find("ObjHero/ImageBg/Text").GetComponent<Text>().text);
            Assert.Equal(1, boss(5).Find("ObjHero/ImageBg/ObjHeroBase").childCount);
            Assert.True(dots[0].transform.Find("ImageSel").gameObject.activeSelf);

            // The info button opens the panel with the boss's name. The description is typed out
            // over time: after 0.25 s it is only partly shown, and by 0.55 s it is complete.
            boss(1).Find("ObjHero/ButtonInfo").GetComponent<Button>().onClick.Invoke();
            Assert.True(info.activeSelf);
            Assert.Equal("Boss1", info.transform.Find("Content/ImageTitle/TextTitle").GetComponent<Text>().text);
            EngineHost.Run(0.25f);
            Assert.StartsWith("Ab", desc.text);
            Assert.NotEqual("About Boss1", desc.text);
            EngineHost.Run(0.3f);
            Assert.Equal("About Boss1", desc.text);
            Assert.Equal("Boss1UI(Clone)", info.transform.Find("Content/ImageDz/ObjHero").GetChild(0).name);
            // Closing plays an animation, and the panel is only hidden after it has finished.
            archive.OnBtnClickCloseInfo();
            EngineHost.Run(0.6f);
            Assert.False(info.activeSelf);

            // A drag of a quarter page to the left moves on to the next page.
            EngineHost.SetMouse(new Vector3(500, 0, 0));
            archive.OnValueScrollChanged();
            // The content is moved by 200, a quarter of the 800-wide page, and the release at x =
            // 300 is a drag of 200 to the left. One step is enough to mark dot 1.
            content.anchoredPosition = new Vector2(-200, 0);
            EngineHost.SetMouse(new Vector3(300, 0, 0), false, false, true);
            EngineHost.Step();
            Assert.True(dots[1].transform.Find("ImageSel").gameObject.activeSelf);
            EngineHost.Run(0.8f);
            // After the snap, the content rests at page 1 × -800 = -800.
            Assert.Equal(-800, content.anchoredPosition.x, 1);
            NoExceptions();
        }

        // ---------- 10 other panels ----------

        [Fact]
        public void CompleteBlacklistSpinsAGiftFreeOnceThenThroughVideo()
        {
            // Level 21, with the first gift already taken, opens the complete-blacklist panel with
            // a random gift spin.
            LevelScene l = Home(() =>
            {
                PlayerPrefs.SetInt("Level", 21);
                PlayerPrefs.SetInt("IsFirstGetGift", 1);
            });
            EngineHost.Run(0.6f);
            GameObject panel = l.ui.completeBlackListPanel;
            Assert.True(panel.activeSelf);
            Assert.True(l.ui.isRandomGift);
            Assert.True(l.ui.animCompleteBlackList.GetCurrentAnimatorStateInfo(0).IsName("RandomGift"));
            // The panel hides the banner while it is open.
            Assert.Contains("BannerVisible(False)", AdsManager.Calls);
            UIEffect effect = panel.GetComponent<UIEffect>();
            // Closing is refused while the spin is still running.
            effect.SetDeactivePanel(panel);
            Assert.True(panel.activeSelf);

            // The spin's end event, then its last frame.
            effect.EndCompleteBlackListAnim();
            effect.EndAnimation();
            // When the spin ends it pays one of three gold amounts and plays the gold effect.
            EngineHost.Run(0.3f);
            Assert.False(l.ui.isRandomGift);
            Assert.Contains(l.ui.goldAddEffectGoldGift.text, new[] { "+100", "+200", "+300" });
            Assert.True(l.ui.effectGoldGoldGift.isPlaying);

            UICompleteBlackListPanel buttons = panel.GetComponent<UICompleteBlackListPanel>();
            // The first refresh is free: it stores IsFreeRefresh and starts the spin again.
            buttons.OnBtnClickRef();
            Assert.True(l.ui.isRandomGift);
            Assert.True(l.ui.animCompleteBlackList.enabled);
            Assert.Equal(1, PlayerPrefs.GetInt("IsFreeRefresh"));
            effect.EndCompleteBlackListAnim();
            EngineHost.Run(0.3f);

            // Later refreshes go through a video. The spin only starts after the scripted close
            // reaches OnVideoClose.
            buttons.scAdVideoButton = Child(panel, "Video").AddComponent<AdVideoButton>();
            Wire(buttons.scAdVideoButton, "onAdClose", buttons.OnVideoClose);
            NativeInteract.VideoAdResults = new System.Collections.Generic.List<string> { "videoClosed" };
            buttons.OnBtnClickRef();
            Assert.False(l.ui.isRandomGift);
            Assert.True(EngineHost.RunUntil(() => l.ui.isRandomGift));

            // The upgrade reward uses the same button and asks for exactly one video.
            buttons.scAdVideoUpgradeButton = buttons.scAdVideoButton;
            int videos = Calls("PlayVideoAd");
            buttons.OnBtnClickRewardUpgrade();
            Assert.Equal(videos + 1, Calls("PlayVideoAd"));
            Assert.Contains("BannerClick()", AdsManager.Calls);
            // Hiding the panel shows the banner again.
            panel.SetActive(false);
            Assert.Equal("BannerVisible(True)", AdsManager.Calls.Last());
            NoExceptions();
        }

        [Fact]
        public void EndPanelsShowScoresSendEventsAndHandleTheBanner()
        {
            // The stored best score of 40 is below this match's 50, so the win should replace it.
            LevelScene l = Home(() => PlayerPrefs.SetInt("BestScore", 40));
            l.ui.endWinGameModeCampainPanel.AddComponent<UIEndWinGameModeCampainPanel>();
            l.ui.endLoseGameModeCampainPanel.AddComponent<UIEndLoseGameModeCampainPanel>();
            l.ui.PressedModeCampainBtnMainPanel();
            // Score effects add up: 30 + 20 shows "50".
            l.ui.RunEffectScoreModeCampain(30);
            l.ui.RunEffectScoreModeCampain(20);
            Assert.Equal("50", l.ui.scoreTxtModeCampain.text);

            int events = Calls("modelEvent");
            // A win sends one modelEvent, opens a banner and saves the new best score of 50.
            l.ui.OnWinGameModeCampain();
            Assert.True(l.ui.isInEndGameScene());
            Assert.Equal(events + 1, Calls("modelEvent"));
            Assert.Equal("BannerOpen(null)", AdsManager.Calls.Last());
            Assert.Equal("50", l.ui.bestScoreTxtEndWin.text);
            Assert.Equal(50, PlayerPrefs.GetInt("BestScore"));
            // Going home closes the banner.
            l.ui.OnHome();
            Assert.False(l.ui.isInEndGameScene());
            Assert.Equal("BannerClose()", AdsManager.Calls.Last());

            // A new campaign starts the score again at 0, so the lose panel shows 30 next to the
            // saved best of 50.
            l.ui.PressedModeCampainBtnMainPanel();
            l.ui.RunEffectScoreModeCampain(30);
            l.ui.OnLoseGameModeCampain();
            Assert.True(l.ui.endLoseGameModeCampainPanel.activeSelf);
            Assert.Equal(events + 2, Calls("modelEvent"));
            Assert.Equal("30", l.ui.scoreTxtEndLose.text);
            Assert.Equal("50", l.ui.bestScoreTxtEndLose.text);
            NoExceptions();
        }

        [Fact]
        public void VideoRewardTipsAndBannerRules()
        {
            LevelScene l = Home();
            UIVideoRewardPanel video = Fill(l.ui.watchAdsBonusPanel.AddComponent<UIVideoRewardPanel>());
            video.uiGoTxtTips.AddComponent<Text>();
            // The text placed at uiGoTop's "2/2/Image/Text" is what the tip for box 2 names.
            Child(video.uiGoTop, "2/2/Image/Text").AddComponent<Text>().text = "白银";
            // One watched bonus so far. Opening the panel hides the banner.
            l.gc.countWatchAdsBonus = 1;
            l.ui.ShowWatchAdsBonusPanel();
            Assert.Equal("BannerVisible(False)", AdsManager.Calls.Last());
            // Box 1 shows no tip. Box 2's tip includes the name read from the text above, and box
            // 3's tip names no box.
            video.UpdateTips(1);
            Assert.False(video.uiGoTxtTips.activeSelf);
            video.UpdateTips(2);
            Assert.True(video.uiGoTxtTips.activeSelf);
            Assert.Equal("请先领取白银宝箱", video.uiGoTxtTips.GetComponent<Text>().text);
            video.UpdateTips(3);
            Assert.Equal("请先领取宝箱", video.uiGoTxtTips.GetComponent<Text>().text);

            // The banner comes back on closing only at level 2 in the end panels.
            l.gc.level = 2;
            l.ui.watchAdsBonusPanel.SetActive(false);
            Assert.Equal("BannerVisible(False)", AdsManager.Calls.Last());
            l.ui.endWinGameModeCampainPanel.SetActive(true);
            l.ui.watchAdsBonusPanel.SetActive(true);
            l.ui.watchAdsBonusPanel.SetActive(false);
            Assert.Equal("BannerVisible(True)", AdsManager.Calls.Last());

            // The daily bonus panel shows the banner again on closing, except at level 2.
            l.daily.dailyBonusPanel.AddComponent<UIDailyBonus>();
            l.daily.dailyBonusPanel.SetActive(true);
            l.daily.dailyBonusPanel.SetActive(false);
            Assert.Equal("BannerVisible(False)", AdsManager.Calls.Last());
            l.gc.level = 3;
            l.daily.dailyBonusPanel.SetActive(true);
            l.daily.dailyBonusPanel.SetActive(false);
            Assert.Equal("BannerVisible(True)", AdsManager.Calls.Last());
            NoExceptions();
        }

        // ---------- 11 social ----------

        [Fact]
        public void SocialPagesRateAndShareAScreenshot()
        {
            // Only Boot is needed: the share component works without a built level.
            Boot();
            FaceBook fb = new GameObject("FaceBook").AddComponent<FaceBook>();
            fb.OpenFacebookPage();
            fb.OpenInstaPage();
            fb.RateGame();
            // Three URLs are opened in call order, so index 2 is the rating page.
            Assert.Equal(3, EngineHost.OpenedUrls.Count);
            Assert.Contains("play.google.com", EngineHost.OpenedUrls[2]);

            // The share takes a screenshot over a frame, so nothing is shared until one step has
            // run.
            fb.ShareGame();
            Assert.Empty(NativeShare.Shared);
            EngineHost.Step();
            string file = System.IO.Path.Combine(Application.temporaryCachePath, "shared img.png");
            Assert.True(System.IO.File.Exists(file));
            // The share carries the screenshot file, the rating URL as its subject and the game
            // name text.
            Assert.Equal("file=" + file + " subject=" + EngineHost.OpenedUrls[2] + " text=Game_Name_Here", Assert.Single(NativeShare.Shared));
            NoExceptions();
        }

        // ---------- 12 cross-promotion ----------

        [Fact]
        public void CrossPromotionShowsWhatTheControllerHolds()
        {
            Boot();
            // The component reads its settings from this shared controller instance, which the
            // test then changes.
            var promo = LormeTix.CrossPromotion.CrossPromotionController.instance;
            GameObject go = Panel("CrossPromotion");
            CrossPromotionManager cross = Fill(go.AddComponent<CrossPromotionManager>());
            GameObject videoBox = Panel("VideoBox");
            cross.videoPlayer = Child(videoBox, "Video").AddComponent<UnityEngine.Video.VideoPlayer>();
            Child(cross.videoPlayer.gameObject, "Quad");
            cross.meshVideo = cross.videoPlayer.gameObject.AddComponent<MeshRenderer>();
            go.SetActive(true);
            EngineHost.Step();
            // With nothing set on the controller, the video box stays hidden.
            Assert.False(videoBox.activeSelf);

            promo.EnableCrossPromotion = true;
            promo.EnableVideoOnStart = 1;
            // Cross promotion being enabled is not enough: without a video URL the box stays
            // hidden.
            cross.ShowVideo111();
            Assert.False(videoBox.activeSelf);
            promo.VideoURL = "http://127.0.0.1/promo.mp4";
            // With a URL the box shows and the video plays that URL. The quad under the player is
            // scaled to 720 × 720.
            cross.ShowVideo111();
            Assert.True(videoBox.activeSelf && cross.videoPlayer.isPlaying);
            Assert.Equal(promo.VideoURL, cross.videoPlayer.url);
            Assert.Equal(new Vector3(720, 720, 1), cross.videoPlayer.transform.GetChild(0).localScale);

            // No app icon hides the icon's parent. With a texture, the sprite is built from that
            // texture.
            cross.ShowIcon(cross.sprIconMainPanel);
            Assert.False(cross.sprIconMainPanel.transform.parent.gameObject.activeSelf);
            promo.appIcon = new Texture2D(64, 32);
            cross.ShowIcon(cross.sprIconMainPanel);
            Assert.True(cross.sprIconMainPanel.transform.parent.gameObject.activeSelf);
            Assert.Same(promo.appIcon, cross.sprIconMainPanel.sprite.texture);

            // Without a quick link the click opens nothing. With one, it opens exactly that link
            // once.
            cross.clickCrossPromotionGame();
            Assert.Empty(EngineHost.OpenedUrls);
            promo.QuickLink = "http://127.0.0.1/game";
            cross.clickCrossPromotionGame();
            Assert.Equal(promo.QuickLink, Assert.Single(EngineHost.OpenedUrls));
            NoExceptions();
        }

        // ---------- 13 effects ----------

        [Fact]
        public void EffectsTweenBlinkRecycleMoveAndPlay()
        {
            LevelScene l = Home();
            // Scale tween prefab with a rise time of 0.5 s. A spawned copy starts at scale zero.
            GameObject floating = Prefab("Floating", go => go.AddComponent<TweenUI>().isScale = true);
            floating.GetComponent<TweenUI>().timeTweenY = 0.5f;
            TweenUI text = floating.Spawn(null, new Vector3(0, 1, 0)).GetComponent<TweenUI>();
            Assert.Equal(Vector3.zero, text.transform.localScale);
            // After 0.6 s the text has grown to full scale and risen from y = 1 to 1.5. About 0.5
            // s later it is deactivated.
            text.OnStart(1f);
            EngineHost.Run(0.6f);
            Assert.Equal(Vector3.one, text.transform.localScale);
            Assert.Equal(1.5f, text.transform.position.y, 2);
            EngineHost.Run(0.5f);
            Assert.False(text.gameObject.activeSelf);

            TweenUI spin = new GameObject("Spin", typeof(Image)).AddComponent<TweenUI>();
            // The colour tween fades the alpha below 0.5 within 0.1 s and is back to white by 1.4
            // s.
            spin.OnStartTweenColor();
            EngineHost.Run(0.1f);
            Assert.True(spin.GetComponent<Image>().color.a < 0.5f);
            EngineHost.Run(1.3f);
            Assert.Equal(Color.white, spin.GetComponent<Image>().color);

            BowUIAnim bow = new GameObject("BowUI", typeof(Animator)).AddComponent<BowUIAnim>();
            bow.timeMove = 0.5f;
            bow.timeFire = 0.3f;
            // The bow moves for 0.5 s, then sets IsFire, and clears it after the 0.3 s fire time.
            bow.OnStartMove();
            EngineHost.Run(0.55f);
            Assert.True(bow.anim.GetBool("IsFire"));
            EngineHost.Run(0.35f);
            Assert.False(bow.anim.GetBool("IsFire"));

            // A cloud past the left edge comes back on the right.
            GameObject cloud = new GameObject("Cloud");
            // Placed 4.5 units past the left edge. One step moves it past the wrap point, and it
            // reappears at width + 5.5.
            cloud.transform.position = new Vector3(-l.gc.width - 4.5f, 3, 0);
            new GameObject("Clouds").AddComponent<CloudController>().clouds = new[] { new Cloud { cloud = cloud.transform, speed = 60 } };
            // A head at (1, 2) turned 90° about z. The crown follows it and ends up at (0.52,
            // 3.5).
            GameObject head = new GameObject("Head");
            head.transform.position = new Vector3(1, 2, 0);
            head.transform.rotation = Quaternion.Euler(0, 0, 90);
            GameObject crown = new GameObject("Crown");
            crown.AddComponent<CrownController>().target = head.transform;
            EngineHost.Step();
            Assert.Equal(l.gc.width + 5.5f, cloud.transform.position.x, 2);
            Assert.Equal(new Vector3(0.52f, 3.5f, 0), crown.transform.position);

            GameObject fire = Panel("FireWork");
            fire.AddComponent<AudioSource>();
            FireWorkController fireWork = fire.AddComponent<FireWorkController>();
            fireWork.fireWork1 = Child(fire, "Particles");
            fireWork.fireWork1.AddComponent<ParticleSystem>();
            // Play on first run with a 1 s spawn limit: running for 1.1 s gives exactly two Play
            // lines in the cleared log.
            Set(fireWork, "isPlayOnFirst", true);
            Set(fireWork, "maxTimeSpawn", 1f);
            EngineHost.ClearLog();
            fire.SetActive(true);
            EngineHost.Run(1.1f);
            Assert.Equal(2, EngineHost.Log.Count(line => line == "ParticleSystem Particles: Play"));

            EventAnimation events = Fill(new GameObject("Events").AddComponent<EventAnimation>());
            // Teleport plays its particle effect. OpenGift sets the open animation and then queues
            // the looping idle on track 0.
            events.PlayTeleport();
            Assert.True(events.teleport.isPlaying);
            events.OpenGift();
            Assert.Equal(new[] { "SetAnimation(0, in-time_open, false)", "AddAnimation(0, open_idle, true, 0)" }, events.skeleton.AnimationState.Calls);
            NoExceptions();
        }
    }
}
