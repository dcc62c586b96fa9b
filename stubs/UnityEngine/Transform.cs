// Part of the engine's plain stand-in: UnityEngine.Transform.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

/// <summary>An object's pose relative to its parent, and its place in the hierarchy.</summary>
public class Transform : Component, IEnumerable
{
    internal Transform parentValue;
    internal readonly List<Transform> children = new();

    public Vector3 localPosition { get; set; }
    public Quaternion localRotation { get; set; } = Quaternion.identity;
    public Vector3 localScale { get; set; } = Vector3.one;

    /// <summary>The parent; setting it keeps the world pose.</summary>
    public Transform parent
    {
        get => parentValue;
        set
        {
            Vector3 p = position, s = lossyScale;
            Quaternion r = rotation;
            parentValue?.children.Remove(this);
            parentValue = value;
            value?.children.Add(this);
            position = p;
            rotation = r;
            localScale = value == null ? s : Divide(s, value.lossyScale);
        }
    }

    public Vector3 position
    {
        get => parentValue == null ? localPosition : parentValue.TransformPoint(localPosition);
        set => localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value);
    }
    public Quaternion rotation
    {
        get => parentValue == null ? localRotation : parentValue.rotation * localRotation;
        set => localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value;
    }
    public Vector3 lossyScale => parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale);
    public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

    /// <summary>Turns by Euler angles about its own axes.</summary>
    public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation *= Quaternion.Euler(xAngle, yAngle, zAngle);

    public Vector3 TransformPoint(Vector3 position)
    {
        Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, position);
        return parentValue == null ? p : parentValue.TransformPoint(p);
    }
    public Vector3 InverseTransformPoint(Vector3 position)
    {
        if (parentValue != null) position = parentValue.InverseTransformPoint(position);
        return Divide(Quaternion.Inverse(localRotation) * (position - localPosition), localScale);
    }

    public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

    static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);

    /// <summary>The hierarchy: top, children, a child by name.</summary>
    public Transform root => parentValue == null ? this : parentValue.root;
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
    /// <summary>
    /// Find here matches only a direct child's exact name and returns null otherwise. Unity's
    /// Transform.Find also accepts a slash-separated path such as "Arm/Hand", which descends
    /// several levels.
    /// </summary>
    public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
    public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
}
