/*
 * Tests load Atlantis Path and write motor, encoder and sensor channels through BinderData. They
 * then step the loop and check the wheels' HingeJoints, the sonar readings, the robot's audio and
 * its physics setup. Static settings such as RobotInfo.current, the platform type and Options
 * persist across Reload, so each test sets them before reloading.
 */
using System.Linq;
using Binder;
using UnityEngine;
using Xunit;

/// <summary>The robot in the level, its channels written as the controller program would.</summary>
public class RobotTests
{
    /// <summary>
    /// Looks up a named child of the robot and returns its hinge joint.
    /// </summary>
    static HingeJoint Hinge(string wheel) => Game.Robot.transform.Find(wheel).hingeJoint;

    static void Reload() { PlayerLoop.LoadLevelNow("Atlantis Path"); Game.Frames(2); }

    /// <summary>
    /// Moves the robot to (x, 0, z) and waits three frames so the sonar can sample from there
    /// before channel 0 is read.
    /// </summary>
    static BinderData.DistanceSensor SonarAt(float x, float z)
    {
        Game.Robot.transform.position = new Vector3(x, 0, z);
        Game.Frames(3);
        return new BinderData.DistanceSensor(0);
    }

    [Fact]
    public void MotorsRunInPowerPositionVelocityAndFollowerModes()
    {
        Game.Start("Atlantis Path");
        BinderData.Motor left = new BinderData.Motor(1), right = new BinderData.Motor(2);
        HingeJoint l = Hinge("left wheel"), r = Hinge("right wheel");
        // In Position mode, full command drives the wheel to about 360° within three seconds. On
        // arrival the channel falls back to Power mode with command 0 and the wheel stopped.
        left.Mode = TBinderMotorMode.Position; left.SetPoint = 360; left.Command = 127;
        PlayerLoop.Run(3);
        Assert.InRange(l.angle, 355, 365);
        Assert.Equal((TBinderMotorMode.Power, 0, 0f), (left.Mode, left.Command, l.velocity));
        left.Command = -100;
        Game.Robot.AddComponent<RobotMotor>();
        // In Slave mode, SetPoint names the followed channel, 1. With Command 50 the right wheel
        // turns at half the left wheel's velocity, sign included.
        right.Mode = TBinderMotorMode.Slave; right.SetPoint = 1; right.Command = 50;
        Game.Frames(6);
        Assert.True(l.velocity < 0);
        Assert.Equal(l.velocity / 2, r.velocity, 1);
        // A command of 10 leaves the wheel still.
        left.Command = 10;
        Game.Frames(6);
        Assert.Equal(0, l.velocity);
        // While the emulator is Stopped, even full command leaves the wheel still.
        RobotCControl.state = TEmulatorState.Stopped;
        left.Command = 127;
        Game.Frames(6);
        Assert.Equal(0, l.velocity);
        RobotCControl.state = TEmulatorState.Running;
        // After three seconds to settle, the angle gained over two more seconds is halved to give
        // degrees per second, which must be 195 to 205 for setpoint 200.
        left.Mode = TBinderMotorMode.Velocity; left.SetPoint = 200; left.Command = 127;
        PlayerLoop.Run(3);
        float angle = l.angle;
        PlayerLoop.Run(2);
        Assert.InRange((l.angle - angle) / 2, 195, 205);
    }

    [Fact]
    public void IdleMotorsHoldOrBrakeAndGearsScaleSpeedAndTorque()
    {
        Game.Start("Atlantis Path");
        BinderData.Motor left = new BinderData.Motor(1);
        HingeJoint l = Hinge("left wheel");
        // With motorHold and the encoder on channel 1 at 500, the wheel is held after the command
        // drops to 0. Moving the encoder back to 400 makes the motor turn forward to hold its
        // place, while motorBrake simply stops the wheel.
        left.Brake = TMotorBrakeModes.motorHold;
        left.EncoderChannel = 1;
        BinderData.Encoder encoder = left.Encoder;
        encoder.Position.Value = 500;
        left.Command = 100;
        Game.Frames(6);
        left.Command = 0;
        PlayerLoop.Run(0.5f);
        Assert.Equal(0, l.velocity);
        encoder.Position.Value = 400;
        PlayerLoop.Run(0.3f);
        Assert.True(l.velocity > 0);
        left.Brake = TMotorBrakeModes.motorBrake;
        Game.Frames(6);
        Assert.Equal(0, l.velocity);

        // The second robot's wheels are geared by 3. Full command gives velocity 960/3 = 320 and
        // peak motor force 1.039×3 = 3.117, taken as the maximum over three frames.
        RobotInfo.current = RobotInfo.List[1];
        Reload();
        HingeJoint wheel = Hinge("front left wheel");
        new BinderData.Motor(0).Command = 127;
        float force = 0;
        for (int i = 0; i < 3; i++) { Game.Frames(1); force = Mathf.Max(force, wheel.motor.force); }
        Assert.Equal(960f / 3, wheel.velocity, 1);
        Assert.Equal(1.039f * 3, force, 3);
    }

    [Fact]
    public void SonarReportsNearestEchoesScaledForThePlatform()
    {
        Game.Start("Atlantis Path");
        GameObject post = new GameObject("post");
        // The 0.2 box at (5.15, -1.3) is close in front of the sonar at (5, -2). Two echoes are
        // read as 39 and 129. Unused slots read -1 with zero brightness, and the two brightnesses
        // sum to 254 or 255 with the first one dimmer.
        post.transform.position = new Vector3(5.15f, 0, -1.3f);
        post.AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
        BinderData.DistanceSensor sonar = SonarAt(5, -2);
        int[] distance = Enumerable.Range(0, 5).Select(i => sonar.DistanceValue(i).Value).ToArray();
        int[] brightness = Enumerable.Range(0, 5).Select(i => sonar.BrightnessValue(i).Value).ToArray();
        Assert.Equal(new[] { 39, 129, -1, -1, -1 }, distance);
        Assert.Equal(new[] { 0, 0, 0 }, brightness[2..]);
        Assert.InRange(brightness[0], 1, brightness[1] - 1);
        Assert.InRange(brightness[0] + brightness[1], 254, 255);
        // On VexIQ the first reading is 1290 at full brightness and the second is 2600.
        BinderData.PlatformType = TPlatformType.VexIQ;
        Reload();
        sonar = SonarAt(5, -2);
        Assert.Equal((1290, 255, 2600), (sonar.DistanceValue(0).Value, sonar.BrightnessValue(0).Value, sonar.DistanceValue(1).Value));
    }

    [Fact]
    public void SoundsFollowMotorsCollisionsAndTheSoundOption()
    {
        Game.Start("Atlantis Path");
        AudioSource audio = Game.Robot.audio;
        BinderData.Motor left = new BinderData.Motor(1);
        // Loading the level plays exactly one one-shot, "start".
        Assert.Equal("start", audio.oneShots.Single().name);
        left.Command = 127;
        Game.Frames(6);
        // At full command the motor loop plays at pitch 1.3 and stops when the command returns to
        // 0.
        Assert.Equal((1.3f, true), (audio.pitch, audio.isPlaying));
        left.Command = 0;
        Game.Frames(6);
        Assert.False(audio.isPlaying);
        Assert.False(Crunch(0.3f));
        Assert.True(Crunch(1));
        // With sound off, the reload plays no start one-shot, no motor loop and no crunch.
        Options.enableSound = false;
        Reload();
        left.Command = 127;
        Game.Frames(6);
        Assert.Equal((0, false, false), (Game.Robot.audio.oneShots.Count, Game.Robot.audio.isPlaying, Crunch(1)));
    }

    /// <summary>
    /// Settles the robot at the origin, gives it speed along x and moves it to x=4.5. Unity names a
    /// clip played at a point "One shot audio", so finding that object means a collision sound
    /// played. At 0.3 none plays, and at 1 one does.
    /// </summary>
    static bool Crunch(float speed)
    {
        Game.Robot.transform.position = Vector3.zero;
        Game.Frames(3);
        Game.Robot.rigidbody.velocity = new Vector3(speed, 0, 0);
        Game.Robot.transform.position = new Vector3(4.5f, 0, 0);
        Game.Frames(3);
        return GameObject.Find("One shot audio") != null;
    }

    [Fact]
    public void PhysicsTweaksSetCentreOfMassAndPolarityOnAndroidOnly()
    {
        Game.Start("Atlantis Path");
        InputMapping.Axis mixRight = RobotInfo.current.levelsettings.driverControls[1].axes[0];
        // Off Android, the centre of mass is lowered by 0.05, the right wheel axis points right
        // and the mix scale is 1. Android flips both the scale and the axis.
        Assert.Equal(new Vector3(0, -0.05f, 0), Game.Robot.rigidbody.centerOfMass);
        Assert.Equal((1f, Vector3.right), (mixRight.scale, Hinge("right wheel").axis));
        BinderData.PlatformType = TPlatformType.TPT_ANDROID;
        Reload();
        Assert.Equal((-1f, -Vector3.right), (mixRight.scale, Hinge("right wheel").axis));
        // The reload changed the same axis object held in mixRight, so its scale is written back
        // to 1 to avoid leaking into other tests.
        mixRight.scale = 1;
    }
}
