// Part of the engine's plain stand-in: UnityEngine.Color.
namespace UnityEngine
{
    /// <summary>An RGBA colour, components in [0, 1].</summary>
    public struct Color
    {
        /// <summary>Red, green, blue and alpha.</summary>
        public float r, g, b, a;

        /// <summary>Makes a colour (opaque unless a is given).</summary>
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

        /// <summary>The engine's named colours.</summary>
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0); } }
        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color green { get { return new Color(0, 1, 0); } }
        public static Color yellow { get { return new Color(1, 0.921568632f, 0.0156862754f); } }
    }
}
