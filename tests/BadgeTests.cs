/*
 * Checks badges end to end: what a session raises and awards for guest and CS2N logins, the
 * pop-up's text, timing and sound, the BADGES window layout and the exported PDF. Tests drive the
 * game through Game and GUIPass, then read recorded controls, AudioSources, log lines and opened
 * URLs. The CS2N case runs CS2NServer on Game.Port and stops it in finally.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using PdfSharpCore.Pdf;
using UnityEngine;
using Xunit;

/// <summary>Badges: earning on each session, the pop-up, the BADGES window and the PDF.</summary>
public class BadgeTests
{
    const string Start1 = "RVW-RUAT-1-START-1", Path1 = "RVW-RUAT-2-PATH-1", Path2 = "RVW-RUAT-2-PATH-2",
        World = "RVW-RUAT-2-WORLD-1", Master = "RVW-RUAT-3-MASTER-1", Sonar = "RVW-RUAT-4-SONAR-1";

    /// <summary>
    /// Sends all the slugs in one call to Session.current, which must already be set by Login or by
    /// a login click.
    /// </summary>
    static void Earn(params string[] slugs) => Session.current.SendAchievements(slugs.Select(s => new AchievementRef(s)).ToArray());

    /// <summary>
    /// A guest needs no login, cs2n logs in as the server's student, and any other kind first
    /// creates local user ada. Login replies through a callback, so frames run until result is set.
    /// </summary>
    static Session Login(string kind)
    {
        if (kind == "guest") return new GuestSession();
        LoginResult? result = null;
        Session session = kind == "cs2n" ? new CS2N() : new LocalSession();
        (session as LocalSession)?.NewUser("ada", "pw", "", "Ada", "Lovelace");
        session.Login(kind == "cs2n" ? "student" : "ada", kind == "cs2n" ? "secret1" : "pw", r => result = r);
        Game.Until(() => result != null);
        Assert.Equal(LoginResult.SUCCESS, result);
        return session;
    }

    /// <summary>
    /// Each step sends its slug twice in one call, so duplicates must raise nothing extra. Online,
    /// the server's student already holds Start1, so Master arrives with Path2 and Start1 raises
    /// nothing. Offline, Start1 brings itself and Master.
    /// </summary>
    [Theory, InlineData("guest"), InlineData("cs2n")]
    public void SessionRaisesEachNewBadgeOnceAndAwardsMetaBadges(string kind)
    {
        Game.Start();
        var server = new CS2NServer.Server();
        bool online = kind == "cs2n"; // the stand-in's student has START-1 already
        if (online) server.Start(Game.Port);
        try
        {
            Session.current = Login(kind);
            var earned = new List<string>();
            Session.current.AchievementEarned += a => earned.Add(a.slug);
            string[] Step(string slug) { earned.Clear(); Earn(slug, slug); return earned.ToArray(); }
            Assert.Equal(new[] { Path1 }, Step(Path1));
            Assert.Empty(Step(Path1));
            Assert.Equal(online ? new[] { Path2, World, Master } : new[] { Path2, World }, Step(Path2));
            string[] last = Step(Start1);
            Assert.Equal(online ? new string[0] : new[] { Start1, Master }, last);
            // Frames run until 13 or more log lines start with "<milestones", so late server
            // replies are handled before earned is checked again.
            if (online) Game.Until(() => Debug.log.Count(l => l.StartsWith("<milestones")) >= 13);
            Assert.Equal(last, earned);
            Assert.True(Session.current.GetAchievementInfo(Master).passed);
            Assert.Equal(new[] { Sonar }, Session.current.GetAchievements().Where(a => !a.passed).Select(a => a.slug));
        }
        finally { if (online) server.Stop(); }
    }

    /// <summary>
    /// Counts one AudioSource per raised badge: Path1, Path2 and the World badge they bring give 3.
    /// </summary>
    static int BadgeSounds => Object.FindObjectsOfType<AudioSource>().Count(s => s.clip.name == "badge");

    /// <summary>
    /// One frame after earning, the controls are the slug and the capitalised name. The name still
    /// shows 3.8 seconds later, and the next badge replaces it 0.2 seconds after that, 4 seconds in
    /// all. With CS2N.showBadges off, a badge shows and sounds nothing.
    /// </summary>
    [Fact]
    public void PopUpShowsEachBadgeInCapitalsForFourSecondsInTurnWithItsSound()
    {
        Game.Start();
        Game.Click("PLAY");
        Game.Click("Skip");
        Earn(Path1, Path2);
        Assert.Equal(3, BadgeSounds);
        foreach (var badge in new[] { (Path1, "REEF EXPLORER"), (Path2, "WRECK EXPLORER"), (World, "ATLANTIS WORLD") })
        {
            Game.Frames(1);
            Assert.Equal(new[] { badge.Item1, badge.Item2 }, GUIPass.controls.Select(c => c.text));
            PlayerLoop.Run(3.8f);
            Assert.Equal(badge.Item2, GUIPass.controls[1].text);
            PlayerLoop.Run(0.2f);
        }
        Assert.Empty(GUIPass.controls);
        CS2N.showBadges = false;
        Earn(Sonar);
        Game.Frames(1);
        Assert.Empty(GUIPass.controls);
        Assert.Equal(0, BadgeSounds);
    }

    /// <summary>
    /// Passed badges come newest first with an empty diamond control between neighbours, then
    /// Rover. Atlantis World, though passed, is not expected among them.
    /// </summary>
    [Fact]
    public void BadgesWindowShowsNameAndPassedBadgesButOneWithDiamondsBetween()
    {
        Game.Start();
        Game.Click("LOG IN AS GUEST");
        Earn(Start1, Path1, Path2);
        Game.Click("BADGES");
        int n = Game.Find("Guest's Badges: ");
        Assert.Equal(new[] { "Create PDF", "Atlantis Master", "", "Wreck Explorer", "", "Reef Explorer", "", "First Dive", "Rover" },
            GUIPass.controls.Skip(n + 1).Take(9).Select(c => c.text));
    }

    /// <summary>
    /// Seven badges read newest first: B7 to B3 with diamonds between them and none after B3, then
    /// B2, a diamond and B1.
    /// </summary>
    [Fact]
    public void BadgesWindowStartsARowEveryFiveBadgesWithNoDiamondAtItsEnd()
    {
        string store = Path.Combine(Path.GetTempPath(), "badge-tests-" + System.Guid.NewGuid().ToString("N"));
        File.WriteAllText(store + ".xml", "<achievements>" + string.Concat(Enumerable.Range(1, 7).Select(i =>
            "<Achievement slug=\"X-T-1-A-" + i + "\"><name>B" + i + "</name><icon resource=\"none\"/><meta/></Achievement>")) + "</achievements>");
        ProductInfo product = ProductInfo.current;
        Game.Start();
        Game.Click("LOG IN AS GUEST");
        // Swapped after login and restored in finally, so later tests see the real badge store.
        ProductInfo.current = new ProductInfo { version = product.version, badgestore = store };
        try
        {
            Earn(Enumerable.Range(1, 7).Select(i => "X-T-1-A-" + i).ToArray());
            Game.Click("BADGES");
            Assert.Equal(new[] { "B7", "", "B6", "", "B5", "", "B4", "", "B3", "B2", "", "B1", "Rover" },
                GUIPass.controls.Skip(Game.Find("Create PDF") + 1).Select(c => c.text));
        }
        finally { ProductInfo.current = product; }
    }

    [Fact]
    public void CreatePdfWritesTheFullNameAndPassedBadgesAndOpensIt()
    {
        Game.Start();
        Session.current = Login("local");
        Earn(Sonar, Path1);
        Game.Click("BADGES");
        Game.Click("Create PDF");
        Assert.Equal(new[] { "Ada Lovelace's Badges", "Reef Explorer", "Sonar Scholar" }, PdfLines(Application.openedURLs.Single()));
    }

    /// <summary>Each shown string of the PDF, its glyphs mapped back through the fonts' ToUnicode maps.</summary>
    static string[] PdfLines(string path)
    {
        // Reads every stream's unfiltered bytes as ASCII, so cmaps and text operators can be
        // matched by regex.
        var pdf = PdfSharpCore.Pdf.IO.PdfReader.Open(path, PdfSharpCore.Pdf.IO.PdfDocumentOpenMode.Import);
        var streams = pdf.Internals.GetAllObjects().OfType<PdfDictionary>().Where(d => d.Stream != null)
            .Select(d => Encoding.ASCII.GetString(d.Stream.UnfilteredValue)).ToList();
        var glyphs = new Dictionary<string, char>();
        // Each <src><src><dst> cmap entry maps a four-hex-digit glyph id to a character; for
        // example, <0003><0003><0041> maps 0003 to A.
        foreach (Match m in Regex.Matches(string.Concat(streams.Where(s => s.Contains("begincmap"))), "<(\\w{4})><\\w{4}><(\\w{4})>"))
            glyphs[m.Groups[1].Value] = (char)System.Convert.ToInt32(m.Groups[2].Value, 16);
        // The one stream with Tj operators gives a hex string per shown line, which is cut into
        // four-digit ids and mapped through glyphs. An id missing from the cmaps throws
        // KeyNotFoundException.
        return Regex.Matches(streams.Single(s => s.Contains(" Tj")), "<(\\w+)> Tj")
            .Select(m => string.Concat(m.Groups[1].Value.Chunk(4).Select(g => glyphs[new string(g)]))).ToArray();
    }
}
