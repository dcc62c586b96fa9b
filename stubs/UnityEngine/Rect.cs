// Part of the engine's plain stand-in: UnityEngine.Rect.
namespace UnityEngine
{
    /// <summary>A rectangle in screen pixels.</summary>
    public struct Rect
    {
        /// <summary>Left, top, width and height.</summary>
        public float x, y, width, height;

        /// <summary>Makes a rectangle.</summary>
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }
}
