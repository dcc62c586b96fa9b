/*
 * Runs the CS2N client against CS2NServer, started in-process on Game.Port. It covers the login
 * tab waiting for the server, login outcomes, badges, user variables, the update notice,
 * competition scores and server time. Client calls answer asynchronously, so tests run frames with
 * Game.Until until a callback or a shown control gives the result. Dispose stops any server the
 * test started.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The CS2N client's jobs against the site's stand-in, started in-process on Game.Port.</summary>
public class CS2NTests : IDisposable
{
    CS2NServer.Server server;
    static string Site => "http://127.0.0.1:" + Game.Port;

    public void Dispose() => server?.Stop();

    /// <summary>Starts the scene with CS2N's connection state as in a new process.</summary>
    void Start(bool up = true)
    {
        Game.Start();
        // offlineMode and lastConnectionCheck are private statics that would otherwise carry a
        // previous test's values. Reflection resets them to offline, with the last check at
        // DateTime.MinValue.
        typeof(CS2N).GetField("offlineMode", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        typeof(CS2N).GetField("lastConnectionCheck", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, DateTime.MinValue);
        if (up) Up();
    }

    void Up() => (server = new CS2NServer.Server()).Start(Game.Port);

    /// <summary>
    /// Every call logs in on a new CS2N object, so each later check in a test goes through a fresh
    /// login.
    /// </summary>
    static CS2N LogIn()
    {
        var session = new CS2N();
        LoginResult? result = null;
        float start = Time.timeSinceLevelLoad;
        session.Login("student", "secret1", r => result = r);
        Game.Until(() => result != null);
        Assert.Equal(LoginResult.SUCCESS, result);
        Assert.True(Time.timeSinceLevelLoad - start >= 0.5f); // the badges are asked for after half a second
        return session;
    }

    static bool Shows(string text) => GUIPass.controls.Any(c => c.text == text);

    static GUIPass.Control Field => GUIPass.controls.First(c => c.kind == "TextField");

    /// <summary>
    /// The tab counts as ready once its toggle reads on and the text field is enabled. With no
    /// server, the field stays disabled.
    /// </summary>
    static void OpenTab()
    {
        Game.Click("CS2N");
        Game.Until(() => Game.Control("CS2N").value == "on" && Field.enabled);
    }

    /// <summary>
    /// Types the credentials into the CS2N form and submits with Return.
    /// </summary>
    static void Enter(string password)
    {
        Game.Type("CS2N", "student", password);
        GUIPass.Key(KeyCode.Return);
        Game.Frames(2);
    }

    /// <summary>
    /// With no server, both the connecting notice and the field are disabled. Starting the server
    /// later enables the field without reopening the tab.
    /// </summary>
    [Fact]
    public void TabWaitsForTheServer()
    {
        Start(false);
        Game.Click("CS2N");
        Assert.False(Game.Control("Connecting to CS2N...\nMake sure you are connected to the Internet or use a local account").enabled);
        Assert.False(Field.enabled);
        Up();
        Game.Until(() => Field.enabled);
    }

    /// <summary>
    /// After the right password, the CS2N tab is gone and BADGES shows the server student's name
    /// and First Dive. After logging out, the server is stopped before the third attempt, so that
    /// attempt gets the connect error.
    /// </summary>
    [Fact]
    public void LogInRightWrongAndUnreachable()
    {
        Start();
        OpenTab();
        Enter("wrong");
        Game.Until(() => Shows("Could not log into CS2N.\nCheck your username and password"));
        Enter("secret1");
        Game.Until(() => Shows("LOG OUT") && Shows("DOWNLOAD NOW"));
        Assert.False(Shows("CS2N"));
        Game.Click("BADGES");
        Game.Control("Ada Lovelace's Badges: ");
        Game.Control("First Dive");
        Game.Click("LOG OUT");
        Game.Click("LOG IN");
        OpenTab();
        server.Stop();
        Enter("secret1");
        Game.Until(() => Shows("Could not connect to CS2N. Please check that you are connected to the Internet."));
    }

    /// <summary>
    /// The student starts with START-1, so its absence after DeleteAchievements shows that badges
    /// held before the test are removed too.
    /// </summary>
    [Fact]
    public void BadgesReachTheServerAndAreDeleted()
    {
        Start();
        var path = new AchievementRef("RVW-RUAT-2-PATH-1");
        LogIn().SendAchievements(path);
        Game.Until(() => LogIn().CheckAchievement(path));
        CS2N session = LogIn();
        session.DeleteAchievements();
        Game.Until(() => !LogIn().CheckAchievement(new AchievementRef("RVW-RUAT-1-START-1")));
        session.OpenOnlineProfile();
        Assert.Contains(Site + "/u/achievements", Application.openedURLs);
    }

    [Fact]
    public void UserVariablesAreKeptOnTheServer()
    {
        Start();
        LogIn().SetUserVariable("color", "red");
        Game.Until(() => LogIn().GetUserVariable("color") == "red");
        LogIn().DeleteUserVariable("color");
        Game.Until(() => LogIn().GetUserVariable("color") == null);
    }

    /// <summary>
    /// Logging in reports the server's newer version, and the button opens its download URL.
    /// </summary>
    [Fact]
    public void UpdateNoticeOpensTheDownload()
    {
        Start();
        Session.current = LogIn();
        Game.Until(() => Shows("NEW VERSION: 1.1.0 AVAILABLE!"));
        Game.Click("DOWNLOAD NOW");
        Assert.Contains("http://127.0.0.1/downloads/atlantis-1.1.0.zip", Application.openedURLs);
    }

    /// <summary>
    /// got holds, in order: an empty string for spring before any score (a null value), 42 after
    /// sending 42, still 42 after sending 7, and 42 read back. Then come error messages for reading
    /// unknown autumn, sending to closed winter and sending to unknown autumn. Last, 42.5 is sent
    /// and read under de-DE, whose culture writes decimals with a comma.
    /// </summary>
    [Fact]
    public void CompetitionScores()
    {
        Start();
        CS2N session = LogIn();
        var got = new List<string>();
        void Wait(int n) => Game.Until(() => got.Count == n);
        session.GetCompetitionScore("spring", v => got.Add("" + v)); Wait(1);
        session.SendCompetitionScore("spring", 42, v => got.Add("" + v)); Wait(2);
        session.SendCompetitionScore("spring", 7, v => got.Add("" + v)); Wait(3);
        session.GetCompetitionScore("spring", v => got.Add("" + v)); Wait(4);
        session.GetCompetitionScore("autumn", null, got.Add); Wait(5);
        session.SendCompetitionScore("winter", 1, null, got.Add); Wait(6);
        session.SendCompetitionScore("autumn", 1, null, got.Add); Wait(7);
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
        session.SendCompetitionScore("spring", 42.5f, v => got.Add(v.ToString(CultureInfo.InvariantCulture))); Wait(8);
        session.GetCompetitionScore("spring", v => got.Add(v.Value.ToString(CultureInfo.InvariantCulture))); Wait(9);
        CultureInfo.CurrentCulture = culture;
        Assert.Equal(new[] { "", "42", "42", "42", "Not found", "Competition closed", "Competition not found", "42.5", "42.5" }, got);
        session.OpenCompetitionSubmissionPage("spring");
        Assert.Contains(Site + "/competitions/spring/submission/edit", Application.openedURLs);
    }

    /// <summary>
    /// The server's time must fall within the last minute of local time.
    /// </summary>
    [Fact]
    public void ServerTime()
    {
        Start();
        DateTime? time = null;
        LogIn().GetCS2NTime(t => time = t);
        Game.Until(() => time != null);
        Assert.InRange(time.Value, DateTime.Now.AddMinutes(-1), DateTime.Now);
    }
}
