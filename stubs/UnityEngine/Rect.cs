// Part of the engine's plain stand-in: UnityEngine.Rect.
namespace UnityEngine;

/// <summary>A rectangle in screen pixels: left, top, width and height.</summary>
public struct Rect
{
    public float x, y, width, height;
    public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
}
