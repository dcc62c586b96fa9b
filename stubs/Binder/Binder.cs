// Stands in for the controller emulator's binder: the motor modes and the emulator's state.
namespace Binder;

/// <summary>How a motor channel's command is applied.</summary>
public enum TBinderMotorMode { Power, Position, Velocity, Slave }

/// <summary>What a motor does when it gets no command.</summary>
public enum TMotorBrakeModes { motorBrake, motorHold, motorCoast }

/// <summary>The state of the emulated controller.</summary>
public enum TEmulatorState { Running, Stopped }

/// <summary>The emulated controller.</summary>
public static class RobotCControl
{
    /// <summary>Whether the controller program runs; while it runs the motors follow their channels.</summary>
    public static TEmulatorState state = TEmulatorState.Running;
}
