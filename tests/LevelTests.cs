/*
 * Checks the Atlantis Path level as buildScene makes it: robot placement, checkpoints and location
 * triggers kept through the session, the visual-effects option, fish spawning and movement, and
 * mouse camera control. Tests move the robot by setting its position and running frames. They fix
 * Random.seed where placement is checked.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The level "Atlantis Path" as the host builds it: robot, triggers, lights, effects, fish, camera.</summary>
public class LevelTests
{
    /// <summary>
    /// Counts SetUserVariable calls while still storing each value as GuestSession does.
    /// </summary>
    class CountingSession : GuestSession
    {
        public int sets;
        public override void SetUserVariable(string name, string value) { sets++; base.SetUserVariable(name, value); }
    }

    /// <summary>
    /// Puts the robot at x on the x axis and runs two frames.
    /// </summary>
    static void Move(float x) { Game.Robot.transform.position = new Vector3(x, 0, 0); Game.Frames(2); }

    static GameObject Find(string name) => GameObject.Find(name);

    /// <summary>
    /// Reloads the level directly, keeping Session.current, and runs two frames.
    /// </summary>
    static void Reload() { PlayerLoop.LoadLevelNow("Atlantis Path"); Game.Frames(2); }

    [Fact]
    public void RobotLoadsAtTheStartPointAndTheFishFollowIt()
    {
        Random.seed = 10;
        Game.Start();
        LevelInfo.currentStartingPoint = LevelInfo.current.startpoints[3];
        Transform loaded = null;
        // The outer Load defers Awake for the whole new scene until the lambda ends. So the
        // RobotLoaded handler is attached to BrainCube's ChallengeManager before any of the
        // scene's scripts wake.
        PlayerLoop.Load(() => { PlayerLoop.LoadLevelNow("Atlantis Path"); Find("BrainCube").GetComponent<ChallengeManager>().RobotLoaded += t => loaded = t; });
        Game.Frames(2);
        Assert.Equal("Rover(Clone)", Game.Robot.name);
        // Start point 3 puts the robot at x 120. The Ch4 fish are expected between 95 and 145, and
        // every TerrainAnimation at 140 or beyond.
        Assert.Equal(new Vector3(120, 0, 0), Game.Robot.transform.position);
        Assert.Same(Game.Robot.transform, loaded);
        Transform[] ch4 = Find("Ch4 Fish Tank").FindComponentsInDescendents<Transform>().Skip(1).ToArray();
        Assert.True(ch4.Length > 20);
        Assert.All(ch4, fish => Assert.InRange(fish.position.x, 95, 145));
        Assert.All(Object.FindObjectsOfType<TerrainAnimation>(), animal => Assert.True(animal.transform.position.x >= 140));
        Assert.NotEmpty(Object.FindObjectsOfType<TerrainAnimation>());
    }

    /// <summary>
    /// Crossing x 20 twice passes checkpoint 0 only, and the session is written exactly once.
    /// </summary>
    [Fact]
    public void CheckpointIsPassedOnce()
    {
        Game.Start("Atlantis Path");
        var session = new CountingSession();
        Session.current = session;
        Move(20);
        Move(0);
        Move(20);
        Assert.True(AtlantisPathLogic.GetCheckPointPassed(0));
        Assert.False(AtlantisPathLogic.GetCheckPointPassed(1));
        Assert.Equal(1, session.sets);
    }

    /// <summary>
    /// Reaching x 30 removes trigger 0 and turns light 1 green. Reloading with the same session
    /// keeps that, while a new GuestSession and a reload bring back trigger 0 and the red light.
    /// </summary>
    [Fact]
    public void LocationTriggerUnlocksItsStartPointForThatSessionOnly()
    {
        Game.Start("Atlantis Path");
        Session.current = new GuestSession();
        Assert.Equal(Color.red, Find("Start Point Light 1").light.color);
        Move(30);
        Assert.Null(Find("Location Trigger 0"));
        Assert.Equal(Color.green, Find("Start Point Light 1").light.color);
        Reload();
        Assert.Null(Find("Location Trigger 0"));
        Assert.NotNull(Find("Location Trigger 1"));
        Assert.Equal(Color.green, Find("Start Point Light 1").light.color);
        Session.current = new GuestSession();
        Reload();
        Assert.NotNull(Find("Location Trigger 0"));
        Assert.Equal(Color.red, Find("Start Point Light 1").light.color);
    }

    [Fact]
    public void VisualEffectsOffRemovesTheirObjects()
    {
        Game.Start();
        Game.Click("OPTIONS");
        // The toggle is the control right after the VISUAL EFFECTS: label.
        GUIPass.Click(Game.Find("VISUAL EFFECTS:") + 1);
        Game.Frames(2);
        Game.Click("PLAY");
        Game.Click("Skip");
        Assert.Equal("Atlantis Path", Application.loadedLevelName);
        Assert.Null(Find("Caustics"));
    }

    /// <summary>
    /// Seed 11 gives 10 root groups named p_.... Schools hold 20 fish and large groups 35, both
    /// between y 43 and 50. Swimmers move over 10 units and turn within 3 seconds.
    /// </summary>
    [Fact]
    public void FishSpawnSwimAndStayAheadOfTheRobot()
    {
        Random.seed = 11;
        Game.Start("Atlantis Path");
        var groups = Object.FindObjectsOfType<Transform>().Where(t => t.parent == null && t.name.StartsWith("p_")).ToList();
        Assert.Equal(10, groups.Count);
        foreach (string kind in new[] { "p_school", "p_large", "p_single", "p_stingray", "p_jelly", "p_sea" }) Assert.Contains(groups, t => t.name.StartsWith(kind));
        Assert.All(groups.Where(t => t.name.StartsWith("p_school")), t => Assert.Equal(20, t.childCount));
        Assert.All(groups.Where(t => t.name.StartsWith("p_large")), t => Assert.Equal(35, t.childCount));
        Assert.All(groups.Where(t => t.name.StartsWith("p_school") || t.name.StartsWith("p_large")), t => Assert.InRange(t.position.y, 43, 50));
        Assert.All(groups.Where(t => t.name.Contains("jelly") || t.name.Contains("nettle")), t => Assert.NotNull(t.GetComponent<JellyFishAnimation>()));
        Assert.All(groups.Where(t => t.name.StartsWith("p_stingray") || t.name.StartsWith("p_single")), t => Assert.NotNull(t.GetComponent<FishAnimation>()));
        Transform urchin = groups.First(t => t.GetComponent<TerrainAnimation>());
        Transform jelly = groups.First(t => t.GetComponent<JellyFishAnimation>());
        Transform swimmer = groups.First(t => t.GetComponent<FishAnimation>());
        Assert.True(urchin.position.x >= 20);
        Vector3 at = swimmer.position;
        Quaternion heading = swimmer.rotation;
        PlayerLoop.Run(3);
        Assert.True((at - swimmer.position).magnitude > 10);
        Assert.NotEqual(heading, swimmer.rotation);
        float urchinX = urchin.position.x;
        Move(urchinX + 11);
        // With the robot 11 past it, the urchin moves exactly 100 further along x; for example,
        // from 25 to 125 with the robot at 36.
        Assert.Equal(urchinX + 100, urchin.position.x);
        Move(jelly.position.x + 11);
        // The jelly is placed 1 to 10 units ahead of the robot.
        Assert.InRange(jelly.position.x - Game.Robot.transform.position.x, 1, 10);
        Assert.Equal(10, Find("Ch4 Fish Tank").transform.childCount);
    }

    [Fact]
    public void MouseTurnsTheCameraWithinItsLimits()
    {
        Game.Start("Atlantis Path");
        Transform camera = Find("Main Camera").transform;
        Input.SetAxis("Mouse X", 1);
        Game.Frames(1);
        Assert.Equal(15, camera.localEulerAngles.y, 3);
        Input.SetAxis("Mouse X", 0);
        Input.SetAxis("Mouse Y", 10);
        Game.Frames(5);
        // Holding Mouse Y at 10 for five frames leaves the pitch at 300 degrees, the expected
        // limit. The yaw stays at the 15 degrees set by one frame of Mouse X 1.
        Assert.Equal(300, camera.localEulerAngles.x, 3);
        Assert.Equal(15, camera.localEulerAngles.y, 3);
    }
}
