// Part of the engine's plain stand-in: UnityEngine.Object and the script attributes.
using System;
using System.Linq;
namespace UnityEngine;

/// <summary>Base of everything the engine keeps: a name, an id, and "null" once destroyed.</summary>
public class Object
{
    static int lastId;
    readonly int id = ++lastId;
    string objectName = "";
    internal bool destroyed;

    /// <summary>The object's name (a component's is its GameObject's).</summary>
    public virtual string name { get => objectName; set => objectName = value; }
    public HideFlags hideFlags;

    static bool IsNull(Object o) => (object)o == null || o.destroyed;
    /// <summary>False for null and destroyed objects; a destroyed object equals null.</summary>
    public static implicit operator bool(Object o) => !IsNull(o);
    public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object other) => other == null ? IsNull(this) : ReferenceEquals(this, other);
    public override int GetHashCode() => id;

    /// <summary>Copies the object (the whole hierarchy of a GameObject or Component), named "name(Clone)".</summary>
    public static Object Instantiate(Object original) => PlayerLoop.Instantiate(original, null, Quaternion.identity);
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => PlayerLoop.Instantiate(original, position, rotation);

    /// <summary>Destroys the object at the end of the frame (t seconds on), with OnDestroy.</summary>
    public static void Destroy(Object obj, float t = 0) { if (obj) PlayerLoop.destroys.Add((obj, PlayerLoop.time + t)); }

    /// <summary>Keeps the object's root GameObject through level loads.</summary>
    public static void DontDestroyOnLoad(Object target)
    {
        GameObject g = target as GameObject ?? (target as Component)?.gameObject;
        if (g) g.transform.root.gameObject.persistent = true;
    }

    public static T[] FindObjectsOfType<T>() => PlayerLoop.SceneObjects(typeof(T)).OfType<T>().ToArray();
}

/// <summary>Editor visibility flags.</summary>
public enum HideFlags { HideInHierarchy = 1 }

/// <summary>AddComponent adds this component type first when missing.</summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute
{
    public Type m_Type0;
    public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
}

/// <summary>The editor's menu entry for a script (no effect here).</summary>
public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
