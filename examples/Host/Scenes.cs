/*
 * Builds in code the objects the game would load from its assets. Register stores the Rover and
 * Tracker robot prefabs for Resources, makes empty named fish prefabs and installs Build as
 * PlayerLoop.buildScene. Build then creates a scene by name, filling component fields with
 * rectangles, styles, clips and counts. The fish arrays are static state set by Register and read
 * by AtlantisPath, so Register must run before that scene is built.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The engine's assets, built in code: the robot and fish prefabs, and the scenes "Main Menu",
/// "IntroVideo" and "Atlantis Path" as their scene files would hold them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Set by Register and handed to both fish generators in AtlantisPath; they are null until
    /// Register has run.
    /// </summary>
    static GameObject[] schoolFish, largeFish, singleFish, specialFish, terrainAnimals;

    /// <summary>
    /// Registers the robot prefabs for Resources.Load, builds the fish prefabs and sets
    /// PlayerLoop.buildScene.
    /// </summary>
    public static void Register()
    {
        // Rover: chassis 0.3 by 0.1 by 0.4, wheel radius 0.05, two wheels, and two Medium gears on
        // each motor.
        Resources.Register("Robots/Rover", PlayerLoop.BuildPrefab(() => Robot("Rover", new Vector3(0.3f, 0.1f, 0.4f), 0.05f,
            new[] { "left wheel", "right wheel" }, RobotMotor.MotorType.VexTwoWireMotor393, RobotMotor.Gear.Medium, RobotMotor.Gear.Medium)));
        // Tracker: a larger chassis, smaller wheels and four of them, so front and back wheels are
        // placed apart along z.
        Resources.Register("Robots/Tracker", PlayerLoop.BuildPrefab(() => Robot("Tracker", new Vector3(0.4f, 0.15f, 0.5f), 0.03f,
            new[] { "front left wheel", "front right wheel", "back left wheel", "back right wheel" },
            RobotMotor.MotorType.VexTwoWireMotor393HighSpeed, RobotMotor.Gear.Tiny, RobotMotor.Gear.Small)));
        schoolFish = Prefabs("p_school_fish");
        largeFish = Prefabs("p_large_fish");
        singleFish = Prefabs("p_single_fish");
        specialFish = Prefabs("p_jellyfishcluster", "p_black_sea_nettle", "p_stingray");
        terrainAnimals = Prefabs("p_sea_urchin", "p_starfish");
        PlayerLoop.buildScene = Build;
    }

    static GameObject[] Prefabs(params string[] names)
    {
        // Each fish prefab is an empty GameObject that carries only its name.
        return names.Select(name => PlayerLoop.BuildPrefab(() => new GameObject(name))).ToArray();
    }

    static GameObject Child(string name, Transform parent, Vector3 localPosition)
    {
        GameObject child = new GameObject(name);
        // The parent is set before localPosition so that the position is taken relative to the
        // parent.
        child.transform.parent = parent;
        child.transform.localPosition = localPosition;
        return child;
    }

    /// <summary>
    /// A robot facing +z: chassis, wheels beside it (the right ones at +x), a sonar at its front.
    /// </summary>
    static GameObject Robot(string name, Vector3 chassis, float wheelRadius, string[] wheels, RobotMotor.MotorType type, params RobotMotor.Gear[] gears)
    {
        GameObject root = new GameObject(name);
        root.AddComponent<Rigidbody>().mass = 2;
        // Puts the centre of mass at the chassis bottom: for the Rover's height of 0.1 it is (0,
        // -0.05, 0).
        root.AddComponent<RobotPhysicsTweaks>().centerOfMass = new Vector3(0, -chassis.y / 2, 0);
        root.AddComponent<RobotControl>();
        RobotSounds sounds = root.AddComponent<RobotSounds>();
        sounds.engineSound = new AudioClip("engine", 2);
        sounds.crunchSound = new AudioClip("crunch", 0.5f);
        sounds.robotStartSound = new AudioClip("start", 1);
        sounds.crunchVelocityThreshold = 0.5f;
        root.AddComponent<BoxCollider>().size = chassis;
        // Makes only the first right-hand wheel get a wheelPolarityCorrection; any later right
        // wheels are left without one.
        bool corrected = false;
        foreach (string wheelName in wheels)
        {
            bool right = wheelName.Contains("right");
            // With two wheels they sit at the middle, z 0. Otherwise front wheels go to +z and
            // back wheels to -z, inset by one radius: for the Tracker, 0.5 / 2 - 0.03 = 0.22.
            float z = wheels.Length == 2 ? 0 : (wheelName.StartsWith("back") ? -1 : 1) * (chassis.z / 2 - wheelRadius);
            // Each wheel sits outside the chassis side with a 0.01 gap: for the Rover, 0.3 / 2 +
            // 0.05 + 0.01 = 0.21, so the wheels are at x -0.21 and +0.21.
            GameObject wheel = Child(wheelName, root.transform, new Vector3((right ? 1 : -1) * (chassis.x / 2 + wheelRadius + 0.01f), 0, z));
            wheel.AddComponent<SphereCollider>().radius = wheelRadius;
            // The hinge turns about x, the axle of a robot facing +z.
            wheel.AddComponent<HingeJoint>().axis = Vector3.right;
            RobotJoint joint = wheel.AddComponent<RobotJoint>();
            RobotMotor motor = wheel.AddComponent<RobotMotor>();
            motor.motor = type;
            // Each motor gets its own copy of the gears, so changing one wheel's list leaves the
            // others alone.
            motor.gears = new List<RobotMotor.Gear>(gears);
            // Each motor drives only the joint on its own wheel.
            motor.drivenJoints = new[] { joint };
            if (right && !corrected)
            {
                wheelPolarityCorrection correction = wheel.AddComponent<wheelPolarityCorrection>();
                correction.enabled = true;
                correction.xValue = -1;
                corrected = true;
            }
        }
        // The sonar sits 0.01 past the chassis front face.
        RobotSonarDistanceMeasurement sonar = Child("sonar", root.transform, new Vector3(0, 0, chassis.z / 2 + 0.01f)).AddComponent<RobotSonarDistanceMeasurement>();
        sonar.maxDistance = 2.6f;
        sonar.beamWidth = 40;
        sonar.numRays = 50;
        return root;
    }

    /// <summary>
    /// Every GUIStyle field of a behaviour gets a style, as the engine's serializer gives them.
    /// </summary>
    static void Styles(object behaviour)
    {
        // GetFields without flags yields only public fields, and only those typed exactly GUIStyle
        // are given a fresh style.
        foreach (var field in behaviour.GetType().GetFields().Where(f => f.FieldType == typeof(GUIStyle)))
        {
            field.SetValue(behaviour, new GUIStyle());
        }
    }

    static void Build(string scene)
    {
        switch (scene)
        {
        case "Main Menu": MainMenu(); break;
        case "IntroVideo": IntroVideo(); break;
        case "Atlantis Path": AtlantisPath(); break;
        // An unknown scene name is logged as an error and builds nothing.
        default: Debug.LogError("No scene named " + scene); break;
        }
    }

    static void MainMenu()
    {
        GameObject menu = new GameObject("Main Menu GUI");
        MainGUI gui = menu.AddComponent<MainGUI>();
        menu.AddComponent<PDFGeneration>();
        // Every public GUIStyle field of MainGUI gets a fresh style; LoginGUI's get the same
        // below.
        Styles(gui);
        gui.mainButtonsRect = new Rect(20, 120, 200, 400);
        gui.robotWindowRect = new Rect(260, 160, 200, 300);
        gui.robotTitleTextRect = new Rect(260, 120, 400, 40);
        gui.robotStatsRect = new Rect(480, 420, 400, 60);
        gui.optionsWindowRect = gui.mediaWindowRect = new Rect(260, 120, 400, 300);
        gui.visualEffectToggleRect = new Rect(220, 10, 30, 30);
        gui.soundEffectToggleRect = new Rect(220, 50, 30, 30);
        gui.versionNumberRect = new Rect(20, 560, 200, 30);
        gui.splashImageRect = new Rect(260, 120, 700, 400);
        gui.updateRect = new Rect(700, 20, 250, 80);
        gui.AchievementsWindowRect = gui.AchievementsWindowAreaRect = new Rect(260, 120, 700, 440);
        gui.closeButtonRect = new Rect(930, 120, 30, 30);
        gui.PDFButtonRect = new Rect(820, 520, 120, 30);
        gui.linespace = 10;
        // Loads Splash/splash1 to splash3 from Resources, in that order.
        gui.splashImages = new[] { 1, 2, 3 }.Select(i => Resources.Load<Texture2D>("Splash/splash" + i)).ToArray();
        gui.loginGUI = menu.AddComponent<LoginGUI>();
        gui.loginGUI.enableLoginPrompt = true;
        gui.loginGUI.loginWindowRect = new Rect(260, 120, 400, 360);
        Styles(gui.loginGUI);
        // The preview is on its own object, not on the menu object.
        gui.robotPreview = new GameObject("Robot Preview").AddComponent<RobotPreview>();
    }

    static void IntroVideo()
    {
        GameObject intro = new GameObject("Intro Movie");
        intro.AddComponent<AudioSource>().clip = new AudioClip("intro soundtrack", 5);
        intro.AddComponent<GUITexture>();
        PlayIntroMovie movie = intro.AddComponent<PlayIntroMovie>();
        movie.MovieToPlay = new MovieTexture("intro", 5);
        movie.btnSkipRect = new Rect(860, 540, 100, 40);
        movie.BtnStyle = new GUIStyle();
    }

    static void AtlantisPath()
    {
        GameObject brainCube = new GameObject("BrainCube");
        ChallengeManager manager = brainCube.AddComponent<ChallengeManager>();
        BadgeNotifier notifier = brainCube.AddComponent<BadgeNotifier>();
        notifier.textStyle = new GUIStyle();
        notifier.windowRect = new Rect(20, 20, 300, 160);
        notifier.badgeSound = new AudioClip("badge", 1);
        for (int i = 0; i < 3; i++)
        {
            // Three checkpoints at x 20, 60 and 100, with indices 0 to 2.
            Trigger<CheckpointTrigger>("Checkpoint " + i, 20 + 40 * i).checkPointIndex = i;
        }
        for (int i = 0; i < 3; i++)
        {
            // Three location triggers at x 30, 70 and 110, each halfway between checkpoints.
            Trigger<LocationTrigger>("Location Trigger " + i, 30 + 40 * i).triggerIndex = i;
        }
        List<StartPoint> startPoints = LevelInfo.current.startpoints;
        // One red light per start point of the current level, 3 above it; its index matches the
        // start point's.
        for (int i = 0; i < startPoints.Count; i++)
        {
            GameObject lamp = new GameObject("Start Point Light " + i);
            lamp.transform.position = startPoints[i].position + Vector3.up * 3;
            lamp.AddComponent<Light>().color = Color.red;
            lamp.AddComponent<StartPointLight>().startPointIndex = i;
        }
        new GameObject("Caustics").AddComponent<VisualEffectControl>();
        GameObject rock = new GameObject("Rock");
        rock.transform.position = new Vector3(5, 0, 0);
        rock.AddComponent<BoxCollider>().size = Vector3.one;
        RandomFishGenerator fishTank = new GameObject("Fish Tank").AddComponent<RandomFishGenerator>();
        // Both generators share the ChallengeManager, the five prefab arrays and a numberOfFish of
        // 10.
        fishTank.CM = manager;
        fishTank.numberOfFish = 10;
        fishTank.SchoolList = schoolFish; fishTank.LargeList = largeFish; fishTank.SingleList = singleFish;
        fishTank.SpecialList = specialFish; fishTank.TerrainList = terrainAnimals;
        Ch4RFG ch4Tank = new GameObject("Ch4 Fish Tank").AddComponent<Ch4RFG>();
        ch4Tank.CM = manager;
        ch4Tank.numberOfFish = 10;
        ch4Tank.SchoolList = schoolFish; ch4Tank.LargeList = largeFish; ch4Tank.SingleList = singleFish;
        ch4Tank.SpecialList = specialFish; ch4Tank.TerrainList = terrainAnimals;
        GameObject camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(-3, 2, 0);
        camera.AddComponent<MouseLook>();
    }

    static T Trigger<T>(string name, float x) where T : Component
    {
        GameObject trigger = new GameObject(name);
        trigger.transform.position = new Vector3(x, 0, 0);
        BoxCollider box = trigger.AddComponent<BoxCollider>();
        // A slab 1 thick along x, 10 high and 40 deep, flagged as a trigger rather than a solid
        // box.
        box.size = new Vector3(1, 10, 40);
        box.isTrigger = true;
        return trigger.AddComponent<T>();
    }
}
