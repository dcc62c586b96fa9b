/*
 * Tests start the host at the Main Menu, click controls by their text and assert on the resulting
 * GUIPass control list. They also check the session type, the loaded level, the listener volume,
 * the recorded opened URLs and the quality level. Time advances by whole frames through
 * Game.Frames or by seconds through PlayerLoop.Run, and several checks bracket a timer between two
 * such steps.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The main menu and the intro, played through the host's scenes.</summary>
public class MenuTests
{
    /// <summary>
    /// True when any control's text matches exactly.
    /// </summary>
    static bool Shown(string text) => GUIPass.controls.Exists(c => c.text == text);

    /// <summary>
    /// Reads the control just after a label; in the options window this is the toggle paired with
    /// that label.
    /// </summary>
    static string After(string label) => GUIPass.controls[Game.Find(label) + 1].value;

    [Fact]
    public void MainMenuShowsItsButtonsVersionAndChangingSplash()
    {
        Game.Start();
        foreach (string button in new[] { "LOG IN", "PLAY", "ROBOT", "MEDIA", "BADGES", "OPTIONS" })
            Assert.Equal("Button", Game.Control(button).kind);
        Game.Control("VERSION: 1.0.0");
        // The splash is still splash1 at 5.9 seconds and has become splash2 by 6.1, so the change
        // falls in between.
        PlayerLoop.Run(5.9f);
        Game.Control("splash1");
        PlayerLoop.Run(0.2f);
        Game.Control("splash2");
    }

    [Fact]
    public void LoginWindowTabsGuestAndLogOut()
    {
        Game.Start();
        // The LOCAL tab is selected by default, and picking the CS2N tab deselects it.
        Assert.Equal("on", Game.Control("LOCAL").value);
        Game.Click("CS2N");
        Assert.Equal("off", Game.Control("LOCAL").value);
        Game.Click("LOCAL");
        Game.Click("LOG IN AS GUEST");
        Assert.IsType<GuestSession>(Session.current);
        // Logging in as guest closes the login window, so the LOCAL tab disappears. Logging out
        // restores it with LOCAL selected again.
        Assert.False(Shown("LOCAL"));
        Game.Click("LOG OUT");
        Assert.IsType<NullSession>(Session.current);
        Assert.Equal("on", Game.Control("LOCAL").value);
    }

    [Fact]
    public void IntroPlaysAloudThenTheSoundOptionIsBack()
    {
        Game.Start();
        // With sound off, the intro still plays at volume 1. Skip sets the volume back to 0 to
        // match the option.
        Options.enableSound = false;
        Game.Click("PLAY");
        Assert.Equal(1, AudioListener.volume);
        Game.Click("Skip");
        Assert.Equal(0, AudioListener.volume);
    }

    [Fact]
    public void PlayRunsTheIntroOnceIntoTheLevel()
    {
        Game.Start();
        // A non-first starting point is set before PLAY to show that PLAY without a login makes a
        // guest session and resets to the first start point.
        LevelInfo.currentStartingPoint = LevelInfo.current.startpoints[2];
        Game.Click("PLAY");
        Assert.IsType<GuestSession>(Session.current);
        Assert.Same(LevelInfo.current.startpoints[0], LevelInfo.currentStartingPoint);
        Assert.Equal("IntroVideo", Application.loadedLevelName);
        // The intro hands over to the level between 4.8 and 5.1 seconds after it starts.
        PlayerLoop.Run(4.8f);
        Assert.Equal("IntroVideo", Application.loadedLevelName);
        PlayerLoop.Run(0.3f);
        Assert.Equal("Atlantis Path", Application.loadedLevelName);
        // Both ways out of the intro, the Space key and the Skip button, must land in the level.
        foreach (bool space in new[] { false, true })
        {
            PlayerLoop.LoadLevelNow("IntroVideo");
            Game.Frames(2);
            if (space) GUIPass.Key(KeyCode.Space); else GUIPass.Click(Game.Find("Skip"));
            Game.Frames(2);
            Assert.Equal("Atlantis Path", Application.loadedLevelName);
        }
        PlayerLoop.LoadLevelNow("Main Menu");
        Game.Frames(2);
        // Once the intro has been shown, PLAY goes straight to the level.
        Game.Click("PLAY");
        Assert.Equal("Atlantis Path", Application.loadedLevelName);
    }

    [Fact]
    public void RobotWindowShowsTitleStatsAndPorts()
    {
        Game.Start();
        Game.Click("ROBOT");
        // Default stats text. Clicking TRACKER makes it the title label with its own toggle on,
        // and the stats change to its size and wheels.
        Game.Control("Length: 40 cm | Width: 52 cm\nWheels: 10.0 cm diameter");
        Game.Click("TRACKER");
        Assert.Equal("Label", Game.Control("TRACKER").kind);
        Assert.Equal("on", GUIPass.controls.Last(c => c.text == "TRACKER").value);
        Game.Control("Length: 50 cm | Width: 54 cm\nWheels: 6.0 cm diameter");
        // On the VexIQ platform the window lists the robot's motor and sensor ports. Clicking
        // ROBOT again removes the port lines while the Tracker text stays shown.
        BinderData.PlatformType = TPlatformType.VexIQ;
        Game.Frames(1);
        foreach (string port in new[] { "Tracker", "MOTOR front left wheel: motor1", "MOTOR back right wheel: motor4", "SENSOR sonar: sensor2" })
            Game.Control(port);
        Game.Click("ROBOT");
        Assert.True(Shown("Tracker") && !Shown("SENSOR sonar: sensor2"));
    }

    [Fact]
    public void RobotStatsMeasureAPosedModelAtRestAndLeaveItPosed()
    {
        Game.Start();
        // Root collider 0.3×0.1×0.4, placed at x=5 and turned 90° about y. Measured unturned at
        // the origin, the bounds have centre x 0, width 0.3 and length 0.4. The wheel box is 0.1
        // tall, scaled by 2 to 0.2, giving radius 0.1. The model's own pose must be unchanged
        // afterwards.
        GameObject model = PlayerLoop.BuildPrefab(() =>
        {
            GameObject root = new GameObject("Posed");
            root.AddComponent<RobotPhysicsTweaks>();
            root.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.1f, 0.4f);
            GameObject wheel = new GameObject("wheel");
            wheel.transform.parent = root.transform;
            wheel.transform.localScale = Vector3.one * 2;
            wheel.AddComponent<BoxCollider>().size = new Vector3(0.02f, 0.1f, 0.1f);
            root.transform.position = new Vector3(5, 0, 0);
            root.transform.rotation = Quaternion.Euler(0, 90, 0);
            return root;
        });
        Resources.Register("Robots/Posed", model);
        RobotStats stats = new RobotStats(new RobotInfo { model = new ResourceReference { resource = "Robots/Posed" } });
        Assert.Equal((new Vector3(5, 0, 0), Quaternion.Euler(0, 90, 0)), (model.transform.position, model.transform.rotation));
        Assert.Equal((0f, 0.3f, 0.4f), (stats.bounds.center.x, stats.bounds.size.x, stats.bounds.size.z));
        Assert.Equal(0.1f, stats.wheels[0].radius, 3);
    }

    [Fact]
    public void MediaButtonsOpenDocumentsAndWebsite()
    {
        Game.Start();
        Game.Click("MEDIA");
        foreach (string button in new[] { "ATLANTIS MAP", "ROBOTICS TODAY", "TEACHER GUIDE", "RVW WEBSITE" })
            Game.Click(button);
        string[] documents = new[] { "map", "roboticstoday", "teacherguide" }
            .Select(name => Path.Combine(AppContext.BaseDirectory, "Documents", name + ".pdf")).ToArray();
        // The three PDFs under Documents next to the test binaries, then the website address, are
        // recorded in click order.
        Assert.Equal(documents.Append("http://www.simulator.example"), Application.openedURLs);
    }

    [Fact]
    public void OptionsAreBackAfterRestart()
    {
        Game.Start();
        Game.Click("OPTIONS");
        foreach (string label in new[] { "VISUAL EFFECTS:", "SOUND EFFECTS:" })
        {
            // The control after each label is its toggle; two frames let each change apply before
            // the next click.
            GUIPass.Click(Game.Find(label) + 1);
            Game.Frames(2);
        }
        // Good and then Fastest are picked, so the saved choice is the last one, quality level 0.
        // The volume is 0 because sound is now off.
        Game.Click("Good");
        Game.Click("Fastest");
        Assert.Equal(0, AudioListener.volume);
        // A bare reset and reload must bring back both toggles off and the Fastest quality.
        PlayerLoop.Reset();
        PlayerLoop.LoadLevelNow("Main Menu");
        Game.Frames(2);
        Game.Click("OPTIONS");
        Assert.Equal("off", After("VISUAL EFFECTS:"));
        Assert.Equal("off", After("SOUND EFFECTS:"));
        Assert.Equal("Fastest", GUIPass.controls[Game.Find("GRAPHICS QUALITY:") + 1].text);
        Assert.Equal(0, QualitySettings.GetQualityLevel());
    }
}
