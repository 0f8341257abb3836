// Issue 06: member account, time-limited gift, weather and web clock, through the game's code and the game-server stand-in.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Member.Models;
using NetWork;
using NetWork.Infrastructure;
using NetWork.Repository;
using StandIn;
using StandIn.Server;
using UnityEngine;
using UnityEngine.UI;
using WeatherUpdate.Models;
using WeatherUpdate.Services;
using Xunit;

public class WebServicesTests : GameTest
{
    /// <summary>
    /// Each test gets its own running game server. Dispose stops it.
    /// </summary>
    readonly GameServer srv = GameServer.Start();
    /// <summary>
    /// Holds the request lines the server reports. Tests count paths in it.
    /// </summary>
    readonly ConcurrentQueue<string> asked = new ConcurrentQueue<string>();

    public WebServicesTests()
    {
        srv.Log = asked.Enqueue;
        // Points the game's web calls at this server for the test.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", srv.BaseUrl);
    }
    /// <summary>
    /// The fake listener is closed first, if a test made one. Then the server address is cleared
    /// and the server stopped.
    /// </summary>
    public override void Dispose()
    {
        fake?.Close();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        srv.Dispose();
        base.Dispose();
    }

    /// <summary>
    /// T is added together with the RectTransform when the object is made. The parent is set
    /// afterwards without keeping world values.
    /// </summary>
    static T Add<T>(string n, Transform p) where T : Component
    {
        var g = new GameObject(n, typeof(RectTransform), typeof(T));
        if (p) g.transform.SetParent(p, false);
        return g.GetComponent<T>();
    }

    // ---- the Title scene's member objects, wired as the scene has them ----
    MemberSaveDataManager member; MemberDataDisplay shown; CommonDialogAction dialog; SceneTitle title;

    /// <summary>
    /// Clears the two singletons first, so the objects built here become the instances. This
    /// matters after Engine.Reset, when BuildTitle runs again.
    /// </summary>
    void BuildTitle()
    {
        MemberSaveDataManager.instance = null; CommonDialogAction.instance = null;
        Engine.Defer(() =>
        {
            var cv = Add<Canvas>("Canvas", null).transform;
            ((RectTransform)cv).sizeDelta = new Vector2(1920, 1080);
            member = Add<MemberSaveDataManager>("MemberSaveDataManager", null);
            var anim = member.memberAnimationManager = Add<MemberAnimationManager>("MemberAnimation", cv);
            anim.LoadingAnimation = Add<BackgroundAnimation>("Loading", cv);
            anim.LoadingAnimation.gameObject.AddComponent<Button>();
            shown = anim.memberDataDisplay = Add<MemberDataDisplay>("MemberData", cv);
            shown.textTitle = Add<Text>("Title", shown.transform); shown.textAccountContent = Add<Text>("Account", shown.transform);
            var move = anim.memberDataAnimation = shown.gameObject.AddComponent<DialogMoveAnimation>();
            move.rectCanvas = (RectTransform)cv; move.rectPanel = Add<RectTransform>("Panel", shown.transform);
            dialog = Add<CommonDialogAction>("CommonDialog", null);
            dialog.buttonConfirm = Add<Button>("Confirm", dialog.transform); dialog.rectConfirm = (RectTransform)dialog.buttonConfirm.transform;
            dialog.buttonClose = Add<Button>("Close", dialog.transform); dialog.rectClose = (RectTransform)dialog.buttonClose.transform;
            dialog.textTitle = Add<Text>("Title", dialog.transform); dialog.textContent = Add<Text>("Content", dialog.transform);
            var scale = Add<ScaleEnlargeAnimation>("Plane", dialog.transform);
            scale.rectTransformPlane = (RectTransform)scale.transform;
            // The dialog's scale animation is a private field, so it is set by name.
            typeof(CommonDialogAction).GetField("ScaleEnlargeAnimation", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(dialog, scale);
            // SceneTitle's own Awake/Start (title tweens, BGM) are the title screen's job: checkLogin needs only transformNewGame
            var t = new GameObject("SceneTitle"); t.SetActive(false);
            // The SceneTitle object is inactive, so Unity calls neither Awake nor Start on it.
            // Only checkLogin is used.
            title = t.AddComponent<SceneTitle>(); title.transformNewGame = Add<RectTransform>("NewGame", cv);
        });
    }

    /// <summary>
    /// Reads the private news key. It is empty until setUserKey_Only has had its answer.
    /// </summary>
    string NewsKey() => (string)typeof(MemberSaveDataManager).GetField("newsKeyThis", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(member);
    /// <summary>
    /// Loads the member save. It is null when no file exists, which the tests wait on after
    /// deleting it.
    /// </summary>
    MemberSaveData Saved() => FileSaveLoadJson.Load<MemberSaveData>("Savedata", "Member.sav");

    /// The scene's start: the news key is fetched (setUserKey_Only), then the player taps in (SceneTitle.checkLogin).
    void StartTitle()
    {
        // The key must be non-empty and equal to the server's key before the player taps in.
        BuildTitle();
        member.setUserKey_Only();
        Assert.True(WaitFor(() => NewsKey() != ""));
        Assert.Equal(srv.NewsKey, NewsKey());
        // checkLogin first hides the New Game button. The button comes back to zero once the login
        // has finished.
        title.checkLogin();
        Assert.Equal(StaticFunctionEvbetec.s_positionHide, title.transformNewGame.localPosition);
        Assert.True(WaitFor(() => title.transformNewGame.localPosition == Vector3.zero));
    }

    /// <summary>
    /// Clears the dialog text so only a new message ends the wait. Returns "title:content" for one
    /// assert.
    /// </summary>
    string Says(Action act)
    {
        dialog.textContent.text = "";
        act();
        Assert.True(WaitFor(() => dialog.textContent.text != ""));
        Assert.True(dialog.getActive());
        return dialog.textTitle.text + ":" + dialog.textContent.text;
    }

    /// <summary>
    /// Returns true only if the callback reports success within WaitFor's time. A failure and no
    /// answer both give false.
    /// </summary>
    bool Bind(BindingType how, string account, string password)
    {
        bool done = false;
        member.bindingBySignup(how, account, password, ok => done = ok);
        return WaitFor(() => done);
    }

    [Fact]
    public void MemberAccountGuestThenWelcomeBackThenSignUp()
    {
        StartTitle();
        // The first start creates a guest save: guest is 1 and the account starts with "guest".
        var guest = Saved();
        Assert.Equal(1, guest.guest);
        Assert.StartsWith("guest", guest.guest_account);
        Assert.Equal(("已登入", guest.guest_account), (shown.textTitle.text, shown.textAccountContent.text));

        // After the reset, the second start reads that save and welcomes the same guest back.
        Engine.Reset(); // the next start reads Savedata/Member.sav
        StartTitle();
        Assert.Equal(("歡迎回來!", guest.guest_account), (shown.textTitle.text, shown.textAccountContent.text));

        // Signing up turns the guest into a member, with guest 0 and a new token.
        Assert.True(Bind(BindingType.Signup, "witch_01", "moon1234"));
        var now = Saved();
        Assert.Equal(0, now.guest);
        Assert.NotEqual(guest.token, now.token);
        Assert.Equal(("歡迎回來!", "witch_01"), (shown.textTitle.text, shown.textAccountContent.text));
        // Logging in again while already a member shows a message instead.
        Assert.Equal("訊息:已經登入為正式會員", Says(() => member.bindingBySignup(BindingType.Login, "witch_01", "moon1234", ok => { })));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void MemberErrorsTakenAccountWrongPasswordsAndNoServerShowTheirMessages()
    {
        StartTitle();
        Assert.True(Bind(BindingType.Signup, "witch_01", "moon1234"));
        // Deleting the save makes the next checkLogin create a new guest, while the member account
        // stays on the server.
        File.Delete(Path.Combine(DataPath, "Savedata", "Member.sav")); // a second player on this machine: a new guest
        title.checkLogin();
        Assert.True(WaitFor(() => Saved() != null && title.transformNewGame.localPosition == Vector3.zero));
        // The sign-up and login errors are checked in order: bad account format, account taken,
        // then two wrong passwords and a third with its own message.
        Assert.Equal("註冊:帳號格式錯誤", Says(() => member.bindingBySignup(BindingType.Signup, "w!", "moon1234", ok => { })));
        Assert.Equal("註冊:帳號重複", Says(() => member.bindingBySignup(BindingType.Signup, "witch_01", "star5678", ok => { })));
        Assert.Equal("登入:密碼錯誤", Says(() => member.bindingBySignup(BindingType.Login, "witch_01", "wrong1", ok => { })));
        Assert.Equal("登入:密碼錯誤", Says(() => member.bindingBySignup(BindingType.Login, "witch_01", "wrong2", ok => { })));
        Assert.Equal("登入:密碼錯誤3次", Says(() => member.bindingBySignup(BindingType.Login, "witch_01", "wrong3", ok => { })));
        // The right password still logs in after three wrong ones.
        Assert.True(Bind(BindingType.Login, "witch_01", "moon1234"));
        Assert.Equal(("歡迎回來!", "witch_01"), (shown.textTitle.text, shown.textAccountContent.text));

        // With the server gone, fetching the key shows the network error.
        srv.Dispose();
        Assert.Equal("錯誤:請確認用戶網路連線狀態", Says(member.setUserKey_Only));
        Engine.Reset();
        // After the reset no key was fetched, so checkLogin without a save shows error L011.
        BuildTitle(); // no news key: the guest call is not made
        File.Delete(Path.Combine(DataPath, "Savedata", "Member.sav"));
        Assert.Equal("錯誤:資料錯誤 L011", Says(title.checkLogin));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void GiftCheckAsksServerTimeAndStaysClosedPastItsLimit()
    {
        // A serial stored from an earlier run must not reopen the gift.
        PlayerPrefsStorage.SaveData("SN_20181031", "LL-EARLIER"); // a serial kept from an earlier run does not reopen it
        var heard = new List<(string who, bool open)>();
        var net = Add<LanreLio.ElratraNet>("ElratraNet", null);
        var avg = Add<AVG.ElratraNet>("ElratraNetAVG", null);
        net.eventGift.Register(b => heard.Add(("LanreLio", b)));
        avg.eventGift.Register(b => heard.Add(("AVG", b)));
        net.eventGiftSNandItem.Register(a => heard.Add(("serial " + a[0], true)));
        net.getTimeAndSN();
        avg.getTimeAndSN();
        // Both nets report, once each, that the gift is closed.
        Assert.True(WaitFor(() => heard.Count >= 2));
        int timeAsks = asked.Count(l => l.Contains("/active/get_time")); // 2, or more when a slow reply let a retry go out
        // Twelve seconds pass the retry waits. The count of time requests must not grow, and the
        // serial request is never made.
        Engine.Run(12); // past two retry waits: the time was had, nothing more is asked
        Assert.Equal(new[] { ("AVG", false), ("LanreLio", false) }, heard.OrderBy(h => h.who));
        Assert.Equal(timeAsks, asked.Count(l => l.Contains("/active/get_time")));
        Assert.DoesNotContain(asked, l => l.Contains("/active/get_0001"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WeatherServiceReturnsTheServersRows()
    {
        WeatherModel.Response got = null;
        // Asks the server's weather for Kaohsiung.
        new WeatherService().getNowWeatherData(CityMethod.Kaohsiung, r => got = r);
        Assert.True(WaitFor(() => got != null));
        Assert.Equal(100, got.code);
        Assert.Equal(3, got.data.Count);
        Assert.All(got.data, w => Assert.Equal("Kaohsiung", w.city));
        // The first row's date is today in UTC+8. Its status text is the entry in this list at the
        // row's code.
        Assert.Equal(DateTime.UtcNow.AddHours(8).ToString("yyyy-MM-dd"), got.data[0].datex);
        Assert.Equal(got.data[0].cnstatus, new[] { "晴", "多雲", "陰", "雨", "雷雨" }[got.data[0].code]);
    }

    [Fact]
    public void WebClockBanAppTimerKeepsItsDateAndLastLoginChecksTheDay()
    {
        GetWebTime web = null, webOld = null, webToday = null; BanAppTimer ban = null; LastLoginDate old = null, today = null;
        Engine.Defer(() =>
        {
            Add<CultureLocalTime>("CultureLocalTime", null);
            web = Add<GetWebTime>("GetWebTime", null);
            ban = Add<BanAppTimer>("BanAppTimer", null);
            // The ban timer reads the web clock made just above.
            ban.getWebTime = web;
            ban.gameobjectBan = new GameObject("Ban", typeof(RectTransform), typeof(BoxCollider));
            ban.uilabelText = Add<Text>("BanText", ban.gameobjectBan.transform);
            (old = Add<LastLoginDate>("LastLoginOld", null)).getWebTime = webOld = Add<GetWebTime>("GetWebTimeOld", null);
            (today = Add<LastLoginDate>("LastLoginToday", null)).getWebTime = webToday = Add<GetWebTime>("GetWebTimeToday", null);
        });
        // Once the web time is had, the ban text shows, and the ban object is active with its
        // collider enabled.
        Assert.True(WaitFor(() => ban.uilabelText.text != ""));
        Assert.StartsWith("You may download the\nlatest version", ban.uilabelText.text);
        Assert.True(ban.gameobjectBan.activeSelf);
        Assert.True(ban.gameobjectBan.GetComponent<Collider>().enabled);

        var logins = new List<(string, DateTime)>();
        old.eventDatetimeLoginNew.Register(d => logins.Add(("old", d)));
        today.eventDatetimeLoginNew.Register(d => logins.Add(("today", d)));
        // A last login two days ago gives a new-login event. One an hour ago gives none.
        old.onDatetimeLastLogin(DateTime.Now.AddDays(-2));
        today.onDatetimeLastLogin(DateTime.Now.AddHours(-1));
        // Waits for both clocks, so the missing event is not just a slow answer.
        Assert.True(WaitFor(() => webOld.bGetTimeSuccessfully && webToday.bGetTimeSuccessfully));
        var (who, at) = Assert.Single(logins);
        Assert.Equal("old", who);
        // The event carries about the current time.
        Assert.InRange(at, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        Assert.Empty(Engine.Exceptions);
    }

    // A server on this machine that answers every request with one status and body (the web then goes to it).
    System.Net.HttpListener fake;
    /// <summary>
    /// Binds a TcpListener to port 0 to get a free port, stops it, and listens there with
    /// HttpListener. The env var then sends later game requests to this fake.
    /// </summary>
    void FakeServer(int status, string body)
    {
        var t = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0); t.Start();
        string url = "http://127.0.0.1:" + ((System.Net.IPEndPoint)t.LocalEndpoint).Port; t.Stop();
        fake = new System.Net.HttpListener(); fake.Prefixes.Add(url + "/"); fake.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", url);
        // The loop keeps its own listener, so a later value of fake does not change which listener
        // it serves.
        var l = fake;
        Task.Run(async () =>
        {
            while (true)
            {
                System.Net.HttpListenerContext c;
                // Once the listener is closed, GetContextAsync throws and the loop ends.
                try { c = await l.GetContextAsync(); } catch (Exception) { return; }
                var b = Encoding.UTF8.GetBytes(body);
                // Every request gets the same status and body.
                c.Response.StatusCode = status; c.Response.OutputStream.Write(b, 0, b.Length); c.Response.Close();
            }
        });
    }

    [Fact]
    public void DialogActionsOfAnEarlierDialogDoNotFireOnALaterOne()
    {
        BuildTitle();
        var heard = new List<string>();
        // The first dialog gets both a confirm and a cancel action.
        dialog.addButtonAction("存檔", "覆蓋?", () => heard.Add("save"), () => heard.Add("cancel save"));
        dialog.buttonConfirm.onClick.Invoke();
        // The second dialog has no confirm action, only close.
        dialog.addButtonAction("登入", "密碼錯誤", null, () => heard.Add("close"));
        dialog.buttonClose.onClick.Invoke();
        // Closing the second dialog fires only its own action. The first dialog's cancel never
        // runs.
        Assert.Equal(new[] { "save", "close" }, heard);
    }

    [Fact]
    public void MemberFailuresTellTheCallerAndTakeTheLoadingOff()
    {
        bool? got = null;
        // Checks that a failure reports false to the caller, shows a message and moves the loading
        // animation off zero. Returns the message.
        string Fails(Action<Action<bool>> act)
        {
            got = null;
            string said = Says(() => act(ok => got = ok));
            Assert.True(WaitFor(() => got != null));
            Assert.False(got);
            Assert.NotEqual(Vector3.zero, member.memberAnimationManager.LoadingAnimation.transform.localPosition); // loading hidden
            return said;
        }
        BuildTitle(); // no news key yet, no save file
        // With no key and no save, the login check fails with L011, and sign-up fails with the
        // network message.
        Assert.Equal("錯誤:資料錯誤 L011", Fails(member.startGameToLoginCheck));
        Assert.Equal("錯誤:請確認用戶網路連線狀態", Fails(a => member.bindingBySignup(BindingType.Signup, "witch_02", "moon1234", a)));
        member.setUserKey_Only();
        Assert.True(WaitFor(() => NewsKey() != ""));
        // A saved token the server does not know fails with the server's token error appended to
        // the message.
        FileSaveLoadJson.Save(new MemberSaveData { token = "stale", guest = 1 }, "Savedata", "Member.sav"); // a token the server does not know
        Assert.Equal("錯誤:伺服器連線錯誤" + GameServer.TokenError, Fails(member.startGameToLoginCheck));
        File.Delete(Path.Combine(DataPath, "Savedata", "Member.sav"));
        title.checkLogin();
        Assert.True(WaitFor(() => Saved() != null && title.transformNewGame.localPosition == Vector3.zero));
        Assert.Equal("註冊:帳號格式錯誤", Fails(a => member.bindingBySignup(BindingType.Signup, "w!", "moon1234", a)));

        // The fake answers every request with success and a different token.
        FakeServer(200, "{\"code\":100,\"msg\":\"ok\",\"data\":{\"account\":\"witch_01\",\"token\":\"another\",\"guest\":0}}");
        // The token does not match the saved one, so the check fails with L003.
        Assert.Equal("錯誤:資料錯誤 L003", Fails(member.startGameToLoginCheck)); // the server's token is not the saved one
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WebErrorStatusIsAFailureQueryValuesArriveWholeAndNoToolIsMadeAfterQuit()
    {
        // The city holds a space, an ampersand and an equals sign. The server must get it back as
        // one value.
        var city = "台南 & city=Kaohsiung";
        WeatherModel.Response got = null;
        new RemoteRepository<WeatherModel.Request>().Get<WeatherModel.Response>("https://account-api.example/weather/get_not_token", new WeatherModel.Request { city = city }, r => got = r);
        Assert.True(WaitFor(() => got != null));
        Assert.Equal(100, got.code);
        // Every returned row carries the whole city string.
        Assert.All(got.data, w => Assert.Equal(city, w.city));

        BuildTitle();
        // From here on, every request gets a 500 with an HTML body.
        FakeServer(500, "<html><body>Internal Server Error</body></html>");
        // The GET for the key shows the network error.
        Assert.Equal("錯誤:請確認用戶網路連線狀態", Says(member.setUserKey_Only)); // GET
        got = null;
        new WeatherService().getNowWeatherData(CityMethod.Kaohsiung, r => got = r); // POST
        Assert.True(WaitFor(() => got != null));
        // The POST still calls back, but with code 0.
        Assert.Equal(0, got.code);
        Assert.Empty(Engine.Exceptions);

        // HttpTool exists before the quit, and is not made again after Application.Quit.
        Assert.NotNull(HttpTool.Instance);
        Application.Quit();
        try { Assert.Null(HttpTool.Instance); }
        finally { typeof(Singleton<HttpTool>).GetField("_applicationIsQuitting", All).SetValue(null, false); }
    }
}
