// Part of the engine's plain stand-in: UnityEngine.GameObject.
using System;
using System.Collections.Generic;
using System.Linq;
namespace UnityEngine;

/// <summary>A thing in the scene (or a prefab asset): a Transform plus components.</summary>
public sealed class GameObject : Object
{
    internal readonly List<Component> components = new();
    internal readonly bool asset = PlayerLoop.assetDepth > 0;
    internal bool persistent;

    /// <summary>A new object with a Transform (an asset inside PlayerLoop.BuildPrefab).</summary>
    public GameObject(string name)
    {
        this.name = name;
        if (!asset) PlayerLoop.gameObjects.Add(this);
        Attach(new Transform());
    }

    public Transform transform => (Transform)components[0];
    /// <summary>Always true: objects are never deactivated here.</summary>
    public bool activeInHierarchy => true;

    /// <summary>Adds a component, after the [RequireComponent] ones it lacks; a script gets Awake.</summary>
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type componentType)
    {
        foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
        Component c = (Component)Activator.CreateInstance(componentType, true);
        Attach(c);
        return c;
    }

    // Adds the component; a scene script joins the player loop and gets Awake.
    internal void Attach(Component c)
    {
        c.gameObjectValue = this;
        components.Add(c);
        if (c is MonoBehaviour b && !asset)
        {
            PlayerLoop.behaviours.Add(b);
            PlayerLoop.Awake(b);
        }
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();

    /// <summary>Calls the named method (public or not, also inherited) on every script of the object.</summary>
    public void SendMessage(string methodName, object value = null)
    {
        foreach (MonoBehaviour b in GetComponents<MonoBehaviour>()) b.Call(methodName, value);
    }

    public static GameObject Find(string name) => PlayerLoop.gameObjects.FirstOrDefault(g => !g.destroyed && g.name == name);

    public Rigidbody rigidbody => GetComponent<Rigidbody>();
    public AudioSource audio => GetComponent<AudioSource>();
    public Light light => GetComponent<Light>();
}
