// Stands in for the controller emulator's binder: the channels are shared memory in this process.
using System.Collections.Generic;
using Binder;

/// <summary>The emulated controller's channels: objects made for one channel index share its values with the controller program.</summary>
public static class BinderData
{
    /// <summary>The platform the controller program runs on.</summary>
    public static TPlatformType PlatformType = TPlatformType.VexCortex;

    static readonly Dictionary<int, MotorState> motors = new();
    static readonly Dictionary<(int, int), Cell<float>> encoderValues = new();
    static readonly Dictionary<(int, int), Cell<int>> distanceValues = new(), brightnessValues = new();

    static Cell<T> CellOf<T>(Dictionary<(int, int), Cell<T>> cells, int channel, int index) =>
        cells.TryGetValue((channel, index), out Cell<T> cell) ? cell : cells[(channel, index)] = new Cell<T>();

    /// <summary>One value in the shared memory.</summary>
    public class Cell<T> { public T Value { get; set; } }

    class MotorState
    {
        public int Command, SetPoint, EncoderChannel = -1;
        public TBinderMotorMode Mode;
        public TMotorBrakeModes Brake;
    }

    /// <summary>A motor channel.</summary>
    public class Motor
    {
        readonly MotorState state;
        public int ChannelIndex { get; }

        public Motor(int channel)
        {
            ChannelIndex = channel;
            if (!motors.TryGetValue(channel, out state)) motors[channel] = state = new MotorState();
        }

        /// <summary>The command, -127 to 127 (in follower mode the percentage of the leader's).</summary>
        public int Command { get => state.Command; set => state.Command = value; }
        public TBinderMotorMode Mode { get => state.Mode; set => state.Mode = value; }
        /// <summary>The target of the position and velocity modes, or the leader's channel index.</summary>
        public int SetPoint { get => state.SetPoint; set => state.SetPoint = value; }
        /// <summary>What the motor does when it gets no command.</summary>
        public TMotorBrakeModes Brake { get => state.Brake; set => state.Brake = value; }
        /// <summary>The encoder channel; below zero the motor has no encoder (Encoder null).</summary>
        public int EncoderChannel { get => state.EncoderChannel; set => state.EncoderChannel = value; }
        public Encoder Encoder => state.EncoderChannel < 0 ? null : new Encoder(state.EncoderChannel);
    }

    /// <summary>An encoder channel: position and velocity.</summary>
    public class Encoder
    {
        public Encoder(int channel)
        {
            Position = CellOf(encoderValues, channel, 0);
            Velocity = CellOf(encoderValues, channel, 1);
        }

        public Cell<float> Position { get; }
        public Cell<float> Velocity { get; }
    }

    /// <summary>A sensor channel.</summary>
    public class Sensor
    {
        public int ChannelIndex { get; }
        public Sensor(int channel) { ChannelIndex = channel; }
    }

    /// <summary>A distance sensor channel: for each echo, nearest first, its distance and brightness (0..255).</summary>
    public class DistanceSensor : Sensor
    {
        /// <summary>The number of echoes a channel reports.</summary>
        public static readonly int MaxIndex = 5;

        public DistanceSensor(int channel) : base(channel) { }
        public Cell<int> DistanceValue(int index) => CellOf(distanceValues, ChannelIndex, index);
        public Cell<int> BrightnessValue(int index) => CellOf(brightnessValues, ChannelIndex, index);
    }
}
