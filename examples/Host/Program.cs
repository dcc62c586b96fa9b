/*
 * Drives the game without a screen from standard input. It registers the built scenes, loads the
 * main menu, then reads one command a line. Each command acts through the GUI pass, the input
 * axes, the robot's transform or the binder's motor data, and is followed by two frames of the
 * player loop and a printout. Console.Out is captured in output and then replaced by a null
 * writer, so only Say reaches the screen. Print keeps logShown and urlsShown between calls, so
 * each printout holds only what is new. Robot, Show and Channel's joint listing read objects that
 * only the "Atlantis Path" scene builds.
 */
using System.Collections.Generic;
using System.Linq;
using Binder;
using UnityEngine;

/// <summary>
/// The start: loads the main menu, then runs the player loop in engine time (paced to real time)
/// and takes a user's commands, one a line, printing the GUI, the log and the level after each.
/// </summary>
public static class Program
{
    /// <summary>
    /// Appended to every unknown-command error, so the user always sees the full command list.
    /// </summary>
    const string Help = "commands: click N, type N TEXT, key Return|Space, wait SECONDS, axis NAME VALUE, move X Y Z [VX VY VZ], "
        + "show NAME|robot[/CHILD..], emulator run|stop, motor CHANNEL COMMAND [MODE SETPOINT], brake CHANNEL MODE, encoder CHANNEL POSITION, channel N, platform NAME, level NAME, earn SLUG.., quit";

    /// <summary>
    /// Counts of Debug.log entries and Application.openedURLs already printed. They start at zero,
    /// so the first Print shows everything logged while the main menu loaded.
    /// </summary>
    static int logShown, urlsShown;

    /// <summary>
    /// The host's own output; the engine's console printing is silenced, as its log and opened
    /// addresses are printed after each command.
    /// </summary>
    static System.IO.TextWriter output;

    static void Say(string text) => output.WriteLine(text);

    /// <summary>
    /// Runs the host until "quit" or the end of the input.
    /// </summary>
    public static void Main()
    {
        // The real writer must be saved before SetOut swaps in TextWriter.Null; swapping first
        // would leave Say writing to the null writer too.
        output = System.Console.Out;
        System.Console.SetOut(System.IO.TextWriter.Null);
        // Register sets PlayerLoop.buildScene and the prefabs, and it is called before the first
        // level load.
        Scenes.Register();
        PlayerLoop.LoadLevelNow("Main Menu");
        // The same two frames that follow each command let the menu scene run before its GUI is
        // printed.
        Run(2);
        Print();
        string line;
        // Ends on end of input, where ReadLine gives null, or on a line that reads "quit" once
        // trimmed.
        while ((line = System.Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim() == "") continue;
            Say("> " + line.Trim());
            try
            {
                // Splitting on single spaces keeps empty words where spaces repeat, so "click  2"
                // gives words[1] == "" and int.Parse throws, which the catch below reports.
                string error = Command(line.Trim().Split(' '));
                // An unknown command skips both the frames and the printout, so nothing advances.
                if (error != null)
                {
                    Say(error);
                    continue;
                }
                Run(2);
            }
            catch (System.Exception e)
            {
                // Parse failures, missing words (index out of range) and Robot's
                // InvalidOperationException end here; no frames run, but Print still does.
                Say("error: " + e.GetType().Name + ": " + e.Message);
            }
            Print();
        }
    }

    /// <summary>
    /// Runs frames at PlayerLoop.frameRate, waiting so that engine time keeps to real time.
    /// </summary>
    static void Run(int frames)
    {
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        for (int i = 1; i <= frames; i++)
        {
            PlayerLoop.Frame();
            // Frame i is due i/frameRate seconds after the start, and only the time still ahead is
            // slept, so a slow frame is made up by later ones instead of adding drift. At
            // frameRate 50, frame 2 is due at 40 ms; if 25 ms have passed it sleeps 15.
            long ahead = i * 1000L / PlayerLoop.frameRate - clock.ElapsedMilliseconds;
            if (ahead > 0) System.Threading.Thread.Sleep((int)ahead);
        }
    }

    /// <summary>
    /// Does one command; gives a one-line error for a command it does not know.
    /// </summary>
    static string Command(string[] words)
    {
        // Every word after the command, rejoined with single spaces; commands taking one value
        // parse it whole.
        string rest = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
        case "click": GUIPass.Click(int.Parse(words[1])); break;
        case "type": GUIPass.Type(int.Parse(words[1]), string.Join(" ", words.Skip(2))); break;
        // KeyCode names are matched ignoring case, so "key return" works.
        case "key": GUIPass.Key(System.Enum.Parse<KeyCode>(rest, true)); break;
        // Seconds become a truncated frame count: 0.5 at frameRate 60 gives 30 frames. Main's
        // usual two frames follow.
        case "wait": Run((int)(float.Parse(rest) * PlayerLoop.frameRate)); break;
        // The last word is the value and every word between it and the command forms the axis
        // name, so "axis Mouse X 0.5" sets "Mouse X" to 0.5.
        case "axis": Input.SetAxis(string.Join(" ", words.Skip(1).SkipLast(1)), float.Parse(words.Last())); break;
        case "move":
            GameObject robot = Robot();
            // Three numbers set the position, and exactly six also set the velocity. Fewer than
            // three throws, and four or five set only the position.
            float[] v = words.Skip(1).Select(float.Parse).ToArray();
            robot.transform.position = new Vector3(v[0], v[1], v[2]);
            if (v.Length == 6) robot.rigidbody.velocity = new Vector3(v[3], v[4], v[5]);
            break;
        case "show": Show(rest); break;
        case "emulator": RobotCControl.state = rest == "run" ? TEmulatorState.Running : TEmulatorState.Stopped; break;
        case "motor":
            BinderData.Motor motor = new BinderData.Motor(int.Parse(words[1]));
            // The mode defaults to Power when no fourth word is given, and the setpoint is written
            // only when there is a fifth word; the command is written last.
            motor.Mode = words.Length > 3 ? System.Enum.Parse<TBinderMotorMode>(words[3], true) : TBinderMotorMode.Power;
            if (words.Length > 4) motor.SetPoint = int.Parse(words[4]);
            motor.Command = int.Parse(words[2]);
            break;
        case "encoder":
            BinderData.Motor encoded = new BinderData.Motor(int.Parse(words[1]));
            // A motor with no encoder channel (negative) is given the encoder on its own channel
            // before the position is written.
            if (encoded.EncoderChannel < 0) encoded.EncoderChannel = encoded.ChannelIndex;
            encoded.Encoder.Position.Value = float.Parse(words[2]);
            break;
        case "brake":
            // The "motor" prefix is added when the word lacks it, so "brake 2 X" parses the name
            // "motorX", ignoring case.
            new BinderData.Motor(int.Parse(words[1])).Brake = System.Enum.Parse<TMotorBrakeModes>(words[2].StartsWith("motor") ? words[2] : "motor" + words[2], true);
            break;
        case "channel": Channel(int.Parse(rest)); break;
        case "level": Application.LoadLevel(rest); break;
        // Each word after "earn" becomes one AchievementRef, and all are sent in one call.
        case "earn": Session.current.SendAchievements(words.Skip(1).Select(slug => new AchievementRef(slug)).ToArray()); break;
        case "platform": BinderData.PlatformType = System.Enum.Parse<TPlatformType>(rest, true); break;
        default: return "unknown command \"" + words[0] + "\"; " + Help;
        }
        // Null means success and tells Main to run two frames.
        return null;
    }

    static GameObject Robot()
    {
        GameObject brainCube = GameObject.Find("BrainCube");
        // BrainCube is built only by the Atlantis Path scene; without it, the throw here is
        // reported by Main as an error line.
        if (brainCube == null) throw new System.InvalidOperationException("no robot: the level \"Atlantis Path\" is not loaded");
        return brainCube.GetComponent<ChallengeManager>().currentRobot;
    }

    /// <summary>
    /// Prints the last GUI pass's controls, the log lines and addresses since the last command,
    /// and the loaded level.
    /// </summary>
    static void Print()
    {
        for (int i = 0; i < GUIPass.controls.Count; i++)
        {
            // Controls are numbered by their index in GUIPass.controls, the numbers that click and
            // type take. Newlines are escaped so each control stays on one line.
            Say("  " + i + ": " + GUIPass.controls[i].ToString().Replace("\n", "\\n"));
        }
        // Only entries past logShown are taken, and the count moves to the end at once, so the
        // next Print starts after them.
        List<string> log = Debug.log.Skip(logShown).ToList();
        logShown = Debug.log.Count;
        for (int i = 0; i < log.Count; i++)
        {
            int repeats = 1;
            // Runs of identical consecutive lines collapse into one: A, A, A, B prints "A (3
            // times)" and then "B".
            while (i + 1 < log.Count && log[i + 1] == log[i]) { repeats++; i++; }
            Say("log: " + log[i] + (repeats > 1 ? " (" + repeats + " times)" : ""));
        }
        foreach (string url in Application.openedURLs.Skip(urlsShown))
        {
            Say("opened: " + url);
        }
        // Set after the loop so the next Print skips the addresses shown here.
        urlsShown = Application.openedURLs.Count;
        Say("level: " + Application.loadedLevelName);
    }

    /// <summary>
    /// Prints an object (a name, "robot", or a path of child names after either), its components
    /// with their key state, and its children.
    /// </summary>
    static void Show(string path)
    {
        string[] names = path.Split('/');
        // The first name is looked up globally, or "robot" goes through Robot. Each later name
        // picks the first direct child with that name; once a step fails, found stays null and the
        // whole path is reported as missing.
        GameObject found = names[0] == "robot" ? Robot() : GameObject.Find(names[0]);
        foreach (string name in names.Skip(1))
        {
            Transform child = null;
            if (found != null) foreach (Transform t in found.transform) if (t.name == name) { child = t; break; }
            found = child != null ? child.gameObject : null;
        }
        if (found == null)
        {
            Say("no object \"" + path + "\"");
            return;
        }
        Say(found.name + " at " + found.transform.position + " angles " + found.transform.localEulerAngles);
        foreach (Component component in found.GetComponents<Component>())
        {
            Say("  " + Describe(component));
        }
        int shown = 0;
        foreach (Transform child in found.transform)
        {
            // shown is compared before it is incremented, so 30 children are listed and at the
            // 31st the total count is printed instead.
            if (shown++ == 30) { Say("  ... " + found.transform.childCount + " children"); break; }
            Say("  child " + child.name + " at " + child.position + (child.childCount > 0 ? ", " + child.childCount + " children" : ""));
        }
    }

    static string Describe(Component component)
    {
        // A disabled Behaviour is marked before the type-specific state is added.
        string text = component.GetType().Name + (component is Behaviour behaviour && !behaviour.enabled ? " (disabled)" : "");
        // Cases are tried in order and the first matching type wins. A component of no listed type
        // shows only its type name and mark.
        switch (component)
        {
        case Light light: return text + ": color RGB " + light.color.r.ToString("F1") + ", " + light.color.g.ToString("F1") + ", " + light.color.b.ToString("F1");
        // Passed or not comes from AtlantisPathLogic by the trigger's index, not from the trigger
        // itself.
        case CheckpointTrigger checkpoint: return text + ": checkpoint " + checkpoint.checkPointIndex + (AtlantisPathLogic.GetCheckPointPassed(checkpoint.checkPointIndex) ? " passed" : " not passed");
        case AudioSource audio:
            return text + ": clip " + (audio.clip != null ? audio.clip.name : "none") + ", " + (audio.isPlaying ? "playing" : "not playing")
                + ", pitch " + audio.pitch.ToString("F2") + ", volume " + audio.volume.ToString("F2") + ", one-shots [" + string.Join(", ", audio.oneShots.Select(c => c.name)) + "]";
        case HingeJoint hinge:
            return text + ": axis " + hinge.axis + ", velocity " + hinge.velocity.ToString("F1") + ", angle " + hinge.angle.ToString("F1")
                + ", motor " + hinge.motor.targetVelocity.ToString("F1") + " at force " + hinge.motor.force.ToString("F3");
        case Rigidbody body: return text + ": mass " + body.mass + ", centerOfMass " + body.centerOfMass + ", velocity " + body.velocity;
        case Collider collider: return text + ": bounds " + collider.bounds.center + " size " + collider.bounds.size + (collider.isTrigger ? ", trigger" : "");
        case RobotMotor motor:
            return text + ": command " + motor.command.ToString("F2") + (motor.isBraking ? ", braking" : "") + ", velocity "
                + motor.Velocity.ToString("F1") + ", position " + motor.Position.ToString("F1");
        case RobotControl:
            return text + ": driver controls " + string.Join("; ", RobotInfo.current.levelsettings.driverControls.Select(
                m => string.Join(", ", m.axes.Select(a => a + " x" + a.scale))));
        }
        return text;
    }

    /// <summary>
    /// Prints a channel's motor values, its distance and brightness values, and the joints that
    /// the current robot's motor on that channel drives.
    /// </summary>
    static void Channel(int channel)
    {
        // Motor and DistanceSensor are built from the channel number alone and are only read here.
        BinderData.Motor motor = new BinderData.Motor(channel);
        Say("motor channel " + channel + ": command " + motor.Command + ", mode " + motor.Mode + ", setpoint " + motor.SetPoint + ", brake " + motor.Brake
            + (motor.Encoder != null ? ", encoder " + motor.EncoderChannel + " at " + motor.Encoder.Position.Value : ""));
        BinderData.DistanceSensor sensor = new BinderData.DistanceSensor(channel);
        // One distance/brightness pair for each index from 0 to MaxIndex - 1, separated by spaces.
        Say("sensor channel " + channel + ": distance/brightness " + string.Join(" ", Enumerable.Range(0, BinderData.DistanceSensor.MaxIndex)
            .Select(i => sensor.DistanceValue(i).Value + "/" + sensor.BrightnessValue(i).Value)));
        // Joints need the robot, so this returns here when no Atlantis Path level is loaded,
        // instead of letting Robot throw.
        if (GameObject.Find("BrainCube") == null) return;
        foreach (RobotMotor robotMotor in Robot().FindComponentsInDescendents<RobotMotor>())
        {
            // A robot motor is listed only if its connection for the current platform leads to a
            // port on the requested binder channel. A motor with no connection for that platform
            // is skipped.
            RobotInfo.Device.Connection connection = RobotInfo.current.motors.Lookup(robotMotor.name).connections
                .FirstOrDefault(c => c.platform == PlatformInfo.current.id);
            if (connection == null || PlatformInfo.current.ports.Lookup(connection.port).binderChannel != channel) continue;
            Say(Describe(robotMotor) + " (" + robotMotor.name + ")");
            foreach (RobotJoint joint in robotMotor.drivenJoints)
            {
                Say("  joint " + joint.name + ": velocity " + joint.Velocity.ToString("F1") + ", angle " + joint.Position.ToString("F1"));
            }
        }
    }
}
