// Part of the engine's plain stand-in: UnityEngine.GameObject.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

/// <summary>A thing in the scene (or a prefab asset): a Transform plus components.</summary>
public sealed class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    internal readonly bool asset = PlayerLoop.assetDepth > 0;
    internal bool persistent, activeSelfValue = true;

    /// <summary>A new object with a Transform and the given components (an asset inside PlayerLoop.BuildPrefab).</summary>
    public GameObject() : this("New Game Object") { }
    public GameObject(string name, params Type[] components)
    {
        this.name = name;
        if (!asset) PlayerLoop.gameObjects.Add(this);
        Attach(new Transform());
        foreach (Type type in components) AddComponent(type);
    }

    public Transform transform => (Transform)components[0];
    public bool activeSelf => activeSelfValue;
    public bool activeInHierarchy => activeSelfValue && (transform.parentValue == null || transform.parentValue.gameObject.activeInHierarchy);

    /// <summary>(De)activates the object; its scripts get Awake, OnEnable or OnDisable as their state changes.</summary>
    public void SetActive(bool value)
    {
        if (activeSelfValue == value) return;
        activeSelfValue = value;
        if (asset) return;
        foreach (MonoBehaviour b in GetComponentsInChildren<MonoBehaviour>(true))
            if (b.awoken) b.Sync(); else PlayerLoop.Awake(b);
    }

    /// <summary>Adds a component, after the [RequireComponent] ones it lacks; a script gets Awake.</summary>
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type componentType)
    {
        foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            foreach (Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                if (t != null && GetComponent(t) == null) AddComponent(t);
        Component c = (Component)Activator.CreateInstance(componentType, true);
        Attach(c);
        if (c is MonoBehaviour b && !asset) PlayerLoop.Awake(b);
        return c;
    }

    internal void Attach(Component c)
    {
        c.gameObjectValue = this;
        components.Add(c);
        if (c is MonoBehaviour b && !asset) PlayerLoop.behaviours.Add(b);
    }

    public T GetComponent<T>()
    {
        foreach (Component c in components) if (c is T t) return t;
        return default;
    }
    public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
        Hierarchy(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();

    IEnumerable<GameObject> Hierarchy(bool includeInactive)
    {
        if (!includeInactive && !activeInHierarchy) yield break;
        yield return this;
        foreach (Transform child in transform.children.ToArray())
            foreach (GameObject g in child.gameObject.Hierarchy(includeInactive)) yield return g;
    }

    /// <summary>Calls the named method (public or not, also inherited) on every script of the object.</summary>
    public void SendMessage(string methodName, object value = null)
    {
        if (!asset) foreach (MonoBehaviour b in GetComponents<MonoBehaviour>()) b.Call(methodName, value);
    }

    /// <summary>The first active scene object of that name.</summary>
    public static GameObject Find(string name) => PlayerLoop.gameObjects.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);

    /// <summary>The 4.x shortcuts to the object's components.</summary>
    public Rigidbody rigidbody => GetComponent<Rigidbody>();
    public AudioSource audio => GetComponent<AudioSource>();
    public Light light => GetComponent<Light>();
    public HingeJoint hingeJoint => GetComponent<HingeJoint>();
    public GUITexture guiTexture => GetComponent<GUITexture>();
    public Collider collider => GetComponent<Collider>();
}
