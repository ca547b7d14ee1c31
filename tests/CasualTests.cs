/*
 * End-to-end tests drive the casual-game layer through a simulated engine host and a fake server.
 * Each test calls Boot, usually Login, and then acts by clicking buttons, pressing video buttons,
 * sending facade notifications or calling static entry points. It advances time with
 * EngineHost.Step, Run or RunUntil, then asserts on views, PlayerPrefs, the server's request log
 * and the native call log. Every RunUntil result is asserted, so a wait that never comes true
 * fails the test at that line. Private helpers open the sign-in view, the prize wheel, a video
 * button or an H5 switch in a chosen state and wait until its first data is shown. Dispose stops
 * the host after each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Casual;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.CasualHelpers;
using Example;
using static Example.LoadingScene;
using Object = UnityEngine.Object;

namespace Tests
{
    public class CasualTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test and disposes it afterwards, so Stop runs once
        /// after each test, including one that fails.
        /// </summary>
        public void Dispose()
        {
            CasualHelpers.Stop();
        }

        // ---------- 1. start-up login ----------

        [Fact]
        public void StartUpLogsInTellsNativeAndLoadsTheLevelThenRestoresTheProfile()
        {
            Boot(false);
            bool level = false;
            // The level scene is registered before Build, so the flag shows when start-up hands
            // over to the level.
            EngineHost.RegisterScene("level", () => level = true);
            Example.LoadingScene.Build(Server.BaseUrl);

            Assert.True(EngineHost.RunUntil(() => level, 15));
            int uid = User().UserId;
            // The native side must receive the same user id as the saved user, and the user info
            // JSON must carry it as a string.
            Assert.Equal(uid, NativeInteract.UserId);
            Assert.Contains("\"uid\":\"" + uid + "\"", NativeInteract.UserInfo);
            // Only modelEvent calls are compared, so other native calls may come in between. These
            // three must arrive in this order: a page view, the login success, then a second page
            // view.
            Assert.Equal(new[] { "modelEvent(PV, 81awh64fa1, 81awh64fa1)", "modelEvent(LOGIN, login, loginSucc)", "modelEvent(PV, kky6om90l6, kky6om90l6)" },
                NativeInteract.Calls.Where(c => c.StartsWith("modelEvent")));
            Assert.Equal(3, PlayerPrefs.GetInt("Language"));
            // After the level loads, the loading manager has been destroyed but the Request object
            // is still present.
            Assert.Null(Object.FindObjectOfType<LoadingManager>());
            Assert.NotNull(Object.FindObjectOfType<Request>());
            // The reminders request is sent after the level is already up, so the test waits for
            // it separately.
            Assert.True(EngineHost.RunUntil(() => Server.Requests.Contains("psnotice/v2/reminders")));
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "GameLocalizeData.fun")));

            // The next start reads the saved profile before any request, and keeps the prefs.
            string token = LoginDataManager.GetInstance().accessToken;
            // The pref is set before Restart to check that the next start does not wipe it. The id
            // and token are read right after Build with no step, which shows the saved profile is
            // loaded synchronously.
            PlayerPrefs.SetInt("Level", 5);
            Restart();
            Example.LoadingScene.Build(Server.BaseUrl);
            Assert.Equal(uid, LoginDataManager.GetInstance().userId);
            Assert.Equal(token, LoginDataManager.GetInstance().accessToken);
            EngineHost.Step();
            Assert.Equal(5, PlayerPrefs.GetInt("Level"));
        }

        [Fact]
        public void EntryButtonsShowTheirRedDotsWhenTheSwitchListAnswersBeforeLogin()
        {
            Boot(false);
            ActSignBtn sign = null;
            ActTurnBtn turn = null;
            EngineHost.RegisterScene("level", () => { sign = EntryBtn<ActSignBtn>(); turn = EntryBtn<ActTurnBtn>(); });
            // The guest login is refused once, so login stops at a notice while the rest of
            // start-up keeps running.
            Server.FailNext("uc/v2/login/guest", 500);
            Example.LoadingScene.Build(Server.BaseUrl);

            CommonNotice notice = null;
            // The wait needs both the notice and a "ReqActivityRed:" log line, which proves the
            // red-dot query ran before login could finish.
            Assert.True(EngineHost.RunUntil(() => (notice = Object.FindObjectOfType<CommonNotice>()) != null && EngineHost.Log.Any(l => l.StartsWith("ReqActivityRed:"))));
            Click(notice, "ButtonOk");
            // `sign &&` uses Unity's object truth test: it is false until the level callback has
            // created the buttons after the retried login.
            Assert.True(EngineHost.RunUntil(() => sign && sign.transform.Find("RedIcon").gameObject.activeSelf && turn.transform.Find("RedIcon").gameObject.activeSelf));
        }

        [Fact]
        public void LoginNoticeRetriesAfterNoAnswerAndAfterAnErrorCode()
        {
            Boot();
            // Pointing the release URL at an unreachable port makes the first login get no answer
            // at all.
            Request.GetObj().RELEASE_URL = "http://127.0.0.1:9/";
            LoadingScene.Casual(Server.BaseUrl, Asset("psnotice"));
            CasualLogin.StartLogin(() => LoginDone++);

            CommonNotice notice = null;
            Assert.True(EngineHost.RunUntil(() => (notice = Object.FindObjectOfType<CommonNotice>()) != null));
            Assert.Equal("网络异常，登录失败，请检查网络重试", notice.content.text);
            // The no-answer notice has no close button, so confirming is the only way out.
            Assert.False(notice.closeButton.activeSelf);

            // The URL is restored before the click so the retry reaches the server. The server
            // refuses it once with 500, and the notice shows that code appended to "failed".
            Request.GetObj().RELEASE_URL = Server.BaseUrl;
            Server.FailNext("uc/v2/login/guest", 500);
            Click(notice, "ButtonOk");
            Assert.True(EngineHost.RunUntil(() => (notice = Object.FindObjectOfType<CommonNotice>()) != null && notice.content.text == "failed500"));
            Click(notice, "ButtonOk");
            // The second confirm retries again; the login now succeeds and the StartLogin callback
            // runs exactly once.
            Assert.True(EngineHost.RunUntil(() => LoginDone == 1));
            Assert.Null(Object.FindObjectOfType<CommonNotice>());
        }

        // ---------- 2. token refresh ----------

        [Fact]
        public void ExpiredTokenIsRefreshedAndTheGameLoginSentAgain()
        {
            Boot();
            Login();
            string old = LoginDataManager.GetInstance().accessToken;
            LoadingScene.Casual(Server.BaseUrl, Asset("psnotice")).transform.parent.name = "LaunchView";
            // Recording the request count after expiring the tokens lets Skip(from) read only the
            // requests this login makes.
            Server.ExpireAllTokens();
            int from = Server.Requests.Count;

            GameLogin.ReqGameLogin();
            Assert.True(EngineHost.RunUntil(() => LoginDone == 2));
            // The expired game login triggers a token refresh, and the game login is then sent
            // once more with the new token.
            Assert.Equal(new[] { "pszbt/v1/login", "uc/v1/token", "pszbt/v1/login" }, Server.Requests.Skip(from));
            Assert.NotEqual(old, LoginDataManager.GetInstance().accessToken);

            // A game login refused with another code opens a login notice whose confirm retries.
            Server.FailNext("pszbt/v1/login", 20000);
            GameLogin.ReqGameLogin();
            CommonNotice notice = null;
            Assert.True(EngineHost.RunUntil(() => (notice = Object.FindObjectOfType<CommonNotice>()) != null));
            // The refusal code appears in the notice text as "failed20000"; confirming retries and
            // the counter reaches 3.
            Assert.Equal("failed20000", notice.content.text);
            Click(notice, "ButtonOk");
            Assert.True(EngineHost.RunUntil(() => LoginDone == 3));
        }

        [Fact]
        public void RefusedRefreshShowsTheReloginNoticeAndStops()
        {
            Boot();
            Login();
            Server.ExpireAllTokens();
            // The refresh itself is refused with code 80004, which leads to the relogin notice
            // instead of a retry.
            Server.FailNext("uc/v1/token", 80004);
            int from = Server.Requests.Count;

            UserCenterLogin.ReqUserCenter();
            CommonNotice notice = null;
            Assert.True(EngineHost.RunUntil(() => (notice = Object.FindObjectOfType<CommonNotice>()) != null));
            Assert.Equal("登录信息已失效，请重新登录", notice.content.text);
            // Running another half second shows nothing more is sent. The counter stays at the 1
            // left by Login, so the refused refresh completes no login.
            EngineHost.Run(0.5f);
            Assert.Equal(new[] { "psaccount/v1/login", "uc/v1/token" }, Server.Requests.Skip(from));
            Assert.Equal(1, LoginDone);
        }

        // ---------- 3. activity entry ----------

        [Fact]
        public void ActivityEntryShowsButtonsByKeyWithIconsRedDotsAndWobble()
        {
            Boot();
            Login();
            // The server reports only the sign module, so only the sign button's inner Btn should
            // show.
            Server.Modules = new List<string> { "sign" };
            ActSignBtn sign = EntryBtn<ActSignBtn>();
            ActTurnBtn turn = EntryBtn<ActTurnBtn>();
            // Enabling ActivityEntry starts the switch query that fills both buttons.
            Object.FindObjectOfType<ActivityEntry>().enabled = true;

            Transform signBtn = sign.transform.Find("Btn");
            // The wait covers both the red dot and the icon sprite, which arrives later than the
            // switch list.
            Assert.True(EngineHost.RunUntil(() => sign.transform.Find("RedIcon").gameObject.activeSelf && signBtn.GetComponent<Image>().sprite != null));
            Assert.False(turn.transform.Find("Btn").gameObject.activeSelf);
            // A 64-pixel-wide texture shows the icon came from the download, not a built-in
            // sprite.
            Assert.Equal(64, signBtn.GetComponent<Image>().sprite.texture.width);
            EngineHost.Run(0.1f);
            // After 0.1 s the button has rotated away from zero, which is the wobble.
            Assert.NotEqual(0f, signBtn.localEulerAngles.z);

            // Both modules now: the turntable button shows, red and dancing while spins are free.
            Server.Modules.Add("turntable");
            // Resending the switch command re-queries the list, which now includes the turntable.
            AppFacade.Instance.SendNotification(EventsEnum.REQ_ACTIVITYENTRYSWITCH_CMD);
            Assert.True(EngineHost.RunUntil(() => turn.transform.Find("RedIcon").gameObject.activeSelf));
            Assert.True(turn.transform.Find("Btn").gameObject.activeSelf);

            // A destroyed button takes its mediator away; a new one shows the cached state at once.
            int requests = Server.Requests.Count;
            Object.Destroy(turn.gameObject);
            EngineHost.Step();
            // A null from RemoveMediator shows the destroyed button's mediator was already
            // removed.
            Assert.Null(AppFacade.Instance.RemoveMediator(ActTurnBtnMediator.NAME));
            ActTurnBtn later = EntryBtn<ActTurnBtn>();
            EngineHost.Step();
            // One step is enough for the new button to show the cached visibility and red dot, and
            // the config request is not sent again.
            Assert.True(later.transform.Find("Btn").gameObject.activeSelf);
            Assert.True(later.transform.Find("RedIcon").gameObject.activeSelf);
            Assert.DoesNotContain(Server.Requests.Skip(requests), r => r == "hall/v1/config/get");
        }

        // ---------- 4. seven-day sign-in ----------

        [Fact]
        public void SevenDaySignInClaimsTodayShowsTheRewardAndRefreshesTheGrid()
        {
            // Today is day 3 here, so day 1 is a missed day that can be made up.
            SevenSign view = OpenSevenSign(3);
            Assert.Equal("第三天", Cell(view, 3, "Text_Day").GetComponent<Text>().text);
            // Cell 6 is in the lower row; the chip text reads the day's fragment count from the
            // server data.
            Assert.Equal("碎片x2", Cell(view, 6, "Text_Chip").GetComponent<Text>().text);
            // The make-up marker shows on the missed day 1 and not on today.
            Assert.True(Cell(view, 1, "Image_BuSign").activeSelf);
            Assert.False(Cell(view, 3, "Image_BuSign").activeSelf);
            Assert.Equal("签到领取", Find<Text>(view.btnGet.transform, "Text").text);
            Assert.Equal("Golden Bow", view.txtCurrentAward.text);
            Assert.Equal("0/10", view.txtCurrentProgress.text);

            // Pressing the video button claims today. The popup is found as soon as it exists, so
            // the wait also needs its amount text to be filled in.
            Press(view.btnGet.GetComponent<AdVideoButton>());
            SevenSignGetAward award = null;
            Assert.True(EngineHost.RunUntil(() => (award = Object.FindObjectOfType<SevenSignGetAward>()) != null && award.TextAwardNum.text != ""));
            Assert.Equal("恭喜获得", award.TextTitle.text);
            Assert.Equal("Golden Bow", award.TextCurrentAward.text);
            Assert.Equal("碎片x1", award.TextAwardNum.text);
            // Progress goes from 0/10 to 1/10, and the fill is 1/10 = 0.1, checked to three
            // decimals.
            Assert.Equal("1/10", award.txtCurrentProgress.text);
            Assert.Equal(0.1f, award.picCurentProgress.fillAmount, 3);
            Assert.True(award.BtnGetAward.activeSelf);
            // Signed is zero-based, so index 2 is day 3.
            Assert.True(User().Signed[2]);

            // Once today is signed, the grid marks day 3 and the button changes to the make-up
            // label.
            Assert.True(EngineHost.RunUntil(() => Cell(view, 3, "Text_HadSign").activeSelf));
            Assert.Equal("补签", Find<Text>(view.btnGet.transform, "Text").text);
            // The pulse moved to the make-up day; a refresh's stop leaves it at full size.
            Transform makeUp = view.center.transform.Find("up/Panel_Item1");
            // The pulse now runs on Panel_Item1, day 1. A scale below 0.95 proves it is animating
            // before it is stopped.
            Assert.True(EngineHost.RunUntil(() => makeUp.localScale.x < 0.95f));
            view.stopScaleAnimation();
            EngineHost.Run(0.2f);
            // Stopping must leave the scale exactly at one and not frozen partway.
            Assert.Equal(Vector3.one, makeUp.localScale);
            Click(award, "Button_Close");
            EngineHost.Step();
            Assert.Null(Object.FindObjectOfType<SevenSignGetAward>());

            Click(view, "top/Button_Close");
            EngineHost.Step();
            Assert.Null(GameObject.Find("SevenSignView(Clone)"));
        }

        [Fact]
        public void SevenDaySignInClaimsTheMakeUpDayOnlyWhenTodayIsSigned()
        {
            // Today is day 2. Marking index 1 as signed and resending the command refreshes the
            // view, so the button offers the make-up for day 1.
            SevenSign view = OpenSevenSign(2);
            User().Signed[1] = true;
            AppFacade.Instance.SendNotification(EventsEnum.REQ_SEVENSIGN_COMMAND);
            Assert.True(EngineHost.RunUntil(() => Find<Text>(view.btnGet.transform, "Text").text == "补签"));

            Press(view.btnGet.GetComponent<AdVideoButton>());
            Assert.True(EngineHost.RunUntil(() => Object.FindObjectOfType<SevenSignGetAward>() != null));
            // The make-up claim marks day 1, index 0.
            Assert.True(User().Signed[0]);
            Assert.True(EngineHost.RunUntil(() => view.txtHaveGet.activeSelf));
            // With every day up to today signed, the claimed marker replaces the button.
            Assert.False(view.btnGet.activeSelf);

            // A reply with no received item still updates the days.
            ((SevenSignProxy)AppFacade.Instance.RetrieveProxy(SevenSignProxy.NAME)).InitData(
                "{\"errCode\":0,\"data\":{\"received\":[],\"info\":[" + string.Join(",", Enumerable.Repeat("{\"status\":1,\"count\":4}", 7)) + "]}}");
            Assert.Equal("碎片x4", Cell(view, 7, "Text_Chip").GetComponent<Text>().text);
            Assert.True(view.btnGet.activeSelf);
        }

        /// <summary>
        /// Sets SignDay before the entry button is made, opens the view through the entry's Btn,
        /// and waits for the day 7 label, the last cell filled.
        /// </summary>
        static SevenSign OpenSevenSign(int today)
        {
            Boot();
            Login();
            SevenSignPrefabs();
            Server.SignDay = today;
            ActSignBtn entry = EntryBtn<ActSignBtn>();
            EngineHost.Step();
            Click(entry, "Btn");
            SevenSign view = Object.FindObjectOfType<SevenSign>();
            Assert.True(EngineHost.RunUntil(() => Cell(view, 7, "Text_Day").GetComponent<Text>().text == "第七天"));
            return view;
        }

        /// <summary>
        /// Days 1 to 4 sit under "up" and days 5 to 7 under "down"; for example, day 6 with
        /// Text_Chip becomes "down/Panel_Item6/Image/Text_Chip". Any other day gives a path Find
        /// cannot resolve, and reading .gameObject on the null result throws.
        /// </summary>
        static GameObject Cell(SevenSign view, int day, string part)
        {
            return view.center.transform.Find((day <= 4 ? "up" : "down") + "/Panel_Item" + day + "/Image/" + part).gameObject;
        }

        // ---------- 5. prize wheel ----------

        [Fact]
        public void PrizeWheelSpinsToTheServerSlotAndDoublesTheRewardAfterAVideo()
        {
            // OpenWheel starts with 3 free spins. The pop counter reads 1 while the wheel is open.
            TurntableMainView main = OpenWheel();
            Assert.Equal("The prize wheel is open", Find<Text>(main, Wheel + "GoBroadcast/Text").text);
            Assert.Equal("Red Cape x3", Find<Text>(main, Wheel + "TurntableRoot/TurntableReward/Reward04/TextName").text);
            Assert.Equal(1, PopCount.CreateInstance().GetCount());
            // NextSlot picks the slot the server's spin result points to.
            Server.NextSlot = 4;

            Click(main, Wheel + "TurntableRoot/ButtonStart");
            // The mask is already active right after the click, before any step, so it covers the
            // spin from its start.
            Assert.True(main.transform.Find("ImageMask").gameObject.activeSelf);
            TurntableRewardView reward = null;
            Assert.True(EngineHost.RunUntil(() => (reward = Object.FindObjectOfType<TurntableRewardView>()) != null));
            Transform wheel = main.transform.Find(Wheel + "TurntableRoot/TurntableReward");
            // When the reward popup appears, the wheel has come to rest at 180 degrees for slot 4,
            // checked to one decimal place.
            Assert.Equal(180f, wheel.localEulerAngles.z, 1);
            EngineHost.Step();
            Assert.Equal("恭喜获得", reward.TextTitle.text);
            Assert.Equal("Red Cape", reward.TextCurrentAward.text);
            Assert.Equal("碎片x3", reward.TextAwardNum.text);
            Assert.Equal("3/20", reward.txtCurrentProgress.text);
            // The spin used one free chance, so the count drops from 3 to 2.
            Assert.Equal("剩余免费次数：2", Find<Text>(main, Wheel + "TurntableRoot/ImageBg/ImageCount/TextCount").text);

            Press(reward.BtnPlay.GetComponent<AdVideoButton>());
            // Watching the video doubles the award: x3 becomes x6 and the progress goes from 3/20
            // to 6/20.
            Assert.True(EngineHost.RunUntil(() => reward.TextTitle.text == "奖励已翻倍"));
            Assert.Equal("碎片x6", reward.TextAwardNum.text);
            Assert.Equal("6/20", reward.txtCurrentProgress.text);
            Assert.True(reward.BtnGetAward.activeSelf);
            Click(reward, "ButtonGet");
            EngineHost.Step();
            Assert.Null(Object.FindObjectOfType<TurntableRewardView>());

            Click(main, "PanelTitle/ButtonClose");
            EngineHost.Step();
            // Closing the main view takes the pop counter back to 0.
            Assert.Equal(0, PopCount.CreateInstance().GetCount());
        }

        [Fact]
        public void PrizeWheelOffersAVideoSpinThenRunsOutAndGuardsTheChests()
        {
            // With no free spins and one ad spin, the start button opens the video offer, and its
            // tips text shows the remaining ad count.
            TurntableMainView main = OpenWheel(free: 0, ad: 1);
            Click(main, Wheel + "TurntableRoot/ButtonStart");
            TurntableVideoView video = Object.FindObjectOfType<TurntableVideoView>();
            EngineHost.Step();
            Assert.Contains(">1<", Find<Text>(video, "Root/TextTips2").text);

            Press(Find<AdVideoButton>(video, "Root/ButtonVideo"));
            TurntableRewardView reward = null;
            Assert.True(EngineHost.RunUntil(() => (reward = Object.FindObjectOfType<TurntableRewardView>()) != null));
            // The watched video spent the only ad chance.
            Assert.Equal(0, User().AdChances);
            Click(reward, "Button_Close");
            Image start = Find<Image>(main, Wheel + "TurntableRoot/ButtonStart");
            // The start button turns gray once no spins are left, and a further click only shows
            // the out-of-spins toast.
            Assert.True(EngineHost.RunUntil(() => start.color == Color.gray));
            Click(main, Wheel + "TurntableRoot/ButtonStart");
            Assert.Contains("次数已用完、明日再来吧！", Toasts());

            // Chest state 0 is locked, and clicking only shows the toast about needing 5 spins.
            Click(main, Box + "ImageBox01");
            Assert.Contains("累计抽奖次数达到5次即可开启宝箱", Toasts());
            User().Chests[0] = 1;
            // After setting state 1 and resending the info command, the closed lid starts to
            // shake, showing the chest can be opened.
            AppFacade.Instance.SendNotification("CMD_SEND_INFO");
            Transform lid = main.transform.Find(Box + "ImageBox01/ImageBoxClose");
            Assert.True(EngineHost.RunUntil(() => lid.localEulerAngles.z != 0f));
            Click(main, Box + "ImageBox01");
            Assert.True(EngineHost.RunUntil(() => main.transform.Find(Box + "ImageBox01/ImageBoxOpen").gameObject.activeSelf));
            // Opening the chest moves it to state 2 and shows a reward popup. A later click then
            // shows only the already-claimed toast.
            Assert.Equal(2, User().Chests[0]);
            Assert.NotNull(Object.FindObjectOfType<TurntableRewardView>());
            Click(main, Box + "ImageBox01");
            Assert.Contains("您已成功领取宝箱奖励，不能重复领取哟", Toasts());
        }

        [Fact]
        public void PrizeWheelShowsTheNextLampLineEverySixSecondsAndOpensItsRules()
        {
            // Each lamp line stays 6 s. At 9 s the broadcast bar is hidden, and at 12 s the list
            // has wrapped back to "A".
            TurntableMainView main = OpenWheel(lamps: new[] { "A", "B" });
            Text line = Find<Text>(main, Wheel + "GoBroadcast/Text");
            Assert.Equal("A", line.text);
            EngineHost.Run(6f);
            Assert.Equal("B", line.text);
            Assert.True(line.transform.parent.gameObject.activeSelf);
            EngineHost.Run(3f);
            Assert.False(line.transform.parent.gameObject.activeSelf);
            EngineHost.Run(3f);
            Assert.Equal("A", line.text);

            Click(main, Wheel + "ButtonDesc");
            TurntableDescView rules = Object.FindObjectOfType<TurntableDescView>();
            EngineHost.Step();
            Click(rules, "Root/ButtonClose");
            // The rules view is still there 0.3 s after close and gone by 0.6 s, so closing plays
            // out over that span.
            EngineHost.Run(0.3f);
            Assert.NotNull(Object.FindObjectOfType<TurntableDescView>());
            EngineHost.Run(0.3f);
            Assert.Null(Object.FindObjectOfType<TurntableDescView>());
        }

        /// <summary>
        /// lamps null keeps the server's own lamp list. The wait needs the count text to match the
        /// chosen free spins and the broadcast line to be filled.
        /// </summary>
        static TurntableMainView OpenWheel(int free = 3, int ad = 3, string[] lamps = null)
        {
            Boot();
            Login();
            TurntablePrefabs();
            User().FreeChances = free;
            User().AdChances = ad;
            if (lamps != null) Server.Lamps = lamps.ToList();
            PopBridge.OpenTurntableMainView();
            TurntableMainView main = Object.FindObjectOfType<TurntableMainView>();
            Text count = Find<Text>(main, Wheel + "TurntableRoot/ImageBg/ImageCount/TextCount");
            Text line = Find<Text>(main, Wheel + "GoBroadcast/Text");
            Assert.True(EngineHost.RunUntil(() => count.text == "剩余免费次数：" + free && line.text != ""));
            return main;
        }

        // ---------- 6. rewarded-video button ----------

        [Fact]
        public void VideoButtonPlaysANativeAdRaisesItsEventsAndReportsTheWatch()
        {
            Boot();
            Login();
            List<string> events;
            AdVideoButton button = VideoButton(out events);

            // The second press comes while the first ad is still open, and it makes no second
            // native call.
            Press(button);
            Press(button);
            // Single also asserts that exactly one PlayVideoAd call was made.
            Assert.Contains("\"spotId\":\"0\"", NativeInteract.Calls.Single(c => c.StartsWith("PlayVideoAd(")));
            Assert.True(EngineHost.RunUntil(() => events.Count == 2));
            // A completed ad raises reward before close.
            Assert.Equal(new[] { "reward", "close" }, events);
            // The watch is then reported to the server and recorded for the user.
            Assert.True(EngineHost.RunUntil(() => User().AdWatches.Contains("214")));

            // The native side answers the next play with a failure, which raises the fail event
            // and a load-failed toast.
            NativeInteract.VideoAdResults = new List<string> { "playFail" };
            Press(button);
            Assert.True(EngineHost.RunUntil(() => events.Count == 3));
            Assert.Equal("fail", events[2]);
            Assert.Contains("视频加载失败！", Toasts());

            // With no answer the button stays blocked for 0.5 s.
            EngineHost.Run(0.5f);
            NativeInteract.VideoAdResults = new List<string>();
            // No answer comes now. Presses at 0 s and 0.6 s get through, and the one at 0.3 s is
            // blocked. That adds 2 to the earlier 2 plays, for a total of 4.
            Press(button);
            EngineHost.Run(0.3f);
            Press(button);
            EngineHost.Run(0.3f);
            Press(button);
            Assert.Equal(4, NativeInteract.Calls.Count(c => c.StartsWith("PlayVideoAd")));
        }

        [Fact]
        public void VideoButtonRewardsAtOnceInReviewOrWithTheSkipFlag()
        {
            Boot();
            Native("project", "other");
            List<string> events;
            AdVideoButton button = VideoButton(out events);
            // The skip flag rewards without an ad, and close is raised before reward, the reverse
            // of a watched ad.
            button.isSkipAdToReward = true;
            Press(button);
            Assert.True(EngineHost.RunUntil(() => events.Count == 2));
            Assert.Equal(new[] { "close", "reward" }, events);

            Native("inReview", "True");
            button.isSkipAdToReward = false;
            // Waiting half a second clears the block left by the previous press.
            EngineHost.Run(0.5f);
            Press(button);
            Assert.True(EngineHost.RunUntil(() => events.Count == 4));
            // In review, a press rewards without calling the native ad or reporting a watch to the
            // server.
            Assert.DoesNotContain(NativeInteract.Calls, c => c.StartsWith("PlayVideoAd"));
            Assert.DoesNotContain("psad/v3/watch/result", Server.Requests);
        }

        static AdVideoButton VideoButton(out List<string> events)
        {
            // An out parameter cannot be captured in a lambda, so the handlers add to a local that
            // refers to the same list.
            List<string> list = events = new List<string>();
            AdVideoButton button = C<AdVideoButton>(null, "VideoButton");
            On(button, "onAdReward", () => list.Add("reward"));
            On(button, "onAdClose", () => list.Add("close"));
            On(button, "onAdFail", () => list.Add("fail"));
            EngineHost.Step();
            return button;
        }

        // ---------- 7. notices and toasts ----------

        [Fact]
        public void NoticeConfirmRunsItsCallbacksThenClosesAndCloseOnlyCloses()
        {
            Boot();
            int calls = 0;
            // The third argument false leaves the close button visible, unlike the login notice.
            CasualOpenPop.OpenCommonNotice("hello", () => calls++, false);
            CommonNotice notice = Object.FindObjectOfType<CommonNotice>();
            notice.Subscribe(() => calls += 10);
            Assert.Equal("hello", notice.content.text);
            Assert.True(notice.closeButton.activeSelf);
            Click(notice, "ButtonOk");
            EngineHost.Step();
            // Confirm runs the open callback (+1) and the subscribed one (+10), giving 11, and
            // then closes the notice.
            Assert.Equal(11, calls);
            Assert.Null(Object.FindObjectOfType<CommonNotice>());

            CasualOpenPop.OpenCommonNotice("bye", () => calls++, false);
            Click(Object.FindObjectOfType<CommonNotice>(), "ButtonClose");
            EngineHost.Step();
            // Close shuts the notice without running either callback, so the count stays 11.
            Assert.Equal(11, calls);
            Assert.Null(Object.FindObjectOfType<CommonNotice>());
        }

        [Fact]
        public void ToastClosesNearTheEndOfItsAnimationAndOnResume()
        {
            Boot();
            CasualOpenPop.OpenToast("one");
            Assert.Equal("CanvasCasual", Object.FindObjectOfType<CommonToast>().transform.parent.name);
            // The toast sits under CanvasCasual, is still present at 0.8 s and is gone by 1.0 s.
            EngineHost.Run(0.8f);
            Assert.Equal(new[] { "one" }, Toasts());
            EngineHost.Run(0.2f);
            Assert.Empty(Toasts());

            CasualOpenPop.OpenToast("two");
            CommonToast toast = Object.FindObjectOfType<CommonToast>();
            // Pausing keeps the toast, and resuming closes it on the next step.
            toast.SendMessage("OnApplicationPause", true);
            EngineHost.Step();
            Assert.Equal(new[] { "two" }, Toasts());
            toast.SendMessage("OnApplicationPause", false);
            EngineHost.Step();
            Assert.Empty(Toasts());
        }

        [Fact]
        public void SuperAwardEntryHidesInReviewElseOpensItsPopup()
        {
            Boot();
            SuperAward entry = C<SuperAward>(null, "SuperAward");
            EngineHost.Step();
            // Outside review the entry stays active after its first step.
            Assert.True(entry.gameObject.activeSelf);
            entry.openSuperAward();
            SuperAwardView popup = Object.FindObjectOfType<SuperAwardView>();
            bool called = false;
            popup.Subscribe(() => called = true);
            Click(popup, "ButtonOk");
            EngineHost.Step();
            Assert.True(called);
            Assert.Null(Object.FindObjectOfType<SuperAwardView>());

            Native("inReview", "True");
            SuperAward hidden = C<SuperAward>(null, "SuperAward2");
            EngineHost.Step();
            // In review the new entry hides itself on its first step.
            Assert.False(hidden.gameObject.activeSelf);
        }

        // ---------- 8. H5 diversion switch ----------

        [Fact]
        public void H5SwitchShowsOnlyWhenTheRemoteConfigEnablesTheAndroidLink()
        {
            Boot();
            // The "on" config enables the Android link. The "off" config disables Android but
            // enables iOS, and that switch stays hidden with an empty URL, so only the Android
            // fields decide here.
            Server.Config["h5on"] = "{\"androidUrl\":\"https://h5.example/play\",\"androidstatus\":true,\"iosUrl\":\"\",\"iosstatus\":false}";
            Server.Config["h5off"] = "{\"androidUrl\":\"https://h5.example/play\",\"androidstatus\":false,\"iosUrl\":\"https://h5.example/ios\",\"iosstatus\":true}";
            DiversionH5Switch on = H5("h5on");
            DiversionH5Switch off = H5("h5off");
            // Both switches were activated by H5, yet this one is inactive before any step: it
            // hides itself until its config arrives.
            Assert.False(on.gameObject.activeSelf);
            Assert.True(EngineHost.RunUntil(() => on.gameObject.activeSelf));
            Assert.Equal("https://h5.example/play", on.OpenUrl);
            // Two request log lines show each switch asked for its own key.
            Assert.True(EngineHost.RunUntil(() => EngineHost.Log.Count(l => l.StartsWith("DiversionH5Switch RequestConfigByKey:")) == 2));
            Assert.False(off.gameObject.activeSelf);
            Assert.Equal("", off.OpenUrl);
        }

        static DiversionH5Switch H5(string key)
        {
            GameObject go = Asset("H5" + key);
            DiversionH5Switch h5 = go.AddComponent<DiversionH5Switch>();
            // ConfigKey is set while the object is still inactive, so the key is in place when the
            // component starts.
            Set(h5, "ConfigKey", key);
            go.SetActive(true);
            return h5;
        }

        // ---------- 9. analytics ----------

        [Fact]
        public void AnalyticsEventsReachNativeAndEventsWithAnEmptyFieldAreDropped()
        {
            Boot();
            DotManager.ClickMainStartGame();
            DotManager.ShowGameWin();
            // Of the four sends, only two reach native. The model with an empty middle field is
            // not among them.
            Singleton<Dot>.GetInstance().Send(new DotModel("MC", "", "x"));
            Singleton<Dot>.GetInstance().Send("MC");
            Assert.Equal(new[] { "modelEvent(MC, kky6om90l6, tryu29h9ne)", "modelEvent(MV, n1fpqj2mz5, 583vvr55f7)" },
                NativeInteract.Calls.Where(c => c.StartsWith("modelEvent")));
        }

        // ---------- 10. banner ads ----------

        [Fact]
        public void PanelsShowHideAndClickTheBannerThroughBannerManager()
        {
            Boot();
            GameObject banner = new GameObject("Banner");
            // The banner object is set before any panel exists, and AdsManager sees the same
            // instance.
            BannerManager.GetInstance().ObjBanner = banner;
            GameObject win = Node(null, "WinPanel", typeof(UIEndWinGameModeCampainPanel));
            Assert.Same(banner, AdsManager.Banner);
            win.GetComponent<UIEndWinGameModeCampainPanel>().OnBtnClickNextOrReplay();
            win.SetActive(false);
            Node(null, "BlackList", typeof(UICompleteBlackListPanel)).SetActive(false);
            // The whole call sequence must match in order: the win panel opens the banner, its
            // next button clicks it, and hiding it closes it. The blacklist panel then sets the
            // banner's visibility to false and back to true.
            Assert.Equal(new[] { "BannerOpen(Banner)", "BannerClick()", "BannerClose()", "BannerVisible(False)", "BannerVisible(True)" }, AdsManager.Calls);
        }

        // ---------- 11. remote image ----------

        [Fact]
        public void RemoteImageIsDownloadedCachedOnDiskAndReusedAndABadUrlIsRejected()
        {
            Boot();
            const string url = "http://127.0.0.1/img/goods1.png";
            Image first = C<Image>(null, "First");
            first.gameObject.AddComponent<HttpImageComp>().Load(url);
            Assert.True(EngineHost.RunUntil(() => first.sprite != null));
            Assert.Equal(64, first.sprite.texture.width);
            // The cache file name is the URL with each ':' and '/' turned into '_'.
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "DownloadImage", "http___127.0.0.1_img_goods1.png")));

            int requests = Server.Requests.Count;
            Image second = C<Image>(null, "Second");
            second.gameObject.AddComponent<HttpImageComp>().Load(url);
            // The second load sets the sprite with no step, so a cached image is read
            // synchronously.
            Assert.NotNull(second.sprite);

            Image third = C<Image>(null, "Third");
            third.gameObject.AddComponent<HttpImageComp>().Load("http://127.0.0.1:8080/img/goods1.png");
            EngineHost.Run(0.2f);
            Assert.Null(third.sprite);
            // A URL with a port is rejected before any request is made, and only an error is
            // logged.
            Assert.Equal(requests, Server.Requests.Count);
            Assert.Contains("Error: url 错误:http://127.0.0.1:8080/img/goods1.png", EngineHost.Log);

            // An error status is not cached as the image.
            C<Image>(null, "Missing").gameObject.AddComponent<HttpImageComp>().Load("http://127.0.0.1/missing.png");
            Assert.True(EngineHost.RunUntil(() => EngineHost.Log.Any(line => line.StartsWith("Error: 下载错误"))));
            // A download that gets an error status logs an error and writes no cache file.
            Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "DownloadImage", "http___127.0.0.1_missing.png")));
        }

        // ---------- 12. rules the jobs rest on ----------

        [Fact]
        public void RedBalanceNotifiesEverySetUntilUnsubscribed()
        {
            Boot();
            int changes = 0;
            Action count = () => changes++;
            RedData.Subscribe(count);
            RedData.GetInstance().SetRedNum(1250);
            RedData.GetInstance().AddRedNum(50);
            // 1250 plus 50 gives 1300, which is read back as 13, a factor of 100.
            Assert.Equal(13f, RedData.GetInstance().GetRedNum());
            RedData.Unsubscribe(count);
            RedData.GetInstance().SetRedNum(0);
            // Both sets before Unsubscribe notify, and the one after it does not, so the total is
            // 2.
            Assert.Equal(2, changes);
        }

        [Fact]
        public void PopCountAndTimeFormats()
        {
            Boot();
            PopCount.CreateInstance().SetTurntableIsOpen(true);
            PopCount.CreateInstance().SetTurntableIsOpen(false);
            PopCount.CreateInstance().SetTurntableIsOpen(false);
            // One open and two closes give -1, so the counter is not held at zero.
            Assert.Equal(-1, PopCount.CreateInstance().GetCount());

            // 3725 s is 62 min 5 s. Minutes are not rolled into hours, and both fields are padded
            // to two digits.
            Assert.Equal("62:05", Utils.sec_to_hms(3725));
            Assert.Equal("01:05", Utils.sec_to_hms(65));
            Assert.Equal("00:05", Utils.sec_to_hms(5));
            // true gives seconds and false gives milliseconds, each within one second of the
            // system clock.
            Assert.InRange(Utils.GetTimeStamp(true) - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), -1, 1);
            Assert.InRange(Utils.GetTimeStamp(false) - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), -1000, 1000);
        }

        [Fact]
        public void ScaleSuitFollowsTheCasualCanvasReference()
        {
            Boot();
            GameObject.Find("CanvasCasual").GetComponent<CanvasScaler>().referenceResolution = new Vector2(1440, 1920);
            ScaleSuit even = C<ScaleSuit>(null, "Even");
            ScaleSuit all = C<ScaleSuit>(null, "All");
            Set(all, "isAllScale", true);
            EngineHost.Step();
            // With this reference the two axis ratios are 2 and 1.5. The plain suit uses 1.5 on
            // both axes, and the isAllScale one keeps each ratio.
            Assert.Equal(new Vector3(1.5f, 1.5f, 1f), even.transform.localScale);
            Assert.Equal(new Vector3(2f, 1.5f, 1f), all.transform.localScale);
        }

        [Fact]
        public void DebugPanelOpensOnlyForTheFruitSwipeProject()
        {
            Boot();
            Prefab("DebugBridge/DebugUI/FruitSwipeDebug", Asset("FruitSwipeDebug"));
            DebugBridge bridge = C<DebugBridge>(null, "DebugBridge");
            bridge.OnDebugCallback();
            // Under any project other than fruitSwipe, the callback adds no child.
            Assert.Equal(0, bridge.transform.childCount);
            Native("project", "fruitSwipe");
            bridge.OnDebugCallback();
            Assert.Equal("FruitSwipeDebug(Clone)", bridge.transform.GetChild(0).name);
        }

        [Fact]
        public void RequestSortsTheQueryAndSignsTheHeaders()
        {
            Boot();
            string url = null;
            Request.GetObj().send("psconfig/v1/lua/kv", "GET", new Dictionary<string, string> { { "key", "k" }, { "appId", "7" } }, 10, r => url = r.RequestURL);
            Assert.True(EngineHost.RunUntil(() => url != null));
            // The query keys come out sorted, so appId comes before key whatever order the
            // dictionary was filled in.
            Assert.Equal(Server.BaseUrl + "psconfig/v1/lua/kv?appId=7&key=k", url);

            Dictionary<string, string> h = Header.addHeader("GET", "u");
            // The signed text is the method, then the AppId, Nonce and Timestamp headers as
            // name:value, then the path and the sign key. The nonce and timestamp are read back
            // from the headers, so the test does not depend on their values.
            string signed = "GETX-QP-AppId:77923X-QP-Nonce:" + h["X-QP-Nonce"] + "X-QP-Timestamp:" + h["X-QP-Timestamp"] + "uYOUR_SIGN_KEY";
            // The signature is the lowercase hex MD5 of that UTF-8 text.
            string md5 = string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(signed)).Select(b => b.ToString("x2")));
            Assert.Equal(md5, h["X-QP-Signature"]);
            Assert.Equal("1S73Y91ALV_1CVC9B6QKG", h["X-QP-ChannelId"]);
        }
    }
}
