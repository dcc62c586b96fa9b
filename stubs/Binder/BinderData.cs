// Stands in for the controller emulator's binder: the channels are shared memory in this process.
using System.Collections.Generic;

/// <summary>
/// The emulated controller's channels. Every object made for a channel index reads and writes the
/// same values, so what the scripts write is what the controller program reads, and back.
/// </summary>
public static class BinderData
{
    /// <summary>
    /// The platform the controller program runs on.
    /// </summary>
    public static TPlatformType PlatformType = TPlatformType.VexCortex;

    static readonly Dictionary<int, MotorState> motors = new Dictionary<int, MotorState>();
    static readonly Dictionary<(int, int), Cell<float>> encoderValues = new Dictionary<(int, int), Cell<float>>();
    static readonly Dictionary<(int, int), Cell<int>> distanceValues = new Dictionary<(int, int), Cell<int>>();
    static readonly Dictionary<(int, int), Cell<int>> brightnessValues = new Dictionary<(int, int), Cell<int>>();

    /// <summary>
    /// The shared cell of a channel's slot, made on first use.
    /// </summary>
    static Cell<T> CellOf<T>(Dictionary<(int, int), Cell<T>> cells, int channel, int index)
    {
        Cell<T> cell;
        if (!cells.TryGetValue((channel, index), out cell))
        {
            cell = new Cell<T>();
            cells[(channel, index)] = cell;
        }
        return cell;
    }

    /// <summary>
    /// One value in the shared memory.
    /// </summary>
    public class Cell<T>
    {
        /// <summary>
        /// The value held.
        /// </summary>
        public T Value { get; set; }
    }

    /// <summary>
    /// The values of one motor channel.
    /// </summary>
    class MotorState
    {
        public int Command;
        public Binder.TBinderMotorMode Mode;
        public int SetPoint;
        public Binder.TMotorBrakeModes Brake;
        public int EncoderChannel = -1;
    }

    /// <summary>
    /// A motor channel: the command (-127..127), the mode and its set point (target position,
    /// target velocity, or the leader's channel index for a follower), the brake mode and the
    /// encoder channel.
    /// </summary>
    public class Motor
    {
        readonly MotorState state;

        /// <summary>
        /// The channel's index.
        /// </summary>
        public int ChannelIndex { get; private set; }

        /// <summary>
        /// Opens motor channel <paramref name="channel"/>.
        /// </summary>
        public Motor(int channel)
        {
            ChannelIndex = channel;
            if (!motors.TryGetValue(channel, out state))
            {
                state = new MotorState();
                motors[channel] = state;
            }
        }

        /// <summary>
        /// The command, -127 to 127 (in follower mode the percentage of the leader's).
        /// </summary>
        public int Command { get { return state.Command; } set { state.Command = value; } }

        /// <summary>
        /// How the command is applied.
        /// </summary>
        public Binder.TBinderMotorMode Mode { get { return state.Mode; } set { state.Mode = value; } }

        /// <summary>
        /// The target of the position and velocity modes, or the leader's channel index.
        /// </summary>
        public int SetPoint { get { return state.SetPoint; } set { state.SetPoint = value; } }

        /// <summary>
        /// What the motor does when it gets no command.
        /// </summary>
        public Binder.TMotorBrakeModes Brake { get { return state.Brake; } set { state.Brake = value; } }

        /// <summary>
        /// The encoder channel; below zero the motor has no encoder.
        /// </summary>
        public int EncoderChannel { get { return state.EncoderChannel; } set { state.EncoderChannel = value; } }

        /// <summary>
        /// The motor's encoder, or null while it has none.
        /// </summary>
        public Encoder Encoder
        {
            get { return state.EncoderChannel < 0 ? null : new Encoder(state.EncoderChannel); }
        }
    }

    /// <summary>
    /// An encoder channel: position and velocity.
    /// </summary>
    public class Encoder
    {
        /// <summary>
        /// Opens encoder channel <paramref name="channel"/>.
        /// </summary>
        public Encoder(int channel)
        {
            Position = CellOf(encoderValues, channel, 0);
            Velocity = CellOf(encoderValues, channel, 1);
        }

        /// <summary>
        /// The position read by the encoder.
        /// </summary>
        public Cell<float> Position { get; private set; }

        /// <summary>
        /// The velocity read by the encoder.
        /// </summary>
        public Cell<float> Velocity { get; private set; }
    }

    /// <summary>
    /// A sensor channel.
    /// </summary>
    public class Sensor
    {
        /// <summary>
        /// The channel's index.
        /// </summary>
        public int ChannelIndex { get; private set; }

        /// <summary>
        /// Opens sensor channel <paramref name="channel"/>.
        /// </summary>
        public Sensor(int channel)
        {
            ChannelIndex = channel;
        }
    }

    /// <summary>
    /// A distance sensor channel: for each echo, nearest first, its distance and brightness.
    /// </summary>
    public class DistanceSensor : Sensor
    {
        /// <summary>
        /// The number of echoes a channel reports.
        /// </summary>
        public static readonly int MaxIndex = 5;

        /// <summary>
        /// Opens distance sensor channel <paramref name="channel"/>.
        /// </summary>
        public DistanceSensor(int channel) : base(channel)
        {
        }

        /// <summary>
        /// The distance of echo <paramref name="index"/>.
        /// </summary>
        public Cell<int> DistanceValue(int index)
        {
            return CellOf(distanceValues, ChannelIndex, index);
        }

        /// <summary>
        /// The brightness (0..255) of echo <paramref name="index"/>.
        /// </summary>
        public Cell<int> BrightnessValue(int index)
        {
            return CellOf(brightnessValues, ChannelIndex, index);
        }
    }
}
